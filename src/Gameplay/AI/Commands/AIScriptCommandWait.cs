/*
 * Wait command whose update marks it finished on the first update when the data's Duration is
 * negative; its update sets nothing in other cases.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandWait : AIScriptCommand
    {
        private Player m_Player;

        public override ECommandType Type => ECommandType.Wait;

        #region Methods: AIScriptCommand

        protected override void OnActivate()
        {
            base.OnActivate();

            // Reads the director's player again on each activation.
            this.m_Player = this.Owner.GameplayDirector.Player;
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (this.Data.Duration < 0f)
            {
                this.IsFinished = true;
                return;
            }
        }

        #endregion
    }
}
