/*
 * Wish counter in the HUD showing wishes fulfilled against the minimum needed. Spawn sets both
 * numbers, each collected pickup updates the current count and plays the tween sequence, and once
 * the game can be finished the texts turn the finished color and the exit icon appears. Tapping it
 * opens the pause view and, while the tutorial hint is still running, stops it and saves it as
 * done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Settings;
using Game.Gameplay;
using System;
using Game.Attributes;

namespace Game.GUI
{
	public class HUDWishCounterControl : HUDControl, IPointerClickHandler
	{
		[SerializeField]
		private Color m_FinishedColor = Color.green;

		private Text m_TextCurrent;
		private Text m_TextMax;
		private TweenSequence m_TweenSequence;

		private TweenTransforms m_TweenTutorial;

		private Image m_IconExit;
		private bool m_IsFinished;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_TextCurrent = this.GetComponentInChildren<Text>("TextCurrent", false);
			m_TextMax = this.GetComponentInChildren<Text>("TextMax", false);
			m_TweenSequence = GetComponent<TweenSequence>();

			m_IconExit = this.GetComponentInChildren<Image>("IconExit", true);

			m_TweenTutorial = this.GetComponentInChildren<TweenTransforms>("ImageHint", true);
			// Hidden by default and shown with its tween only while the saved tutorial flag is
			// unset.
			m_TweenTutorial.gameObject.SetActive(false);

			if (!UserSettings.GetIsInventoryTutorialDone())
			{
				m_TweenTutorial.gameObject.SetActive(true);
				m_TweenTutorial.Begin();
			}

			Messages.Subscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
			Messages.Subscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();

			Messages.Unsubscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
			Messages.Unsubscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			Frontend.Show<PauseView>();

			if (m_TweenTutorial != null && !m_TweenTutorial.isDone)
			{
				// Saved so the hint is not started again in later initializations.
				UserSettings.SetIsInventoryTutorialDone(true);
				m_TweenTutorial.Stop();
				m_TweenTutorial.gameObject.SetActive(false);
			}
		}

		private void OnPickupCollected(object sender, object data)
		{
			GameplayDirector gameplay = Frontend.GameplayDirector;
			m_TextCurrent.text = gameplay.Player.WishesFulfilled.ToString();
			m_TweenSequence.BeginSequence();

			if (!Frontend.GameplayDirector.CanFinishGame())
				return;
			
			// Guards the color change and icon so they run once even as more pickups arrive.
			if (m_IsFinished)
				return;

			m_IsFinished = true;
			// Recolors every Text under this control, not just the counters.
			foreach (var graphic in GetComponentsInChildren<Text>())
				graphic.color = m_FinishedColor;

			m_IconExit.gameObject.SetActive(true);
		}

		private void OnPlayerSpawned(object sender, object data)
		{
			GameplayDirector gameplay = Frontend.GameplayDirector;
			m_TextCurrent.text = gameplay.Player.WishesFulfilled.ToString();
			m_TextMax.text = gameplay.MinWishesToFulfill.ToString();
		}
	}
}
