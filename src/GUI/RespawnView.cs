/*
 * Respawn dialog with a single text. Each time it opens, the text is refilled with the localized
 * string for the settings' RespawnTextID.
 */
namespace Game.GUI
{
	using Game.Localization;
	using UnityEngine.UI;

	public class RespawnView: View
	{
		// Fields

		private Text m_Text;

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text = this.GetComponentInChildren<Text>(true);
		}

		protected override void OnOpen()
		{
			base.OnOpen();

			var texts = this.Frontend.GameplayDirector.GameSettings.Texts;
			m_Text.text = LocalizationManager.GetText(texts.RespawnTextID);
		}
	}
}
