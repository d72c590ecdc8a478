/*
 * Shows the busted popup: opening starts the attached TweenSequence, writes a fixed string into
 * the Frame/Text label and starts a coroutine that plays three configured clips in turn through
 * the frontend's shared AudioSource. The coroutine handle lives in m_Coroutine, which is cleared
 * either when the coroutine ends or when closing stops it, so no clip plays after the view has
 * closed.
 */
namespace Game.GUI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class BustedView: View
	{
		/// <summary>
		/// One clip and the wait in seconds before it; a delay of zero or less plays it straight
		/// after the previous clip.
		/// </summary>
		[Serializable]
		public class SoundInfo
		{
			public AudioClip Clip;
			public float Delay;
		}

		[SerializeField]
		private SoundInfo m_OpenSound;
		[SerializeField]
		private SoundInfo m_BustedSound;
		[SerializeField]
		private SoundInfo m_CloseSound;

		private TweenSequence m_TweenSequence;
		private Coroutine m_Coroutine;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_TweenSequence = this.GetComponent<TweenSequence>();
		}

		protected override void OnOpen()
		{
			base.OnOpen();

			m_TweenSequence.BeginSequence();
			m_Coroutine = this.StartCoroutine(this.PlaySounds_Coroutine());
			var label = this.gameObject.transform.FindChild("Frame/Text").gameObject.GetComponent<UnityEngine.UI.Text>();
			label.text = "破产";
		}

		protected override void OnClose()
		{
			base.OnClose();

			this.StopCoroutine();
		}

		/// <summary>
		/// Delays add up: with 0.5, 1 and 0.2 the clips sound 0.5 s, 1.5 s and 1.7 s after opening.
		/// </summary>
		private IEnumerator PlaySounds_Coroutine()
		{
			if (m_OpenSound.Delay > 0f)
			{
				yield return new WaitForSeconds(m_OpenSound.Delay);
			}

			this.Frontend.AudioSource.PlayOneShot(m_OpenSound.Clip);

			if (m_BustedSound.Delay > 0f)
			{
				yield return new WaitForSeconds(m_BustedSound.Delay);
			}

			this.Frontend.AudioSource.PlayOneShot(m_BustedSound.Clip);

			if (m_CloseSound.Delay > 0f)
			{
				yield return new WaitForSeconds(m_CloseSound.Delay);
			}

			this.Frontend.AudioSource.PlayOneShot(m_CloseSound.Clip);

			m_Coroutine = null;
		}

		private void StopCoroutine()
		{
			if (m_Coroutine == null)
			{
				return;
			}

			this.StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
	}
}
