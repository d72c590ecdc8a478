/*
 * A hint popup listing what blocks an action. It reuses a pool of HUDHintItem children, hiding
 * them all before filling the first ones needed, and plays a sound and its show animation whenever
 * it appears. The single-item overload also sets header text localized by the item's type, while
 * the list overload leaves the header unchanged.
 */
using Game.Attributes;
using Game.Gameplay;
using Game.Localization;
using Game.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDHintControl : HUDControl
	{
		[LocalizeID]
		[SerializeField]
		private int m_MissingItemTextIDSingular = 8000;

		[LocalizeID]
		[SerializeField]
		private int m_MissingItemTextIDPlural = 8001;

		[LocalizeID]
		[SerializeField]
		private int m_InteractionTextIDSingular = 8002;

		[LocalizeID]
		[SerializeField]
		private int m_InteractionTextIDPlural = 8003;

		[SerializeField]
		private AudioClip m_Sound;

		private Animator m_Animator;

		private Text m_TextHeader;

		/// <summary>
		/// The pool of item views starts with the children found at initialization and grows by
		/// cloning the first one.
		/// </summary>
		private List<HUDHintItem> m_HintItems = new List<HUDHintItem>(4);

		private int m_ShowParameter = Animator.StringToHash("Show");

		private int m_ShowAnimation = Animator.StringToHash("HintShow");

		public void Show(IHintItem hint)
		{
			DeactivateItems();
			HUDHintItem firstItem = m_HintItems.GetFirstOrDefault();
			firstItem.Show();
			firstItem.SetItem(hint);
			m_TextHeader.text = GetHeaderText(hint);
			Show();
		}

		public void Show(List<IHintItem> items)
		{
			DeactivateItems();
			// An empty list only hides the existing items and does not show the control.
			if (items.IsEmpty())
			{
				return;
			}
			TryGenerateItems(items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				HUDHintItem hintItem = m_HintItems[i];
				hintItem.Show();
				hintItem.SetItem(items[i]);
			}
			Show();
		}

		public void Hide()
		{
			// Skips when already inactive, so a repeated Hide doesn't touch the animator or call
			// the base hide again.
			if (!base.gameObject.activeSelf)
			{
				return;
			}
			m_Animator.SetBool(m_ShowParameter, value: false);
			base.Hide();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Animator = GetComponent<Animator>();
			m_TextHeader = this.GetComponentInChildren<Text>("TextHeader", true);
			m_TextHeader.gameObject.SetActive(false);
			m_HintItems.AddRange(GetComponentsInChildren<HUDHintItem>(true));
		}

		protected override void OnShow()
		{
			base.OnShow();
			Frontend.AudioSource.PlayOneShot(m_Sound);
			m_Animator.SetBool(m_ShowParameter, value: true);
			// Restarts the HintShow state from its beginning, so each show replays the animation
			// even if the popup was already visible.
			m_Animator.Play(m_ShowAnimation, -1, 0f);
		}

		private void DeactivateItems()
		{
			for (int i = 0; i < m_HintItems.SafeCount(); i++)
			{
				m_HintItems[i].Hide();
			}
		}

		private void TryGenerateItems(int requiredAmount)
		{
			while (requiredAmount > m_HintItems.Count)
			{
				// Clones the first pool item under this transform until the pool is big enough.
				// For example, a pool of 4 with 6 required gains 2 clones.
				m_HintItems.Add(Object.Instantiate(m_HintItems.GetFirstOrDefault(), base.transform));
			}
		}

		private string GetHeaderText(IHintItem item)
		{
			int id = 0;
			// Both type checks run, and an item matching neither keeps id 0.
			if (item is ItemSettings)
			{
				id = m_MissingItemTextIDSingular;
			}
			if (item is InteractiveObject)
			{
				id = m_InteractionTextIDSingular;
			}
			return LocalizationManager.GetText(id);
		}

		private string GetHeaderText(List<IHintItem> items)
		{
			IHintItem firstItem = items.GetFirstOrDefault();
			if (items.Count < 2)
			{
				return GetHeaderText(firstItem);
			}
			int id = 0;
			if (firstItem is ItemSettings)
			{
				id = m_MissingItemTextIDPlural;
			}
			if (firstItem is InteractiveObject)
			{
				id = m_InteractionTextIDPlural;
			}
			return LocalizationManager.GetText(id);
		}
	}
}
