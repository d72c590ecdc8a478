/*
 * Dialog for leaving a game: the back button just closes the view, while the exit button calls
 * Pause(false) on the gameplay director and then finishes the current scene with the Exit reason.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.UI;

	public class ExitGameView: View
	{
		// Fields
		private Button m_ButtonBack;
		private Button m_ButtonExit;

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack", true);
			m_ButtonExit = this.GetComponentInChildren<Button>("ButtonExit", true);

			m_ButtonBack.onClick.AddListener(this.OnButtonBackClicked);
			m_ButtonExit.onClick.AddListener(this.OnButtonExitClicked);
		}

		private void OnButtonBackClicked()
		{
			this.Close();
		}

		private void OnButtonExitClicked()
		{
			var gameplayDirector = this.Frontend.GameplayDirector;
			gameplayDirector.Pause(false);

			gameplayDirector.Scene.FinishGame(EExitGameReason.Exit, true);
		}
	}
}
