/*
 * Builds one HUD ability button for each ability of the spawned player, cloned from a hidden
 * template child. A button is revealed when a message reports its ability unlocked. Both message
 * handlers are subscribed in OnInitialize and removed in OnDeinitialize.
 */
using System.Collections.Generic;
using Game.Gameplay;

namespace Game.GUI
{
	public class HUDAbilitiesControl : GUIBehaviour
	{
		private HUDAbilityControl m_Prefab;

		private readonly List<HUDAbilityControl> m_Controls = new List<HUDAbilityControl> (4);

		#region Internal

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			// The first HUDAbilityControl below this object serves only as the template and stays
			// inactive.
			m_Prefab = GetComponentInChildren<HUDAbilityControl> (true);
			m_Prefab.gameObject.SetActive (false);

			Messages.Subscribe (MessageID.Player.Spawned, this, OnPlayerInitialized);
			Messages.Subscribe (MessageID.Ability.Unlocked, this, OnAbilityUnlocked);
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			Messages.Unsubscribe (MessageID.Ability.Unlocked, this, OnAbilityUnlocked);
			Messages.Unsubscribe (MessageID.Player.Spawned, this, OnPlayerInitialized);
		}

		private void OnAbilityUnlocked (object sender, object data)
		{
			// The message data is read as an Ability, and its control is matched by reference.
			var ability = data as Ability;

			var control = m_Controls.Find (obj => obj.Ability == ability);
			control.Show ();
		}

		private void OnPlayerInitialized (object sender, object data)
		{
			var player = data as Player;

			var manager = player.GetComponent<AbilityManager> ();

			foreach (var ability in manager.Abilities)
			{
				var control = Instantiate (m_Prefab, transform);
				control.Initialize (ability, Frontend);
				// Clones start hidden and appear only on unlock messages.
				control.Hide ();

				m_Controls.Add (control);
			}
		}

		#endregion
	}
}
