/*
 * Drives an animator integer "state" for a hanging body. Idle and Stop choose 1 or 0 and store it,
 * a player entering the trigger sets 2, and LateUpdate reapplies the stored value every frame.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class HangingBody : BaseBehaviour, IGameplayObject
    {
        private GameplayDirector m_GameplayDirector;

        private Animator m_Animator;

        private int m_Param;

        private bool m_IsInitialized;

        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector => m_GameplayDirector;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_GameplayDirector = director;
            m_Animator = GetComponent<Animator>();
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        /// <summary>
        /// Needs Initialize to have run first, because SetState uses the animator fetched there.
        /// </summary>
        public void Idle()
        {
            SetState(1);
            m_Param = 1;
        }

        public void Stop()
        {
            SetState(0);
            m_Param = 0;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }
            SetState(2);
        }

        /// <summary>
        /// Writes m_Param every frame, so the 2 set on player contact is replaced by the stored
        /// state at the next LateUpdate.
        /// </summary>
        private void LateUpdate()
        {
            SetState(m_Param);
        }

        private void SetState(int state)
        {
            m_Animator.SetInteger("state", state);
        }
    }
}
