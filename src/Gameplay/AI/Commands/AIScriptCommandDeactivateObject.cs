/*
 * Scripted step that switches Data.GameObject off on activation and skips a missing object.
 * Finishing is left to the base timer.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandDeactivateObject : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.DeactivateObject;

        protected override void OnActivate()
        {
            base.OnActivate();
            if (Data.GameObject == null)
            {
                return;
            }
            Data.GameObject.SetActive(false);
        }

    }
}
