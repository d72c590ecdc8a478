/*
 * Scripted step that walks the agent to Data.Destination with the walk animation on. It finishes
 * within 0.5 units of the destination or when the base timer runs out.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandWalkTo : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.GoTo;
        private readonly int AnimParam = Animator.StringToHash("Walk");

        protected override void OnActivate()
        {
            base.OnActivate();
            // A Speed of zero falls back to 1.5.
            Owner.NavMeshAgent.speed = Data.Speed != 0 ? Data.Speed : 1.5f;
            Owner.NavMeshAgent.isStopped = false;
            Owner.NavMeshAgent.SetDestination(Data.Destination.position);
        }
        protected override void OnDeactivate()
        {
            // Stops the agent and clears the walk flag, whichever condition ended the step.
            Owner.NavMeshAgent.isStopped = true;
            SetAnimation(false);
            base.OnDeactivate();
        }
        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            float distance = Vector3.Distance(Data.Destination.position, Owner.Position);
            // The destination is set again every update so that a moving target transform is
            // followed.
            Owner.NavMeshAgent.SetDestination(Data.Destination.position);
            SetAnimation(true);
            if (distance > 0.5f)
            {
                return;
            }
            IsFinished = true;
        }

        private void SetAnimation(bool value)
        {
            Owner.Animator.SetBool(AnimParam, value);
        }
    }
}
