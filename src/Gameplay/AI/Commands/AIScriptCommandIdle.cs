/*
 * Scripted step that keeps the animator's Idle flag on from activation until deactivation. Its
 * length comes from the base duration timer.
 */
namespace Game.Gameplay.AI
{
    public class AIScriptCommandIdle : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.Idle;

        protected override void OnActivate()
        {
            base.OnActivate();
            Owner.Animator.SetBool("Idle", true);
        }
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Owner.Animator.SetBool("Idle", false);
        }
    }
}
