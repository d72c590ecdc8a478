/*
 * Enemy spawn point whose patrol waypoints SpawnManager registers to the enemy spawned there.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class EnemySpawnPoint : AgentSpawnPoint
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SerializeField] private bool m_IsOnDemand = default;
		[SerializeField] private bool m_IsRandomPatrol = default;
		[SerializeField] private PatrolWaypoint[] m_PatrolWaypoints = default;

		// PROPERTIES: ----------------------------------------------------------------

		public bool IsRandomPatrol => m_IsRandomPatrol;

		public PatrolWaypoint[] PatrolWaypoints => m_PatrolWaypoints;

		/// <summary>
		/// SpawnEnemies skips on-demand points, which are spawned only through SpawnEnemy.
		/// </summary>
		public bool IsOnDemand => m_IsOnDemand;
	}
}
