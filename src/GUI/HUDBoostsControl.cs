/*
 * Shows active boosts as pooled HUDBoostItemControl entries under the "Frame" child; m_Items holds
 * entries in use and m_Cache holds idle ones. A boost-added message refreshes the entry with the
 * same attribute ID, or takes one from the cache and plays a sound. When the cache is empty, a
 * clone of the hidden template is created instead. A boost-removed message hides that entry and
 * returns it to the cache.
 */
using System.Collections.Generic;
using Game.RPG;
using UnityEngine;

namespace Game.GUI
{
	public class HUDBoostsControl : HUDControl
	{
		[SerializeField] private AudioClip m_Sound;
		
		private HUDBoostItemControl m_Prefab;
		
		private RectTransform m_List;
		
		private readonly List<HUDBoostItemControl> m_Cache = new List<HUDBoostItemControl> (4);
		
		private readonly List<HUDBoostItemControl> m_Items = new List<HUDBoostItemControl> (4);

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_List = this.GetComponentInChildren<RectTransform> ("Frame", true);
			InitializeCache ();

			Messages.Subscribe (MessageID.Booster.Added, this, OnBoostAdded);
			Messages.Subscribe (MessageID.Booster.Removed, this, OnBoostRemoved);
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			// Clears both lists without destroying the clones.
			m_Cache.Clear ();
			m_Items.Clear ();

			Messages.Unsubscribe (MessageID.Booster.Added, this, OnBoostAdded);
			Messages.Unsubscribe (MessageID.Booster.Removed, this, OnBoostRemoved);
		}

		private void OnBoostAdded (object sender, object data)
		{
			var boostData = data as AttributeManager.ExpirableData;

			// Matching by attribute ID means a boost that is already listed refreshes its entry
			// instead of gaining a second one.
			var control = m_Items.Find (obj => obj.AttributeID == boostData.Data.AttributeID);

			if (control == null)
			{
				control = GetOrCreateItem ();
				m_Items.Add (control);
			}

			control.Show (boostData);

			Frontend.AudioSource.PlayOneShot (m_Sound);
		}

		private void OnBoostRemoved (object sender, object data)
		{
			var boostData = data as AttributeManager.ExpirableData;
			var control = m_Items.Find (obj => obj.AttributeID == boostData.Data.AttributeID);

			// An unlisted attribute ID yields null, which ReturnItem ignores.
			ReturnItem (control);
		}

		private void InitializeCache (int count = 1)
		{
			// The template is the first HUDBoostItemControl found below this object; it stays
			// inactive and is only cloned.
			m_Prefab = GetComponentInChildren<HUDBoostItemControl> (true);
			m_Prefab.gameObject.SetActive (false);

			for (var i = 0; i < count; i++)
			{
				m_Cache.Add (CreateItem (m_Prefab));
			}
		}

		private HUDBoostItemControl CreateItem (HUDBoostItemControl prefab)
		{
			var control = Instantiate (prefab, m_List.transform);
			control.Initialize (Frontend);
			control.gameObject.SetActive (false);

			return control;
		}

		private HUDBoostItemControl GetOrCreateItem ()
		{
			HUDBoostItemControl item = null;

			if (m_Cache.Count > 0)
			{
				// Takes the last cached item, so removing it does not shift the list.
				var index = m_Cache.GetLastIndex ();
				item = m_Cache[index];
				m_Cache.RemoveAt (index);
			}
			else
			{
				item = CreateItem (m_Prefab);
			}

			return item;
		}

		private void ReturnItem (HUDBoostItemControl control)
		{
			if (control == null)
			{
				return;
			}

			// Hide on this type plays the hide tween, so a returned item may still be animating.
			// If it is reused soon, its Show stops that animation.
			control.Hide ();
			m_Items.Remove (control);
			m_Cache.Add (control);
		}
	}
}
