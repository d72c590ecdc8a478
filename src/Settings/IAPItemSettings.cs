/*
 * In-app purchase data filed under "IAP", holding a shop product name and its per-store item IDs.
 */
using UnityEngine;

using Game.Attributes;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class IAPItemSettings : Settings
	{
		public const string CATEGORY = "IAP";

		public ShopProductNames ProductName;
		public string AppleItemID;
		public string GoogleItemID;
		
		public override string Category { get { return CATEGORY; } }
	}
}
