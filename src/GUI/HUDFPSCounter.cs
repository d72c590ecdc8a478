/*
 * Averages per-frame rates over windows of updateInterval seconds and shows the truncated average
 * as text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDFPSCounter : GUIBehaviour
	{
		private Text m_Text;
		private float accum;
		private int frames;
		private float timeleft;
		public float updateInterval = 0.1f;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Text = GetComponentInChildren<Text>();

			gameObject.SetActive(false);
		}

		protected override void OnShow()
		{
			base.OnShow();
			gameObject.SetActive(false);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			timeleft -= Time.deltaTime;
			// Each frame adds timeScale/deltaTime. For example, at timeScale 1 with 0.02 s frames,
			// each frame adds 50, so the five frames in a 0.1 s window average to 50.
			accum += Time.timeScale / Time.deltaTime;
			frames++;

			if (timeleft > 0)
			{
				return;
			}

			float fps = accum / frames;
			m_Text.text = ((int)fps).ToString();
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
