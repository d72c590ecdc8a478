/*
 * Takes a calm enemy to the emote point it was given and plays the emote there. EnterState starts
 * the walk, and Update keeps re-issuing the move until the enemy is within ARRIVAL_DISTANCE. It
 * then stops, calls Activate once and faces the point's forward while ComponentEmotes.Duration
 * stays positive. ExitState releases a point that is still held.
 */
namespace Game.Gameplay.AI
{
    // The robot walks to the emote point EmotesManager gave it, plays the emote there (ComponentEmotes) and leaves it when it ends.
    public class EmoteState : AIState
    {
        /// <summary>
        /// False while walking to the point and true after Activate, so Activate is not called
        /// again on later updates.
        /// </summary>
        private bool m_IsActivated;

        public EmoteState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid => this.IsCalm && this.Owner.Emotes.EmotePoint != null;

        protected override int AnimState => 2;

        public override void EnterState()
        {
            base.EnterState();

            this.m_IsActivated = false;
            this.MoveTo(this.Owner.Emotes.EmotePoint.Position);
        }

        public override void ExitState()
        {
            base.ExitState();

            // Interrupted or finished: give the point back.
            if (this.Owner.Emotes.EmotePoint != null)
            {
                this.Owner.Emotes.Deactivate();
            }
            this.m_IsActivated = false;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            ComponentEmotes emotes = this.Owner.Emotes;
            EmotePoint point = emotes.EmotePoint;

            if (this.m_IsActivated == false)
            {
                if (this.GetDistance(point.Position) > ARRIVAL_DISTANCE)
                {
                    this.MoveTo(point.Position);
                    return;
                }

                this.Stop();
                emotes.Activate();
                this.m_IsActivated = true;
                return;
            }

            this.RotateTowards(point.Forward, this.Config.IdleRotationSpeed, deltaTime);

            // While Duration is above zero the robot only keeps turning; at zero or below it
            // releases the point.
            if (emotes.Duration > 0)
            {
                return;
            }

            emotes.Deactivate();
        }

        public override void Clean()
        {
            base.Clean();
            this.m_IsActivated = false;
        }
    }
}
