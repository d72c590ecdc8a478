/*
 * Pooled trap that lives for a fixed time after Spawn and catches the player on contact.
 * Initialize runs once and fetches the animator. Spawn sets the expiry time, activates the object
 * and plays the spawn sound. When a player who is not hidden enters its trigger, it records the
 * victim, animates, and sends Trap.Triggered and Noise.Appeared. Despawn, reached on expiry or
 * through Deactivate, clears the victim, hands the object back through the cache delegate and
 * raises Despawned, so that delegate must be assigned before any despawn.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Collider))]
    public class Trap : BaseBehaviour, IGameplayObject, ICacheableObject, IAttractiveObject
    {
        [SerializeField]
        private float m_Duration = 30f;

        [SerializeField]
        private float m_DisarmDuration = 3f;

        [SerializeField]
        private string m_TrapID = "trap";

        [SerializeField]
        private Sounds m_Sounds;

        /// <summary>
        /// Seconds since level load at which OnUpdate despawns the trap.
        /// </summary>
        private float m_EndTime;

        private Player m_Player;

        private GameplayDirector m_Director;

        private ReturnToCacheDelegate m_ReturnToCache;

        private AudioSource m_AudioSource;

        private Animator m_Animator;

        private bool m_IsInitialized;

        public Player Victim => m_Player;

        public float DisarmDuration => m_DisarmDuration;

        public bool IsActive => isActiveAndEnabled;

        public System.Action<Trap> Despawned { get; set; }

        public void Initialize(GameplayDirector director)
        {
            // Guard that lets both the interface call and direct calls run without refetching
            // state.
            if (m_IsInitialized)
            {
                return;
            }
            m_Director = director;
            m_Animator = GetComponentInChildren<Animator>();
            m_IsInitialized = true;
        }

        public void Spawn()
        {
            // With m_Duration 30 and a spawn at 12s, the trap despawns at or after 42s.
            m_EndTime = Time.timeSinceLevelLoad + m_Duration;
            SetActive(true);
            PlaySound(m_Sounds.Spawned);
        }

        /// <summary>
        /// Plays the despawn sound and then despawns; Despawn on its own is silent.
        /// </summary>
        public void Deactivate()
        {
            PlaySound(m_Sounds.Despawned);
            Despawn();
        }

        public void Despawn()
        {
            if (m_Player != null)
            {
                m_Player = null;
            }

            ReturnToCache();
            if (Despawned != null)
            {
                Despawned(this);
            }
        }

        #region IGameplayObject

        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            Initialize(director);
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        #endregion

        #region ICacheableObject

        string ICacheableObject.ID => m_TrapID; 

        ReturnToCacheDelegate ICacheableObject.ReturnToCache
        {
            set => m_ReturnToCache = value;
        }

        public void ReturnToCache()
        {
            SetActive(false);
            m_Player = null;
            // Hands the trap back to its cache through the delegate set via
            // ICacheableObject.ReturnToCache.
            m_ReturnToCache(this);
        }

        #endregion

        #region IAttractiveObject

        Vector3 IAttractiveObject.Position => Position; 

        void IAttractiveObject.Inspect(Agent agent)
        {
        }

        #endregion


        private void OnTriggerEnter(Collider collider)
        {
            if (!collider.CompareTag("Player"))
            {
                return;
            }
            var player = collider.GetComponentInParent<Player>();
            // Hidden players pass through without triggering it.
            if (player.IsHidden)
            {
                return;
            }
            m_Player = player;

            PlayAnimation();
            Messages.Send(MessageID.Trap.Triggered, this);

            Messages.Send(MessageID.Noise.Appeared, this);

            PlaySound(m_Sounds.Triggered);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var time = Time.timeSinceLevelLoad;
            // Compares against the end time set in Spawn.
            if (time < m_EndTime)
            {
                return;
            }
            Despawn();
        }

        private void PlaySound(AudioClip clip) 
        {
            var audio = GetAudioSource();
            if (audio == null)
            {
                return;
            }
            if (clip == null)
            {
                return;
            }
            m_AudioSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Fetches the AudioSource lazily on first use and caches it.
        /// </summary>
        private AudioSource GetAudioSource()
        {
            if (m_AudioSource != null)
            {
                return m_AudioSource;
            }
            m_AudioSource = GetComponent<AudioSource>();
            return m_AudioSource;
        }

        private void PlayAnimation()
        {
            if (m_Animator == null)
            {
                return;
            }
            m_Animator.SetBool("activate", true);
        }

        /// <summary>
        /// Clips for each stage; PlaySound skips any that are left null.
        /// </summary>
        [System.Serializable]
        public class Sounds
        {
            public AudioClip Spawned;

            public AudioClip Triggered;

            public AudioClip Despawned;
        }
    }
}
