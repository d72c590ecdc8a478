/*
 * Base class for collider triggers. It turns Unity trigger callbacks from objects tagged "Player"
 * or "Enemy" that carry an Agent component into the public AgentEnter, AgentExit and AgentStay
 * events and into virtual hooks for each type. Initialize stores the director before calling
 * OnInitialize, so subclasses can already use GameplayDirector there. Reset forwards to OnReset,
 * and Deinitialize drops every event subscriber. The editor gizmo draws a box or sphere collider
 * in m_EditorColor.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Collider))]
    public class Trigger : BaseBehaviour, IGameplayObject
    {
        #region Events
        /// <summary>
        /// The explicit add and remove forward to private backing events, which lets Deinitialize
        /// clear every subscriber by assigning null.
        /// </summary>
        public event Action<Agent> AgentEnter { add { m_AgentEnter += value; } remove { m_AgentEnter -= value; } }
        public event Action<Agent> AgentExit { add { m_AgentExit += value; } remove { m_AgentExit -= value; } }
        public event Action<Agent> AgentStay { add { m_AgentStay += value; } remove { m_AgentStay -= value; } }

        private event Action<Agent> m_AgentEnter;
        private event Action<Agent> m_AgentExit;
        private event Action<Agent> m_AgentStay;
        #endregion


        [SerializeField] private Color m_EditorColor;


        private bool m_IsInitialized;


        protected GameplayDirector GameplayDirector { get; private set; }


        protected virtual void OnInitialize() { }

        protected virtual void OnPlayerEnter(Player player) { }
        protected virtual void OnPlayerExit(Player player) { }

        protected virtual void OnPlayerStay(Player player) { }

        protected virtual void OnEnemyEnter(Enemy enemy) { }
        protected virtual void OnEnemyExit(Enemy enemy) { }

        protected virtual void OnReset() { }


        bool IGameplayObject.IsInitialized => m_IsInitialized;
        GameplayDirector IGameplayObject.GameplayDirector => GameplayDirector;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            // OnInitialize runs while m_IsInitialized is still false.
            OnInitialize();
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
            // Only the subscribers are dropped; GameplayDirector and m_IsInitialized keep their
            // values.
            m_AgentEnter = null;
            m_AgentExit = null;
            m_AgentStay = null;
        }

        void IGameplayObject.Reset()
        {
            OnReset();
        }


        private void OnTriggerEnter(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");

            if (!isPlayer && !isEnemy) return;

            // The Agent must be on the collider's own object, not on a parent.
            Agent agent = other.GetComponent<Agent>();
            if (agent == null) return;

            // Event subscribers are notified before the subclass hooks run.
            m_AgentEnter.SafeInvoke(agent);

            // The `as` cast gives null when an object tagged "Enemy" holds an Agent that is not an
            // Enemy, and the hook then receives null.
            if (isEnemy)
                OnEnemyEnter(agent as Enemy);

            // The player hook depends on the Agent's type, not on the tag.
            Player player = agent as Player;
            if (player == null) return;

            OnPlayerEnter(player);
        }
        private void OnTriggerExit(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");

            if (!isPlayer && !isEnemy) return;

            Agent agent = other.GetComponent<Agent>();
            if (agent == null) return;

            m_AgentExit.SafeInvoke(agent);

            if (isEnemy)
                OnEnemyExit(agent as Enemy);

            Player player = agent as Player;
            if (player == null) return;

            OnPlayerExit(player);
        }
        private void OnTriggerStay(Collider other)
        {
            bool isPlayer = other.CompareTag("Player");
            bool isEnemy = other.CompareTag("Enemy");

            if (!isPlayer && !isEnemy) return;

            Agent agent = other.GetComponent<Agent>();
            if (agent == null) return;

            m_AgentStay.SafeInvoke(agent);

            // Stay has no enemy hook. The player hook is chosen by tag here, so it receives null
            // if the tagged object's Agent is not a Player.
            if (isPlayer)
                OnPlayerStay(agent as Player);
        }


        private void OnDrawGizmos()
        {
            Color originColor = Gizmos.color;
            Gizmos.color = m_EditorColor;

            Collider collider = GetComponent<Collider>();
            if (collider is BoxCollider boxCollider)
            {
                // The matrix applies the object's rotation and scale so the cube matches the
                // BoxCollider.
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
                Gizmos.matrix = m;

                Gizmos.DrawCube(boxCollider.center, boxCollider.size);
                return;
            }

            if (collider is SphereCollider sphereCollider)
            {
                // The radius is scaled by the x component of lossyScale only.
                Gizmos.DrawSphere(sphereCollider.transform.position + sphereCollider.center,
                                  sphereCollider.radius * sphereCollider.transform.lossyScale.x);
                return;
            }
        }
    }
}
