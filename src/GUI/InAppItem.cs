/*
 * Store entry for one in-app item, whose settings are looked up lazily from the serialized ID and
 * cached. Initialize_Internal runs once, fills header and description and hooks the buy button,
 * and each state setter calls it first, so the entry can be set to owned, price or loading before
 * or after OnInitialize. Clicking buy passes this entry to BuyClick.
 */
using Game.Attributes;
using Game.Localization;
using Game.Settings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class InAppItem : GUIBehaviour
	{
		[SerializeField, SettingsID(typeof(IAPItemSettings))]
		private string m_ItemID;

		private Button m_ButtonBuy;
		private Text m_TextBuy;
		private Text m_TextHeader;
		private Text m_TextDescription;
		private IAPItemSettings m_Settings;
		private bool m_IsInitialized;

		public IAPItemSettings Settings
		{
			get { return GetSettings(); }
		}

		public Action<InAppItem> BuyClick { get; set; }

		public void SetOwnedState()
		{
			Initialize_Internal();

			m_TextBuy.text = LocalizationManager.GetText(1105);
			// Both enabled and interactable are turned off, matching the loading state; only the
			// price state turns them on.
			m_ButtonBuy.enabled = false;
			m_ButtonBuy.interactable = false;
		}

		public void SetPriceState(string price)
		{
			Initialize_Internal();

			m_TextBuy.text = price;
			m_ButtonBuy.enabled = true;
			m_ButtonBuy.interactable = true;
		}

		public void SetLoadingState()
		{
			Initialize_Internal();

			m_TextBuy.text = LocalizationManager.GetText(1106);
			m_ButtonBuy.enabled = false;
			m_ButtonBuy.interactable = false;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			Initialize_Internal();
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();

			if (m_ButtonBuy != null)
				m_ButtonBuy.onClick.RemoveAllListeners();

			// Clears handlers set by owners so none remain after deinitialization.
			BuyClick = null;
		}
		
		private void OnButtonBuyClicked()
		{
			BuyClick.SafeInvoke(this);
		}

		private IAPItemSettings GetSettings()
		{
			if (m_Settings != null)
				return m_Settings;
			
			m_Settings = SettingsManager.GetSettings<IAPItemSettings>(m_ItemID);
			return m_Settings;
		}

		private void Initialize_Internal()
		{
			// Guard so the child lookups and the listener are added only once, whichever caller
			// comes first.
			if (m_IsInitialized)
				return;

			m_TextHeader = this.GetComponentInChildren<Text>("TextHeader", true);
			m_TextDescription = this.GetComponentInChildren<Text>("TextDescription", true);
			m_ButtonBuy = this.GetComponentInChildren<Button>("ButtonBuy", true);
			m_TextBuy = m_ButtonBuy.GetComponentInChildren<Text>("TextPrice", true);

			m_TextHeader.text = LocalizationManager.GetText(Settings.NameID);
			m_TextDescription.text = LocalizationManager.GetText(Settings.DescriptionID);
			m_ButtonBuy.onClick.AddListener(OnButtonBuyClicked);

			m_IsInitialized = true;
		}
	}
}
