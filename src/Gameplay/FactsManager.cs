/*
 * Holds one AI's memory of facts and shares facts with nearby enemies. Facts come from a pool
 * shared by all managers. A caller takes a blank fact with GetEmptyFact, fills it in and passes it
 * to AddFact. AddFact copies it into this memory, merging with a matching entry, optionally copies
 * it into each enemy within MaxDistance, and then returns the caller's instance to the pool. A
 * stored visual or lost fact invalidates all other stored facts. Update ages stored facts and
 * pools expired ones, and lookups scan newest first, skipping invalid entries.
 */
using Game.Gameplay.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class FactsManager
    {
        /// <summary>
        /// Static free list shared by every manager; facts move between it and m_FactUsed and are
        /// never discarded.
        /// </summary>
        private static List<Fact> m_FactCache = new List<Fact>(128);
        /// <summary>
        /// Tracks facts handed out; ReturnFact takes a fact out of here before adding it back to
        /// the cache.
        /// </summary>
        private static List<Fact> m_FactUsed = new List<Fact>(128);

        private IAIEntity m_AIEntity;
        private Agent m_Owner;
        private List<Fact> m_Facts = new List<Fact>(32);
        private GameplayDirector m_Director;

        public FactsManager(IAIEntity aiEntity)
        {
            this.m_AIEntity = aiEntity;
            this.m_Owner = aiEntity.Owner;
            this.m_Director = m_Owner.GameplayDirector;
        }

        public void Update(float deltaTime)
        {
            // Iterates backward so RemoveAt does not shift facts not yet visited. Example:
            // Lifetime 0.5 with two updates of 0.3 reaches -0.1 and is removed on the second
            // update.
            int count = this.m_Facts.SafeCount();
            while (count-- > 0)
            {
                Fact fact = this.m_Facts[count];
                fact.Lifetime -= deltaTime;

                if (fact.Lifetime <= 0)
                {
                    this.m_Facts.RemoveAt(count);
                    this.ReturnFact(fact);
                }
            }
        }

        public Fact GetEmptyFact()
        {
            return this.GetCachedFact();
        }

        public Fact GetFact(EFactType type)
        {
            // The backward scan returns the most recently added match first, since new facts are
            // appended.
            for (int i = this.m_Facts.Count; i-- > 0;)
            {
                Fact fact = this.m_Facts[i];

                if (fact.IsValid == false) {
                    continue;
                }

                if (fact.Type == type) {
                    return fact;
                }
            }

            return null;
        }

        public Fact GetLastFactToInspect()
        {
            for (int i = this.m_Facts.Count; i-- > 0;)
            {
                Fact fact = this.m_Facts[i];

                if (fact.IsValid == false) {
                    continue;
                }

                if (fact.IsInspected)
                {
                    continue;
                }

                // The newest valid, uninspected fact of any type.
                return fact;
            }

            return null;
        }

        /// <summary>
        /// The passed fact acts as a temporary. Its content is copied, then it is reset and pooled,
        /// so the caller must not use it after this call.
        /// </summary>
        public void AddFact(Fact fact, bool sendToOthers = true)
        {
            this.ReceiveFact(fact);

            if (sendToOthers)
            {
                SendFact(fact);
            }

            this.ReturnFact(fact);
        }

        public void Clean()
        {
            for (int i = this.m_Facts.Count; i-- > 0;)
            {
                Fact fact = this.m_Facts[i];
                // Removing from the end keeps every index below i valid.
                this.m_Facts.RemoveAt(i);
                this.ReturnFact(fact);
            }
        }

        private void SendFact(Fact fact)
        {
            List<Enemy> enemies = this.m_Director.Enemies;

            Vector3 sendingPosition = fact.Sender.Owner.Position;

            for (int i = 0; i < enemies.SafeCount(); i++)
            {
                IAIEntity entity = enemies[i];

                // Skips the sender itself, which has already stored the fact.
                if (entity == fact.Sender)
                {
                    continue;
                }

                // Distance is measured from the sender's owner to each enemy. With MaxDistance 10,
                // an enemy 8 units away receives the fact and one 12 units away does not.
                float distance = Vector3.Distance(sendingPosition, entity.Owner.Position);

                if (distance > fact.MaxDistance)
                {
                    continue;
                }

                // Each receiver copies the content into its own pooled entry, so no two managers
                // store the same Fact instance.
                entity.Facts.ReceiveFact(fact);
            }
        }

        private void ReceiveFact(Fact receivedFact)
        {
            // Matching by IsSameType keeps one entry per sender, type and target, refreshing its
            // lifetime and position instead of growing the list.
            Fact fact = this.TryGetExistingFact(receivedFact);

            if (fact == null)
            {
                fact = this.GetCachedFact();
                fact.Update(receivedFact);
                this.m_Facts.Add(fact);
            }
            else
            {
                fact.Update(receivedFact);
            }

            // Visual and lost facts invalidate everything else in memory; object facts leave other
            // entries valid.
            if (receivedFact.Type == EFactType.TargetVisual)
            {
                InvalidateOtherFacts(fact);
            }
            else if (receivedFact.Type == EFactType.TargetLost)
            {
                InvalidateOtherFacts(fact);
            }
        }

        private Fact TryGetExistingFact(Fact originalFact)
        {
            for (int i = 0; i < this.m_Facts.Count; i++)
            {
                Fact fact = this.m_Facts[i];

                if (fact.IsSameType(originalFact))
                {
                    return fact;
                }
            }

            return null;
        }

        private void InvalidateOtherFacts(Fact ignoredFact)
        {
            for (int i = this.m_Facts.Count; i-- > 0;)
            {
                Fact fact = this.m_Facts[i];

                if (fact == ignoredFact) {
                    continue;
                }

                fact.IsValid = false;
            }
        }

        /// <summary>
        /// Refills the shared cache with new instances; here it is only called when the cache is
        /// empty, in batches of 8.
        /// </summary>
        private void PreCacheItems(int factsToPrecache = 32)
        {
            for (int i = 0; i < factsToPrecache; i++)
            {
                m_FactCache.Add(new Fact());
            }
        }

        private Fact GetCachedFact()
        {
            if (m_FactCache.Count == 0)
            {
                this.PreCacheItems(8);
            }

            // Takes from the end of the cache so the removal shifts nothing.
            int freeIndex = m_FactCache.GetLastIndex();
            Fact freeFact = m_FactCache[freeIndex];
            m_FactCache.RemoveAt(freeIndex);

            m_FactUsed.Add(freeFact);

            // Resetting here gives the caller default values whatever the instance held before.
            freeFact.Reset();
            return freeFact;
        }

        private void ReturnFact(Fact fact)
        {
            // Resetting before pooling drops the references to senders and targets.
            fact.Reset();
            m_FactUsed.Remove(fact);
            m_FactCache.Add(fact);
        }
    }
}
