/*
 * Inventory panel built from the player's inventory: each show adds a control for every visible
 * item not yet listed, hooks its click to the detail panel, focuses the first entry and updates
 * text visibility. Clicking an entry fills the name and description from the localization manager.
 * Controls persist in m_InventoryItems across shows, so handlers are added on show and removed on
 * hide to keep one subscription per control.
 */
namespace Game.GUI
{
	using System.Collections.Generic;
	using Game.Gameplay;
	using Game.Localization;
	using Game.Settings;
	using UnityEngine;
	using UnityEngine.UI;

	public class InventoryControl: GUIBehaviour
	{
		// Fields

		private GridLayoutGroup m_Inventory;
		private InventoryItemControl m_InventoryItemPrefab;

		private Text m_DetailName;
		private Text m_DetailDescription;

		private LocalizedText m_TextEmpty;

		/// <summary>
		/// Controls created so far; this class only ever adds to it, which is why GenerateInventory
		/// skips IDs already present.
		/// </summary>
		private List<InventoryItemControl> m_InventoryItems = new List<InventoryItemControl>(16);

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Inventory = this.GetComponentInChildren<GridLayoutGroup>(true);
			m_InventoryItemPrefab = m_Inventory.GetComponentInChildren<InventoryItemControl>(true);

			m_DetailName = this.GetComponentInChildren<Text>("TextDetailName", true);
			m_DetailDescription = this.GetComponentInChildren<Text>("TextDetailDescription", true);
			m_TextEmpty = this.GetComponentInChildren<LocalizedText>("TextEmpty", true);

			m_DetailName.text = string.Empty;
			m_DetailDescription.text = string.Empty;

			this.SetTextVisibility();

			// The first InventoryItemControl under the grid acts as a template; it is hidden so
			// only its clones appear in the list.
			m_InventoryItemPrefab.gameObject.SetActive(false);
		}

		protected override void OnShow()
		{
			base.OnShow();

			this.GenerateInventory();
			this.RegisterHandlers();

			this.SetDefaultFocus();

			this.SetTextVisibility();
		}

		protected override void OnHide()
		{
			base.OnHide();

			this.UnregisterHandlers();
		}

		private void OnInventoryItemClicked(InventoryItemControl item)
		{
			this.SetDetail(item.Settings);
		}

		private void GenerateInventory()
		{
			var player = this.Frontend.GameplayDirector.Player;

			foreach (var item in player.Inventory)
			{
				if (item.IsHidden)
				{
					continue;
				}

				if (m_InventoryItems.Exists(obj => obj.Settings.ID == item.ID))
				{
					continue;
				}

				var newInventoryItem = GameObject.Instantiate<InventoryItemControl>(m_InventoryItemPrefab, m_Inventory.transform);
				newInventoryItem.gameObject.SetActive(true);

				// Initialize must run before Settings, since the setter writes into the image and
				// text that Initialize looks up.
				newInventoryItem.Initialize();
				newInventoryItem.Settings = item;

				m_InventoryItems.Add(newInventoryItem);
			}
		}

		private void RegisterHandlers()
		{
			foreach (var item in m_InventoryItems)
			{
				item.Clicked += this.OnInventoryItemClicked;
			}
		}

		private void UnregisterHandlers()
		{
			foreach (var item in m_InventoryItems)
			{
				item.Clicked -= this.OnInventoryItemClicked;
			}
		}

		private void SetDetail(ItemSettings settings)
		{
			m_DetailName.text = settings != null ? LocalizationManager.GetText(settings.NameID) : string.Empty;
			m_DetailDescription.text = settings != null ? LocalizationManager.GetText(settings.DescriptionID) : string.Empty;

			this.SetTextVisibility();
		}

		private void SetTextVisibility()
		{
			// Each detail text's parent is hidden while that text is empty, and the empty notice
			// shows only when no controls exist.
			m_DetailName.transform.parent.gameObject.SetActive(!m_DetailName.text.IsNullOrEmpty());
			m_DetailDescription.transform.parent.gameObject.SetActive(!m_DetailDescription.text.IsNullOrEmpty());
			m_TextEmpty.gameObject.SetActive(m_InventoryItems.IsEmpty());
		}

		private void SetDefaultFocus()
		{
			var item = m_InventoryItems.GetFirstOrDefault();
			if (item == null)
			{
				return;
			}

			item.Select();
			this.SetDetail(item.Settings);
		}
	}
}
