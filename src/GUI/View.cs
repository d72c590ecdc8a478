/*
 * Base for full views managed by Frontend. Initialize stores the Frontend and a close callback,
 * then deactivates the object; Show activates it and calls OnOpen. Close calls OnClose,
 * deactivates the view and reports to the callback, which Frontend uses to drop the view from its
 * opened list. The audio helpers play through the Frontend's shared AudioSource.
 */
using System;
using UnityEngine;

namespace Game.GUI
{
	public abstract class View : MonoBehaviour
	{
		public Frontend Frontend {
			get; 
			private set;
		}
		public bool IsOpened
		{
			get;
			private set;
		}
		public bool IsInitialized
		{
			get;
			private set;
		}

		private Action<View> m_CloseCallback;

		#region Virtual

		protected virtual void OnUpdate () { }

		protected virtual void OnOpen () { }

		protected virtual void OnClose () { }

		protected virtual void OnInitialize () { }

		protected virtual void OnDeinitialize () { }

		#endregion

		#region Interface

		public void Initialize (Frontend frontend, Action<View> onCloseCallback)
		{
			Frontend = frontend;
			m_CloseCallback = onCloseCallback;

			SetActive (false);
			OnInitialize ();
			
			IsInitialized = true;
		}

		public void Deinitialize ()
		{
			OnDeinitialize ();
			
			Frontend = null;
			m_CloseCallback = null;

			IsInitialized = false;
		}

		public void Show ()
		{
			SetActive (true);
			// The object is activated first, so OnOpen runs on an active object.
			OnOpen ();

			IsOpened = true;
		}

		public void Close ()
		{
			OnClose ();
			SetActive (false);

			IsOpened = false;

			// Runs after deactivation, so the callback sees a closed view.
			if (m_CloseCallback != null)
			{
				m_CloseCallback (this);
			}
		}

		#endregion

		protected void AudioPlay (AudioClip clip, ulong delay = 0)
		{
			if (clip == null)
			{
				return;
			}

			var source = Frontend.AudioSource;

			if (source == null)
			{
				return;
			}

			// Playing a new clip replaces whatever the shared source was playing, unlike
			// AudioPlayOneShot, which layers sounds.
			source.clip = clip;
			source.Play (delay);
		}

		protected void AudioPlayOneShot (AudioClip clip)
		{
			if (clip == null)
			{
				return;
			}

			if (Frontend.AudioSource == null)
			{
				return;
			}

			Frontend.AudioSource.PlayOneShot (clip);
		}

		protected void AudioStop ()
		{
			// Stops the shared source, which the HUD controls also use for their sounds.
			if (Frontend.AudioSource == null)
			{
				return;
			}

			Frontend.AudioSource.Stop ();
		}

		protected void SetActive (bool isActive)
		{
			gameObject.SetActive (isActive);
		}

		private void Update ()
		{
			OnUpdate ();
		}
	}
}
