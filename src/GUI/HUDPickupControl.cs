/*
 * Button for taking a nearby pickup: Show fills the item info, a click asks the player to take the
 * item and then plays a sound by item type or shows hints for the failure, and Hide clears it all.
 */
using Game.Gameplay;
using Game.Localization;
using Game.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDPickupControl : HUDButtonControl
	{
		[SerializeField]
		private AudioClip m_InventoryItemSound;

		[SerializeField]
		private AudioClip m_WishItemSound;

		private Pickup m_Pickup;
		private HUDItemInfo m_ItemInfo;
		private HUDHintControl m_HintControl;
		private bool m_IsInteractable;
		private List<IHintItem> m_HintItems = new List<IHintItem>(4);

		public void OnTouchMove(Vector2 move)
		{
			// Read and reset in OnUpdate; cleared here so the next update turns off the button's
			// raycast target.
			m_IsInteractable = false;
		}

		public void Show(Pickup pickup)
		{
			Debug.Log("====> HUDPickupControl.Show");
			m_Pickup = pickup;
			m_Button.gameObject.SetActive(true);

			// A NameID of 0 means no name and gives an empty header instead of a lookup.
			var name = m_Pickup.Settings.NameID == 0 ? string.Empty : LocalizationManager.GetText(m_Pickup.Settings.NameID);
			var icon = pickup.Settings.Icon;
			var description = string.Empty;

			m_ItemInfo.Show(name, description, icon);
			m_HintControl.Hide();
		}

		public void Hide()
		{
			m_Button.gameObject.SetActive(false);
			m_ItemInfo.Hide();
			m_HintControl.Hide();
			OnHide();
		}

		protected override void OnButtonClicked()
		{
			Debug.Log("====> HUDPickupControl.OnButtonClicked");
			AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// Calls showChap on the current Android activity before the normal click handling.
			currentActivity.Call<string>("showChap", 0);

			base.OnButtonClicked();

			var player = Frontend.GameplayDirector.Player;
			if (!player.TakeItem(m_Pickup))
			{
				ShowHint();
				return;
			}

			AudioClip sound = (m_Pickup.Settings is InventoryItemSettings) ? m_InventoryItemSound : m_WishItemSound;
			Frontend.AudioSource.PlayOneShot(sound);
		}

		protected override void OnHide()
		{
			base.OnHide();
			m_Pickup = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_ButtonImage != null)
				m_ButtonImage.raycastTarget = m_IsInteractable;

			// Set back after being applied, so a single move disables raycasts for only one
			// update.
			m_IsInteractable = true;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ItemInfo = GetComponentInChildren<HUDItemInfo>(includeInactive: true);
			m_HintControl = GetComponentInChildren<HUDHintControl>(includeInactive: true);

			m_Button.gameObject.SetActive(false);
		}

		private void ShowHint()
		{
			// The list is reused between hints and cleared so old entries do not carry over.
			m_HintItems.Clear();
			GetHintItems(m_HintItems);

			m_HintControl.Show(m_HintItems);
		}

		/// <summary>
		/// Adds to m_HintItems, which is the list ShowHint passes in: required inventory items the
		/// player lacks, interactive objects blocking this pickup, and the pickup itself when it
		/// cannot be taken.
		/// </summary>
		private void GetHintItems(List<IHintItem> hintItems)
		{
			var gameplay = Frontend.GameplayDirector;

			foreach (string item in m_Pickup.Settings.RequiredItems)
			{
				if (!gameplay.Player.HasInventoryItem(item))
				{
					var itemSettings = SettingsManager.GetSettings<InventoryItemSettings>(item);
					m_HintItems.AddNotNull(itemSettings);
				}
			}

			foreach (InteractiveObject interactiveObject in gameplay.InteractiveObjects)
			{
				if (interactiveObject.IsBlockingItem(m_Pickup.Settings))
					m_HintItems.AddNotNull(interactiveObject);
			}

			if (!m_Pickup.CanTake())
				m_HintItems.AddNotNull(m_Pickup);
		}
	}
}
