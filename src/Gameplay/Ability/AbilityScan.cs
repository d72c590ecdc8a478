/*
 * Radar scan. Activation starts a sphere growing from the owner at m_ScanSpeed units per second.
 * The visual object is scaled to match and a sound is played. Every 0.1 seconds, enemies inside
 * the current radius are reported once each with a Radar.Contact message. The sweep stops when the
 * radius passes Settings.Range. Deactivation hides the visual and sends Radar.Disabled, which says
 * whether the owning player is paralyzed.
 */
using System.Collections.Generic;

namespace Game.Gameplay
{
	using Settings;
	using UnityEngine;

	public class AbilityScan : Ability
	{
		/// <summary>
		/// The growth rate is in units per second. With Range 25, the radius passes the range after
		/// about half a second.
		/// </summary>
		float m_ScanSpeed = 50;
		float m_Duration = 5;

		bool m_IsScanRunning;
		float m_DurationTimer;
		float m_ScanRadius;
		float m_NextScanTime;

		List<Agent> m_Targets = new List<Agent>(8);

		AbilityObjectScan m_AbilityObject;

		public AbilityScan(AbilitySettings settings, Agent owner) : base(settings, owner)
		{
			m_AbilityObject = Object.Instantiate(settings.Prefab, owner.transform) as AbilityObjectScan;
			m_AbilityObject.Initialize(owner, this);
		}

		public override EAbility Type => EAbility.Scan;

		protected override void OnUpdate(float deltaTime)
		{
			base.OnUpdate(deltaTime);
			UpdateScanProgress(deltaTime);
		}

		/// <summary>
		/// The field default is overwritten with the configured duration on every activation.
		/// </summary>
		protected override void OnActivate()
		{
			base.OnActivate();
			m_Duration = Settings.Duration;
			Activate_Internal();
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();
			m_IsScanRunning = false;
			m_DurationTimer = 0;
			m_AbilityObject.Deactivate();
			var player = Owner as Player;

			var playerIsParalyzed = player != null && player.IsParalyzed;
			Messages.Send(MessageID.Radar.Disabled, this, playerIsParalyzed);
		}

		/// <summary>
		/// A sweep already in progress is left alone. Otherwise the target list and radius are
		/// reset, so each activation reports every enemy afresh.
		/// </summary>
		void Activate_Internal()
		{
			if(m_IsScanRunning)
			{
				return;
			}

			m_Targets.Clear();
			m_IsScanRunning = true;
			m_AbilityObject.Activate();
			m_ScanRadius = 0;
			m_AbilityObject.transform.localScale = Vector3.one;

			Owner.GameplayDirector.Scene.Frontend.AudioSource.PlayOneShot(Settings.ActivationSound);
		}

		void AddTarget(Agent target)
		{
			m_Targets.AddUnique(target);
			Messages.Send(MessageID.Radar.Contact, this, target);
		}

		void UpdateScanProgress(float deltaTime)
		{
			if(m_IsScanRunning == false)
			{
				return;
			}

			// The visual's scale is set to equal the radius. A unit-sized object therefore matches
			// the scanned area.
			m_ScanRadius += deltaTime * m_ScanSpeed;
			m_NextScanTime -= deltaTime;
			m_AbilityObject.transform.localScale = new Vector3(m_ScanRadius, m_ScanRadius, m_ScanRadius);

			if(m_NextScanTime > 0)
			{
				return;
			}

			// Checks are throttled to every 0.1 seconds. The timer starts at zero, so the first
			// frame of a sweep checks at once.
			m_NextScanTime = 0.1f;

			// The sweep ends once the radius goes past the range. Only the visual is hidden here.
			// The ability stays running until its duration expires.
			if(m_ScanRadius > Settings.Range)
			{
				m_IsScanRunning = false;
				m_ScanRadius = 0;
				m_DurationTimer = m_Duration;
				m_AbilityObject.Deactivate();
				return;
			}

			var enemies = Owner.GameplayDirector.Enemies;

			for(int i = 0; i < enemies.Count; i++)
			{
				var enemy = enemies[i];
				if ((enemy.Position - Owner.Position).magnitude > m_ScanRadius)
				{
					continue;
				}

				// Each enemy is reported at most once per sweep.
				if (m_Targets.Contains(enemy))
				{
					continue;
				}

				AddTarget(enemy);
			}
		}
	}
}
