/*
 * View closed by its single button; IsFinished turns false on open and true on close, so callers
 * can wait for the player to dismiss it.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class GameOverView: View
	{
		// Fields

		private Button m_Button;

		// Properties

		public bool IsFinished
		{
			get; private set;
		}

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Button = this.GetComponentInChildren<Button>("Button", true);
			m_Button.onClick.AddListener(this.OnButtonClicked);
		}

		/// <summary>
		/// Removes the listener added in OnInitialize so the button keeps no reference to this
		/// view.
		/// </summary>
		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			m_Button.onClick.RemoveAllListeners();
		}

		protected override void OnOpen()
		{
			base.OnOpen();

			this.IsFinished = false;
		}

		protected override void OnClose()
		{
			base.OnClose();

			this.IsFinished = true;
		}

		private void OnButtonClicked()
		{
			this.Close();
		}
	}
}
