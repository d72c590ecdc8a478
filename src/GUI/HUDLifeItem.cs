/*
 * One life indicator that shows either a filled or an empty image. It starts empty and keeps its
 * flag in step with the images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDLifeItem : GUIBehaviour
	{
		private Image m_ImageFilled;

		private Image m_ImageEmpty;

		private bool m_IsFilled;

		/// <summary>
		/// Setting the property always updates both images, even when the value is unchanged.
		/// </summary>
		public bool IsFilled { get => m_IsFilled; set => SetFilled(value); }

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_ImageFilled = this.GetComponentInChildren<Image>("ImageFilled", true);
			m_ImageEmpty = this.GetComponentInChildren<Image>("ImageEmpty", true);
			SetFilled(isFilled: false);
		}

		private void SetFilled(bool isFilled)
		{
			m_ImageFilled.gameObject.SetActive(isFilled);
			m_ImageEmpty.gameObject.SetActive(!isFilled);
			m_IsFilled = isFilled;
		}
	}
}
