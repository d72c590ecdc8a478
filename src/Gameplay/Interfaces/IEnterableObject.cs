/*
 * An object the player can get inside, with a camera holder, a vertical look range and an exit
 * that takes the player.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public interface IEnterableObject
    {
		bool IsPlayerInside { get; }
		bool CanMove { get; }

        Transform Transform { get; }
        Transform CameraHolder { get; }
        FloatRange VerticalLookMax { get; }

        void Exit(Player player);
    }
}
