/*
 * On player entry, up to m_MaxActivations times, plays the activation sound and spawns NPCs
 * through the director's SpawnManager. It spawns either at one random point or at every listed
 * point. With m_LookAtDirection set, the player must also face roughly the same way as the
 * trigger.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class ScriptActivator : Trigger
    {
        [SerializeField] private AudioClip m_ActivationSound;

        [SerializeField] private bool m_SpawnRandom;
        [SerializeField] private NPCSpawnPoint[] m_SpawnPoints;


        [SerializeField] private int m_MaxActivations;
        [SerializeField] private bool m_LookAtDirection;

        private int m_Activations;

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            if (!CanActivate(player))
                return;

            // The count rises before spawning, so an activation counts even when no spawn point is
            // listed.
            m_Activations++;

            GameplayDirector.AudioManager.Effects.PlayOneShot(m_ActivationSound);

            if (m_SpawnRandom)
            {
                SpawnNPC(m_SpawnPoints.GetRandomElement());
                return;
            }

            foreach (NPCSpawnPoint spawnPoint in m_SpawnPoints)
            {
                SpawnNPC(spawnPoint);
            }
        }

        private bool CanActivate(Player player)
        {
            // A limit of 0 means the trigger never fires. The counter is not reset by Reset.
            if (m_Activations >= m_MaxActivations)
                return false;

            if (m_LookAtDirection)
            {
                // For unit-length forward vectors, 0.5 is the cosine of 60 degrees. A player
                // turned 90 degrees away gives about 0 and is rejected.
                var dot = Vector3.Dot(Forward, player.Forward);
                if (dot < 0.5f)
                    return false;
            }

            return true;
        }


        private void SpawnNPC(NPCSpawnPoint spawnPoint)
        {
            GameplayDirector.SpawnManager.SpawnNPC(spawnPoint);
        }

    }
}
