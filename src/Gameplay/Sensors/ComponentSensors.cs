/*
 * Runs two groups of sensors for an agent: SensorBase objects registered through Add, and
 * ComponentSensor components found among the agent's children when it initializes. Lifecycle calls
 * fan out to both groups in a fixed order. Initialize handles component sensors first, while
 * deinitialize and update handle registered sensors first. Spawn and respawn clean the registered
 * sensors before forwarding to the components, and Respawned reaches the components only. Add also
 * records the most recent eyes and waypoints sensors as properties.
 */
using System.Collections.Generic;

namespace Game.Gameplay
{
    public class ComponentSensors : AgentComponent
    {
        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private List<ComponentSensor> m_ComponentSensors = new List<ComponentSensor>(4);
        /// <summary>
        /// Add itself makes no Initialize call, so a sensor added after OnInitialize has run is
        /// never initialized by this component.
        /// </summary>
        private List<SensorBase> m_Sensors = new List<SensorBase>(4);

        #endregion

        //-----------------------------------------------------------------
        #region Properties
        //-----------------------------------------------------------------

        public SensorEyes Eyes
        {
            // Holds the last SensorEyes passed to Add and stays null until one is added.
            get;
            private set;
        }
        public SensorWaypoints Waypoints
        {
            get;
            private set;
        }

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        // Registers a sensor the owner creates; it is initialized with this component.
        public void Add(SensorBase sensor)
        {
            m_Sensors.Add(sensor);

            // A later sensor of the same type replaces the property, but every added sensor stays
            // in the list and keeps updating. Because of else-if, a sensor matching both types
            // fills only Eyes.
            if (sensor is SensorEyes eyes)
            {
                Eyes = eyes;
            }
            else if (sensor is SensorWaypoints waypoints)
            {
                Waypoints = waypoints;
            }
        }

        #endregion

        //-----------------------------------------------------------------
        #region AgentComponent Implementation
        //-----------------------------------------------------------------

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            // Passing true also finds sensors on inactive children.
            GetComponentsInChildren(true, m_ComponentSensors);
            // The component sensors are reached through their IAgentComponent entry points.
            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Initialize(agent);
            }
            for (int i = 0; i < m_Sensors.Count; i++)
            {
                m_Sensors[i].Initialize();
            }
        }

        protected override void OnDeinitialize(Agent agent)
        {
            // Teardown runs in the reverse order of OnInitialize: registered sensors first, then
            // component sensors.
            for (int i = 0; i < m_Sensors.Count; i++)
            {
                m_Sensors[i].Deinitialize();
            }
            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Deinitialize(agent);
            }
            base.OnDeinitialize(agent);
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            // Registered sensors drop their state before the component sensors spawn.
            CleanSensors();
            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Spawn(agent);
            }
        }

        protected override void OnRespawn(Agent agent)
        {
            base.OnRespawn(agent);

            CleanSensors();
            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Respawn(agent);
            }
        }

        /// <summary>
        /// Registered sensors have no Respawned step, so only component sensors get this call.
        /// </summary>
        protected override void OnRespawned(Agent agent)
        {
            base.OnRespawned(agent);

            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Respawned(agent);
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // Each frame the registered sensors update before the component sensors.
            for (int i = 0; i < m_Sensors.Count; i++)
            {
                m_Sensors[i].Update(deltaTime);
            }
            for (int i = 0; i < m_ComponentSensors.Count; i++)
            {
                ((IAgentComponent)m_ComponentSensors[i]).Update(deltaTime);
            }
        }

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        private void CleanSensors()
        {
            // Called on both spawn and respawn.
            for (int i = 0; i < m_Sensors.Count; i++)
            {
                m_Sensors[i].Clean();
            }
        }

        #endregion
    }
}
