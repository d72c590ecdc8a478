/*
 * Keeps the robot stopped with the attack emote shown, turns it toward the target player and calls
 * Player.Catch on each update while CanCatch holds. Leaving the state hides the emote.
 */
namespace Game.Gameplay.AI
{
    // The robot catches the player it sees within AIConfig.CatchRange: Player.Catch busts the player.
    public class AttackState : AIState
    {
        public AttackState(IAIEntity aiEntity) : base(aiEntity)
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
                return this.CanCatch;
            }
        }

        protected override int AnimState => 6;

        public override void EnterState()
        {
            base.EnterState();

            this.Stop();
            this.ShowEmote(this.Config.AttackEmoteID);
        }

        public override void ExitState()
        {
            base.ExitState();
            this.HideEmote();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            Player player = this.Target.Agent as Player;
            // Rotation runs before the CanCatch check, so the robot keeps facing a player who has
            // just stepped out of range or sight.
            this.RotateTowards(player.Position - this.Owner.Position, this.Config.AlertRotationSpeed, deltaTime);

            if (this.CanCatch == false)
            {
                return;
            }

            player.Catch(this.Owner);
        }
    }
}
