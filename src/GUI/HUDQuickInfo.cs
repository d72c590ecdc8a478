/*
 * Pops up a short header and description whenever one of the subscribed gameplay messages arrives,
 * then hides itself after a countdown. Each handler turns its message data into localized texts
 * and funnels into the string ShowTextMessage, which resets the countdown, shows the control and
 * restarts the tween sequence, while OnUpdate counts down with frame time. Subscriptions made in
 * OnInitialize are mirrored in OnDeinitialize.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Localization;
using Game.Gameplay;
using Game.Settings;

namespace Game.GUI
{
	public class HUDQuickInfo : GUIBehaviour
	{
		[SerializeField]
		private AudioClip m_Sound;

		private Text m_Text;
		private Text m_TextDescription;
		private TweenSequence m_Sequence;
		private float m_SelfDeactivationTime;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text = this.GetComponentInChildren<Text>("Text", true);
			m_TextDescription = this.GetComponentInChildren<Text>("TextDescription", true);

			m_Sequence = GetComponentInChildren<TweenSequence>(includeInactive: true);

			Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Subscribe(MessageID.Pickup.Collected, this, OnWishItemTaken);
			Messages.Subscribe(MessageID.Security.Deactivated, this, OnSecurityDeactivated);
			Messages.Subscribe(MessageID.Secret.Discovered, this, OnSecretDiscovered);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();

			Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemTaken);
			Messages.Unsubscribe(MessageID.Pickup.Collected, this, OnWishItemTaken);
			Messages.Unsubscribe(MessageID.Security.Deactivated, this, OnSecurityDeactivated);
			Messages.Unsubscribe(MessageID.Secret.Discovered, this, OnSecretDiscovered);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Counts down in scaled frame time; with the default 3 seconds the popup closes after
			// roughly 180 frames at 60 frames per second.
			m_SelfDeactivationTime -= Time.deltaTime;
			if (m_SelfDeactivationTime > 0.0f)
				return;

			SetActive(false);
		}

		private void OnInventoryItemTaken(object sender, object data)
		{
			ShowItemMessage(data as ItemSettings, 40000);
		}

		private void OnWishItemTaken(object sender, object data)
		{
			var pickup = data as Pickup;
			// The Collected message carries the Pickup itself, so its settings supply the header.
			ShowItemMessage(pickup.Settings, 7002);
		}

		private void OnPlayerBusted(object sender, object data)
		{
			ShowTextMessage(50000, 0);
		}

		private void OnSecurityDeactivated(object sender, object data)
		{
			// The payload is unboxed as a float and formatted into the description text.
			var delay = (float) data;
			var header = LocalizationManager.GetText(50002);
			var description = LocalizationManager.GetText(50003).FormatWith(delay);
			ShowTextMessage(header, description, 7.0f);
		}

		private void OnSecretDiscovered(object sender, object data)
		{
			ShowTextMessage(50004, 50005);
		}

		private void ShowItemMessage(ItemSettings settings, int descriptionID, float duration = 3.0f)
		{
			ShowTextMessage(settings.NameID, descriptionID, duration);
		}

		private void ShowTextMessage(int headerID, int descriptionID, float duration = 3.0f)
		{
			var header = LocalizationManager.GetText(headerID);
			var description = LocalizationManager.GetText(descriptionID);
			ShowTextMessage(header, description, duration);
		}

		private void ShowTextMessage(string header, string description, float duration = 3.0f)
		{
			// A new message restarts the countdown, replacing any popup still showing.
			m_SelfDeactivationTime = duration;
			SetActive(true);

			m_Text.text = header;
			m_TextDescription.text = description;
			// An empty description hides its text object so only the header shows.
			m_TextDescription.gameObject.SetActive(!description.IsNullOrEmpty());
			m_Sequence.BeginSequence();
		}
	}
}
