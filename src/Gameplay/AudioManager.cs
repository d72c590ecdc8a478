/*
 * Holds the scene's music, interactive, effects and shaft audio sources. It switches music between
 * the clip the music source started with and a pursuit clip. ActivatePursuit and StopPursuit
 * restart the music only when the flag really changes, so repeated calls do not restart the track.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class AudioManager : GameplayManager
	{
		[SerializeField]
		private AudioSource m_Music;

		[SerializeField]
		private AudioSource m_Interactives;

		[SerializeField]
		private AudioSource m_Effects;

		[SerializeField]
		private AudioSource m_BackgroundShaft;

		[SerializeField]
		private AudioClip m_PursuitMusic;

		private AudioClip m_DefaultMusic;
		private bool m_IsPursuit;

		public AudioSource Music => m_Music;
		public AudioSource Interactives => m_Interactives;
		public AudioSource Effects => m_Effects;

		public float MusicVolume
		{
			get => m_Music.volume;
			set => m_Music.volume = value;
		}

		public void ActivatePursuit()
		{
			if (m_IsPursuit)
			{
				return;
			}

			m_IsPursuit = true;
			PlayMusic(m_PursuitMusic);
		}

		public void StopPursuit()
		{
			if (!m_IsPursuit)
			{
				return;
			}

			m_IsPursuit = false;
			PlayMusic(m_DefaultMusic);
		}

		public void EnableBackgroundShaft(bool enable)
		{
			if (!enable)
			{
				m_BackgroundShaft.Stop();
				return;
			}

			if (!m_BackgroundShaft.isPlaying)
			{
				m_BackgroundShaft.Play();
			}
		}

		protected override void OnInitialize(GameplayDirector director)
		{
			base.OnInitialize(director);

			// StopPursuit restores this clip, so Initialize must run before any pursuit switch.
			m_DefaultMusic = m_Music.clip;
		}

		private void PlayMusic(AudioClip clip)
		{
			m_Music.clip = clip;
			m_Music.Play();
		}
	}
}
