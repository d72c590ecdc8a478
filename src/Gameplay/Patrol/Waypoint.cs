using UnityEngine;

namespace Game.Gameplay
{
    // A point of the level that agents walk to (PatrolWaypoint, EmotePoint).
    // GameplayDirector collects them; WaypointsManager hands them out.
    public class Waypoint : BaseBehaviour
    {
        //-----------------------------------------------------------------
        #region Constants
        //-----------------------------------------------------------------

        private const float GIZMO_RADIUS = 0.25f;

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        protected virtual Color GetGizmoColor()
        {
            // Subclasses override this to tell waypoint kinds apart in the scene view.
            return Color.white;
        }

        /// <summary>
        /// Editor drawing only: a sphere of GIZMO_RADIUS marks each waypoint so it can be placed
        /// and picked.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = GetGizmoColor();
            Gizmos.DrawSphere(transform.position, GIZMO_RADIUS);
        }

        #endregion
    }
}
