/*
 * Returns the nearest hit among the first count entries of a raycast buffer; when count is 0 it
 * returns a default RaycastHit.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public static class RayCastUtils
	{
		public static RaycastHit GetFirstHitInfo(RaycastHit[] hits, int count)
		{
			RaycastHit hitInfo = new RaycastHit();
			float minDistance = float.MaxValue;

			for (int i = 0; i < count; i++)
			{
				var item = hits[i];
				// Only a strictly greater distance is skipped, so among equal distances the later
				// entry wins.
				if (item.distance > minDistance)
				{
					continue;
				}

				minDistance = item.distance;
				hitInfo = item;
			}

			return hitInfo;
		}
	}
}
