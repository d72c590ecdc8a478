/*
 * Drives one toggle in a difficulty picker. On initialization it finds its child widgets by name,
 * fills the robot and wish-percentage counters from the settings for its serialized difficulty,
 * and listens to the toggle. Each frame the highlight panel follows the toggle state, and turning
 * the toggle on raises Selected with this item.
 */
using Game.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.GUI
{
	public class DifficultyItem : GUIBehaviour
	{
		[SerializeField] private EDifficulty m_Difficulty;

		private DifficultySettings m_Settings;

		private Toggle m_Toggle;

		private Image m_HighlightPanel;

		private Text m_TextRobots;

		private Text m_TextGifts;

		public System.Action<DifficultyItem> Selected { get; set; }

		public EDifficulty Difficulty
		{
			get { return m_Difficulty; }
		}

		public bool IsSelected
		{
			get { return m_Toggle.isOn; }
		}

		#region Interface

		public void Select ()
		{
			// Both calls are needed: the first makes the toggle the current selection and the
			// second shows its selected visual state. OnSelect gets null because there is no event
			// data here.
			m_Toggle.Select ();
			m_Toggle.OnSelect (null);
		}

		#endregion

		#region Internals

		protected override void OnInitialize ()
		{
			base.OnInitialize ();
			m_Toggle = GetComponent<Toggle> ();
			m_HighlightPanel = this.GetComponentInChildren<Image> ("ImageHighlightPanel", true);
			m_TextRobots = this.GetComponentInChildren<Text> ("TextRobotsCounter", true);
			m_TextGifts = this.GetComponentInChildren<Text> ("TextGiftsCounter", true);

			var settings = SettingsManager.Instance.GameSettings.GetDifficultySettings (m_Difficulty);
			// For example, 3 robots shows "3x" and a MinWishesToFulfill of 0.75 shows "75%". The
			// cast to decimal keeps about seven significant digits, which trims float noise from
			// the percentage.
			m_TextRobots.text = $"{settings.NumberOfRobots}x";
			m_TextGifts.text = $"{(decimal) (settings.MinWishesToFulfill * 100)}%";

			m_Toggle.onValueChanged.AddListener (OnValueChanged);
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate ();
			m_HighlightPanel.gameObject.SetActive (m_Toggle.isOn);
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			// Drops every subscriber, so a deinitialized item no longer calls back into its
			// listeners.
			Selected = null;
		}

		private void OnValueChanged (bool value)
		{
			// Only the on transition notifies. The toggle going off, for instance when another
			// toggle in a group takes over, raises nothing.
			if (m_Toggle.isOn == false)
			{
				return;
			}
			
			Selected.SafeInvoke (this);
		}

		#endregion
	}
}
