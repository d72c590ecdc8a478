/*
 * Finds a reachable nav mesh point near a requested position. It samples the nearest nav mesh
 * point within maxDistance and computes a path to it. When the path is complete it returns the
 * sample, and when the path is partial it returns the path's last corner. One overload paths from
 * the requested position itself; the other paths from a separate origin. Both reuse one static
 * NavMeshPath instead of allocating one per call.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay.AI
{
    public static class NavMeshUtils
    {
        private static NavMeshPath path = new NavMeshPath();
        
        public static bool GetSafeNavmeshPosition(Vector3 position, int areaMask, out Vector3 result, float maxDistance = 2f)
        {
            path.ClearCorners();
            // result stays zero whenever the method returns false.
            result = Vector3.zero;

            NavMeshHit hit = new NavMeshHit();
            bool res = NavMesh.SamplePosition(position, out hit, maxDistance, areaMask);
            if (res == false)
            {
                return false;
            }

            if (NavMesh.CalculatePath(position, hit.position, areaMask, path) == false)
            {
                return false;
            }

            switch (path.status)
            {
                case NavMeshPathStatus.PathComplete:
                    result = hit.position;
                    break;
                case NavMeshPathStatus.PathPartial:
                    // A partial path stops short of the sampled point; its last corner is the
                    // furthest reachable spot along it.
                    result = path.corners.GetLast();
                    break;

                case NavMeshPathStatus.PathInvalid:
                    return false;
            }

            // res is always true here, because a failed sample has already returned.
            return res;
        }

        public static bool GetSafeNavmeshPosition(Vector3 origin, Vector3 position, int areaMask, out Vector3 result, float maxDistance = 2f)
        {
            path.ClearCorners();
            result = Vector3.zero;

            NavMeshHit hit = new NavMeshHit();
            bool res = NavMesh.SamplePosition(position, out hit, maxDistance, areaMask);
            if (res == false)
            {
                return false;
            }

            // Pathing from origin makes the result reachable from the given origin rather than
            // from the requested point.
            if (NavMesh.CalculatePath(origin, hit.position, areaMask, path) == false)
            {
                return false;
            }

            switch (path.status)
            {
                case NavMeshPathStatus.PathComplete:
                    result = hit.position;
                    break;
                case NavMeshPathStatus.PathPartial:
                    result = path.corners.GetLast();
                    break;

                case NavMeshPathStatus.PathInvalid:
                    return false;
            }

            return res;
        }
    }
}
