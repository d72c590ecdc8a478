/*
 * Keeps pooled trap instances in a Cache whose factory instantiates prefabs under this transform,
 * inactive and already initialized with the director. Initialization builds the cache and then
 * pulls one instance of each prefab and hands it back to the cache. SpawnTrap takes an instance,
 * positions it and records it. The Despawned callback takes it off the list again.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

namespace Game.Gameplay
{
    public class TrapsManager : GameplayManager
    {
        [SerializeField]
        private Trap[] m_Prefabs = null;

        private List<Trap> m_SpawnedTraps = new List<Trap>();
        private Cache m_Cache = null;

        /// <summary>
        /// Hooks Despawned before calling Spawn so that the manager hears about every despawn of
        /// this instance.
        /// </summary>
        public Trap SpawnTrap(Vector3 position)
        {
            var trap = GetTrap();
            trap.Position = position;
            trap.Despawned = OnDespawned;
            trap.Spawn();
            m_SpawnedTraps.Add(trap);

            return trap;
        }

        /// <summary>
        /// Walks the list backward so that entries removed during Despawn, for example through
        /// OnDespawned, do not shift the items still to be visited.
        /// </summary>
        public void DespawnAll()
        {
            var count = m_SpawnedTraps.SafeCount();
            while (count-- > 0)
            {
                m_SpawnedTraps[count].Despawn();
            }
        }

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            // The cache must exist before PreCacheItems runs, because that method reads from it
            // straight away.
            m_Cache = new Cache(CreateItem, 3);

            PreCacheItems();
        }

        private void OnDespawned(Trap trap)
        {
            m_SpawnedTraps.Remove(trap);
            // Clearing the callback leaves the idle trap with no link back to this manager;
            // SpawnTrap sets it again on reuse.
            trap.Despawned = null;
        }

        /// <summary>
        /// Cache factory: returns null for an ID with no matching prefab, otherwise a new inactive
        /// instance parented under this manager.
        /// </summary>
        private ICacheableObject CreateItem(string itemID)
        {
            var prefab = GetPrefab(itemID);
            if (prefab == null)
            {
                return null;
            }

            var item = Object.Instantiate(prefab, transform);
            item.Initialize(GameplayDirector);
            item.SetActive(false);

            return item;
        }

        /// <summary>
        /// Linear search by Unity object name that skips null slots and returns null when nothing
        /// matches.
        /// </summary>
        private Trap GetPrefab(string name)
        {
            for (int i = 0; i < m_Prefabs.SafeLength(); ++i)
            {
                var prefab = m_Prefabs[i];
                if (prefab == null)
                {
                    continue;
                }

                if (prefab.name == name)
                {
                    return prefab;
                }
            }

            return null;
        }

        /// <summary>
        /// Pulls each prefab's instance out of the cache by name and hands it straight back, so
        /// every prefab has one instance ready before the first spawn.
        /// </summary>
        private void PreCacheItems()
        {
            for (int i = 0; i < m_Prefabs.SafeLength(); ++i)
            {
                var trap = m_Cache.Get(m_Prefabs[i].name) as Trap;
                trap.ReturnToCache();
            }
        }

        private Trap GetTrap()
        {
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            // Always asks the cache for the first prefab's kind and reads that prefab's ID through
            // ICacheableObject.
            return m_Cache.Get(((ICacheableObject)m_Prefabs[0]).ID) as Trap;
        }

        private Trap GetTrap(string trapID)
        {
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            return m_Cache.Get(trapID) as Trap;
        }
    }
}
