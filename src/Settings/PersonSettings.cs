/*
 * Person data filed under "Person". A wishlist pairs item IDs with priority ranges, and the
 * generator entries pair an amount range with a priority.
 */
using System;
using UnityEngine;

using Game.Attributes;
using Game.Gameplay;
using Game.RPG;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class PersonSettings : Settings
	{
		public const string CATEGORY = "Person";

		[Serializable]
		public class WishlistConditionData
		{
			public IntRange Amount;
			public EWishPriority Priority;
		}

		public WishList Wishlist;
		public WishlistConditionData[] Generator;

		public override string Category { get { return CATEGORY; } }
	}

	[Serializable]
	public class WishList
	{
		public WishListItem[] Items;
	}

	[Serializable]
	public class WishListItem
	{
		[SettingsID(typeof(ItemSettings))]
		public string ItemID;
		/// <summary>
		/// By default the priority can span the full range, from VeryLow to VeryHigh.
		/// </summary>
		public WishPriorityRange Priority = new WishPriorityRange(EWishPriority.VeryLow, EWishPriority.VeryHigh);
	}
}
