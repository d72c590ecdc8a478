/*
 * Parents the player's transform to this trigger on entry, so the player moves with it, and
 * unparents the player to the scene root on exit.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class AttachTransformZone : Trigger
    {
        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            player.transform.SetParent(transform);
        }

        protected override void OnPlayerExit(Player player)
        {
            base.OnPlayerExit(player);

            player.transform.SetParent(null);
        }
    }
}
