/*
 * Base for an agent's sensors. It holds the owning agent and exposes Initialize, Deinitialize,
 * Update and Clean, each forwarding to an overridable hook that does nothing by default.
 * Subclasses that subscribe to messages in OnInitialize depend on Deinitialize being called to
 * unsubscribe.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay
{
    public abstract class SensorBase
    {
        public SensorBase(Agent agent)
        {
            this.Owner = agent;
        }

        /// <summary>
        /// Set once by the constructor; the private setter keeps subclasses from changing a
        /// sensor's owner.
        /// </summary>
        protected Agent Owner { get; private set; }

        #region Methods: initialization

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDeinitialize()
        {
        }

        protected virtual void OnClean()
        {
        }

        #endregion

        #region Methods: update
        protected virtual void OnUpdate(float deltaTime)
        {
        }

        #endregion

        #region Public Methods

        public void Initialize()
        {
            this.OnInitialize();
        }

        public void Deinitialize()
        {
            this.OnDeinitialize();
        }

        public void Update(float deltaTime)
        {
            this.OnUpdate(deltaTime);
        }

        public void Clean()
        {
            this.OnClean();
        }

        #endregion
    }
}
