using UnityEngine;

namespace Game.Gameplay.AI
{
    // The robot grows suspicious: it stops and watches what it noticed while the suspicion charges
    // (AIConfig.SuspicionChargeTime) and lets it go down when the thing is gone (SuspicionDischargeTime).
    // Full suspicion alerts the robot; a hidden player it watched moving is found out.
    public class SeekingState : AIState
    {
        /// <summary>
        /// Runs from 0 to 1 and carries over between visits. The state stays valid while it is
        /// above 0, so it drains even after the cause is gone.
        /// </summary>
        private float m_Suspicion;
        private Vector3 m_Position;

        public SeekingState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid
        {
            get
            {
                // Chases and search targets belong to PursuitState, AttackState and AlertState.
                if (this.IsDisabled || this.IsCharmed || this.IsChasing || this.HasSearchTarget)
                {
                    return false;
                }
                return this.IsSuspicious || this.m_Suspicion > 0;
            }
        }

        protected override int AnimState => 3;

        public override void EnterState()
        {
            base.EnterState();

            this.Stop();
            // With no target, the robot watches one Forward ahead of itself.
            this.m_Position = this.Target.Type != ETargetType.None ? this.Target.Position : this.Owner.Position + this.Owner.Forward;

            // An Agent target here is a hidden one, since IsValid excludes chasing.
            bool isHiddenAgent = this.Target.Type == ETargetType.Agent;
            this.ShowEmote(isHiddenAgent ? this.Owner.Settings.PlayerInBoxEmoteID : this.Config.AlertEmoteID);
            // Shows the suspicion carried over from an earlier visit.
            this.Owner.Emotes.SetProgress(this.m_Suspicion);
        }

        public override void ExitState()
        {
            base.ExitState();
            this.HideEmote();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            bool isCharging = false;
            if (this.IsSuspicious)
            {
                // The last known position is kept once the target is gone.
                this.m_Position = this.Target.Position;
                // A hidden agent only raises suspicion while the eyes see it move.
                isCharging = this.Target.Type == ETargetType.Object || this.Eyes.Target != null;
            }

            if (isCharging)
            {
                // Example: with a charge time of 2 s, suspicion rises 0.5 per second and fills
                // from 0 in 2 s. A time of 0 makes the step infinite, so it fills in one frame;
                // the same holds for discharge.
                this.m_Suspicion = Mathf.Min(1f, this.m_Suspicion + deltaTime / this.Config.SuspicionChargeTime);
            }
            else
            {
                this.m_Suspicion = Mathf.Max(0f, this.m_Suspicion - deltaTime / this.Config.SuspicionDischargeTime);
            }

            this.RotateTowards(this.m_Position - this.Owner.Position, this.Config.AlertRotationSpeed, deltaTime);
            this.Owner.Emotes.SetProgress(this.m_Suspicion);

            if (this.m_Suspicion < 1f)
            {
                return;
            }

            // Cleared before acting, so full suspicion triggers once rather than every frame.
            this.m_Suspicion = 0;

            Player player = this.Target.Agent as Player;
            if (this.Target.Type == ETargetType.Agent && player != null)
            {
                // Seen through: the player is no longer hidden from the robots (PursuitState takes over).
                player.InvalidateHidingPlace(this.Owner);
            }

            // Being alert turns a noise into a search target, so AlertState takes over from this
            // state.
            this.AIEntity.SetAlert(this.Config.AlertDuration.GetRandomValue());
        }

        public override void Clean()
        {
            base.Clean();
            this.m_Suspicion = 0;
        }
    }
}
