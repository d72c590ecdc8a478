/*
 * Chooses patrol waypoints for the owner from those the waypoints manager reports as available.
 * PlanNextWaypoint releases the current waypoint, filters the available set to waypoints not yet
 * used and not last visited, and picks the first one or a random one depending on the spawn point.
 * It then records the pick as used and locks it through the manager. Once every available waypoint
 * has been used, the used set is cleared and the full list is offered again, so patrols cycle.
 * Clean forgets the used set but keeps LastWaypoint and CurrentWaypoint.
 */
using Game.Gameplay.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{

    public class SensorWaypoints : SensorBase
    {
        private WaypointsManager m_Manager;
        private List<Waypoint> m_AvailableWaypoints = new List<Waypoint>(64);
        private List<Waypoint> m_UsedWaypoints = new List<Waypoint>(64);
        /// <summary>
        /// Copy of the unfiltered list, restored when filtering leaves nothing.
        /// </summary>
        private List<Waypoint> m_WorkingList = new List<Waypoint>(64);

        public SensorWaypoints(Agent agent) : base(agent)
        {

        }

        public Waypoint CurrentWaypoint { get; private set; }
        public Waypoint LastWaypoint { get; private set; }

        #region Public methods

        /// <summary>
        /// Refills m_AvailableWaypoints as a side effect. m_Manager is only set by Initialize, so
        /// that must run first.
        /// </summary>
        public bool HasPatrolWaypoints()
        {
            this.m_AvailableWaypoints.Clear();
            this.m_Manager.GetAvailableWaypoints(this.Owner, this.m_AvailableWaypoints);

            return this.m_AvailableWaypoints.IsEmpty() == false;
        }

        public bool PlanNextWaypoint()
        {
            // Releasing first turns the current waypoint into LastWaypoint, which the filter below
            // then excludes.
            this.FinishCurrentWaypoint();

            if (this.LoadAvailableWaypoints() == false)
            {
                return false;
            }

            int pick = 0;
            if (this.IsRandomWaypointSelection())
            {
                // Integer Random.Range excludes its upper bound, so pick is always a valid index;
                // sequential mode takes index 0 of the filtered list.
                pick = Random.Range(0, m_AvailableWaypoints.Count);
            }

            this.CurrentWaypoint = this.m_AvailableWaypoints[pick];
            // AddUnique keeps a single entry per waypoint in the used set.
            this.m_UsedWaypoints.AddUnique(this.CurrentWaypoint);

            // Locks through the director's manager; the matching release is in
            // FinishCurrentWaypoint.
            this.Owner.GameplayDirector.WaypointsManager.LockWaypoint(this.CurrentWaypoint, this.Owner);

            return true;
        }

        public void FinishCurrentWaypoint()
        {
            if (this.CurrentWaypoint == null)
            {
                return;
            }

            // finish current
            this.Owner.GameplayDirector.WaypointsManager.ReleaseWaypoint(this.CurrentWaypoint, this.Owner);
            // Kept so the next plan avoids returning straight to it.
            this.LastWaypoint = this.CurrentWaypoint;
            this.CurrentWaypoint = null;
        }
        #endregion

        #region Methods: SensorBase

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.m_Manager = this.Owner.GameplayDirector.WaypointsManager;
        }

        protected override void OnClean()
        {
            base.OnClean();

            this.m_UsedWaypoints.Clear();
            this.m_AvailableWaypoints.Clear();
        }

        #endregion

        #region Methods: private helpers

        private bool IsRandomWaypointSelection()
        {
            // Spawn points that are not an EnemySpawnPoint fall back to sequential picking.
            EnemySpawnPoint spawn = this.Owner.SpawnPoint as EnemySpawnPoint;

            if (spawn == null)
            {
                return false;
            }

            return spawn.IsRandomPatrol;
        }

        /// <summary>
        /// Load available waypoints
        /// Finally decides if we should clean used waypoints or not
        /// </summary>
        private bool LoadAvailableWaypoints()
        {
            this.m_AvailableWaypoints.Clear();
            this.m_Manager.GetAvailableWaypoints(this.Owner, this.m_AvailableWaypoints);

            if (this.m_AvailableWaypoints.IsEmpty())
            {
                return false;
            }

            this.m_WorkingList.Clear();
            this.m_WorkingList.AddRange(m_AvailableWaypoints);

            int count = this.m_AvailableWaypoints.Count;
            // The backward loop lets RemoveAt leave the unvisited indices intact. With A, B, C and
            // sequential picking, plans go A, B, C. Then every waypoint is used, the list resets
            // to A, B, C and A comes next.
            while (count-- > 0)
            {
                Waypoint waypoint = this.m_AvailableWaypoints[count];

                // remove already used
                if (this.m_UsedWaypoints.Contains(waypoint))
                {
                    this.m_AvailableWaypoints.RemoveAt(count);
                    continue;
                }

                // remove last visited
                if (this.LastWaypoint == waypoint)
                {
                    this.m_AvailableWaypoints.RemoveAt(count);
                }
            }

            // reset used if no waypoint
            if (this.m_AvailableWaypoints.IsEmpty())
            {
                // The restored list includes the last visited waypoint, so with a single available
                // waypoint the same one is picked each time.
                this.m_AvailableWaypoints.AddRange(m_WorkingList);
                this.m_UsedWaypoints.Clear();
            }

            // Always true here, since the list was non-empty before filtering and is restored if
            // filtering emptied it.
            return this.m_AvailableWaypoints.Count > 0;
        }
        #endregion
    }
}
