/*
 * On entry, shows the charmed emote and takes an effect from the EffectManager, attached at the
 * robot's target position. Each update walks toward the blackboard's decoy until within
 * PursuitStopDistance, then stops and faces it. ExitState and Clean both release the effect
 * through DeactivateEffect.
 */
namespace Game.Gameplay.AI
{
    // A decoy (AbilityObjectDecoy sets Blackboard.CharmTime/Decoy) draws the robot: it walks to the decoy and stays
    // by it with AIConfig.CharmedEffect on, until the charm runs out.
    public class CharmedState : AIState
    {
        private GameplayEffect m_Effect;

        public CharmedState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid => this.IsDisabled == false && this.IsCharmed;

        protected override int AnimState => 7;

        public override void EnterState()
        {
            base.EnterState();

            this.ShowEmote(this.Config.CharmedEmoteID);

            // This can be null, and DeactivateEffect checks for that before using it.
            this.m_Effect = this.Owner.GameplayDirector.EffectManager.GetEffect(this.Config.CharmedEffect);
            if (this.m_Effect != null)
            {
                this.m_Effect.Activate(this.Owner.TargetPosition, this.Owner.transform);
            }
        }

        public override void ExitState()
        {
            base.ExitState();

            this.HideEmote();
            this.DeactivateEffect();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            AbilityObjectDecoy decoy = this.AIEntity.Blackboard.Decoy;
            if (this.GetDistance(decoy.Position) > this.Config.PursuitStopDistance)
            {
                // The destination is reset every frame, so the robot follows a decoy that moves.
                this.MoveTo(decoy.Position);
                return;
            }

            this.Stop();
            this.RotateTowards(decoy.Position - this.Owner.Position, this.Config.AlertRotationSpeed, deltaTime);
        }

        public override void Clean()
        {
            base.Clean();
            this.DeactivateEffect();
        }

        private void DeactivateEffect()
        {
            // A finished effect has gone back to the EffectManager's pool.
            if (this.m_Effect != null && this.m_Effect.IsFinished == false)
            {
                this.m_Effect.Deactivate();
            }
            // The reference is dropped in every case, so a second call, for example ExitState
            // followed by Clean, does nothing.
            this.m_Effect = null;
        }
    }
}
