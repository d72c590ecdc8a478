/*
 * On a player's entry, spawns an enemy at m_SpawnPoint through the director's SpawnManager, then
 * deactivates its own GameObject so it fires only once.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class TriggerAgentSpawn : Trigger
    {
        [SerializeField] private AgentSpawnPoint m_SpawnPoint;


        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            GameplayDirector.SpawnManager.SpawnEnemy(m_SpawnPoint);
            gameObject.SetActive(false);
        }
    }
}
