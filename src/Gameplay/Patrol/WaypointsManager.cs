/*
 * Keeps the level's patrol waypoints and lets agents query, lock and release them. Initialization
 * rebuilds the list from the director's waypoints and keeps only PatrolWaypoint entries, so other
 * waypoint kinds are never returned or locked here. Queries filter by ownership and then by lock,
 * while Lock and Release quietly ignore any waypoint that is not a patrol waypoint.
 */
using System.Collections.Generic;

namespace Game.Gameplay
{
    public class WaypointsManager : GameplayManager
    {
        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private List<PatrolWaypoint> m_PatrolWaypoints = new List<PatrolWaypoint>(64);

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        // The patrol waypoints the agent owns (registered from its spawn point)
        // that no other agent holds locked.
        public void GetAvailableWaypoints(Agent agent, List<Waypoint> result)
        {
            // The method appends to result without clearing it, so a reused list keeps its earlier
            // entries.
            for (int i = 0; i < m_PatrolWaypoints.Count; i++)
            {
                PatrolWaypoint waypoint = m_PatrolWaypoints[i];
                if (!waypoint.IsOwner(agent))
                {
                    continue;
                }
                // A waypoint that this same agent has locked stays available to it.
                if (waypoint.IsLocked && !waypoint.IsLockOwner(agent))
                {
                    continue;
                }
                result.Add(waypoint);
            }
        }

        public void LockWaypoint(Waypoint waypoint, Agent agent)
        {
            // The as cast gives null for any other waypoint kind, and the method then does
            // nothing.
            PatrolWaypoint patrolWaypoint = waypoint as PatrolWaypoint;
            if (patrolWaypoint == null)
            {
                return;
            }
            patrolWaypoint.Lock(agent);
        }

        public void ReleaseWaypoint(Waypoint waypoint, Agent agent)
        {
            PatrolWaypoint patrolWaypoint = waypoint as PatrolWaypoint;
            if (patrolWaypoint == null)
            {
                return;
            }
            patrolWaypoint.ReleaseLock(agent);
        }

        #endregion

        //-----------------------------------------------------------------
        #region GameplayManager Implementation
        //-----------------------------------------------------------------

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            // Clearing first keeps a repeated initialize from listing the same waypoints twice.
            m_PatrolWaypoints.Clear();
            Waypoint[] waypoints = director.Waypoints;
            for (int i = 0; i < waypoints.SafeLength(); i++)
            {
                // The as cast gives null for waypoints that are not PatrolWaypoint, and AddNotNull
                // is used to skip those.
                m_PatrolWaypoints.AddNotNull(waypoints[i] as PatrolWaypoint);
            }
        }

        #endregion
    }
}
