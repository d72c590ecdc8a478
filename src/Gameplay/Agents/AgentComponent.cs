/*
 * Base for agent behaviours that Agent drives through IAgentComponent. The explicit interface
 * methods forward each lifecycle call to a protected virtual hook for subclasses to override.
 * Initialize stores the owning agent before its hook, so Owner is already set inside OnInitialize.
 * Deinitialize runs its hook before clearing Owner. Despawn has no hook and does nothing.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public abstract class AgentComponent : MonoBehaviour, IAgentComponent
    {
        //-----------------------------------------------------------------
        #region Properties
        //-----------------------------------------------------------------

        public Agent Owner
        {
            get;
            private set;
        }

        #endregion

        //-----------------------------------------------------------------
        #region Hooks
        //-----------------------------------------------------------------

        protected virtual void OnInitialize(Agent agent)
        {
        }

        protected virtual void OnDeinitialize(Agent agent)
        {
        }

        protected virtual void OnSpawn(Agent agent)
        {
        }

        protected virtual void OnRespawn(Agent agent)
        {
        }

        protected virtual void OnRespawned(Agent agent)
        {
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }

        #endregion

        //-----------------------------------------------------------------
        #region IAgentComponent
        //-----------------------------------------------------------------

        void IAgentComponent.Initialize(Agent agent)
        {
            Owner = agent;
            OnInitialize(agent);
        }

        void IAgentComponent.Deinitialize(Agent agent)
        {
            OnDeinitialize(agent);
            Owner = null;
        }

        void IAgentComponent.Spawn(Agent agent)
        {
            OnSpawn(agent);
        }

        void IAgentComponent.Despawn(Agent agent)
        {
        }

        /// <summary>
        /// Agent calls Respawn before it reactivates and places itself and Respawned afterwards, so
        /// OnRespawn sees the old position and OnRespawned the new one.
        /// </summary>
        void IAgentComponent.Respawn(Agent agent)
        {
            OnRespawn(agent);
        }

        void IAgentComponent.Respawned(Agent agent)
        {
            OnRespawned(agent);
        }

        void IAgentComponent.Update(float deltaTime)
        {
            OnUpdate(deltaTime);
        }

        #endregion
    }
}
