/*
 * A patrol waypoint with a set of registered owner agents and one exclusive lock that at most one
 * agent holds. Lock succeeds only when the waypoint is free. ReleaseLock succeeds only for the
 * holder unless forced, and unregistering an owner also drops that owner's lock. Clear empties the
 * owners and force-releases the lock.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class PatrolWaypoint : Waypoint
    {
        private Agent m_LockOwner;
        private List<Agent> m_Owners = new List<Agent>(8);

        public bool IsLocked => (m_LockOwner != null);

        public Agent LockOwner => m_LockOwner;
        #region Methods: Waypoints

        protected override Color GetGizmoColor()
        {
            return Color.magenta;
        }

        #endregion

        #region Methods: owners

        public void RegisterOwner(Agent agent)
        {
            this.m_Owners.AddUnique(agent);
        }

        public void UnregisterOwner(Agent agent)
        {
            this.m_Owners.Remove(agent);
            // Releases only if this agent holds the lock; any other holder keeps it.
            this.ReleaseLock(agent);
        }
        #endregion

        #region Methods: cleaning

        public void Clear()
        {
            this.m_Owners.Clear();

            // A forced release ignores the null agent and frees the lock whoever holds it.
            this.ReleaseLock(null, true);
        }

        #endregion

        #region Methods: locking

        public bool IsOwner(Agent agent) => this.m_Owners.Contains(agent) == true;

        public bool IsLockOwner(Agent agent) => this.m_LockOwner == agent;

        /// <summary>
        /// Ownership is not checked. A locked waypoint returns false even to its current holder.
        /// </summary>
        public bool Lock(Agent agent)
        {
            if (this.IsLocked)
            {
                return false;
            }

            this.m_LockOwner = agent;
            return true;
        }

        public bool ReleaseLock(Agent agent, bool force = false)
        {
            // ReleaseLock(null) without force succeeds on an unlocked waypoint, because
            // IsLockOwner(null) is then true.
            if (this.IsLockOwner(agent) == false && force == false)
            {
                return false;
            }

            this.m_LockOwner = null;
            return true;
        }
        #endregion
    }
}
