/*
 * Closing is deferred: Close only starts the fade-out tween, and OnUpdate calls the base Close
 * once that tween reports done.
 */
namespace Game.GUI
{
	using UnityEngine;

	public class GameplayStartView: View
	{
		private TweenAlpha m_TweenFadeOut;

		public void Close()
		{
			m_TweenFadeOut.Begin();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_TweenFadeOut = this.GetComponent<TweenAlpha>();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (!m_TweenFadeOut.isDone)
			{
				return;
			}

			base.Close();
		}
	}
}
