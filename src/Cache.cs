/*
 * Pools objects by string ID. Get reuses a returned item with a matching ID, or else asks the
 * delegate for a new one. Each new item gets ReturnToCache so it can put itself back.
 */
using System.Collections.Generic;

namespace Game
{
	public class Cache
	{
		private CreateItemDelegate m_CreateItem;

		private List<ICacheableObject> m_Items;

		public Cache(CreateItemDelegate createItem, int initialCount)
		{
			m_CreateItem = createItem;
			m_Items = new List<ICacheableObject>(initialCount);
		}

		public ICacheableObject Get(string id)
		{
			// Scanning from the end makes RemoveAt cheap and takes the most recently returned
			// match first.
			for (int i = m_Items.Count; i-- > 0;)
			{
				var item = m_Items[i];
				if (item.ID != id)
				{
					continue;
				}

				m_Items.RemoveAt(i);
				return item;
			}

			var created = m_CreateItem(id);
			if (created == null)
			{
				return null;
			}

			created.ReturnToCache = ReturnToCache;
			return created;
		}

		private void ReturnToCache(ICacheableObject item)
		{
			// A second return of the same item is ignored, so the item can never be handed out
			// twice.
			if (m_Items.Contains(item))
			{
				return;
			}

			m_Items.Add(item);
		}
	}
}
