/*
 * An agent with AI. On initialization it picks up its AIConfig, ComponentSensors and
 * AIStateMachine, creates its blackboard, facts and targets managers, and registers eye, ear and
 * waypoint sensors. Each frame it counts down the alert timer and updates the blackboard, facts
 * and targets. Only then does the base agent tick its behaviours, so sensors and the state machine
 * act on this frame's target. Spawn and respawn wipe this memory before behaviours hear of it.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay
{
    public class Enemy : Agent, IAIEntity
    {
        //-----------------------------------------------------------------
        #region Serialized Fields
        //-----------------------------------------------------------------

        [SerializeField]
        private Transform m_Eyes;

        #endregion

        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private AIStateMachine m_StateMachine;
        /// <summary>
        /// Seconds of alert left, where zero means not alerted; SetAlert can only lengthen it.
        /// </summary>
        private float m_AlertTime;

        #endregion

        //-----------------------------------------------------------------
        #region Properties
        //-----------------------------------------------------------------

        public AIConfig AIConfig
        {
            get;
            private set;
        }
        public ComponentSensors Sensors
        {
            get;
            private set;
        }
        public FactsManager Facts
        {
            get;
            private set;
        }
        public TargetsManager Targets
        {
            get;
            private set;
        }
        public Blackboard Blackboard
        {
            get;
            private set;
        }
        public bool IsPursuit => m_StateMachine.IsPursuitState;
        public bool IsAlert => m_AlertTime > 0;

        Agent IAIEntity.Owner => this;

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        // The enemy stays alerted for at least the given time (SensorEyes: on sighting a visible player).
        public void SetAlert(float duration)
        {
            // Max keeps the longer alert: with 5 s left, SetAlert(3) leaves 5 and SetAlert(8) sets
            // 8.
            m_AlertTime = Mathf.Max(m_AlertTime, duration);
        }

        #endregion

        //-----------------------------------------------------------------
        #region Agent Implementation
        //-----------------------------------------------------------------

        protected override void OnInitialize()
        {
            base.OnInitialize();

            AIConfig = GetComponent<AIConfig>();
            Sensors = GetComponent<ComponentSensors>();
            m_StateMachine = GetComponent<AIStateMachine>();

            Blackboard = new Blackboard();
            Facts = new FactsManager(this);
            Targets = new TargetsManager(this);

            // The eye sensor falls back to the root transform when no eye transform is assigned.
            Sensors.Add(new SensorEyes(this, m_Eyes != null ? m_Eyes : transform));
            Sensors.Add(new SensorEars(this));
            Sensors.Add(new SensorWaypoints(this));
        }

        protected override void OnSpawn(AgentSpawnPoint spawnPoint)
        {
            // Memory is wiped before base so behaviours' Spawn hooks start from empty facts and
            // targets.
            ResetMemory();
            base.OnSpawn(spawnPoint);
        }

        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            // A respawn also cleans the state machine, which a first spawn does not.
            m_StateMachine.Clean();
            ResetMemory();
            base.OnRespawn(spawnPoint);
        }

        protected override void OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (m_AlertTime > 0)
            {
                // Clamped at zero: 0.01 s left minus a 0.02 s frame gives 0, not a negative time.
                m_AlertTime = Mathf.Max(0, m_AlertTime - deltaTime);
            }
            Blackboard.Update(deltaTime);
            // Facts update before Targets because Targets reads the last fact to inspect.
            Facts.Update(deltaTime);
            Targets.Update();

            // Components: sensors, state machine, emotes.
            base.OnUpdate();
        }

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        private void ResetMemory()
        {
            m_AlertTime = 0;
            Blackboard.Reset();
            Facts.Clean();
            Targets.Clean();
        }

        #endregion
    }
}
