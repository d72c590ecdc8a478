/*
 * Shows an alert frame on the HUD only while the gameplay director reports a pursuit. The frame
 * starts hidden and is re-synced with that flag on every update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDAlertControl : HUDControl
	{
		private Image m_ImageAlert;

		private RectTransform m_Frame;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_ImageAlert = this.GetComponentInChildren<Image>("ImageAlert", true);
			m_Frame = this.GetComponentInChildren<RectTransform>("Frame", true);
			m_Frame.gameObject.SetActive(value: false);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (IsInitialized)
			{
				m_Frame.gameObject.SetActive(Frontend.GameplayDirector.IsPursuit);
			}
		}
	}
}
