/*
 * Counts one configured inventory item by listening to item-taken and item-removed messages, and
 * shows the item's icon next to the count. The subscriptions made at initialization are removed at
 * deinitialization.
 */
using Game.Attributes;
using Game.Settings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDItemCounter : HUDControl
	{
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField]
		private string m_ItemID;

		private int m_Counter;

		private Image m_Image;

		private Text m_Text;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			InventoryItemSettings settings = SettingsManager.GetSettings<InventoryItemSettings>(m_ItemID);
			m_Image = GetComponentInChildren<Image>();
			m_Text = GetComponentInChildren<Text>();
			m_Image.sprite = settings.Icon;
			SetCounter(0);
			Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnItemPickup);
			Messages.Subscribe(MessageID.Player.InventoryItemRemoved, this, OnItemRemoved);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnItemPickup);
			Messages.Unsubscribe(MessageID.Player.InventoryItemRemoved, this, OnItemRemoved);
		}

		private void OnItemPickup(object sender, object data)
		{
			// Messages carry the item's InventoryItemSettings, and items with another ID are
			// ignored.
			if ((data as InventoryItemSettings).ID != m_ItemID)
			{
				return;
			}
			SetCounter(m_Counter + 1);
		}

		private void OnItemRemoved(object sender, object data)
		{
			if ((data as InventoryItemSettings).ID != m_ItemID)
			{
				return;
			}
			SetCounter(m_Counter - 1);
		}

		private void SetCounter(int count)
		{
			// The count is clamped at zero, so a removal without a matching pickup shows 0 rather
			// than -1.
			m_Counter = Mathf.Max(0, count);
			m_Text.text = m_Counter.ToString();
		}
	}
}
