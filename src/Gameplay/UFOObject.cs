/*
 * Secret that counts as discovered once its interactive object finishes. It then sends
 * Secret.Discovered once, waits m_Delay seconds and plays m_Sound once through the frontend audio
 * source. After that, updates return early.
 */
using UnityEngine;


namespace Game.Gameplay
{
    public class UFOObject : BaseBehaviour, IGameplayObject, ISecret
    {
        [SerializeField]
        private AudioClip m_Sound;

        [SerializeField]
        private float m_Delay;

        private GameplayDirector m_Director;

        private InteractiveObject m_Interactive;

        private float m_AudioTime;

        private bool m_IsSoundFinished;

        private bool m_IsDiscovered;

        /// <summary>
        /// Initialized simply means Initialize has supplied a director.
        /// </summary>
        bool IGameplayObject.IsInitialized => m_Director != null;

        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            m_Interactive = GetComponent<InteractiveObject>();
        }

        void IGameplayObject.Reset()
        {
        }

        bool ISecret.IsDiscovered => m_IsDiscovered;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_Director == null)
            {
                return;
            }
            if (m_IsSoundFinished)
            {
                return;
            }
            // The InteractiveObject must exist on the same object, since it is read here without a
            // null check.
            if (!m_Interactive.IsFinished)
            {
                return;
            }
            if (!m_IsDiscovered)
            {
                Messages.Send(MessageID.Secret.Discovered, this, null);
                m_IsDiscovered = true;
            }
            // The first qualifying frame loads the delay and later frames count it down. With
            // m_Delay 3 the sound plays about 3 seconds later; with m_Delay 0 or less it plays on
            // that first frame.
            if (m_AudioTime <= 0f)
            {
                m_AudioTime = m_Delay;
            }
            else
            {
                m_AudioTime -= Time.deltaTime;
            }
            if (m_AudioTime <= 0f)
            {
                m_IsSoundFinished = true;
                m_Director.Scene.Frontend.AudioSource.PlayOneShot(m_Sound);
            }
        }
    }
}
