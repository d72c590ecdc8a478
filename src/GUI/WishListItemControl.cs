/*
 * Wish list entry with an icon and a finished marker: Initialize caches its button, toggle,
 * RectTransform, image and checkbox, and must run before Settings or IsFinished is set, as both
 * setters write through those references.
 */
namespace Game.GUI
{
	using Game.Settings;
	using UnityEngine;
	using UnityEngine.UI;

	public class WishListItemControl: MonoBehaviour
	{
		// Fields

		private Image m_ItemImage;

		private ItemSettings m_Settings;

		private Button m_Button;

		private bool m_IsFinished;

		private Image m_CheckBox;

		private SimpleToggleItem m_Toggle;

		// Properties

		public ItemSettings Settings
		{
			get { return m_Settings; }
			set { this.SetSettings(value); }
		}

		public bool IsFinished
		{
			get { return m_IsFinished; }
			set { this.SetIsFinished(value); }
		}

		public RectTransform RectTransform
		{
			get; private set;
		}

		// Methods

		public void Initialize()
		{
			m_Button = this.GetComponent<Button>();
			m_Toggle = this.GetComponentInChildren<SimpleToggleItem>(true);
			this.RectTransform = this.GetComponent<RectTransform>();

			m_ItemImage = this.GetComponentInChildren<Image>("Image", true);
			m_CheckBox = this.GetComponentInChildren<Image>("ImageCheckBox", true);
		}

		public void Select()
		{
			m_Button.Select();
			m_Button.OnSelect(null);
		}

		private void SetSettings(ItemSettings settings)
		{
			m_Settings = settings;
			// A missing icon leaves the current sprite in place.
			m_ItemImage.sprite = m_Settings.Icon != null ? m_Settings.Icon : m_ItemImage.sprite;
		}

		/// <summary>
		/// Finished state is shown twice, by the checkbox image and by the child toggle, which
		/// flips between its on and off images.
		/// </summary>
		private void SetIsFinished(bool isFinished)
		{
			m_IsFinished = isFinished;

			m_CheckBox.gameObject.SetActive(isFinished);
			m_Toggle.IsOn = isFinished;
		}
	}
}
