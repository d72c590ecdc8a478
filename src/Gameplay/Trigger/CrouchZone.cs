using UnityEngine;

namespace Game.Gameplay
{
    public class CrouchZone : Trigger
    {
        protected override void OnPlayerEnter(Player playerCollider)
        {
            base.OnPlayerEnter(playerCollider);
            GameplayDirector.Player.IsInCrouchingZone = true;
        }

        protected override void OnPlayerExit(Player playerCollider)
        {
            base.OnPlayerExit(playerCollider);
            GameplayDirector.Player.IsInCrouchingZone = false;
        }
    }
}
