using System;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Zakladni strasidelny objekt
    /// </summary>
    public abstract class ScaryObject : BaseBehaviour, IGameplayObject
    {
        [SerializeField] private FloatRange m_Duration;
        [SerializeField] private Sounds m_Sounds;
        [SerializeField] private bool m_FinishAfterActivation;

        /// <summary>
        /// Flag zda byl objekt jiz inicializovan
        /// </summary>
        private bool m_IsInitialized;
        /// <summary>
        /// Cas deaktivace objektu
        /// </summary>
        private float m_DeactivationTime;

        private AudioSource m_AudioSource;
        protected GameplayDirector m_Director;

        /// <summary>
        /// Flag zda je objekt jiz zpracovany
        /// (pokud true, opakovana aktivace objektu nebude mozna)
        /// </summary>
        protected bool m_IsFinished;

        #region Virtual Methods
        /// <summary>
        /// Inizalizace
        /// </summary>
        protected virtual void OnInitialize() { }
        /// <summary>
        /// Reset
        /// </summary>
        protected virtual void OnReset() { }
        /// <summary>
        /// Deinicializace
        /// </summary>
        protected virtual void OnDeinitialize() { }
        /// <summary>
        /// Aktivace objektu
        /// </summary>
        protected virtual void OnActivate() { }
        /// <summary>
        /// Deaktivace objektu
        /// </summary>
        protected virtual void OnDeactivate() { }
        #endregion

        /// <summary>
        /// Aktivace objektu
        /// </summary>
        public void Activate()
        {
            if (m_IsFinished)
                return;

            // A random time from m_Duration that OnUpdate counts down to call Deactivate; e.g. 2.5
            // deactivates after 2.5 s. A value of 0 or less never deactivates.
            m_DeactivationTime = m_Duration.GetRandomValue();

            OnActivate();
            PlayAudio(m_Sounds.m_ActivationSound);
            // Without m_FinishAfterActivation, a repeated Activate draws a new time and restarts
            // the countdown.
            Finish();
        }
        /// <summary>
        /// Deaktivace objektu
        /// </summary>
        public void Deactivate()
        {
            // Calling this directly leaves the countdown running, so OnUpdate calls it again when
            // the countdown expires.
            OnDeactivate();
            PlayAudio(m_Sounds.m_DeactivationSound);
        }

        /// <summary>
        /// Flag zda byl objekt jiz inicializovan
        /// </summary>
        bool IGameplayObject.IsInitialized
        {
            get { return m_IsInitialized; }
        }
        /// <summary>
        /// Reference na direktora
        /// </summary>
        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return m_Director; }
        }

        /// <summary>
        /// Inicializace objektu
        /// </summary>
        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            // Without an AudioSource, PlayAudio stays silent.
            m_AudioSource = GetComponent<AudioSource>();
            OnInitialize();
            m_IsInitialized = true;
        }
        /// <summary>
        /// Reset
        /// </summary>
        void IGameplayObject.Reset()
        {
            // Cancels a pending deactivation; m_IsFinished is kept, so a finished object stays
            // finished.
            m_DeactivationTime = 0f;
            OnReset();
        }
        /// <summary>
        /// Deinicializace
        /// </summary>
        void IGameplayObject.Deinitialize()
        {
            OnDeinitialize();
            m_IsInitialized = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // A time of zero means no countdown is running.
            if (m_DeactivationTime <= 0f)
                return;

            m_DeactivationTime -= Time.deltaTime;

            if (m_DeactivationTime > 0f)
                return;

            // Set to exactly zero so an overshoot below zero deactivates only once.
            m_DeactivationTime = 0f;
            Deactivate();
        }

        private void PlayAudio(AudioClip clip)
        {
            if (m_AudioSource == null)
                return;

            m_AudioSource.PlayOneShot(clip);
        }

        private void Finish()
        {
            if (!m_FinishAfterActivation)
                return;

            m_IsFinished = true;
        }

        [Serializable]
        public class Sounds
        {
            public AudioClip m_ActivationSound;
            public AudioClip m_RunningLoop;
            public AudioClip m_DeactivationSound;
        }
    }

}
