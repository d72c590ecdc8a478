/*
 * HUD button for one ability. Clicking tries to activate the ability, and a fill image shows the
 * remaining cooldown each frame. A ready effect with a tween and sound plays when the control is
 * shown, and again when the cooldown after a successful activation runs out. A failed activation
 * plays a separate tween and sound instead.
 */
using Game.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDAbilityControl : HUDButtonControl
	{
		[SerializeField] private AudioClip m_SoundAbilityReady;

		[SerializeField] private AudioClip m_SoundAbilityCooldown;

		[SerializeField] private TweenSequence m_TweenCooldownEnd;

		[SerializeField] private TweenSequence m_TweenCanNotUse;

		private Image m_Image;

		private Image m_ImageCooldown;

		/// <summary>
		/// Set by a successful activation and cleared once the ready effect plays, so the effect
		/// fires once per use.
		/// </summary>
		private bool m_IsReadyNotification;

		public Ability Ability { get; private set; }

		public void Initialize (Ability ability, Frontend frontend)
		{
			// Base Initialize runs OnInitialize, which finds m_Image, so the icon can only be set
			// after it.
			Initialize (frontend);
			Ability = ability;
			m_Image.sprite = Ability.Settings.Icon;
		}

		protected override void OnInitialize ()
		{
			base.OnInitialize ();
			m_Image = this.GetComponentInChildren<Image>("Image", true);
			m_ImageCooldown = this.GetComponentInChildren<Image>("ImageFill", true);
			SetActive (false);
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate ();

			// There is nothing to track until Initialize(ability, frontend) assigns an ability.
			if (Ability == null)
			{
				return;
			}

			UpdateCooldown ();
		}

		protected override void OnButtonClicked ()
		{
			ActivateAbility ();
		}

		protected override void OnShow ()
		{
			base.OnShow ();
			AbilityReadyEffect ();
		}

		private void UpdateCooldown ()
		{
			var cooldown = Ability.Cooldown;
			// Fill is remaining cooldown over total cooldown; for example, 3 of 10 seconds gives
			// 0.3. A zero remaining or zero configured cooldown gives 0, which also avoids
			// dividing by zero.
			var progress = (cooldown == 0) ? 0 : (Ability.Settings.Cooldown > 0) ? cooldown / Ability.Settings.Cooldown : 0;

			m_ImageCooldown.fillAmount = progress;
			
			if (m_IsReadyNotification == false)
			{
				return;
			}

			if (cooldown > 0)
			{
				return;
			}

			AbilityReadyEffect ();
			m_IsReadyNotification = false;
		}

		private void AbilityReadyEffect ()
		{
			SetImageAlpha (true);

			m_TweenCooldownEnd.BeginSequence ();

			Frontend.AudioSource.PlayOneShot (m_SoundAbilityReady);
		}

		private void SetImageAlpha (bool isActive)
		{
			var color = m_Image.color;
			color.a = isActive ? 1.0f : 0.3f;
			m_Image.color = color;
		}

		private void ActivateAbility ()
		{
			var isActivated = Ability.Activate ();

			if (isActivated == false)
			{
				m_TweenCanNotUse.BeginSequence ();

				Frontend.AudioSource.PlayOneShot (m_SoundAbilityCooldown);

				return;
			}

			m_IsReadyNotification = true;
		}
	}
}
