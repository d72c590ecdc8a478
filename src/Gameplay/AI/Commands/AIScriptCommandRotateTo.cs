/*
 * Turns the owning agent in place toward the data's destination. Activation stops the nav mesh
 * agent, and each update slerps the rotation toward the target, finishing once the remaining angle
 * is under 10 degrees.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandRotateTo : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.RotateTo;

        protected override void OnActivate()
        {
            base.OnActivate();
            this.Owner.NavMeshAgent.isStopped = true;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            float angle = this.RotateTowards(this.Data.Destination);
            // A tolerance is needed because a Slerp with a factor below 1 only narrows the gap
            // each frame.
            this.IsFinished = angle < 10f;
        }

        private float RotateTowards(Transform target)
        {
            Vector3 dir = (target.position - this.Owner.Position).normalized;
            // Zeroing y keeps the rotation a pure yaw, so the agent does not pitch toward targets
            // above or below it.
            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));

            // The blend factor is frame time times Speed. For example, Speed 5 at 0.02 s closes
            // 10% of the remaining angle this frame.
            Owner.transform.rotation = Quaternion.Slerp(Owner.transform.rotation, targetRotation, Time.deltaTime * this.Data.Speed);

            return Quaternion.Angle(targetRotation, Owner.transform.rotation);
        }
    }
}
