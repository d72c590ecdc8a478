/*
 * Scripted step that switches Data.GameObject on when activated and does nothing if none is set.
 * The base duration timer ends it.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandActivateObject : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.ActivateObject;

        protected override void OnActivate()
        {
            base.OnActivate();
            GameObject obj = Data.GameObject;
            if (obj == null)
            {
                return;
            }
            obj.SetActive(true);
        }
    }
}
