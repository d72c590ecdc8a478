// Stand-in for Unity's UnityEngine.Physics (the engine is absent here): ray, sphere-cast and overlap queries against the colliders that are enabled on active objects in loaded scenes, with layer masks and trigger rules; IgnoreCollision; and the per-frame trigger step (OnTriggerEnter/Stay/Exit). No solver: Rigidbody and CharacterController move themselves.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>
		/// Gravity is a fixed value here; in Unity, Physics.gravity is a public property with this
		/// default that scripts can change.
		/// </summary>
		internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

		private static readonly HashSet<ColliderPair> s_Ignored = new HashSet<ColliderPair>();
		private static HashSet<ColliderPair> s_Touching = new HashSet<ColliderPair>();

		#region Queries

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length < 1e-6f)
			{
				return false;
			}
			Vector3 dir = direction / length;
			bool found = false;
			foreach (Collider collider in QueryColliders(layerMask, queryTriggerInteraction))
			{
				PhysicsShape shape = collider.GetWorldShape();
				// a ray that starts inside a collider does not detect it
				if (shape.Distance(origin) < 0f)
				{
					continue;
				}
				if (!shape.Cast(origin, dir, 0f, maxDistance, out float distance))
				{
					continue;
				}
				if (found && distance >= hitInfo.distance)
				{
					continue;
				}
				Vector3 point = origin + dir * distance;
				hitInfo = new RaycastHit(collider, point, distance);
				found = true;
			}
			return found;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in SphereCastAllInternal(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, false))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<RaycastHit> hits = SphereCastAllInternal(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true);
			// This stub sorts the hits nearest first; Unity does not promise any order for the
			// results of SphereCastNonAlloc.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++)
			{
				results[i] = hits[i];
			}
			return count;
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			var extent = new Vector3(radius, radius, radius);
			int count = 0;
			foreach (Collider collider in QueryColliders(layerMask, queryTriggerInteraction))
			{
				if (count >= results.Length)
				{
					break;
				}
				PhysicsShape shape = collider.GetWorldShape();
				if (shape.BoundsOverlap(position - extent, position + extent) && shape.Distance(position) <= radius)
				{
					results[count++] = collider;
				}
			}
			return count;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null)
			{
				return;
			}
			var pair = new ColliderPair(collider1, collider2);
			if (ignore)
			{
				s_Ignored.Add(pair);
			}
			else
			{
				s_Ignored.Remove(pair);
			}
		}

		// Colliders overlapping the sphere at the start: distance 0 and point zero (Unity's rule),
		// left out unless includeOverlapping (SphereCast does not detect them).
		private static List<RaycastHit> SphereCastAllInternal(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction, bool includeOverlapping)
		{
			var hits = new List<RaycastHit>();
			float length = direction.magnitude;
			if (length < 1e-6f)
			{
				return hits;
			}
			Vector3 dir = direction / length;
			foreach (Collider collider in QueryColliders(layerMask, queryTriggerInteraction))
			{
				PhysicsShape shape = collider.GetWorldShape();
				if (shape.Distance(origin) <= radius)
				{
					if (includeOverlapping)
					{
						hits.Add(new RaycastHit(collider, Vector3.zero, 0f));
					}
					continue;
				}
				if (!shape.Cast(origin, dir, radius, maxDistance, out float distance))
				{
					continue;
				}
				Vector3 center = origin + dir * distance;
				hits.Add(new RaycastHit(collider, shape.ClosestPoint(center), distance));
			}
			return hits;
		}

		private static IEnumerable<Collider> QueryColliders(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			bool hitTriggers = queryTriggerInteraction != QueryTriggerInteraction.Ignore;
			foreach (Collider collider in LiveColliders())
			{
				if (collider.isTrigger && !hitTriggers)
				{
					continue;
				}
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				yield return collider;
			}
		}

		#endregion

		#region Stand-in glue

		// Colliders that count: enabled, on objects active in the hierarchy of loaded scenes.
		internal static List<Collider> LiveColliders()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>();
			var live = new List<Collider>(all.Length);
			foreach (Collider collider in all)
			{
				if (collider.IsLive)
				{
					live.Add(collider);
				}
			}
			return live;
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			return s_Ignored.Count > 0 && s_Ignored.Contains(new ColliderPair(a, b));
		}

		// The nearest non-trigger surface straight below origin within length, other than the colliders of the given body.
		internal static bool GroundBelow(Vector3 origin, float length, Rigidbody body, List<Collider> own, out float height)
		{
			height = 0f;
			bool found = false;
			float nearest = float.PositiveInfinity;
			foreach (Collider collider in LiveColliders())
			{
				if (collider.isTrigger || ReferenceEquals(collider.attachedRigidbody, body) || IgnoredWithAny(collider, own))
				{
					continue;
				}
				PhysicsShape shape = collider.GetWorldShape();
				if (shape.Distance(origin) < 0f)
				{
					continue;
				}
				if (shape.Cast(origin, Vector3.down, 0f, length, out float distance) && distance < nearest)
				{
					nearest = distance;
					found = true;
				}
			}
			if (found)
			{
				height = origin.y - nearest;
			}
			return found;
		}

		internal static bool IgnoredWithAny(Collider collider, List<Collider> others)
		{
			if (s_Ignored.Count == 0)
			{
				return false;
			}
			foreach (Collider other in others)
			{
				if (IsIgnored(collider, other))
				{
					return true;
				}
			}
			return false;
		}

		// Called by Application.RunFrame after FixedUpdate: trigger pairs (one side a trigger, one side a Rigidbody
		// or CharacterController) that begin, go on or end touching get OnTriggerEnter/Stay/Exit. A pair whose
		// collider was disabled, deactivated or destroyed is dropped without OnTriggerExit, as in Unity.
		internal static void Step(float deltaTime)
		{
			// Unity runs no physics step while time stands still (timeScale 0)
			if (deltaTime <= 0f)
			{
				return;
			}
			s_Ignored.RemoveWhere(pair => pair.A == null || pair.B == null);

			List<Collider> colliders = LiveColliders();
			int count = colliders.Count;
			var shapes = new PhysicsShape[count];
			var bodies = new Rigidbody[count];
			var moving = new bool[count];
			for (int i = 0; i < count; i++)
			{
				shapes[i] = colliders[i].GetWorldShape();
				bodies[i] = colliders[i].attachedRigidbody;
				moving[i] = bodies[i] != null || colliders[i] is CharacterController;
			}

			var touching = new HashSet<ColliderPair>();
			for (int i = 0; i < count; i++)
			{
				for (int j = i + 1; j < count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					// Only pairs with a trigger side are gathered, so solid contacts never send
					// OnCollisionEnter/Stay/Exit here, unlike Unity, which sends them for bodies
					// that collide.
					if (!a.isTrigger && !b.isTrigger)
					{
						continue;
					}
					if (!moving[i] && !moving[j])
					{
						continue;
					}
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))
					{
						continue;
					}
					if (IsIgnored(a, b) || !shapes[i].Overlaps(shapes[j]))
					{
						continue;
					}
					touching.Add(new ColliderPair(a, b));
				}
			}

			HashSet<ColliderPair> previous = s_Touching;
			s_Touching = touching;
			foreach (ColliderPair pair in previous)
			{
				if (!touching.Contains(pair) && pair.A.IsLive && pair.B.IsLive)
				{
					SendTrigger("OnTriggerExit", pair);
				}
			}
			foreach (ColliderPair pair in touching)
			{
				SendTrigger(previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
			}
		}

		private static void SendTrigger(string message, ColliderPair pair)
		{
			Deliver(message, pair.A, pair.B);
			Deliver(message, pair.B, pair.A);
		}

		// To the collider's object, and to its Rigidbody's object when that is a parent.
		private static void Deliver(string message, Collider self, Collider other)
		{
			if (!self.IsLive || !other.IsLive)
			{
				return;
			}
			GameObject target = self.gameObject;
			target.SendToComponents(message, other);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, target) && body.gameObject.activeInHierarchy && other.IsLive)
			{
				body.gameObject.SendToComponents(message, other);
			}
		}

		#endregion

		// An unordered pair of colliders, compared by reference.
		private struct ColliderPair : IEquatable<ColliderPair>
		{
			public readonly Collider A;
			public readonly Collider B;

			public ColliderPair(Collider a, Collider b)
			{
				A = a;
				B = b;
			}

			public bool Equals(ColliderPair other)
			{
				return (ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B))
					|| (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A));
			}

			public override bool Equals(object obj)
			{
				return obj is ColliderPair && Equals((ColliderPair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
			}
		}
	}
}
