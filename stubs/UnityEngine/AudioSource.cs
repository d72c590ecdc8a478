// Stand-in for Unity's UnityEngine.AudioSource (the engine is absent here): keeps clip, volume, loop and the play position; isPlaying stays true while a clip or one-shot plays. No sound is made.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		// Play(ulong delay) counts the delay in samples at this rate (Unity's rule).
		private const float DelaySampleRate = 44100.0f;

		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1.0f;
		[SerializeField] private bool m_Loop;

		private bool m_IsPlaying;
		private int m_PlayFrame;
		private float m_Time;
		private float m_Delay;

		private bool m_IsPlayingOneShot;
		private int m_OneShotFrame;
		private float m_OneShotRemaining;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp(value, 0.0f, 1.0f); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		// Play position of the clip in seconds.
		public float time
		{
			get { return m_Time; }
			set { m_Time = Mathf.Max(0.0f, value); }
		}

		public bool isPlaying
		{
			get { return m_IsPlaying || m_IsPlayingOneShot; }
		}

		public void Play()
		{
			Play(0);
		}

		public void Play(ulong delay)
		{
			if (m_Clip == null)
			{
				return;
			}

			m_IsPlaying = true;
			m_PlayFrame = Time.frameCount;
			m_Time = 0.0f;
			m_Delay = delay / DelaySampleRate;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				return;
			}

			m_IsPlayingOneShot = true;
			m_OneShotFrame = Time.frameCount;
			m_OneShotRemaining = Mathf.Max(m_OneShotRemaining, clip.length);
		}

		public void Stop()
		{
			m_IsPlaying = false;
			m_Time = 0.0f;
			m_Delay = 0.0f;
			m_IsPlayingOneShot = false;
			m_OneShotRemaining = 0.0f;
		}

		// Sound runs on real time, whatever Time.timeScale is. A clip started this frame is heard from the next one.
		private void Update()
		{
			var deltaTime = Time.unscaledDeltaTime;

			if (m_IsPlaying && Time.frameCount > m_PlayFrame)
			{
				AdvanceClip(deltaTime);
			}

			if (m_IsPlayingOneShot && Time.frameCount > m_OneShotFrame)
			{
				m_OneShotRemaining -= deltaTime;
				if (m_OneShotRemaining <= 0.0f)
				{
					m_IsPlayingOneShot = false;
					m_OneShotRemaining = 0.0f;
				}
			}
		}

		// A disabled source goes silent, as in Unity.
		private void OnDisable()
		{
			Stop();
		}

		private void AdvanceClip(float deltaTime)
		{
			if (m_Delay > 0.0f)
			{
				m_Delay -= deltaTime;
				if (m_Delay > 0.0f)
				{
					return;
				}

				deltaTime = -m_Delay;
				m_Delay = 0.0f;
			}

			var length = m_Clip != null ? m_Clip.length : 0.0f;
			m_Time += deltaTime;
			if (m_Time < length)
			{
				return;
			}

			if (m_Loop)
			{
				m_Time = length > 0.0f ? m_Time % length : 0.0f;
				return;
			}

			m_IsPlaying = false;
			m_Time = 0.0f;
		}
	}
}
