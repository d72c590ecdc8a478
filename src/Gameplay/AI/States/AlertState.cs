/*
 * Runs a timed search around the target's position, switching between walking phases and looking
 * phases. BeginSearch fixes the origin and timer, extends the alert and sends the robot to the
 * origin. UpdateGoing always reaches the origin, then calls OnOriginReached once and starts
 * looking. UpdateLooking turns toward random directions until its phase ends, then picks a navmesh
 * spot around the origin. A changed target type, or a target more than twice ARRIVAL_DISTANCE from
 * the origin, restarts the search; when the search timer runs out, the target is marked inspected.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    // The robot searches where it lost the player or heard a noise, for AIConfig.AlertDuration: it goes there
    // (inspects the noise, or lays a trap where it lost the player), then looks around and walks to
    // random spots within AlertSeekingRange.
    public class AlertState : AIState
    {
        /// <summary>
        /// The target type and position captured by BeginSearch; each Update compares them with the
        /// live target to detect new information.
        /// </summary>
        private ETargetType m_TargetType;
        private Vector3 m_Origin;
        private Vector3 m_Destination;
        private Vector3 m_LookDirection;
        /// <summary>
        /// m_Time counts down the whole search, while m_PhaseTime counts down only the current walk
        /// or look phase.
        /// </summary>
        private float m_Time;
        private float m_PhaseTime;
        private bool m_IsLooking;
        /// <summary>
        /// Set once the origin is reached, so OnOriginReached runs only once per search.
        /// </summary>
        private bool m_IsAtOrigin;

        public AlertState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid
        {
            get
            {
                if (this.IsDisabled || this.IsCharmed || this.IsChasing)
                {
                    return false;
                }
                return this.HasSearchTarget;
            }
        }

        protected override int AnimState => 4;

        public override void EnterState()
        {
            base.EnterState();

            this.BeginSearch();
            this.ShowEmote(this.Config.AlertEmoteID);
        }

        public override void ExitState()
        {
            base.ExitState();
            this.HideEmote();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            // New information (another noise, another place): search there instead.
            if (this.Target.Type != this.m_TargetType || Vector3.Distance(this.Target.Position, this.m_Origin) > ARRIVAL_DISTANCE * 2)
            {
                this.BeginSearch();
            }

            this.m_Time -= deltaTime;
            if (this.m_Time <= 0)
            {
                this.Stop();
                // The search is over: the robot stops, the target is marked inspected, and the
                // rest of this frame's update is skipped.
                this.AIEntity.Targets.SetInspected();
                return;
            }

            this.m_PhaseTime -= deltaTime;

            if (this.m_IsLooking)
            {
                this.UpdateLooking(deltaTime);
            }
            else
            {
                this.UpdateGoing();
            }
        }

        public override void Clean()
        {
            base.Clean();
            // Drops the captured target type and the remaining search time.
            this.m_TargetType = ETargetType.None;
            this.m_Time = 0;
        }

        private void BeginSearch()
        {
            this.m_TargetType = this.Target.Type;
            this.m_Origin = this.Target.Position;
            // A fresh duration is drawn for each search, and the same value sets the alert time
            // below, so the alert lasts as long as the search.
            this.m_Time = this.Config.AlertDuration.GetRandomValue();
            this.m_IsAtOrigin = false;

            // Stay alerted for the whole search.
            this.AIEntity.SetAlert(this.m_Time);

            this.GoTo(this.m_Origin);
        }

        private void GoTo(Vector3 destination)
        {
            this.m_Destination = destination;
            this.m_PhaseTime = this.Config.AlertGoToDuration.GetRandomValue();
            this.m_IsLooking = false;
            this.MoveTo(destination);
        }

        private void UpdateGoing()
        {
            // The place itself is walked to whatever it takes; the spots around it for AlertGoToDuration at most.
            bool isArrived = this.GetDistance(this.m_Destination) <= ARRIVAL_DISTANCE;
            if (isArrived == false && (this.m_IsAtOrigin == false || this.m_PhaseTime > 0))
            {
                this.MoveTo(this.m_Destination);
                return;
            }

            // Two cases land here: the robot arrived, or, after the origin was reached, a spot's
            // phase timed out (for example, still 3 m away when the phase hits zero). Both cases
            // start a look phase.
            if (this.m_IsAtOrigin == false)
            {
                this.m_IsAtOrigin = true;
                this.OnOriginReached();
            }

            this.Stop();
            this.m_IsLooking = true;
            this.m_PhaseTime = this.Config.AlertLookAtDuration.GetRandomValue();
            this.m_LookDirection = this.GetRandomDirection();
        }

        private void UpdateLooking(float deltaTime)
        {
            // Each time the robot faces the direction, a new random one is picked, so it keeps
            // turning for the whole look phase.
            if (this.RotateTowards(this.m_LookDirection, this.Config.AlertRotationSpeed, deltaTime))
            {
                this.m_LookDirection = this.GetRandomDirection();
            }

            if (this.m_PhaseTime > 0)
            {
                return;
            }

            // Next spot around the place.
            Vector3 spot = this.m_Origin + this.GetRandomDirection() * this.Config.AlertSeekingRange.GetRandomValue();
            Vector3 destination;
            // If no navmesh position is found near the spot, the next walk goes back to the
            // origin.
            if (NavMeshUtils.GetSafeNavmeshPosition(this.Owner.Position, spot, -1, out destination) == false)
            {
                destination = this.m_Origin;
            }
            this.GoTo(destination);
        }

        private void OnOriginReached()
        {
            Target target = this.Target;

            if (target.Type == ETargetType.Object)
            {
                // A noise source is inspected by the robot, and no trap is laid for it.
                target.AttractiveObject.Inspect(this.Owner);
                return;
            }

            // The robot that lost the player here leaves a trap for him.
            if (target.Type == ETargetType.Position && target.Sender == this.AIEntity && target.Agent is Player)
            {
                this.Owner.GameplayDirector.TrapsManager.SpawnTrap(this.Owner.Position);
            }
        }
    }
}
