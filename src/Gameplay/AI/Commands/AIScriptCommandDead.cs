/*
 * Scripted step that halts the agent's navigation when activated. It never finishes by itself, so
 * the base duration ends it.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandDead : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.Dead;

        protected override void OnActivate()
        {
            base.OnActivate();
            Owner.NavMeshAgent.isStopped = true;
        }
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
        }
    }
}
