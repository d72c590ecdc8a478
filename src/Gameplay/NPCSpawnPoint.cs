/*
 * NPC spawn point that carries the AI script commands, taken from its script data list, for the
 * NPC placed there.
 */
using UnityEngine;

using Game.Gameplay.AI;

namespace Game.Gameplay
{
	public class NPCSpawnPoint : AgentSpawnPoint 
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SerializeField] private AIScriptDataList m_ScriptData = default;

		// PROPERTIES: ----------------------------------------------------------------

		public AIScriptCommandData[] Commands => m_ScriptData.Data;
	}
}
