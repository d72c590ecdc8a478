/*
 * Moves a navmesh agent across an off-mesh link by hand, one step per frame. It turns the agent to
 * face the link end and steps it toward endPos at the agent's speed. It then snaps the agent onto
 * endPos and completes the link. Automatic rotation is off during the move and is turned back on
 * at either exit.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay.AI
{
	public static class AIUtils
	{
		public static IEnumerator TraverseOffMeshLink(Agent agent, OffMeshLinkData data)
		{
			if (agent == null) yield break;
			if (agent.NavMeshAgent == null) yield break;

			var linkMove = agent.NavMeshAgent;
			var dir = data.endPos - linkMove.transform.position;

			var distance = dir.magnitude;
			// A non-positive agent speed falls back to 2, so a distance of 4 at speed 2 gives
			// remainingSeconds 2.
			var speed = linkMove.speed > 0 ? linkMove.speed : 2f;
			var remainingSeconds = speed > 0 ? distance / speed : 0f;

			linkMove.updateRotation = false;

			// Rotation:
			if (dir.normalized.magnitude > 0f)
			{
				var rot = Quaternion.LookRotation(dir.normalized);
				// No two rotations are more than 180 degrees apart, so a 360 degree limit makes
				// the turn instant.
				linkMove.transform.rotation = Quaternion.RotateTowards(linkMove.transform.rotation, rot, 360f);
			}

			// Both conditions must be met before the loop ends, so an early arrival still waits
			// out the estimated time.
			while (distance > 0.1f || remainingSeconds > 0.0f)
			{
				if (linkMove.isOnOffMeshLink == false)
				{
					// Restore rotation:
					linkMove.updateRotation = true;
					yield break;
				}

				dir = data.endPos - linkMove.transform.position;

				linkMove.transform.position = Vector3.MoveTowards(linkMove.transform.position, data.endPos, speed * Time.deltaTime);

				// Rotation:
				if (dir.normalized.magnitude > 0f)
				{
					var rot = Quaternion.LookRotation(dir.normalized);
					linkMove.transform.rotation = Quaternion.RotateTowards(linkMove.transform.rotation, rot, 360f);
				}

				distance = Vector3.Distance(linkMove.transform.position, data.endPos);
				remainingSeconds -= Time.deltaTime;

				yield return null;
			}

			linkMove.transform.position = data.endPos;
			linkMove.updateRotation = true;

			if (linkMove.enabled)
			{
			    linkMove.CompleteOffMeshLink();
			}
		}
	}
}
