/*
 * A hide button bound to one hiding place. Show(hidingPlace) stores the place, and a click moves
 * that place's player into or out of it, swapping the hide/unhide icon to match. Hiding the
 * control forgets the place, so later clicks do nothing until it is shown again with a place.
 */
using Game.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDHideControl : HUDButtonControl
	{
		private Image m_ImageHide;

		private Image m_ImageUnhide;

		private IHidingPlace m_HidingPlace;

		public void Show(IHidingPlace hidingPlace)
		{
			Show();
			m_HidingPlace = hidingPlace;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_ImageHide = this.GetComponentInChildren<Image>("ImageHide", true);
			m_ImageUnhide = this.GetComponentInChildren<Image>("ImageUnhide", true);
			ShowImage(false);
		}

		protected override void OnButtonClicked()
		{
			// A click does nothing without a bound place that reports CanUse and has a player.
			if (m_HidingPlace == null) return;
			if (m_HidingPlace.CanUse == false) return;
			Player player = m_HidingPlace.Player;
			if (player == null) return;
			if (player.IsHidden == false)
			{
				player.UseHidingPlace(m_HidingPlace);
			}
			else
			{
				player.LeaveHidingPlace(m_HidingPlace);
			}
			// The icon is chosen from IsHidden after the call, so if a use or leave is refused the
			// icon still matches the player.
			ShowImage(player.IsHidden);
		}

		protected override void OnShow()
		{
			base.OnShow();
			ShowImage(false);
		}

		protected override void OnHide()
		{
			base.OnHide();
			m_HidingPlace = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

		private void ShowImage(bool isHidden)
		{
			m_ImageHide.gameObject.SetActive(isHidden == false);
			m_ImageUnhide.gameObject.SetActive(isHidden == true);
		}
	}
}
