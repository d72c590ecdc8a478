/*
 * A trigger that, when a player enters, plays a random clip and activates its listed scary
 * objects, either at once or after a random delay drawn from m_ActivationDelay. With
 * m_FinishAfterActivation set, it fires only once; otherwise every entry fires it again.
 */
using System;
using Game.Settings;
using Random = UnityEngine.Random;
using UnityEngine;

namespace Game.Gameplay
{
    public class ScareTrap : Trigger
    {
        [SerializeField] private Sounds m_Sounds;

        [SerializeField] private bool m_FinishAfterActivation;
        [SerializeField] private FloatRange m_ActivationDelay;

        [Header("Related Objects")]
        [SerializeField] private ScaryObject[] m_ObjectsToActivation;

        private bool m_IsFinished;

        private AudioSource m_Audio;

        private bool m_IsDelayedActivation;
        private float m_ActivationTime;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Audio = GetComponent<AudioSource>();
        }

        protected override void OnPlayerEnter(Player player)
        {
            if (m_IsFinished)
                return;

            base.OnPlayerEnter(player);

            // The delay is drawn on every entry. A value of 0 or less fires immediately, while any
            // positive value defers firing to OnUpdate.
            m_ActivationTime = GetActivationDelay();

            if (m_ActivationTime > 0f)
            {
                // A second entry while the trap is waiting redraws the delay, which restarts the
                // countdown.
                m_IsDelayedActivation = true;
                return;
            }

            PlayRandomClip();
            ActivateRelatedObjects();
            Finish();
        }
        protected override void OnPlayerExit(Player player)
        {
            base.OnPlayerExit(player);
        }

        protected override void OnUpdate()
        {
            // The base update runs only while a delayed activation is pending and the trap is not
            // finished.
            if (!m_IsDelayedActivation)
                return;

            if (m_IsFinished)
                return;

            base.OnUpdate();

            m_ActivationTime -= Time.deltaTime;

            // For example, a 1.5 s delay at 0.5 s per frame fires on the third frame, when the
            // time reaches 0.
            if (m_ActivationTime > 0f)
                return;

            PlayRandomClip();
            ActivateRelatedObjects();
            Finish();

            m_IsDelayedActivation = false;
        }

        private void PlaySound(AudioClip clip)
        {
            if (m_Audio == null)
                return;

            m_Audio.PlayOneShot(clip);
        }
        private void PlayRandomClip()
        {
            var clips = m_Sounds.Clips;

            int count = clips.SafeLength();

            if (count == 0)
                return;

            // With zero clips nothing plays; with one clip the random draw is skipped.
            if (count == 1)
            {
                PlaySound(clips[0]);
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so the index stays in
            // 0..count-1.
            int clipIndex = Random.Range(0, count);
            PlaySound(clips[clipIndex]);
        }

        private float GetActivationDelay()
        {
            return m_ActivationDelay.GetRandomValue();
        }

        private void Finish()
        {
            if (!m_FinishAfterActivation)
                return;

            m_IsFinished = true;
        }

        private void ActivateRelatedObjects()
        {
            int count = m_ObjectsToActivation.SafeLength();

            for (int i = 0; i < count; i++)
            {
                ScaryObject obj = m_ObjectsToActivation[i];

                // Empty slots in the inspector array are skipped; each object still applies its
                // own finished check in Activate.
                if (obj == null)
                    continue;

                obj.Activate();
            }
        }
    }
}
