/*
 * Runs the in-game HUD. On Initialize it caches each HUD control from its children, sets which
 * ones start visible and subscribes to gameplay messages; Deinitialize removes the same
 * subscriptions. Each handler casts its message's sender or data to the expected type and forwards
 * it to one control. Spawn and respawn restore the default set of controls, while being caught
 * hides every active frontend behaviour except the radar.
 */
using System;
using System.Collections.Generic;
using Game.Gameplay;
using Game.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class InGameScreen : MonoBehaviour, IScreenController
	{
		/// <summary>
		/// Set by Initialize; handlers use it to reach the gameplay director, the behaviour list
		/// and the options view.
		/// </summary>
		public Frontend Frontend { get; private set; }

		private HUDHideControl                       m_HUDHideControl;
		private HUDMessageControl                    m_HUDMessageControl;
		private HUDPauseControl                      m_HUDPauseControl;
		private HUDInteractionControl                m_HUDInteractionControl;
		private HUDDropControl                       m_HUDDropControl;
		private HUDAttackControl                     m_HUDAttackControl;
		private HUDTrapEscapeControl                 m_HUDTrapEscapeControl;
		private HUDCrosshairControl                  m_HUDCrosshairControl;
		private HUDPickupControl                     m_HUDPickupControl;
		private HUDWishCounterControl                m_HUDWishCounter;
		private HUDLivesControl                      m_HUDLivesControl;
		private HUDAlertControl                      m_HUDAlertControl;
		private HUDAbilitiesControl                  m_HUDAbilitiesControl;
		private HUDRadar                             m_HUDRadarControl;
		private HUDBoostsControl                     m_HUDBoostControl;
		private HUDItemCounter                       m_HUDCoinCounterControl;
		private bool                                 m_IsInitialized;
		/// <summary>
		/// Behaviours that HideActiveControls has hidden are recorded here.
		/// </summary>
		private List<GUIBehaviour>                   m_ItemsToHide      = new List<GUIBehaviour>(8);
		/// <summary>
		/// Behaviours that HideActiveControls must leave visible; only the radar is added.
		/// </summary>
		private List<GUIBehaviour>                   m_IgnoredBehaviours = new List<GUIBehaviour>(4);
		
		/// <summary>
		/// Called only through IScreenController, as an explicit implementation; it must run before
		/// any subscribed message arrives, since the handlers use Frontend and the cached controls.
		/// </summary>
		void IScreenController.Initialize(Frontend frontend)
		{
			Frontend = frontend;
			
			// Lookups include inactive children, since several controls start hidden; a control
			// missing from the hierarchy leaves its field null, and the first call on it throws.
			m_HUDHideControl        = GetComponentInChildren<HUDHideControl>(true);
			m_HUDMessageControl     = GetComponentInChildren<HUDMessageControl>(true);
			m_HUDPauseControl       = GetComponentInChildren<HUDPauseControl>(true);
			m_HUDInteractionControl = GetComponentInChildren<HUDInteractionControl>(true);
			m_HUDDropControl        = GetComponentInChildren<HUDDropControl>(true);
			m_HUDAttackControl      = GetComponentInChildren<HUDAttackControl>(true);
			m_HUDTrapEscapeControl  = GetComponentInChildren<HUDTrapEscapeControl>(true);
			m_HUDCrosshairControl   = GetComponentInChildren<HUDCrosshairControl>(true);
			m_HUDPickupControl      = GetComponentInChildren<HUDPickupControl>(true);
			m_HUDWishCounter        = GetComponentInChildren<HUDWishCounterControl>(true);
			m_HUDLivesControl       = GetComponentInChildren<HUDLivesControl>(true);
			m_HUDAlertControl       = GetComponentInChildren<HUDAlertControl>(true);
			m_HUDAbilitiesControl   = GetComponentInChildren<HUDAbilitiesControl>(true);
			m_HUDRadarControl       = GetComponentInChildren<HUDRadar>(true);
			m_HUDBoostControl       = GetComponentInChildren<HUDBoostsControl>(true);
			// The coin counter is chosen by the child name "HUDCoinCounter" rather than by type
			// alone.
			m_HUDCoinCounterControl = this.GetComponentInChildren<HUDItemCounter>("HUDCoinCounter", true);
			
			// The interaction and hiding prompts start hidden; the hiding prompt appears on
			// HidingPlace.AreaEnter.
			m_HUDInteractionControl.Hide();
			m_HUDHideControl       .Hide();
			
			m_HUDPauseControl     .Show();
			m_HUDWishCounter      .Show();
			m_HUDLivesControl     .Show();
			m_HUDAlertControl     .Show();
			m_HUDAbilitiesControl .Show();
			m_HUDRadarControl     .Show();
			m_HUDBoostControl     .Show();
			m_HUDCoinCounterControl.Show();
			
			// Keeps the radar on screen when the player is caught.
			m_IgnoredBehaviours.Add(m_HUDRadarControl);
			
			// Every subscription here has a matching Unsubscribe in Deinitialize, so they must be
			// added or removed in pairs.
			Messages.Subscribe(MessageID.Player.Spawned,              this, OnPlayerSpawned);
			Messages.Subscribe(MessageID.Player.Respawned,            this, OnPlayerRespawned);
			Messages.Subscribe(MessageID.Player.Catched,              this, OnPlayerCatched);
			Messages.Subscribe(MessageID.HidingPlace.AreaEnter,       this, OnHidingPlaceAreaEnter);
			Messages.Subscribe(MessageID.HidingPlace.AreaLeave,       this, OnHidingPlaceAreaLeave);
			Messages.Subscribe(MessageID.Game.Message,                this, OnMessageReceived);
			Messages.Subscribe(MessageID.HUD.PauseMenuRequest,        this, OnPauseMenuRequest);
			Messages.Subscribe(MessageID.HUD.DropItemRequest,         this, OnDropItemRequest);
			Messages.Subscribe(MessageID.InteractiveObject.Enter,     this, OnInteractionEnter);
			Messages.Subscribe(MessageID.InteractiveObject.Activated, this, OnInteractionActivated);
			Messages.Subscribe(MessageID.InteractiveObject.Leave,     this, OnInteractionLeave);
			Messages.Subscribe(MessageID.Pickup.Enter,                this, OnPickupEnter);
			Messages.Subscribe(MessageID.Pickup.Leave,                this, OnPickupLeave);
			Messages.Subscribe(MessageID.Player.ItemTaken,            this, OnItemTaken);
			Messages.Subscribe(MessageID.Player.ItemDropped,          this, OnItemDropped);
			Messages.Subscribe(MessageID.Enemy.KnockedDown,           this, OnEnemyKnockedDown);
			Messages.Subscribe(MessageID.Weapon.Armed,                this, OnWeaponArmed);
			Messages.Subscribe(MessageID.Weapon.Disarmed,             this, OnWeaponDisarmed);
			Messages.Subscribe(MessageID.Trap.Triggered,              this, OnTrapTriggered);
			Messages.Subscribe(MessageID.Ability.Unlocked,            this, OnAbilityUnlocked);

			m_IsInitialized = true;
		}

		void IScreenController.Deinitialize()
		{
			Messages.Unsubscribe(MessageID.Player.Spawned,              this, OnPlayerSpawned);
			Messages.Unsubscribe(MessageID.Player.Respawned,            this, OnPlayerRespawned);
			Messages.Unsubscribe(MessageID.Player.Catched,              this, OnPlayerCatched);
			Messages.Unsubscribe(MessageID.HidingPlace.AreaEnter,       this, OnHidingPlaceAreaEnter);
			Messages.Unsubscribe(MessageID.HidingPlace.AreaLeave,       this, OnHidingPlaceAreaLeave);
			Messages.Unsubscribe(MessageID.Game.Message,                this, OnMessageReceived);
			Messages.Unsubscribe(MessageID.HUD.PauseMenuRequest,        this, OnPauseMenuRequest);
			Messages.Unsubscribe(MessageID.HUD.DropItemRequest,         this, OnDropItemRequest);
			Messages.Unsubscribe(MessageID.InteractiveObject.Enter,     this, OnInteractionEnter);
			Messages.Unsubscribe(MessageID.InteractiveObject.Activated, this, OnInteractionActivated);
			Messages.Unsubscribe(MessageID.InteractiveObject.Leave,     this, OnInteractionLeave);
			Messages.Unsubscribe(MessageID.Pickup.Enter,                this, OnPickupEnter);
			Messages.Unsubscribe(MessageID.Pickup.Leave,                this, OnPickupLeave);
			Messages.Unsubscribe(MessageID.Player.ItemTaken,            this, OnItemTaken);
			Messages.Unsubscribe(MessageID.Player.ItemDropped,          this, OnItemDropped);
			Messages.Unsubscribe(MessageID.Enemy.KnockedDown,           this, OnEnemyKnockedDown);
			Messages.Unsubscribe(MessageID.Weapon.Armed,                this, OnWeaponArmed);
			Messages.Unsubscribe(MessageID.Weapon.Disarmed,             this, OnWeaponDisarmed);
			Messages.Unsubscribe(MessageID.Trap.Triggered,              this, OnTrapTriggered);
			Messages.Unsubscribe(MessageID.Ability.Unlocked,            this, OnAbilityUnlocked);
		}

		private void Update()
		{
			if (!m_IsInitialized)
			{
				return;
			}
		}

		private void OnPlayerSpawned(object sender, object data)
		{
			// Spawn and respawn share one path that shows the default controls again.
			ShowDefaultHUDControls(data as Player);
		}

		private void OnPlayerRespawned(object sender, object data)
		{
			ShowDefaultHUDControls(data as Player);
		}

		private void OnHidingPlaceAreaEnter(object sender, object data)
		{
			// The hiding place arrives as the sender, not as the data.
			m_HUDHideControl.Show(sender as IHidingPlace);
		}

		private void OnHidingPlaceAreaLeave(object sender, object data)
		{
			m_HUDHideControl.Hide();
		}

		private void OnMessageReceived(object sender, object data)
		{
			// Data is expected to be a MessageSettings; any other payload reaches Show as null.
			m_HUDMessageControl.Show(data as MessageSettings);
		}

		private void OnPauseMenuRequest(object sender, object data)
		{
			ShowPauseMenu();
		}

		private void OnDropItemRequest(object sender, object data)
		{
			// Needs a gameplay director with a player at the time of the request.
			Frontend.GameplayDirector.Player.DropItem();
		}

		private void OnInteractionEnter(object sender, object data)
		{
			// The object arrives as the sender and the Player as the data; data must be a Player,
			// because IsHidden is read without a null check.
			var player = data as Player;
			m_HUDInteractionControl.Show(sender as InteractiveObject, player);
			// While the player is hidden, the crosshair's interaction state is left unchanged.
			if (player.IsHidden)
			{
				return;
			}
			
			m_HUDCrosshairControl.ShowInteraction(true);
		}

		private void OnInteractionActivated(object sender, object data)
		{
			var interactiveObject = sender as InteractiveObject;
			// Objects without an activation text show no message.
			if (interactiveObject.ActivationText.IsNullOrEmpty())
			{
				return;
			}

			m_HUDMessageControl.Show(interactiveObject.ActivationText, 3f);
		}

		private void OnInteractionLeave(object sender, object data)
		{
			// The interaction panel hides even while the player is hidden; only the crosshair
			// change depends on IsHidden.
			m_HUDInteractionControl.Hide();

			var player = data as Player;
			if (player.IsHidden)
			{
				return;
			}
			
			m_HUDCrosshairControl.ShowInteraction(false);
		}

		private void OnPickupEnter(object sender, object data)
		{
			// Unlike interactions, pickups toggle the crosshair whether or not the player is
			// hidden.
			m_HUDCrosshairControl.ShowInteraction(true);
			m_HUDPickupControl.Show(sender as Pickup);
		}
		
		private void OnPickupLeave(object sender, object data)
		{
			m_HUDCrosshairControl.ShowInteraction(false);
			m_HUDPickupControl.Hide();
		}

		private void OnItemTaken(object sender, object data)
		{
			var item = data as IStorableItem;
			if (item != null)
			{
				return;
			}
			
			m_HUDDropControl.Show();
		}

		private void OnItemDropped(object sender, object data)
		{
			// Dropping an item hides the drop prompt.
			m_HUDDropControl.Hide();
		}

		private void OnEnemyKnockedDown(object sender, object data)
		{
			// Data must be a boxed int; the unboxing cast throws for anything else, including
			// null.
			var count = (int) data;
			var settings = Frontend.GameplayDirector.GameSettings;
			var format = Localization.LocalizationManager.GetText(settings.Texts.EnemyKnockedDownTextID);
			// The count is inserted into the localized text picked by the game settings' text ID.
			var message = format.FormatWith(count);
			m_HUDMessageControl.Show(message, 5f);
		}

		private void OnWeaponArmed(object sender, object data)
		{
			
		}

		private void OnWeaponDisarmed(object sender, object data)
		{
			
		}

		private void OnTrapTriggered(object sender, object data)
		{
			// The trap arrives as the sender.
			m_HUDTrapEscapeControl.TrapTriggered(sender as Trap);
		}

		private void OnPlayerCatched(object sender, object data)
		{
			// Hides every active frontend behaviour except the radar.
			HideActiveControls(m_IgnoredBehaviours);
			m_ItemsToHide.Clear();
		}

		private void OnAbilityUnlocked(object sender, object data)
		{
			
		}

		private void ShowPauseMenu()
		{
			// A pause request opens the options view through the frontend.
			Frontend.Show<OptionsView>();
		}

		private void HideActiveControls(List<GUIBehaviour> ignored)
		{
			// Walks the frontend's behaviour list, skipping null entries, inactive ones and
			// ignored ones; a null ignored list ignores nothing.
			var behaviours = Frontend.Behaviours;
			var behavioursCount = behaviours.SafeCount();
			for (var i = 0; i < behavioursCount; i++)
			{
				var gui = behaviours[i];
				if (gui == null)
				{
					continue;
				}

				if (!gui.isActiveAndEnabled)
				{
					continue;
				}

				if (ignored != null && ignored.Contains(gui))
				{
					continue;
				}
				
				m_ItemsToHide.Add(gui);
				// Each hidden behaviour is added to m_ItemsToHide before Hide is called on it.
				gui.Hide();
			}
		}
		
		private void ShowHiddenControls()
		{
			var itemsCount = m_ItemsToHide.SafeCount();
			for (var i = 0; i < itemsCount; i++)
			{
				var gui = m_ItemsToHide[i];
				gui.Show();
			}

			m_ItemsToHide.Clear();
		}

		private void ShowDefaultHUDControls(Player player)
		{
			Debug.Log("====> InGameScreen.ShowDefaultHUDControls");
			
			// The default set is the controls shown at Initialize plus the basic crosshair and the
			// pickup and interaction controls.
			m_HUDPauseControl     .Show();
			m_HUDCrosshairControl .ShowBasic(true);
			m_HUDLivesControl     .Show();
			m_HUDWishCounter      .Show();
			m_HUDPickupControl    .Show();
			m_HUDInteractionControl.Show();
			m_HUDAlertControl     .Show();
			m_HUDAbilitiesControl .Show();
			m_HUDRadarControl     .Show();
			m_HUDBoostControl     .Show();
			m_HUDCoinCounterControl.Show();
		}
	}
}
