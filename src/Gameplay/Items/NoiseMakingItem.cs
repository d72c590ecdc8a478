/*
 * Object that makes a sound and reports a noise message when the player enters its trigger, and is
 * pushed along the player's forward direction if it has a rigidbody. Initialize through
 * IGameplayObject stores the director, the rigidbody and the starting pose, and Reset restores
 * that pose through OnReset. Subclasses share MakeNoise, whose reactivation delay keeps repeated
 * contacts within that window silent. Subclasses override IsFinished to stop reacting and
 * OnPlayerTriggerEnter to change what contact does.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Collider))]
    public class NoiseMakingItem : BaseBehaviour, IAttractiveObject, IGameplayObject
    {
        [SerializeField]
        private Sounds m_Sounds;

        [SerializeField]
        private float m_ReactivationDelay = 2f;

        [SerializeField]
        private float m_Force = 5f;

        protected Rigidbody m_Rigidbody;

        protected GameplayDirector m_Director;

        protected Vector3 m_PositionBackup;

        protected Quaternion m_RotationBackup;

        private float m_NextActivationTime;

        private bool m_IsInitialized;

        public virtual bool IsFinished => false; 

        protected virtual void OnReset()
        {
            transform.position = m_PositionBackup;
            transform.rotation = m_RotationBackup;
        }

        protected virtual void OnInitialized()
        {

        }

        protected virtual void OnPlayerTriggerEnter(Collider playerCollider)
        {
           MakeNoise();

            if (m_Rigidbody == null)
            {
                return;
            }

            var forward = playerCollider.transform.forward;
            // VelocityChange ignores mass, so with m_Force 5 the object gains 5 units per second
            // along the player's facing.
            m_Rigidbody.AddForce(forward * m_Force, ForceMode.VelocityChange);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Checked before the tag, so a finished subclass ignores every trigger.
            if (IsFinished)
            {
                return;
            }
            if (!other.CompareTag("Player"))
            {
                return;
            }
            OnPlayerTriggerEnter(other);
        }

        #region IAttractiveObject

        Vector3 IAttractiveObject.Position => Position;

        void IAttractiveObject.Inspect(Agent agent)
        {
        }

        #endregion

        #region IGameplayObject

        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector => m_Director; 

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            m_IsInitialized = true;
            m_Rigidbody = GetComponent<Rigidbody>();
            // This saved pose is what OnReset uses to put the object back.
            m_PositionBackup = Position;
            m_RotationBackup = transform.rotation;
            OnInitialized();
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
            OnReset();
        }

        #endregion

        /// <summary>
        /// Plays a random clip and broadcasts Noise.Appeared, unless there are no clips, the
        /// cooldown is running or the game is not running. Needs Initialize first, since it reads
        /// the director.
        /// </summary>
        protected void MakeNoise()
        {
            if (m_Sounds == null)
            {
                return;
            }
            if (m_Sounds.Clips.SafeLength() == 0)
            {
                return;
            }
            if (m_NextActivationTime > Time.timeSinceLevelLoad)
            {
                return;
            }

            if (!m_Director.IsGameRunning)
            {
                return;
            }

            var audio = GetComponent<AudioSource>();
            if (audio != null)
            {
                audio.PlayOneShot(m_Sounds.Clips.GetRandomElement());
            }

            // With a 2 second delay and noise at 5s, the next noise can come after 7s. The delay
            // is set even when no AudioSource exists, so the message is still rate-limited.
            SetNextActivationTime();
            ReportNoise();
        }

        protected void SetNextActivationTime()
        {
            m_NextActivationTime = Time.timeSinceLevelLoad + m_ReactivationDelay;
        }

        protected void ReportNoise()
        {
            Messages.Send(MessageID.Noise.Appeared, this);
        }

    }
}
