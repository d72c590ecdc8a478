/*
 * A crouch button that asks the player to crouch on a click or on the Crouch input, then swaps its
 * icon to match the player's resulting state.
 */
using Game.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDCrouchControl : HUDButtonControl
	{
		private Image m_ImageCrouch;
		private Image m_ImageStand;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_ImageCrouch = this.GetComponentInChildren<Image>("ImageCrouch", true);
			m_ImageStand = this.GetComponentInChildren<Image>("ImageStand", true);
		}

		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();
			Player player = Frontend.GameplayDirector.Player;
			player.Crouch();
			// IsCrouching is read after Crouch(), so the icon follows the state the player
			// actually ended in. While crouching, the stand icon shows, offering the opposite
			// action.
			ShowIcon(player.IsCrouching);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (UnityEngine.Input.GetButtonDown("Crouch")) OnButtonClicked();
		}

		private void ShowIcon(bool isCrouching)
		{
			m_ImageCrouch.gameObject.SetActive(isCrouching == false);
			m_ImageStand.gameObject.SetActive(isCrouching == true);
		}
	}
}
