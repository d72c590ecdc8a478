/*
 * Abstract spawn point that names, by settings ID, the agent to place there. SpawnManager uses
 * that ID to build and find the agent.
 */
using Game.Attributes;

using UnityEngine;

namespace Game.Gameplay
{
	public abstract class AgentSpawnPoint : SpawnPoint 
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SettingsID(typeof(Settings.AgentSettings))]
		[SerializeField] private string m_AgentID = default;

		// PROPERTIES: ----------------------------------------------------------------

		public string AgentID => m_AgentID;
	}
}
