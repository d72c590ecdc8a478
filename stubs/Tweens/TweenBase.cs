// Stand-in for the tween kit's common tween base (the kit is absent here): moves its value from start to end over `duration` seconds of game time,
// then sets isDone and clears isPlaying (a looping tween starts over instead).
using UnityEngine;

public abstract class TweenBase : MonoBehaviour
{
	public float duration = 1.0f;
	public bool loop;

	private float m_Elapsed;

	public bool isDone { get; private set; }

	public bool isPlaying { get; private set; }

	public void Begin()
	{
		m_Elapsed = 0.0f;
		isDone = false;
		isPlaying = true;
		Apply(0.0f);
	}

	public void BeginInstantly()
	{
		m_Elapsed = duration;
		isPlaying = false;
		isDone = true;
		Apply(1.0f);
	}

	public void Stop()
	{
		isPlaying = false;
	}

	// factor runs from 0 (start values) to 1 (end values)
	protected abstract void Apply(float factor);

	private void Update()
	{
		if (!isPlaying)
		{
			return;
		}

		m_Elapsed += Time.deltaTime;
		if (duration > 0.0f && m_Elapsed < duration)
		{
			Apply(m_Elapsed / duration);
			return;
		}

		Apply(1.0f);
		if (loop)
		{
			m_Elapsed = 0.0f;
			return;
		}

		isPlaying = false;
		isDone = true;
	}
}
