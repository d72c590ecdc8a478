/*
 * Base for scripted AI steps. A runner calls Initialize once to bind the agent, then Activate with
 * the step's data, then Update each frame until IsFinished, then Deactivate. Activate resets
 * IsFinished, restarts the timer from Data.Duration, runs the subclass hook and plays the optional
 * sound.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public abstract class AIScriptCommand
    {
        public abstract ECommandType Type { get; }
        public bool IsFinished { get; protected set; }
        public AIScriptCommandData Data { get; private set; }
        protected Agent Owner { get; private set; }
        protected float m_Duration;

        protected virtual void OnActivate() { }
        protected virtual void OnDeactivate() { }
        /// <summary>
        /// A negative Duration means no timeout, so only the subclass can finish the step. A
        /// Duration of zero finishes it on the first update.
        /// </summary>
        protected virtual void OnUpdate(float deltaTime)
        {
            if (Data.Duration < 0)
            {
                return;
            }
            m_Duration -= deltaTime;
            if (m_Duration <= 0)
            {
                IsFinished = true;
            }
        }

        public void Initialize(Agent agent)
        {
            Owner = agent;
            Owner.NavMeshAgent.updatePosition = true;
            Owner.NavMeshAgent.updateRotation = true;
        }
        public void Activate(AIScriptCommandData data)
        {
            Data = data;
            IsFinished = false;
            m_Duration = Data.Duration;
            OnActivate();
            PlaySound();
        }
        /// <summary>
        /// Subclass cleanup runs before the step is marked finished.
        /// </summary>
        public void Deactivate()
        {
            OnDeactivate();
            IsFinished = true;
        }
        public void Update(float deltaTime)
        {
            OnUpdate(deltaTime);
        }
        private void PlaySound()
        {
            if (Data.Sound == null)
            {
                return;
            }
            Owner.Audio.PlayOneShot(Data.Sound);
        }
    }
}
