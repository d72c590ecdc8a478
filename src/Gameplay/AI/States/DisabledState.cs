namespace Game.Gameplay.AI
{
    // A robot whose NavMeshAgent is switched off cannot walk: it stands still and no other state drives it.
    public class DisabledState : AIState
    {
        public DisabledState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        /// <summary>
        /// Depends on nothing else, so it holds whenever the NavMeshAgent is off.
        /// </summary>
        public override bool IsValid => this.IsDisabled;

        protected override int AnimState => 8;

        public override void EnterState()
        {
            base.EnterState();
            // No Stop() here: ResetPath can only be called on an active agent. It hides any emote
            // the previous state left on.
            this.HideEmote();
        }
    }
}
