/*
 * One entry in the inventory grid: Initialize looks up its image, name text and button and wires
 * the button to raise Clicked with this control, and assigning Settings shows the item's icon and
 * localized name. Initialize has to run before Settings is assigned.
 */
namespace Game.GUI
{
	using System;
	using Game.Localization;
	using Game.Settings;
	using UnityEngine;
	using UnityEngine.UI;

	public class InventoryItemControl: MonoBehaviour
	{
		// Fields

		private Image m_ItemImage;
		private Text m_TextName;

		private ItemSettings m_Settings;
		private event Action<InventoryItemControl> m_Clicked;
		
		// Fields

		private Button m_Button;

		// Properties

		public ItemSettings Settings
		{
			get { return m_Settings; }
			set { this.SetSettings(value); }
		}

		// Events

		public event Action<InventoryItemControl> Clicked
		{
			add { m_Clicked += value; }
			remove { m_Clicked -= value; }
		}

		// Methods

		public void Initialize()
		{
			m_ItemImage = this.GetComponentInChildren<Image>("Image", true);
			m_TextName = this.GetComponentInChildren<Text>("TextName", true);

			m_Button = this.GetComponent<Button>();
			m_Button.onClick.AddListener(this.OnButtonClicked);
		}

		public void Select()
		{
			m_Button.Select();
			// Passing null as event data also runs the button's own selection handling.
			m_Button.OnSelect(null);
		}

		private void OnDestroy()
		{
			if (m_Button != null)
			{
				m_Button.onClick.RemoveAllListeners();
			}

			m_Clicked = null;
		}

		private void OnButtonClicked()
		{
			m_Clicked.SafeInvoke(this);
		}

		private void SetSettings(ItemSettings settings)
		{
			m_Settings = settings;

			// A missing icon keeps whatever sprite the image already had.
			m_ItemImage.sprite = m_Settings.Icon != null ? m_Settings.Icon : m_ItemImage.sprite;
			m_TextName.text = LocalizationManager.GetText(m_Settings.NameID);
		}
	}
}
