// Stand-in for the tween kit's TweenSequence (the kit is absent here): a named list of tweens that BeginSequence() plays one after another.
using UnityEngine;

public class TweenSequence : MonoBehaviour
{
	public string sequenceName;
	public TweenBase[] tweens = new TweenBase[0];

	private int m_Current = -1;

	public void BeginSequence()
	{
		foreach (var tween in tweens)
		{
			if (tween != null)
			{
				tween.Stop();
			}
		}

		m_Current = -1;
		BeginNext();
	}

	private void Update()
	{
		if (m_Current < 0 || m_Current >= tweens.Length)
		{
			return;
		}

		var tween = tweens[m_Current];
		if (tween != null && !tween.isDone)
		{
			return;
		}

		BeginNext();
	}

	private void BeginNext()
	{
		m_Current++;
		while (m_Current < tweens.Length && tweens[m_Current] == null)
		{
			m_Current++;
		}

		if (m_Current < tweens.Length)
		{
			tweens[m_Current].Begin();
		}
	}
}
