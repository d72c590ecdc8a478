/*
 * Options dialog: it pauses gameplay while open and changes music volume and look sensitivity in
 * steps through buttons. OnInitialize finds the buttons and texts by child name and wires their
 * clicks. Each click writes a clamped value to the GameplayDirector and then redraws both texts,
 * so the shown numbers always follow the stored ones. Closing the dialog unpauses the game.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class OptionsView: View
	{
		// Fields

		private const float MUSIC_VOLUME_STEP = 0.1f;
		/// <summary>
		/// The sensitivity range is split into this many equal steps; with a range of 1 to 11, each
		/// click moves the value by 1.
		/// </summary>
		private const int LOOK_SENSITIVITY_STEPS = 10;

		private Button m_ButtonResume;
		private Button m_ButtonExitGame;
		private Button m_ButtonMusicDown;
		private Button m_ButtonMusicUp;
		private Button m_ButtonSensitivityDown;
		private Button m_ButtonSensitivityUp;
		private Text m_TextMusicVolume;
		private Text m_TextSensitivity;

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// Every control is looked up by its child object's name, so these strings must match
			// the names in the UI hierarchy.
			m_ButtonResume = this.GetComponentInChildren<Button>("ButtonResume", true);
			m_ButtonExitGame = this.GetComponentInChildren<Button>("ButtonExitGame", true);
			m_ButtonMusicDown = this.GetComponentInChildren<Button>("ButtonMusicDown", true);
			m_ButtonMusicUp = this.GetComponentInChildren<Button>("ButtonMusicUp", true);
			m_ButtonSensitivityDown = this.GetComponentInChildren<Button>("ButtonSensitivityDown", true);
			m_ButtonSensitivityUp = this.GetComponentInChildren<Button>("ButtonSensitivityUp", true);
			m_TextMusicVolume = this.GetComponentInChildren<Text>("TextMusicVolume", true);
			m_TextSensitivity = this.GetComponentInChildren<Text>("TextSensitivity", true);

			m_ButtonResume.onClick.AddListener(this.OnButtonResumeClicked);
			m_ButtonExitGame.onClick.AddListener(this.OnButtonExitGameClicked);
			m_ButtonMusicDown.onClick.AddListener(this.OnButtonMusicDownClicked);
			m_ButtonMusicUp.onClick.AddListener(this.OnButtonMusicUpClicked);
			m_ButtonSensitivityDown.onClick.AddListener(this.OnButtonSensitivityDownClicked);
			m_ButtonSensitivityUp.onClick.AddListener(this.OnButtonSensitivityUpClicked);
		}

		protected override void OnOpen()
		{
			// The pause set here lasts until OnClose releases it; the texts refresh after
			// base.OnOpen so they show the current values.
			this.Frontend.GameplayDirector.Pause(true);
			base.OnOpen();

			this.RefreshTexts();
		}

		protected override void OnClose()
		{
			this.Frontend.GameplayDirector.Pause(false);
			base.OnClose();
		}

		private void OnButtonResumeClicked()
		{
			this.Close();
		}

		private void OnButtonExitGameClicked()
		{
			this.Frontend.ShowDialog<ExitGameView>();
		}

		private void OnButtonMusicDownClicked()
		{
			this.ChangeMusicVolume(-MUSIC_VOLUME_STEP);
		}

		private void OnButtonMusicUpClicked()
		{
			this.ChangeMusicVolume(MUSIC_VOLUME_STEP);
		}

		private void OnButtonSensitivityDownClicked()
		{
			this.ChangeLookSensitivity(-1);
		}

		private void OnButtonSensitivityUpClicked()
		{
			this.ChangeLookSensitivity(1);
		}

		private void ChangeMusicVolume(float delta)
		{
			var gameplayDirector = this.Frontend.GameplayDirector;
			// Volume stays within 0 to 1: from 0.95, an up click gives 1, not 1.05.
			gameplayDirector.MusicVolume = Mathf.Clamp(gameplayDirector.MusicVolume + delta, 0f, 1f);

			this.RefreshTexts();
		}

		private void ChangeLookSensitivity(int direction)
		{
			var gameplayDirector = this.Frontend.GameplayDirector;
			var range = gameplayDirector.GameSettings.GetLookSensitivity(gameplayDirector.ControlType).Range;
			// The step is a tenth of the range for the current control type; for example, a range
			// of 0.5 to 5.5 gives 0.5 per click.
			var step = (range.Max - range.Min) / LOOK_SENSITIVITY_STEPS;
			// direction is -1 or +1, and the clamp makes repeated clicks stop at the range ends.
			var value = Mathf.Clamp(gameplayDirector.LookSensitivity + direction * step, range.Min, range.Max);

			gameplayDirector.SetLookSensitivity(value);

			this.RefreshTexts();
		}

		private void RefreshTexts()
		{
			var gameplayDirector = this.Frontend.GameplayDirector;

			// A volume of 0.5 shows as "50 %". Sensitivity is shown with no decimals, so values
			// like 2.4 and 2.6 show as 2 and 3.
			m_TextMusicVolume.text = "{0:0} %".FormatWith(gameplayDirector.MusicVolume * 100f);
			m_TextSensitivity.text = "{0:0}".FormatWith(gameplayDirector.LookSensitivity);
		}
	}
}
