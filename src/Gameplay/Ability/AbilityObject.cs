/*
 * Scene object tied to an ability. Initialize gives it the owner and ability. Activate shows it
 * for Settings.Duration seconds. Its own per-frame countdown hides it again once the time runs
 * out, unless Deactivate is called first.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class AbilityObject : BaseBehaviour
	{
		protected Agent Owner { get; private set; }
		protected Ability Ability { get; private set; }
		protected float Duration { get; private set; }

		protected virtual void OnInitialize()
		{ }

		protected virtual void OnActivate()
		{ }

		protected virtual void OnDeactivate()
		{ }
		 
		public void Initialize(Agent owner, Ability ability)
		{
			Owner = owner;
			Ability = ability;
			OnInitialize();
			SetActive(false);
		}

		/// <summary>
		/// The timer is reset from the ability's settings on every activation, so a reused object
		/// always gets the full duration.
		/// </summary>
		public void Activate()
		{
			Duration = Ability.Settings.Duration;
			gameObject.SetActive(true);
			OnActivate();
		}

		/// <summary>
		/// The activeSelf guard keeps OnDeactivate from running twice. It may be called both by
		/// this object's timer and by the owning ability.
		/// </summary>
		public void Deactivate()
		{
			if (gameObject.activeSelf == false)
			{
				return;
			}
			OnDeactivate();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Deactivates on the first frame the remaining time drops below zero.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			Duration -= Time.deltaTime;

			if(Duration < 0)
			{
				Deactivate();
			}
		}
	}
}
