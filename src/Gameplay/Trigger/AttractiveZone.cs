/*
 * Alarm trigger. When a player enters or stays and passes CanActivateAlarm, it starts a looping
 * random sound and sends a Noise.Appeared message, which UpdateAttract then repeats while the
 * alarm runs. The alarm ends in one of several ways: after m_Duration seconds when that is
 * positive; after a random delay once something inspects it; at once on inspection when the delay
 * range's Max is not positive; or when the zone is disabled or destroyed. Through
 * ISecurityObject.Deactivate it can be switched off for a time when m_CanBeDisabled is set, and
 * OnUpdate counts that time down and re-enables it. The sensor objects mirror IsActive.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class AttractiveZone : Trigger, IAttractiveObject, ISecurityObject
    {
        public AudioSource Audio { get; private set; }

        public bool IsFinished { get; private set; }
        public bool IsAlarm { get; private set; }

        /// <summary>
        /// The setter goes through SetActiveState, so the sensor objects and any running alarm
        /// follow every assignment.
        /// </summary>
        public bool IsActive { get => m_IsActive; set => SetActiveState(value); }


        [Space]
        [Header("Coders Only")]
        [SerializeField] private float m_AttractInterval = 10;


        [SerializeField] private bool m_CanBeDisabled;
        [SerializeField] private bool m_IgnoreHidingPlayer;

        [SerializeField] private Sounds m_Sounds;
        [SerializeField] private bool m_IsSilent;

        [Tooltip("Pokud tohle je nastaveno na 0, tak se ceka na to, ze to prijde zastavit AI-cko")]
        [SerializeField] private float m_Duration;

        /// <summary>
        /// The delay after an inspection is picked from this range. A Max of zero or less makes an
        /// inspection end the alarm immediately.
        /// </summary>
        [SerializeField] private FloatRange m_AIDeactivationDuration;


        [Header("Effects")]
        [SerializeField] private GameObject m_SensorActive;
        [SerializeField] private GameObject m_SensorPassive;


        private float m_SelfDeactivationTime;
        private float m_AIDeactivationTime;

        private float m_AttractTime;

        /// <summary>
        /// Seconds left of a security disable. While this is positive, OnUpdate does nothing else.
        /// </summary>
        private float m_DisabledTime;

        private bool m_IsActive;



        public void DestroyZone()
        {
            IsFinished = true;
            DeactivateAlarm();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Audio = GetComponent<AudioSource>();

            IsFinished = false;
            IsAlarm = false;

            // Going through the property also switches the sensors to their active look. Because
            // the value is true, DeactivateAlarm is not called.
            IsActive = true;
        }

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            if (!CanActivateAlarm(player))
                return;

            ActivateAlarm();
        }


        /// <summary>
        /// Retrying on every stay callback lets a player who is already inside set the alarm off
        /// again once the zone is re-enabled or the alarm has ended, without leaving and
        /// re-entering.
        /// </summary>
        protected override void OnPlayerStay(Player player)
        {
            base.OnPlayerStay(player);

            if (!CanActivateAlarm(player))
                return;

            ActivateAlarm();
        }

        protected override void OnEnemyEnter(Enemy enemy)
        {
            base.OnEnemyEnter(enemy);
            // An enemy walking in counts as an inspection without a specific agent.
            Inspect(null);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            float deltaTime = Time.deltaTime;
            // While disabled, the alarm timers are frozen. The alarm is already off, because
            // Deactivate set IsActive to false.
            if (m_DisabledTime > 0)
            {
                m_DisabledTime -= deltaTime;
                if (m_DisabledTime <= 0)
                    IsActive = true;
                // Returns even on the frame the zone re-enables, so alarm timers resume on the
                // following frame.
                return;
            }

            if (!IsAlarm) return;
            if (IsFinished) return;

            UpdateAttract(deltaTime);
            UpdateSelfDeactivation(deltaTime);
            UpdateAIDeactivation(deltaTime);
        }

        protected override void OnReset()
        {
            base.OnReset();
            // Reset leaves IsActive, IsFinished and any remaining disable time as they are.
            Audio.Stop();
            IsAlarm = false;
            m_SelfDeactivationTime = 0;
            m_AIDeactivationTime = 0;
            m_AttractTime = 0;
        }


        Vector3 IAttractiveObject.Position => transform.position;
        void IAttractiveObject.Inspect(Agent agent)
        {
            Inspect(agent);
        }

        void ISecurityObject.Deactivate(float duration)
        {
            if (!m_CanBeDisabled) return;
            // For example, a duration of 5 keeps the zone inactive for about 5 seconds of update
            // time.
            m_DisabledTime = duration;

            IsActive = false;
        }


        private void Inspect(Agent agent)
        {
            if (IsFinished)
                return;

            if (!IsAlarm)
                return;

            // Once an AI deactivation is pending, further inspections do not restart or shorten
            // it.
            if (m_AIDeactivationTime > 0)
                return;

            if (m_AIDeactivationDuration.Max <= 0)
            {
                DeactivateAlarm();
                return;
            }

            m_AIDeactivationTime = m_AIDeactivationDuration.GetRandomValue();
        }

        private bool PlayAlarmSound()
        {
            // A silent zone counts as successfully sounding, so it still raises the alarm and
            // sends noise messages without audio.
            if (m_IsSilent) return true;

            AudioClip clip = m_Sounds.Clips.GetRandomElement();
            // With no clip, ActivateAlarm aborts, so the alarm does not start at all.
            if (clip == null)
                return false;

            Audio.loop = true;
            Audio.clip = clip;
            Audio.Play();

            return true;
        }

        private void ActivateAlarm()
        {
            if (!IsActive)
                return;

            if (IsAlarm)
                return;

            if (!PlayAlarmSound())
                return;


            // A zero or negative m_Duration leaves self-deactivation off, and
            // UpdateSelfDeactivation returns early.
            if (m_Duration > 0)
                m_SelfDeactivationTime = m_Duration;

            IsAlarm = true;
            Messages.Send(MessageID.Noise.Appeared, this, null);
        }

        private void DeactivateAlarm()
        {
            if (!IsAlarm)
                return;

            Audio.Stop();
            m_SelfDeactivationTime = 0;

            IsAlarm = false;
        }

        private void UpdateSelfDeactivation(float deltaTime)
        {
            if (m_Duration <= 0) return;

            m_SelfDeactivationTime -= deltaTime;
            if (m_SelfDeactivationTime > 0)
                return;

            // Self-deactivation only stops the alarm; the zone stays active and can be triggered
            // again.
            DeactivateAlarm();
        }

        private void UpdateAIDeactivation(float deltaTime)
        {
            if (m_AIDeactivationDuration.Max <= 0) return;
            if (m_AIDeactivationTime <= 0)
                return;

            m_AIDeactivationTime -= deltaTime;
            if (m_AIDeactivationTime > 0)
                return;

            DeactivateAlarm();
        }

        private void UpdateAttract(float deltaTime)
        {
            m_AttractTime -= deltaTime;
            if (m_AttractTime > 0)
                return;

            Messages.Send(MessageID.Noise.Appeared, this, null);
            // m_AttractTime starts at zero, so the first update after the first activation sends
            // another message. After that one is sent every m_AttractInterval seconds, 10 by
            // default.
            m_AttractTime = m_AttractInterval;
        }


        private bool CanActivateAlarm(Player player)
        {
            if (!IsActive)
                return false;

            if (IsFinished)
                return false;

            // On Easy difficulty a player never sets the alarm off.
            if (GameplayDirector.Difficulty.Type == EDifficulty.Easy)
                return false;

            if (player.IsGhostMode)
                return false;

            // A hidden player is ignored only when m_IgnoreHidingPlayer is set.
            if (player.IsHidden && m_IgnoreHidingPlayer)
                return false;

            return true;
        }


        private void SetActiveState(bool isActive)
        {
            m_IsActive = isActive;

            if (m_SensorActive != null)
                m_SensorActive.gameObject.SetActive(isActive);

            if (m_SensorPassive != null)
                m_SensorPassive.gameObject.SetActive(!isActive);

            // Deactivating the zone also silences an alarm that is already running.
            if (!isActive)
                DeactivateAlarm();
        }
    }
}
