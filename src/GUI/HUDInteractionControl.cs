/*
 * An interaction button for an interactive object. Show stores the object and player, reveals the
 * button and the item info, and hides any open hint. A click calls Interact: on success, a
 * finished object hides the control, and on failure the blocking reason decides which hint
 * appears. The use icon is hidden when the held item is the one that finishes the object.
 */
using Game.Gameplay;
using Game.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDInteractionControl : HUDButtonControl
	{
		[SerializeField]
		private float m_TextFadeDuration = 0.25f;

		private InteractiveObject m_Interaction;

		private HUDHintControl m_HintControl;

		private HUDItemInfo m_ItemInfo;

		private Player m_Player;

		private bool m_IsInteractable;

		/// <summary>
		/// A reused buffer for hint lists, cleared before each fill.
		/// </summary>
		private List<IHintItem> m_HintItems = new List<IHintItem>();

		public void OnTouchMove(Vector2 move)
		{
			// Marks a drag. The next OnUpdate turns off raycasts on the button image and then
			// rearms the flag, so raycasts come back one update after dragging stops.
			m_IsInteractable = false;
		}

		public void Show(InteractiveObject interaction, Player player)
		{
			m_Interaction = interaction;
			m_Player = player;
			m_Button.gameObject.SetActive(value: true);
			if (!interaction.IsInfoHidden)
			{
				m_ItemInfo.Show(interaction.ItemName, null, interaction.Icon);
			}
			m_HintControl.Hide();
			Show();
		}

		public void Hide()
		{
			// The control stays visible while the player is inside an enterable object.
			if (m_Interaction is IEnterableObject { IsPlayerInside: var isPlayerInside } && isPlayerInside)
			{
				return;
			}
			m_Button.gameObject.SetActive(false);
			m_ItemInfo.Hide();
			// OnHide clears the stored object and player.
			OnHide();
			m_HintControl.Hide();
		}

		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();
			if (m_Interaction.Interact(m_Player))
			{
				if (m_Interaction != null && m_Interaction.IsFinished)
				{
					Hide();
				}
			}
			else
			{
				TryShowHint();
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			if (m_Interaction != null)
			{
				bool showUseIcon = GetShowUseIcon();
				m_ButtonImage.gameObject.SetActive(showUseIcon == true);
			}
		}

		private bool GetShowUseIcon()
		{
			IPlayerItem holdingItem = m_Player.HoldingItem;
			if (holdingItem == null)
			{
				return true;
			}
			if (holdingItem.ItemID.IsNullOrEmpty())
			{
				return true;
			}
			string activationItemID = m_Interaction.ActivationItemID;
			if (activationItemID.IsNullOrEmpty())
			{
				return true;
			}
			if (!m_Interaction.FinishAfterActivation)
			{
				return true;
			}
			// The use icon is hidden only when the held item is the activation item and activation
			// finishes the object. For example, holding item A at an object that needs A and
			// finishes after activation returns false.
			return activationItemID != holdingItem.ItemID;
		}

		protected override void OnHide()
		{
			base.OnHide();
			m_Interaction = null;
			m_Player = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (m_ButtonImage != null)
			{
				m_ButtonImage.raycastTarget = m_IsInteractable;
			}
			m_IsInteractable = true;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_HintControl = GetComponentInChildren<HUDHintControl>(true);
			m_ItemInfo = GetComponentInChildren<HUDItemInfo>(true);
		}

		private void ShowImage(bool isUse)
		{
			m_ButtonImage.gameObject.SetActive(isUse == true);
		}

		private void TryShowHint()
		{
			GameplayDirector gameplayDirector = Frontend.GameplayDirector;
			InteractiveObject.EBlockingType blockingType = m_Interaction.GetBlockingType();
			// None and Attempts show no hint. A missing activation item shows that item's
			// settings. Waiting and other-object blocks list the relevant unfinished objects.
			if (blockingType == InteractiveObject.EBlockingType.None)
			{
				return;
			}
			if (blockingType == InteractiveObject.EBlockingType.Attempts)
			{
				return;
			}
			if (blockingType == InteractiveObject.EBlockingType.ActivationItems)
			{
				// If no inventory settings match the activation ID, no hint is shown.
				InventoryItemSettings settings = SettingsManager.GetSettings<InventoryItemSettings>(m_Interaction.ActivationItemID);
				if (settings == null)
				{
					return;
				}
				m_HintControl.Show(settings);
				return;
			}
			if (blockingType == InteractiveObject.EBlockingType.WaitingForWinish)
			{
				m_HintItems.Clear();
				m_HintItems.Add(m_Interaction);
				m_HintControl.Show(m_HintItems);
				return;
			}
			if (blockingType == InteractiveObject.EBlockingType.OtherObjects)
			{
				m_HintItems.Clear();
				foreach (InteractiveObject blocker in m_Interaction.BlockersInfo.Objects)
				{
					if (!blocker.IsFinished)
					{
						m_HintItems.Add(blocker);
					}
				}
				m_HintControl.Show(m_HintItems);
			}
		}
	}
}
