/*
 * Runs a security camera that sweeps between two scan directions while idle, turns to follow a
 * visible, non-ghost player inside its trigger, and raises an alarm. The alarm loops a sound,
 * records the player's position as the point agents are drawn to through IAttractiveObject, and
 * sends a noise message; it ends after the security settings' alarm duration.
 * ISecurityObject.Deactivate switches the camera off for a given time. OnUpdate does nothing until
 * Initialize has set the director.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    public class SecurityCamera : BaseBehaviour, IGameplayObject, IAttractiveObject, ISecurityObject
    {
        [SerializeField] private Transform m_Rotator;
        [SerializeField] private GameObject m_SensorActive;
        [SerializeField] private GameObject m_SensorPassive;

        [SerializeField] private float m_ScanAngle = 45f;
        [SerializeField] private float m_RotationDuration = 3f;
        [SerializeField] private FloatRange m_ScanInterval = new FloatRange(7f, 12f);
        [SerializeField] private float m_RotationScanSpeed = 2f;

        [SerializeField] private float m_AlarmDuration = 30f;

        private GameplayDirector m_Director;

        /// <summary>
        /// Holds the current sweep target; Vector3.zero means no sweep has started yet, and
        /// UpdateIdle then picks the left direction first.
        /// </summary>
        private Vector3 m_ScanDir;
        /// <summary>
        /// Both sweep directions are computed once from the rotator's forward at initialization,
        /// turned by minus and plus m_ScanAngle about the world Y axis, so 45 gives directions 90
        /// degrees apart.
        /// </summary>
        private Vector3 m_LeftScanDir;
        private Vector3 m_RightScanDir;
        /// <summary>
        /// Holds an absolute time since level load. It starts at 0, so the first idle update
        /// switches direction at once.
        /// </summary>
        private float m_NextScanTime;
        private Trigger m_Trigger;
        private Agent m_Target;

        private Vector3 m_AlarmPosition;
        private AudioSource m_Audio;
        /// <summary>
        /// Holds the seconds remaining, which UpdateAlarm counts down; 0 means no alarm is running.
        /// </summary>
        private float m_AlarmEndTime;

        private float m_DisabledTime;

        private bool m_IsActive;
        public bool IsActive
        {
            get { return m_IsActive; }
            private set { SetActiveState(value); }
        }

        bool IGameplayObject.IsInitialized
        {
            get { return m_Director != null; }
        }
        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return m_Director; }
        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;

            m_Trigger = GetComponentInChildren<Trigger>(true);
            m_Audio = GetComponent<AudioSource>();

            // A Trigger must exist in the children, because it is subscribed to without a null
            // check; Deinitialize removes these handlers.
            m_Trigger.AgentEnter += OnAgentEnter;
            m_Trigger.AgentExit += OnAgentExit;
            m_Trigger.AgentStay += OnAgentStay;

            m_ScanDir = Vector3.zero;
            m_LeftScanDir = Quaternion.Euler(0f, -m_ScanAngle, 0f) * m_Rotator.forward;
            m_RightScanDir = Quaternion.Euler(0f, m_ScanAngle, 0f) * m_Rotator.forward;

            IsActive = (director.Difficulty.Type != EDifficulty.Practice);
        }
        void IGameplayObject.Reset()
        {
            m_AlarmEndTime = 0f;
            m_Target = null;

            StopSound();
        }
        void IGameplayObject.Deinitialize()
        {
            if (m_Trigger == null)
                return;

            m_Trigger.AgentEnter -= OnAgentEnter;
            m_Trigger.AgentExit -= OnAgentExit;
            m_Trigger.AgentStay -= OnAgentStay;
        }

        /// <summary>
        /// Attracted agents go to where the player stood when the alarm fired, not to the camera.
        /// </summary>
        Vector3 IAttractiveObject.Position
        {
            get { return m_AlarmPosition; }
        }
        void IAttractiveObject.Inspect(Agent agent)
        {
            // Do nothing
        }

        void ISecurityObject.Deactivate(float duration)
        {
            m_DisabledTime = duration;
            IsActive = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_Director == null)
                return;

            // For example, a 5-second shutdown is reduced by each frame's delta time; once it
            // drops below 0 it is set to 0 and IsActive is recomputed from difficulty, with
            // Practice staying passive.
            if (m_DisabledTime > 0f)
            {
                m_DisabledTime -= Time.deltaTime;

                if (m_DisabledTime < 0f)
                {
                    m_DisabledTime = 0f;
                    IsActive = (m_Director.Difficulty.Type != EDifficulty.Practice);
                }
            }

            // Tracking keeps running while the camera is inactive, but PlayerEnter never acquires
            // a target when it is inactive, and switching off clears any target.
            if (m_Target == null)
            {
                UpdateIdle();
            }
            else
            {
                UpdateTarget();
            }

            UpdateAlarm();
        }

        private void OnAgentEnter(Agent agent)
        {
            PlayerEnter(agent as Player);
        }
        private void OnAgentExit(Agent agent)
        {
            PlayerExit(agent as Player);
        }
        /// <summary>
        /// Picks up a player who was hidden on entry and later becomes visible inside the trigger,
        /// as long as no target is already held.
        /// </summary>
        private void OnAgentStay(Agent agent)
        {
            if (m_Target != null)
                return;

            var player = agent as Player;

            if (player == null)
                return;

            if (player.IsHidden)
                return;

            PlayerEnter(player);
        }

        private void UpdateIdle()
        {
            float time = Time.timeSinceLevelLoad;

            // When the random interval has passed, the sweep target flips between left and right;
            // the rotation then continues toward it every frame.
            if (m_NextScanTime < time)
            {
                m_NextScanTime = GetNextScanTime();

                if (m_ScanDir == m_RightScanDir)
                {
                    m_ScanDir = m_LeftScanDir;
                }
                else if (m_ScanDir == m_LeftScanDir)
                {
                    m_ScanDir = m_RightScanDir;
                }
                else if (m_ScanDir == Vector3.zero)
                {
                    m_ScanDir = m_LeftScanDir;
                }
            }

            if (m_ScanDir == Vector3.zero)
                return;

            RotateToDirection(m_ScanDir, m_RotationScanSpeed);
        }
        private void UpdateTarget()
        {
            // A target that hides is dropped, and the camera goes back to idle sweeping on the
            // next frame.
            if (m_Target.IsHidden)
            {
                m_Target = null;
                return;
            }

            Vector3 targetDir = m_Target.Position - m_Rotator.position;
            RotateToDirection(targetDir.normalized, m_RotationScanSpeed);
        }

        private void UpdateAlarm()
        {
            if (m_AlarmEndTime == 0f)
                return;

            m_AlarmEndTime -= Time.deltaTime;

            if (m_AlarmEndTime > 0f)
                return;

            m_AlarmEndTime = 0f;
            StopSound();
        }

        private float RotateToDirection(Vector3 targetDir, float speed)
        {
            Quaternion targetDirRot = Quaternion.LookRotation(targetDir);
            float angle = Quaternion.Angle(targetDirRot, m_Rotator.rotation);

            // Within 1 degree the rotator is left alone. Otherwise it turns by at most speed *
            // deltaTime radians, for example 2 * 0.02 = 0.04 radians, about 2.3 degrees per frame.
            if (angle > 1f)
            {
                float maxMove = speed * Time.deltaTime;

                Vector3 dir = Vector3.RotateTowards(m_Rotator.forward, targetDir, maxMove, 0f);
                Quaternion dirRot = Quaternion.LookRotation(dir);

                Vector3 dirEuler = dirRot.eulerAngles;
                dirRot.eulerAngles = new Vector3(dirEuler.x, dirRot.eulerAngles.y, dirRot.eulerAngles.z);

                m_Rotator.rotation = dirRot;
            }

            return angle;
        }

        private float GetNextScanTime()
        {
            return Time.timeSinceLevelLoad + m_ScanInterval.GetRandomValue();
        }

        private void PlayerEnter(Player player)
        {
            if (player == null)
                return;

            // A camera that is inactive never gains a target or raises the alarm. The same holds
            // for a player who is hidden or in ghost mode.
            if (!IsActive)
                return;

            if (player.IsHidden)
                return;

            if (player.IsGhostMode)
                return;

            m_Target = player;
            TriggerAlarm();
        }
        private void PlayerExit(Player player)
        {
            if (player == null)
                return;

            if (!IsActive)
                return;

            if (player.IsHidden)
                return;

            m_Target = null;
        }

        private void TriggerAlarm()
        {
            PlaySound();
            m_AlarmPosition = m_Target.Position;
            // The alarm length comes from the security game settings. UpdateAlarm counts it down
            // and stops the sound when it reaches 0.
            m_AlarmEndTime = m_Director.GameSettings.Security.AlarmDuration;

            Messages.Send(MessageID.Noise.Appeared, this, null);
        }

        private void PlaySound()
        {
            if (m_Audio == null)
                return;

            // A repeated alarm while the sound is already playing only refreshes the position and
            // timer; the loop is not restarted.
            if (m_Audio.isPlaying)
                return;

            m_Audio.loop = true;
            m_Audio.Play();
        }
        private void StopSound()
        {
            if (m_Audio == null)
                return;

            m_Audio.Stop();
        }

        private void SetActiveState(bool isActive)
        {
            m_IsActive = isActive;

            m_SensorActive.SetActive(isActive);
            m_SensorPassive.SetActive(!isActive);

            if (!isActive)
            {
                m_AlarmEndTime = 0f;
                m_Target = null;

                StopSound();
            }
        }
    }
}
