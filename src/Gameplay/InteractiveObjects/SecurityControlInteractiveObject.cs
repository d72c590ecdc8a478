/*
 * On interaction, runs the base behaviour and then tells the gameplay director to disable
 * security.
 */
using UnityEngine;
using Game.Localization;

namespace Game.Gameplay
{
    public class SecurityControlInteractiveObject : InteractiveObject
    {

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            GameplayDirector.DisableSecurity();
        }
    }
}
