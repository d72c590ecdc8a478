/*
 * Item settings. ItemSettings, filed under "Item", also serves as a hint item.
 * InventoryItemSettings overrides the category to "InventoryItem" and adds a hidden flag.
 * ConsumableItemSettings has no attribute of its own, so it reports "Item".
 */
using UnityEngine;
using Game.Attributes;
using Game.Gameplay;

namespace Game.Settings
{
	public abstract class ConsumableItemSettings : ItemSettings
	{
	}

	[SettingsCategory(CATEGORY)]
	public class InventoryItemSettings : ItemSettings
	{
		public const string CATEGORY = "InventoryItem";

		[SerializeField] bool m_IsHidden;

		public override string Category { get { return CATEGORY; } }

		public bool IsHidden { get { return m_IsHidden; } }
	}

	[SettingsCategory(CATEGORY)]
	public class ItemSettings : Settings, IHintItem
	{
		public const string CATEGORY = "Item";

		/// <summary>
		/// Lists the inventory items this item depends on.
		/// </summary>
		[SettingsID(typeof(InventoryItemSettings))]
		public string[] RequiredItems;
		
		[SettingsID(typeof(ItemSettings))]
		public string ConflictingItem;

		public float PickupDistance;

		public bool IsOptional;
		public bool IsHeavyObject;

		public Pickup Prefab;

		public override string Category { get { return CATEGORY; } }

		/// <summary>
		/// The hint view reuses the item's icon and name ID; the plain Label stays empty.
		/// </summary>
		Sprite IHintItem.Icon { get { return Icon; } }
		int IHintItem.LabelID { get { return NameID; } }
		string IHintItem.Label { get { return string.Empty; } }
	}
}
