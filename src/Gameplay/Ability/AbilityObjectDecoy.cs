/*
 * Decoy object that lures enemies. Every 0.25 seconds it charms each enemy within the ability's
 * range: it sets a random charm time and points the enemy's blackboard at this decoy. It remembers
 * the enemies it touched. On deactivation it plays the spawn effect again. It then gives each
 * remembered enemy a TargetLost fact at the decoy's position.
 */
using Game.Gameplay.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
	public class AbilityObjectDecoy : AbilityObject
	{
		[SerializeField]
		GameplayEffect m_SpawnEffect;

		float m_ScanTime;
		List<Enemy> m_Targets = new List<Enemy>(8);

		protected override void OnActivate()
		{
			base.OnActivate();
			ActivateSpawnEffect();
			// Zeroing the scan timer makes the first update scan right away. Clearing the targets
			// keeps enemies from an earlier use from getting TargetLost again.
			m_ScanTime = 0;
			m_Targets.Clear();
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();
			ActivateSpawnEffect();

			// Each charmed enemy gets a TargetLost fact for the decoy's last position.
			foreach (var target in m_Targets)
			{
				ReportTargetLost(target);
			}

			m_Targets.Clear();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			m_ScanTime -= Time.deltaTime;

			if(m_ScanTime > 0)
			{
				return;
			}

			var enemies = Owner.GameplayDirector.Enemies;
			var range = Ability.Settings.Range;

			for(int i = 0; i < enemies.Count; i++)
			{
				var enemy = enemies[i];
				// Enemies already charmed are charmed again on each pass, which refreshes their
				// charm time. AddUnique keeps the target list free of duplicates.
				if(Vector3.Distance(enemy.Position, Position) > range)
				{
					continue;
				}

				enemy.Blackboard.CharmTime = Random.Range(1f, 3f);
				enemy.Blackboard.Decoy = this;

				m_Targets.AddUnique(enemy);
			}

			m_ScanTime = 0.25f;
		}

		/// <summary>
		/// The effect is taken from the EffectManager pool and activated right away. That has to
		/// happen before the manager's next update, or the pool may take it back as finished.
		/// </summary>
		void ActivateSpawnEffect()
		{
			if(m_SpawnEffect == null)
			{
				return;
			}

			var effectManager = Owner.GameplayDirector.EffectManager;
			var effect = effectManager.GetEffect(m_SpawnEffect);
			effect.Activate(transform.position, null);
		}

		/// <summary>
		/// The fact comes from the enemy's own fact store and is filled in from its AI config. It
		/// carries no visual target, only the decoy's position.
		/// </summary>
		void ReportTargetLost(Enemy target)
		{
			var entity = target as IAIEntity;
			var fact = entity.Facts.GetEmptyFact();

			fact.Type = EFactType.TargetLost;
			fact.Sender = entity;
			fact.MaxDistance = entity.AIConfig.ReportTargetDistance;
			fact.Lifetime = entity.AIConfig.VisualTargetLifetime;
			fact.Position = Position;
			fact.TargetVisual = null;

			entity.Facts.AddFact(fact, true);
		}
	}
}
