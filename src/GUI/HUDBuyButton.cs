/*
 * A buy button whose icon sprite, label text and interactable state are exposed as properties
 * backed by child UI components looked up at initialization.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDBuyButton : HUDButtonControl
	{
		private Image m_Icon;
		private Text m_Text;

		public Sprite Icon { get => m_Icon.sprite; set => m_Icon.sprite = value; }
		public string Text { get => m_Text.text; set => m_Text.text = value; }
		/// <summary>
		/// Setting this also toggles the ImageDisabled overlay so it shows exactly when the button
		/// can't be clicked, but reading it returns only the button's own flag.
		/// </summary>
		public bool Interactable { get => m_Button.interactable; set => SetInteractable(value); }

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Icon = this.GetComponentInChildren<Image>("Image", true);
			m_Text = GetComponentInChildren<Text>(true);
		}

		private void SetInteractable(bool value)
		{
			m_Button.interactable = value;
			Image imageDisabled = m_Button.GetComponentInChildren<Image>("ImageDisabled", true);
			imageDisabled.gameObject.SetActive(value == false);
		}
	}
}
