/*
 * Base class for timed player abilities. Activate checks availability and cooldown, runs the
 * subclass hook, broadcasts a message, and starts both the cooldown and the run time. Update must
 * be called every frame. It runs the subclass update, ends the run once Settings.Duration has
 * passed, and counts the cooldown down to exactly zero. Deactivate can also end a run early, and
 * it fires only while the ability is running.
 */
using Game.Settings;

using UnityEngine;

namespace Game.Gameplay
{
	public abstract class Ability
	{
		private bool m_IsRunning;
		private float m_Duration;

		public Ability(AbilitySettings settings, Agent owner)
		{
			Settings = settings;
			Owner = owner;
		}

		public AbilitySettings Settings { get; private set; }
		public Agent Owner { get; private set; }
		public float Cooldown { get; private set; }
		public bool IsAvailable { get; set; }

		public abstract EAbility Type { get; }

		protected virtual void OnActivate()
		{ }

		protected virtual void OnDeactivate()
		{ }

		protected virtual void OnUpdate(float deltaTime)
		{ }

		/// <summary>
		/// The ability can fire only after it is unlocked and the cooldown has reached exactly 0.
		/// Update clamps the cooldown to 0, which keeps this equality test reachable.
		/// </summary>
		protected virtual bool CanActivate()
		{
			if(IsAvailable == false)
			{
				return false;
			}

			return Cooldown == 0;
		}

		/// <summary>
		/// The cooldown starts on activation, not when the run ends. With Cooldown 5 and Duration
		/// 2, the ability can fire again 5 seconds after it started.
		/// </summary>
		public bool Activate()
		{
			if(CanActivate() == false)
			{
				return false;
			}

			OnActivate();

			Messages.Send(MessageID.Ability.Activated, this);

			Cooldown = Settings.Cooldown;
			m_Duration = 0;
			m_IsRunning = true;
			return true;
		}

		public void Deactivate()
		{
			if(m_IsRunning == false)
			{
				return;
			}

			OnDeactivate();
			m_IsRunning = false;
			m_Duration = 0;

			Messages.Send(MessageID.Ability.Deactivated, this);
		}

		/// <summary>
		/// The subclass update runs before the duration check, so it still gets the frame on which
		/// the run ends.
		/// </summary>
		public void Update(float deltaTime)
		{
			OnUpdate(deltaTime);
			UpdateDuration(deltaTime);

			if(Cooldown == 0)
			{
				return;
			}

			// Mathf.Max stops the value at 0 instead of going negative. For example, 0.01 minus a
			// 0.016 frame gives 0.
			Cooldown = Mathf.Max(0, Cooldown - deltaTime);
		}

		void Deactivate_Internal()
		{
			OnDeactivate();
			Cooldown = Settings.Cooldown;
		}

		/// <summary>
		/// Once the accumulated time reaches Settings.Duration, Deactivate resets the timer and
		/// sends the Deactivated message.
		/// </summary>
		void UpdateDuration(float deltaTime)
		{
			if(m_IsRunning == false)
			{
				return;
			}

			m_Duration += deltaTime;

			if(m_Duration >= Settings.Duration)
			{
				Deactivate();
			}
		}
	}
}
