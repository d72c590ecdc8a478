/*
 * Keeps a calm enemy standing for a random idle time while it turns to a new random direction at
 * each random look interval. EnterState draws both timers from AIConfig ranges, stops movement and
 * plays an idle sound. Update counts both timers down by deltaTime. When the idle timer runs out,
 * the next waypoint is planned. Clean zeroes the timer, so IsValid stays false until EnterState
 * draws a new one.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    // Default state: the robot stands and looks around for AIConfig.IdleDuration, then plans its next patrol waypoint.
    public class IdleState : AIState
    {
        private float m_Time;
        private float m_LookTime;
        private Vector3 m_LookDirection;

        public IdleState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid => this.IsCalm && this.Owner.Emotes.EmotePoint == null && this.m_Time > 0;

        protected override int AnimState => 0;

        public override void EnterState()
        {
            base.EnterState();

            this.m_Time = this.Config.IdleDuration.GetRandomValue();
            this.m_LookTime = this.Config.IdleLookAtDuration.GetRandomValue();
            // Starting from the current forward means the first look interval turns nothing.
            this.m_LookDirection = this.Owner.Forward;

            this.Stop();
            this.PlaySound(this.Config.IdleSounds);
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            this.RotateTowards(this.m_LookDirection, this.Config.IdleRotationSpeed, deltaTime);

            this.m_LookTime -= deltaTime;
            if (this.m_LookTime <= 0)
            {
                this.m_LookTime = this.Config.IdleLookAtDuration.GetRandomValue();
                this.m_LookDirection = this.GetRandomDirection();
            }

            this.m_Time -= deltaTime;
            if (this.m_Time > 0)
            {
                return;
            }

            // Done looking around: go on patrolling (PatrolState takes over once a waypoint is planned).
            this.Waypoints.PlanNextWaypoint();
        }

        public override void Clean()
        {
            base.Clean();
            this.m_Time = 0;
        }
    }
}
