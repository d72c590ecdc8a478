/*
 * Base for views whose background image fades between two serialized colors. Opening sets the
 * start color and begins a fade in, while Close(true) starts a fade out and defers the real Close
 * until the background reaches the from color. Both fades advance in OnUpdate by lerping with
 * m_CurrentTime as a 0 to 1 progress value. Each step reports the background alpha through
 * OnAlphaChanged so subclasses can follow it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public abstract class FadingView : View
	{
		[SerializeField, Header ("Fading View")] private Image m_Background;

		[SerializeField] private Color m_FromColor;

		[SerializeField] private Color m_ToColor;

		[SerializeField] private float m_FadeInDuration = 0.25f;

		[SerializeField] private float m_FadeOutDuration = 1;

		private float m_CurrentTime;

		private bool m_IsFadingIn;

		private bool m_IsFadingOut;

		protected bool IsFadeOutClosing { get; private set; }

		protected float FadeInDuration
		{
			get { return m_FadeInDuration; }
		}

		protected float FadeOutDuration
		{
			get { return m_FadeOutDuration; }
		}

		public void Close (bool fadeOut)
		{
			if (fadeOut == false)
			{
				Close ();
				return;
			}

			// UpdateFadeOut reads this flag and, when it is set, closes the view once the fade out
			// finishes.
			IsFadeOutClosing = true;
			FadeOut ();
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();
			IsFadeOutClosing = false;
			// Instantly clears any tint left by the CrossFadeColor in FadeOut, so a reopened
			// background shows its own color.
			m_Background.CrossFadeColor (Color.white, 0.0f, true, true);

			if (m_FadeInDuration <= 0)
			{
				m_Background.color = m_ToColor;
			}
			else
			{
				m_Background.color = m_FromColor;
			}

			FadeIn ();
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate ();

			if (m_IsFadingIn)
			{
				UpdateFadeIn ();
			}

			if (m_IsFadingOut)
			{
				UpdateFadeOut ();
			}
		}

		/// <summary>
		/// Hook called with the background alpha on each fade step, and once when a fade in is
		/// instant.
		/// </summary>
		protected virtual void OnAlphaChanged (float alpha) { }

		private void FadeIn ()
		{
			m_CurrentTime = 0.0f;
			m_IsFadingIn = true;

			if (m_FadeInDuration <= 0)
			{
				m_Background.color = m_ToColor;
				OnAlphaChanged (m_Background.color.a);
				m_IsFadingIn = false;
			}
		}

		private void FadeOut ()
		{
			m_CurrentTime = 0.0f;
			m_IsFadingOut = true;
			m_Background.CrossFadeColor (m_FromColor, m_FadeOutDuration, true, true);

			if (m_FadeOutDuration <= 0)
			{
				m_Background.color = m_FromColor;
			}
		}

		private void UpdateFadeIn ()
		{
			m_Background.color = Color.Lerp (m_FromColor, m_ToColor, m_CurrentTime);
			// Each frame adds deltaTime divided by the duration. With 0.25 seconds at 60 frames
			// per second a step adds about 0.067, so the fade takes about 15 frames. Color.Lerp
			// clamps progress past 1, which leaves the color exactly at the target.
			m_CurrentTime += (m_FadeInDuration > 0) ? Time.deltaTime / m_FadeInDuration : 1000; // Magic number - speed value

			OnAlphaChanged (m_Background.color.a);

			// Completion is judged by comparing colors, not time. The color is set before progress
			// advances, so the flag clears on the frame after progress reaches 1.
			if (IsFadeInFinished () == false)
			{
				return;
			}

			m_IsFadingIn = false;
		}

		private void UpdateFadeOut ()
		{
			m_Background.color = Color.Lerp (m_ToColor, m_FromColor, m_CurrentTime);
			m_CurrentTime += (m_FadeOutDuration > 0) ? Time.deltaTime / m_FadeOutDuration : 10; // Magic number - speed value
			OnAlphaChanged (m_Background.color.a);

			if (IsFadeOutFinished () == false)
			{
				return;
			}

			m_IsFadingOut = false;

			if (IsFadeOutClosing)
			{
				// Runs the View's own Close, which also reports to the close callback.
				Close ();
			}
		}

		private bool IsFadeInFinished ()
		{
			return m_Background.color == m_ToColor;
		}

		private bool IsFadeOutFinished ()
		{
			return m_Background.color == m_FromColor;
		}
	}
}
