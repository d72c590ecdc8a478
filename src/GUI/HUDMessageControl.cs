/*
 * Shows one timed HUD text: each Show overload clears the text, sets an end time on the level
 * clock and fades the text in, and OnUpdate later fades it out once and hides the control when the
 * end time passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Localization;
using Game.Settings;

namespace Game.GUI
{
	public class HUDMessageControl : GUIBehaviour
	{
		[SerializeField]
		private float m_TextFadeTime = 0.5f;

		private Text m_Text;
		private float m_DisplayTime;
		private float m_FadeOutTime;
		private bool m_isFadingOut;

		public void Show(MessageSettings message)
		{
			Show();
			if (message == null)
				return;

			ResetControl();

			gameObject.SetActive(true);
			// With a delay of 5 at level time 10 and a fade time of 0.5, the message ends at 15
			// and starts fading at 14.5.
			m_DisplayTime = message.Delay + Time.timeSinceLevelLoad;
			m_FadeOutTime = m_DisplayTime - m_TextFadeTime;
			m_Text.text = LocalizationManager.GetText(message.TextID);

			m_Text.CrossFadeAlpha(1.0f, m_TextFadeTime, false);
		}

		public void Show(string message, float duration = 5.0f)
		{
			Show();
			if (message.IsNullOrEmpty())
				return;

			ResetControl();

			gameObject.SetActive(true);
			m_DisplayTime = duration + Time.timeSinceLevelLoad;
			m_FadeOutTime = m_DisplayTime - m_TextFadeTime;
			m_Text.text = message;

			m_Text.CrossFadeAlpha(1.0f, m_TextFadeTime, false);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text = GetComponentInChildren<Text>();

			SetActive(false);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Zero until a Show overload sets an end time, so nothing runs before the first
			// message.
			if (m_DisplayTime <= 0.0f)
				return;

			if (!m_isFadingOut && m_FadeOutTime < Time.timeSinceLevelLoad)
			{
				m_Text.CrossFadeAlpha(0.0f, m_TextFadeTime, false);
				m_isFadingOut = true;
			}

			if (m_DisplayTime > Time.timeSinceLevelLoad)
				return;

			Hide();
		}

		private void ResetControl()
		{
			m_Text.text = string.Empty;
			m_isFadingOut = false;
			m_Text.CrossFadeAlpha(0.0f, 0.0f, false);
		}
	}
}
