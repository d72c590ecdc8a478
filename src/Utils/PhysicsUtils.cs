/*
 * Searches for a spot where a sphere of the given radius touches no collider on the layer mask,
 * counting triggers. The search steps outward along forward from pivot one unit at a time. At each
 * distance it turns the probe around pivot about the world Y axis in scanAngle steps until a free
 * spot turns up. If none is found, it returns Vector3.zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Utils
{
	public static class PhysicsUtils
	{
		/// <summary>
		/// One static buffer is reused by every query. Only the hit count is read, so more than 40
		/// overlaps still counts as blocked.
		/// </summary>
		static Collider[] colliderHits = new Collider[40];

		static bool IsValidPosition(Vector3 position, float radius, int layerMask)
		{
			//check if position is not hitting anything
			int hits = Physics.OverlapSphereNonAlloc(position, radius, colliderHits, layerMask, QueryTriggerInteraction.Collide);
			return hits == 0;
		}

		public static Vector3 GetValidSpherePosition(Vector3 pivot, Vector3 forward, float sphereRadius, float startDistance, float maxDistance, float scanAngle, int layerMask, List<Vector3> checkedPositions = null)
		{
			// A non-positive range gives the same Vector3.zero as a failed search, so callers
			// cannot tell the two apart.
			if (maxDistance <= 0)
			{
				return Vector3.zero;
			}

			maxDistance = maxDistance >= startDistance ? maxDistance : startDistance;

			Vector3 result = Vector3.zero;
			bool found = false;

			float currentDistance = startDistance;
			float currentRadius = sphereRadius;

			float fullAngle = 360f;
			// A non-positive angle defaults to 30 degrees, which gives 12 probes per ring.
			scanAngle = scanAngle > 0 ? scanAngle : fullAngle / 12f;
			Vector3 anglesStep = new Vector3(0, scanAngle, 0);

			//step to increase distance from starting point (holder forward)
			for (float distance = startDistance; distance < maxDistance; distance++)
			{
				float currentAngle = 0;
				// Distances step by 1: with a start of 1 and a maximum of 3.5, it probes rings at
				// 1, 2 and 3. When the start equals the maximum, it probes none.
				Vector3 testPosition = pivot + (forward * distance);
				
				//increase the angle to fully rotate around holder
				while (currentAngle < fullAngle && !found)
				{
					// When a list is supplied, every probed position is recorded, including the
					// valid one.
					if (checkedPositions != null)
					{
						checkedPositions.Add(testPosition);
					}

					found = IsValidPosition(testPosition, currentRadius, layerMask);
					if (!found)
					{
						// The rotation is about world Y through pivot, so the ring stays level
						// only when forward is horizontal.
						testPosition = RotatePointAroundPivot(testPosition, pivot, anglesStep);
					}

					currentAngle += scanAngle;
				}

				currentDistance = sphereRadius;

				if (found)
				{
					result = testPosition;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Moves the point into pivot-relative space, rotates it by the Euler angles, then moves it
		/// back.
		/// </summary>
		static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
			return Quaternion.Euler(angles) * (point - pivot) + pivot;
		}
	}

}
