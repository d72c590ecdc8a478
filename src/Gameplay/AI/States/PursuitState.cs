/*
 * Chases the target agent at the owner's run speed while showing the alert emote, and restores
 * normal speed and hides the emote on exit. Each update it moves towards the agent until it is
 * within AIConfig.PursuitStopDistance, then stops and turns to face it.
 */
namespace Game.Gameplay.AI
{
    // The robot runs after the player it sees (or that another robot reported), up to AIConfig.PursuitStopDistance.
    // AIStateMachine.IsPursuitState (Enemy.IsPursuit) is true while this state runs.
    public class PursuitState : AIState
    {
        public PursuitState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid
        {
            get
            {
                if (this.IsDisabled || this.IsCharmed)
                {
                    return false;
                }
                // This becomes false as soon as CanCatch is true, even while still chasing.
                return this.IsChasing && this.CanCatch == false;
            }
        }

        protected override int AnimState => 5;

        public override void EnterState()
        {
            base.EnterState();

            this.Owner.NavMeshAgent.speed = this.Owner.Settings.RunSpeed;
            this.ShowEmote(this.Config.AlertEmoteID);
        }

        public override void ExitState()
        {
            base.ExitState();

            this.Owner.NavMeshAgent.speed = this.Owner.Settings.Speed;
            this.HideEmote();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            Agent target = this.Target.Agent;
            if (this.GetDistance(target.Position) > this.Config.PursuitStopDistance)
            {
                this.MoveTo(target.Position);
                return;
            }

            this.Stop();
            // The direction is target minus owner position, so within stop distance the robot
            // stands and keeps facing the player.
            this.RotateTowards(target.Position - this.Owner.Position, this.Config.AlertRotationSpeed, deltaTime);
        }
    }
}
