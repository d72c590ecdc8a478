/*
 * Grid of wish list entries cloned from an inactive template found inside the grid.
 * OnPlayerInitialized clones one entry per wish, and each OnShow walks the wishlist again, cloning
 * any entry not yet present and marking fulfilled wishes finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game.Gameplay;

namespace Game.GUI
{
	public class HUDWishListControl : HUDControl
	{
		private WishListItemControl m_Prefab;
		private GridLayoutGroup m_Grid;
		private List<WishListItemControl> m_Items = new List<WishListItemControl>(16);

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Grid = GetComponentInChildren<GridLayoutGroup>(true);
			m_Prefab = m_Grid.GetComponentInChildren<WishListItemControl>(true);
			// The template stays inactive so it is never shown as an entry itself.
			m_Prefab.gameObject.SetActive(false);
			Messages.Subscribe(MessageID.Player.Initialized, this, OnPlayerInitialized);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			Messages.Unsubscribe(MessageID.Player.Initialized, this, OnPlayerInitialized);
		}

		protected override void OnShow()
		{
			base.OnShow();
			GenerateWishlist();
		}

		private void OnPlayerInitialized(object sender, object data)
		{
			var wishList = Frontend.GameplayDirector.Wishlist;
			foreach (var wish in wishList)
			{
				var clone = Object.Instantiate(m_Prefab, m_Grid.transform);
				clone.Initialize();
				clone.gameObject.SetActive(true);
				clone.Settings = wish.Item;
				m_Items.Add(clone);
			}

			m_Prefab.gameObject.SetActive(false);
		}

		private void GenerateWishlist()
		{
			GameplayDirector gameplay = Frontend.GameplayDirector;
			Player player = gameplay.Player;

			foreach (Wish wish in gameplay.Wishlist)
			{
				// Entries are matched by the wish item's ID, so an existing clone is reused rather
				// than duplicated.
				WishListItemControl item = m_Items.Find(match: (obj) => obj.Settings.ID == wish.Item.ID);

				if (item == null)
				{
					item = Object.Instantiate(m_Prefab, m_Grid.transform);
					item.gameObject.SetActive(true);
					item.Initialize();
					item.Settings = wish.Item;
					m_Items.Add(item);
				}

				// A wish no longer in the player's remaining list counts as fulfilled; moving it
				// to the last sibling places it after the open wishes in the grid layout.
				if (!player.RemainingWishes.Contains(wish))
				{
					item.IsFinished = true;
					item.RectTransform.SetAsLastSibling();
				}
			}
		}
	}
}
