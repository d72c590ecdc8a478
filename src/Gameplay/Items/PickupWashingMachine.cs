/*
 * Makes an item that must finish a washing cycle before it can be taken. m_Timer holds three
 * states: float.MinValue means not started, a positive value is seconds left, and exactly 0 means
 * finished. The first take check starts washing, OnUpdate counts the timer down and stops the
 * cycle at 0, and only then does OnCanTake allow the take.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    public class PickupWashingMachine : Pickup
    {
        [SerializeField] private Sprite m_WashingIcon;
        [SerializeField] private Sprite m_FinishedIcon;
        [SerializeField] private float m_PickupTime = 30f;

        private float m_Timer = 0f;

        private AudioSource m_Audio;
        private EmoteHUDControl m_EmoteControl;

        protected override void OnInitialized(ItemSettings settings)
        {
            base.OnInitialized(settings);

            m_Audio = GetComponent<AudioSource>();
            m_EmoteControl = GetComponentInChildren<EmoteHUDControl>(true);
        }
        protected override void OnSpawned(IItemSpawnPoint spawnPoint)
        {
            base.OnSpawned(spawnPoint);
            m_Timer = float.MinValue;
            m_EmoteControl.Hide();
        }

        /// <summary>
        /// This check has a side effect: the first query after spawning starts the cycle and
        /// returns false, because the timer then holds m_PickupTime.
        /// </summary>
        protected override bool OnCanTake()
        {
            if (m_Timer == float.MinValue)
            {
                StartWashing();
            }

            return m_Timer == 0f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_Timer == float.MinValue)
                return;

            if (m_Timer == 0f)
                return;

            m_Timer -= Time.deltaTime;

            // Clamping to 0 is needed because OnCanTake compares for exactly 0; for example, 0.01
            // left minus a 0.016 frame gives -0.006, which is reset to 0.
            if (m_Timer < 0f)
            {
                m_Timer = 0f;
                StopWashing();
            }
        }

        private void StartWashing()
        {
            m_Timer = m_PickupTime;
            m_Audio.Play();
            m_EmoteControl.Show(m_WashingIcon);
        }
        private void StopWashing()
        {
            m_Audio.Stop();
            m_EmoteControl.Show(m_FinishedIcon);
        }
    }
}
