/*
 * Remembers an AudioSource's playback position each frame and seeks back to it on re-enable, so
 * playback resumes where it was. Until OnStart has fetched the source, both steps do nothing.
 */
namespace Game.Gameplay
{
	using UnityEngine;

	public class AudioRestorableObject: BaseBehaviour
	{
		// Fields

		private AudioSource m_Audio;
		private float m_LastPlayTime;

		// Methods

		protected override void OnStart()
		{
			base.OnStart();

			m_Audio = this.GetComponent<AudioSource>();
		}

		private void OnEnable()
		{
			this.SetPlayTime(m_LastPlayTime);
		}

		private void Update()
		{
			if (m_Audio == null)
			{
				return;
			}

			m_LastPlayTime = m_Audio.time;
		}

		private void SetPlayTime(float time)
		{
			if (m_Audio == null)
			{
				return;
			}

			m_Audio.time = time;
		}
	}
}
