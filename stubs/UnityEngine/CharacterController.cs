// Stand-in for Unity's UnityEngine.CharacterController (the engine is absent here): an upright capsule collider (center/radius/height, scaled by the transform) that Move walks through the level, sliding along and stopping at non-trigger colliders and the floor plane y = 0, and reporting what it ran into with OnControllerColliderHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private Vector3 m_Velocity;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		// The movement of the last Move, per second.
		public Vector3 velocity
		{
			get { return m_Velocity; }
		}

		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			PhysicsShape shape = GetWorldShape();

			// what can block the capsule on its way: non-trigger colliders outside its own hierarchy, not ignored
			Vector3 margin = new Vector3(0.01f, 0.01f, 0.01f);
			Vector3 sweepMin = Vector3.Min(shape.Min, shape.Min + motion) - margin;
			Vector3 sweepMax = Vector3.Max(shape.Max, shape.Max + motion) + margin;
			var blockers = new List<Collider>();
			var blockerShapes = new List<PhysicsShape>();
			foreach (Collider collider in Physics.LiveColliders())
			{
				if (collider.isTrigger || IsInHierarchyOf(collider.transform, transform) || Physics.IsIgnored(this, collider))
				{
					continue;
				}
				PhysicsShape other = collider.GetWorldShape();
				if (other.BoundsOverlap(sweepMin, sweepMax))
				{
					blockers.Add(collider);
					blockerShapes.Add(other);
				}
			}

			int steps = (int)Math.Ceiling(motion.magnitude / Math.Max(shape.Radius * 0.5f, 0.01f));
			steps = Math.Min(Math.Max(steps, 1), 1000);
			Vector3 step = motion / steps;
			Vector3 offset = Vector3.zero;
			var hits = new List<Collider>();
			for (int i = 0; i < steps; i++)
			{
				offset = MoveAlong(shape, offset, new Vector3(step.x, 0f, 0f), blockers, blockerShapes, hits);
				offset = MoveAlong(shape, offset, new Vector3(0f, 0f, step.z), blockers, blockerShapes, hits);
				offset = MoveAlong(shape, offset, new Vector3(0f, step.y, 0f), blockers, blockerShapes, hits);
			}

			transform.position = start + offset;
			float deltaTime = Time.deltaTime;
			m_Velocity = deltaTime > 0f ? offset / deltaTime : Vector3.zero;

			foreach (Collider collider in hits)
			{
				if (collider.IsLive && IsLive)
				{
					gameObject.SendToComponents("OnControllerColliderHit", new ControllerColliderHit(collider, motion.normalized));
				}
			}
		}

		// Moves the capsule by delta, or by the largest part of it that does not push it deeper into a blocker or below the floor.
		private static Vector3 MoveAlong(PhysicsShape shape, Vector3 offset, Vector3 delta, List<Collider> blockers, List<PhysicsShape> blockerShapes, List<Collider> hits)
		{
			if (delta.sqrMagnitude == 0f)
			{
				return offset;
			}
			PhysicsShape from = shape.Moved(offset);
			var before = new float[blockers.Count];
			for (int i = 0; i < blockers.Count; i++)
			{
				before[i] = Penetration(from, blockerShapes[i]);
			}
			float floorBefore = -(from.Min.y);

			int blocker = FindBlocker(shape.Moved(offset + delta), blockerShapes, before, floorBefore);
			if (blocker == -1)
			{
				return offset + delta;
			}
			if (blocker >= 0 && !hits.Contains(blockers[blocker]))
			{
				hits.Add(blockers[blocker]);
			}
			float lo = 0f;
			float hi = 1f;
			for (int i = 0; i < 10; i++)
			{
				float mid = (lo + hi) * 0.5f;
				if (FindBlocker(shape.Moved(offset + delta * mid), blockerShapes, before, floorBefore) == -1)
				{
					lo = mid;
				}
				else
				{
					hi = mid;
				}
			}
			return offset + delta * lo;
		}

		// Index of the first blocker the capsule sinks deeper into, -2 for the floor, -1 for none.
		private static int FindBlocker(PhysicsShape capsule, List<PhysicsShape> blockerShapes, float[] before, float floorBefore)
		{
			for (int i = 0; i < blockerShapes.Count; i++)
			{
				float depth = Penetration(capsule, blockerShapes[i]);
				if (depth > 0f && depth > before[i] + 1e-5f)
				{
					return i;
				}
			}
			float floor = -capsule.Min.y;
			if (floor > 0f && floor > floorBefore + 1e-5f)
			{
				return -2;
			}
			return -1;
		}

		private static bool IsInHierarchyOf(Transform child, Transform root)
		{
			for (Transform t = child; t != null; t = t.parent)
			{
				if (ReferenceEquals(t, root))
				{
					return true;
				}
			}
			return false;
		}

		private static float Penetration(PhysicsShape capsule, PhysicsShape other)
		{
			if (!capsule.BoundsOverlap(other.Min, other.Max))
			{
				return 0f;
			}
			return capsule.Radius - other.SegmentDistance(capsule.P0, capsule.P1);
		}

		internal override PhysicsShape GetWorldShape()
		{
			return CapsuleCollider.UprightCapsule(this, m_Center, m_Radius, m_Height, Vector3.up);
		}
	}
}
