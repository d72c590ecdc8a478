/*
 * A crosshair with a basic image and an interaction image that are toggled independently, starting
 * with only the basic image visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDCrosshairControl : HUDControl
	{
		private Image m_Basic;
		private Image m_Interaction;

		public void ShowInteraction(bool show)
		{
			// Both toggles first show the whole control if it is inactive, so callers need not
			// call Show beforehand.
			if (isActiveAndEnabled == false) Show();
			m_Interaction.gameObject.SetActive(show);
		}

		public void ShowBasic(bool show)
		{
			if (isActiveAndEnabled == false) Show();
			m_Basic.gameObject.SetActive(show);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Basic = this.GetComponentInChildren<Image>("ImageBasic", true);
			m_Interaction = this.GetComponentInChildren<Image>("ImageInteraction", true);
			m_Basic.gameObject.SetActive(value: true);
			m_Interaction.gameObject.SetActive(value: false);
		}
	}
}
