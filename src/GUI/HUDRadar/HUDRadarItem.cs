/*
 * One radar marker that follows an Agent. It shows a contact text when activated, then the
 * distance to the player every half second, and it hides either through its end tweens or at once.
 * Initialize_Internal must run before Activate or OnUpdate, because it looks up the Text and
 * RectTransform and stores the player.
 */
using System.Collections;
using Game.Gameplay;
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    public class HUDRadarItem : HUDControl
    {
        [SerializeField] private TweenTransforms m_TweenStart;
        [SerializeField] private TweenTransforms[] m_TweenEnd;

        private Agent m_Target;
        private Text m_Text;
        private float m_RangeTimer;
        private Player m_Player;
        private string m_ContactText;

        public Agent Target
        {
            get { return m_Target; }
            set { SetTarget(value); }
        }

        public bool IsActivated { get; private set; }

        public RectTransform RectTransform { get; private set; }

        public void Initialize_Internal(Player player)
        {
            RectTransform    = GetComponent<RectTransform>();
            m_Text           = GetComponentInChildren<Text>();
            m_Player         = player;
            m_ContactText    = LocalizationManager.GetText(6500);
            m_Text.text      = m_ContactText;
        }

        public void Activate(bool isActive, bool force)
        {
            IsActivated = isActive;

            if (isActive)
            {
                // Stops a running Deactivate_Coroutine, so that a fade-out doesn't hide a marker
                // that was just contacted again.
                StopAllCoroutines();
                gameObject.SetActive(isActive);
                m_TweenStart.Begin();
                // The contact text stays for 1 s before the first distance reading replaces it.
                m_RangeTimer  = 1f;
                m_Text.text   = m_ContactText;
            }
            else
            {
                // Coroutines can't start on an inactive object, so in that case, and when forced,
                // the marker hides at once.
                if (!isActiveAndEnabled || force)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    StartCoroutine(Deactivate_Coroutine());
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            m_RangeTimer -= Time.deltaTime;
            if (m_RangeTimer > 0f)
            {
                return;
            }

            var rangeValue = Vector3.Distance(Target.Position, m_Player.Position);
            // Distance is formatted with no decimal places and refreshed every 0.5 s.
            m_Text.text    = "{0:0} m".FormatWith(rangeValue);
            m_RangeTimer   = 0.5f;
        }

        private void SetTarget(Agent agent)
        {
            m_Target = agent;
        }

        private IEnumerator Deactivate_Coroutine()
        {
            var itemsCount = m_TweenEnd.Length;
            // End tweens play one after another, each waited on until it stops playing, and the
            // marker hides after the last.
            for (var i = 0; i < itemsCount; i++)
            {
                var tween = m_TweenEnd[i];
                tween.Begin();
                while (tween.isPlaying)
                {
                    yield return null;
                }
            }

            gameObject.SetActive(false);
        }
    }
}
