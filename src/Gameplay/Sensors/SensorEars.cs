/*
 * Hearing sensor that listens for noise messages and records them as object facts in the owner's
 * memory. Initialization reads the hearing range and subscribes, and deinitialization
 * unsubscribes. A noise within range is recorded. A noise beyond range is still recorded when this
 * owner is the enemy nearest to it, so a noise outside every range is picked up by the closest
 * enemy. Facts added here are kept local.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay
{
    public class SensorEars : SensorBase
    {
        private float m_Range;

        public SensorEars(Agent owner) : base(owner)
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.m_Range = (this.Owner as IAIEntity).AIConfig.HearingRange;

            Messages.Subscribe(MessageID.Noise.Appeared, this, this.OnNoiseAppeared);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            Messages.Unsubscribe(MessageID.Noise.Appeared, this, this.OnNoiseAppeared);
        }

        #region Methods: Messages

        private void OnNoiseAppeared(object sender, object data)
        {
            // The message sender is the noise source, read as an attractive object.
            IAttractiveObject attractive = sender as IAttractiveObject;

            float distance = Vector3.Distance(attractive.Position, this.Owner.Position);
            if (distance > this.m_Range)
            {
                // Check if could be reached by another ai
                Agent nearestAgent = this.GetNearestAgent(attractive);
                if (nearestAgent != this.Owner) {
                    return;
                }
            }

            // Send fact to memory
            IAIEntity entity = this.Owner as IAIEntity;
            FactsManager factsManager = entity.Facts;

            Fact fact = factsManager.GetEmptyFact();
            fact.Type = EFactType.TargetObject;
            fact.Sender = entity;
            fact.MaxDistance = this.m_Range;
            fact.TargetObject = attractive;
            fact.Lifetime = entity.AIConfig.NoiseTargetLifetime;

            // false keeps the heard noise in this AI's memory only; the range stored as
            // MaxDistance matters only when a fact is sent.
            factsManager.AddFact(fact, false);
        }

        #endregion

        /// <summary>
        /// Starts with the owner as the answer, so an empty enemy list keeps it. Otherwise the
        /// strictly closest enemy wins, and ties go to the earlier one in the list.
        /// </summary>
        private Agent GetNearestAgent(IAttractiveObject obj)
        {
            float nearestDistance = float.MaxValue;
            Agent nearest = Owner;

            foreach (Enemy enemy in this.Owner.GameplayDirector.Enemies)
            {
                float distance = Vector3.Distance(enemy.Position, obj.Position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = enemy;
                }
            }

            return nearest;
        }
    }
}
