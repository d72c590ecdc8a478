/*
 * Fading text popup that refreshes its label every frame from the overridable GetText, plays a
 * clip on open and fades the text colour together with the view's alpha.
 */
namespace Game.GUI
{
	using Game.Localization;
	using UnityEngine;
	using UnityEngine.UI;

	public class FadingTextView: FadingView
	{
		[SerializeField]
		private AudioClip m_OpenSound;

		[SerializeField]
		private float m_AutoCloseAfter = 5f;

		private Text m_Text;
		private float m_CloseTime;

		// Methods

		protected virtual string GetText()
		{
			return m_Text.text;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text = this.GetComponentInChildren<Text>(true);
		}

		protected override void OnOpen()
		{
			base.OnOpen();

			if (m_AutoCloseAfter > 0f)
			{
				m_CloseTime = Time.timeSinceLevelLoad + m_AutoCloseAfter;
			}

			m_Text.text = this.GetText();
			this.AudioPlayOneShot(m_OpenSound);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			m_Text.text = this.GetText();
			if (this.IsFadeOutClosing)
			{
				return;
			}

			// m_CloseTime stays zero while auto-close was never armed; otherwise, e.g. opened at
			// 12 s with m_AutoCloseAfter 5, the first update at or after 17 s closes with fade.
			if (m_CloseTime <= 0f)
			{
				return;
			}

			if (m_CloseTime > Time.timeSinceLevelLoad)
			{
				return;
			}

			this.Close(true);
		}

		protected override void OnAlphaChanged(float alpha)
		{
			base.OnAlphaChanged(alpha);

			var color = m_Text.color;
			color.a = alpha;
			m_Text.color = color;
		}
	}
}
