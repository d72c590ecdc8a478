/*
 * Sets the crouching-zone flag on the director's Player, not on the entering one, while a player
 * is inside, and clears it on exit.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class CrouchZone : Trigger
    {
        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);
            GameplayDirector.Player.IsInCrouchingZone = true;
        }

        protected override void OnPlayerExit(Player player)
        {
            base.OnPlayerExit(player);
            GameplayDirector.Player.IsInCrouchingZone = false;
        }
    }
}
