/*
 * Player spawn point whose Attempt range lets SpawnManager pick a point for each attempt number.
 */
using Game.Attributes;

using UnityEngine;

namespace Game.Gameplay
{
	public class PlayerSpawnPoint : AgentSpawnPoint 
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SerializeField] private IntRange m_Attempt = default;

		// PROPERTIES: ----------------------------------------------------------------

		public IntRange Attempt => m_Attempt;
	}
}
