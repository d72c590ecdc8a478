/*
 * Base for game agents. It caches the Unity components on its GameObject and forwards the
 * lifecycle to the IAgentComponent behaviours found there. Initialize must come first: it caches
 * components, builds attributes, runs the subclass hook, initializes each behaviour and leaves the
 * object inactive. Spawn and Respawn activate the agent and place it at a spawn point, and Despawn
 * informs the behaviours and deactivates it. Each Unity update ticks attributes and then the
 * behaviours in list order. OnDestroy deinitializes behaviours only if Initialize completed.
 */
using System.Collections.Generic;
using Game.RPG;
using Game.Settings;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay
{
    public abstract class Agent : BaseBehaviour
    {
        //-----------------------------------------------------------------
        #region Serialized Fields
        //-----------------------------------------------------------------

        [SerializeField]
        private Transform m_TargetPosition;

        #endregion

        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private List<IAgentComponent> m_Components = new List<IAgentComponent>(8);
        /// <summary>
        /// Set only after every behaviour has been initialized, so an agent destroyed before
        /// Initialize finishes does not deinitialize behaviours that never started.
        /// </summary>
        private bool m_IsInitialized;

        #endregion

        //-----------------------------------------------------------------
        #region Properties
        //-----------------------------------------------------------------

        public GameplayDirector GameplayDirector
        {
            get;
            private set;
        }
        public AgentSettings Settings
        {
            get;
            private set;
        }
        public AgentSpawnPoint SpawnPoint
        {
            get;
            private set;
        }
        public Animator Animator
        {
            get;
            private set;
        }
        public NavMeshAgent NavMeshAgent
        {
            get;
            private set;
        }
        public AudioSource Audio
        {
            get;
            private set;
        }
        public AudioSource AudioEmotes
        {
            get;
            private set;
        }
        public Speaker Speaker
        {
            get;
            private set;
        }
        public AttributeManager Attributes
        {
            get;
            private set;
        }
        public ComponentEmotes Emotes
        {
            get;
            private set;
        }
        public Vector3 TargetPosition => GetTargetPosition();
        public virtual bool IsHidden => false;
        public virtual bool IsCrouching => false;
        /// <summary>
        /// Any nonzero NavMeshAgent velocity counts as moving; an agent without a NavMeshAgent
        /// never counts as moving by this test.
        /// </summary>
        public virtual bool IsMoving => NavMeshAgent != null && NavMeshAgent.velocity.magnitude > 0;
        public virtual float MaxHealth => 100;

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        public void Initialize(GameplayDirector director, AgentSettings settings)
        {
            GameplayDirector = director;
            Settings = settings;
            // The true argument lets this find an Animator on inactive children too.
            Animator = GetComponentInChildren<Animator>(true);
            NavMeshAgent = GetComponent<NavMeshAgent>();
            Audio = GetComponent<AudioSource>();
            AudioEmotes = GetEmotesAudio();
            // Speaker stays null when no emote audio source was found.
            Speaker = AudioEmotes != null ? new Speaker(AudioEmotes) : null;
            Emotes = GetComponent<ComponentEmotes>();
            Attributes = new AttributeManager();
            Attributes.Initialize();

            // Behaviours are collected before the subclass hook, and the hook runs after the
            // cached components above are set.
            LoadComponents();

            OnInitialize();
            // Behaviours are initialized after OnInitialize, so they can already use what the
            // subclass created, such as Enemy's sensors and managers.
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Initialize(this);
            }
            m_IsInitialized = true;
            OnInitialized();

            // Agents wait inactive until they are spawned.
            SetActive(false);
        }

        public void Spawn(AgentSpawnPoint spawnPoint)
        {
            SpawnPoint = spawnPoint;
            SetActive(true);
            // Placement follows activation, and OnSpawn follows placement, so behaviours are told
            // only once the agent stands at its point.
            PlaceAt(spawnPoint);
            OnSpawn(spawnPoint);
        }

        public void Respawn(SpawnPoint spawnPoint)
        {
            // Any SpawnPoint is accepted, but SpawnPoint is replaced only when it is an
            // AgentSpawnPoint; otherwise the previous one is kept.
            AgentSpawnPoint agentSpawnPoint = spawnPoint as AgentSpawnPoint;
            if (agentSpawnPoint != null)
            {
                SpawnPoint = agentSpawnPoint;
            }
            // Unlike Spawn, behaviours get Respawn before activation and placement, and Respawned
            // through OnRespawn afterwards.
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Respawn(this);
            }
            SetActive(true);
            PlaceAt(spawnPoint);
            OnRespawn(spawnPoint);
        }

        public void Despawn()
        {
            // Behaviours hear Despawn while the GameObject is still active.
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Despawn(this);
            }
            SetActive(false);
        }

        #endregion

        //-----------------------------------------------------------------
        #region Agent Hooks
        //-----------------------------------------------------------------

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnSpawn(AgentSpawnPoint spawnPoint)
        {
            // Subclasses overriding OnSpawn or OnRespawn must call base, or behaviours never
            // receive Spawn or Respawned.
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Spawn(this);
            }
        }

        protected virtual void OnRespawn(SpawnPoint spawnPoint)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Respawned(this);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            float deltaTime = Time.deltaTime;
            // Attributes tick before behaviours, and both use this frame's Time.deltaTime.
            Attributes.Update(deltaTime);
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Update(deltaTime);
            }
        }

        protected virtual Vector3 GetTargetPosition()
        {
            // Falls back to the agent's own position when no target transform is assigned.
            return m_TargetPosition != null ? m_TargetPosition.position : Position;
        }

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        private void OnDestroy()
        {
            if (!m_IsInitialized)
            {
                return;
            }
            m_IsInitialized = false;
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Deinitialize(this);
            }
        }

        private void LoadComponents()
        {
            m_Components.Clear();
            // GetComponents returns components on this GameObject only, not on children.
            IAgentComponent[] components = GetComponents<IAgentComponent>();
            for (int i = 0; i < components.Length; i++)
            {
                // Sensors are run by the agent's ComponentSensors.
                if (components[i] is ComponentSensor)
                {
                    continue;
                }
                m_Components.Add(components[i]);
            }
        }

        private AudioSource GetEmotesAudio()
        {
            // Emote voices play from the emote bubble, so hiding the bubble silences them.
            EmoteHUDControl emoteControl = GetComponentInChildren<EmoteHUDControl>(true);
            return emoteControl != null ? emoteControl.GetComponent<AudioSource>() : null;
        }

        private void PlaceAt(SpawnPoint spawnPoint)
        {
            SetPositionAndRotation(spawnPoint.Position, spawnPoint.Forward);
            if (NavMeshAgent != null)
            {
                // Warp moves the NavMeshAgent to the new position so that it does not keep its old
                // position after the transform moves.
                NavMeshAgent.Warp(spawnPoint.Position);
            }
        }

        #endregion
    }
}
