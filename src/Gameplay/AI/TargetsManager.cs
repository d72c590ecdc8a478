/*
 * Rebuilds the enemy's Target from scratch on each Update. An agent seen by its own eyes wins.
 * Otherwise the newest fact from GetLastFactToInspect becomes an agent, position or object target.
 * The fact used is remembered so that SetInspected can mark it invalid once it has been dealt
 * with, while Clean forgets it without touching the fact. Because Update clears first, a target
 * that leaves both the eyes and the facts ends with Type None.
 */
namespace Game.Gameplay.AI
{
    // The enemy's current target: the agent its eyes see, else the newest fact it has not dealt with.
    public class TargetsManager
    {
        private IAIEntity m_AIEntity;
        private Fact m_Fact;

        public TargetsManager(IAIEntity aiEntity)
        {
            this.m_AIEntity = aiEntity;
            this.Target = new Target();
        }

        /// <summary>
        /// A single Target instance is reused and overwritten in place, so anyone holding the
        /// reference sees each update's result.
        /// </summary>
        public Target Target { get; private set; }

        #region Public methods

        public void Update()
        {
            this.m_Fact = null;
            this.Target.Clear();

            SensorEyes eyes = this.m_AIEntity.Sensors.Eyes;
            if (eyes != null && eyes.Target != null)
            {
                this.Target.Type = ETargetType.Agent;
                this.Target.Agent = eyes.Target;
                this.Target.Position = eyes.Target.Position;
                // Own sight returns before facts are read, so m_Fact stays null and a later
                // SetInspected invalidates nothing.
                return;
            }

            Fact fact = this.m_AIEntity.Facts.GetLastFactToInspect();
            if (fact == null)
            {
                return;
            }

            // A fact type not listed leaves Type as None but still falls through to record Sender
            // and m_Fact.
            switch (fact.Type)
            {
                case EFactType.TargetVisual:
                    // A hidden agent that these eyes do not see is out of track.
                    if (fact.TargetVisual == null || fact.TargetVisual.IsHidden)
                    {
                        return;
                    }
                    this.Target.Type = ETargetType.Agent;
                    this.Target.Agent = fact.TargetVisual;
                    this.Target.Position = fact.TargetVisual.Position;
                    break;

                case EFactType.TargetLost:
                    this.Target.Type = ETargetType.Position;
                    this.Target.Agent = fact.TargetVisual;
                    this.Target.Position = fact.Position;
                    break;

                case EFactType.TargetObject:
                    if (fact.TargetObject == null)
                    {
                        return;
                    }
                    this.Target.Type = ETargetType.Object;
                    this.Target.AttractiveObject = fact.TargetObject;
                    this.Target.Position = fact.TargetObject.Position;
                    break;
            }

            this.Target.Sender = fact.Sender;
            this.m_Fact = fact;
        }

        // The target has been searched: its fact is done with.
        public void SetInspected()
        {
            if (this.m_Fact != null)
            {
                this.m_Fact.IsValid = false;
            }

            this.Clean();
        }

        public void Clean()
        {
            this.m_Fact = null;
            this.Target.Clear();
        }

        #endregion
    }
}
