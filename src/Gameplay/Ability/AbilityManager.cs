/*
 * Agent component that owns an agent's abilities. On initialization it builds one Ability per name
 * in the owner's settings and subscribes to item-taken and player-caught messages. Picking up the
 * matching item unlocks an ability. Being caught deactivates all abilities. Each frame it updates
 * each ability. The message subscriptions are removed on deinitialization.
 */
using System.Collections.Generic;

namespace Game.Gameplay
{
	using Game.Gameplay.AI;
	using Game.Settings;

	public class AbilityManager : AgentComponent
	{
		/// <summary>
		/// Abilities are created locked, since IsAvailable starts false. An item pickup is the only
		/// thing here that sets it to true.
		/// </summary>
		List<Ability> m_Abilities = new List<Ability>(4);

		public List<Ability> Abilities => m_Abilities;

		protected override void OnInitialize(Agent agent)
		{
			base.OnInitialize(agent);

			Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Subscribe(MessageID.Player.Catched, this, OnPlayerCatched);

			LoadAvailableAbilities();
		}

		protected override void OnDeinitialize(Agent agent)
		{
			base.OnDeinitialize(agent);

			Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Unsubscribe(MessageID.Player.Catched, this, OnPlayerCatched);
		}

		protected override void OnUpdate(float deltaTime)
		{
			base.OnUpdate(deltaTime);

			// Walks the list from the last ability to the first.
			var count = m_Abilities.Count;
			while(count-- > 0)
			{
				m_Abilities[count].Update(deltaTime);
			}
		}

		void OnInventoryItemTaken(object sender, object data)
		{
			TryAssignAbility(data as InventoryItemSettings);
		}

		/// <summary>
		/// Deactivate does nothing for an ability that is not running, so calling it on all of them
		/// is harmless.
		/// </summary>
		void OnPlayerCatched(object sender, object data)
		{
			foreach (var ability in m_Abilities)
			{
				ability.Deactivate();
			}
		}

		void LoadAvailableAbilities()
		{
			foreach (var name in Owner.Settings.Abilities)
			{
				var settings = SettingsManager.GetSettings<AbilitySettings>(name);
				var ability = AbilityFactory(settings);
				m_Abilities.Add(ability);
			}
		}

		/// <summary>
		/// The first ability whose settings name this item's ID is unlocked and announced, and the
		/// search stops there. Other abilities tied to the same item stay locked.
		/// </summary>
		void TryAssignAbility(InventoryItemSettings itemSettings)
		{
			foreach (var ability in m_Abilities)
			{
				if(ability.Settings.ItemID != itemSettings.ID)
				{
					continue;
				}

				ability.IsAvailable = true;
				Messages.Send(MessageID.Ability.Unlocked, this, ability);
				break;
			}
		}

		/// <summary>
		/// Maps the settings type to a concrete class. Any type other than Scan or Decoy gives
		/// null.
		/// </summary>
		Ability AbilityFactory(AbilitySettings settings)
		{
			switch(settings.Type)
			{
				case EAbility.Scan:
					return new AbilityScan(settings, Owner);

				case EAbility.Decoy:
					return new AbilityDecoy(settings, Owner);				
			}

			return null;
		}
	}
}
