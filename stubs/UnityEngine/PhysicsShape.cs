// Internal glue of the physics stand-in (Unity's PhysX shapes are absent here): the world shape of a collider, an oriented box or a capsule (a sphere is a capsule of no length), with the geometry that Physics, CharacterController and Rigidbody need.
using System;

namespace UnityEngine
{
	internal struct PhysicsShape
	{
		public bool IsBox;

		// box: center, unit axes, half extents
		public Vector3 Center;
		public Vector3 AxisX;
		public Vector3 AxisY;
		public Vector3 AxisZ;
		public Vector3 Half;

		// capsule: segment and radius
		public Vector3 P0;
		public Vector3 P1;
		public float Radius;

		// world-space axis-aligned bounds
		public Vector3 Min;
		public Vector3 Max;

		public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			var shape = new PhysicsShape();
			shape.IsBox = true;
			shape.Center = center;
			shape.AxisX = (rotation * Vector3.right).normalized;
			shape.AxisY = (rotation * Vector3.up).normalized;
			shape.AxisZ = (rotation * Vector3.forward).normalized;
			shape.Half = half;

			var extent = new Vector3(
				half.x * Math.Abs(shape.AxisX.x) + half.y * Math.Abs(shape.AxisY.x) + half.z * Math.Abs(shape.AxisZ.x),
				half.x * Math.Abs(shape.AxisX.y) + half.y * Math.Abs(shape.AxisY.y) + half.z * Math.Abs(shape.AxisZ.y),
				half.x * Math.Abs(shape.AxisX.z) + half.y * Math.Abs(shape.AxisY.z) + half.z * Math.Abs(shape.AxisZ.z));
			shape.Min = center - extent;
			shape.Max = center + extent;
			return shape;
		}

		public static PhysicsShape Capsule(Vector3 p0, Vector3 p1, float radius)
		{
			var shape = new PhysicsShape();
			shape.P0 = p0;
			shape.P1 = p1;
			shape.Radius = radius;
			var extent = new Vector3(radius, radius, radius);
			shape.Min = Vector3.Min(p0, p1) - extent;
			shape.Max = Vector3.Max(p0, p1) + extent;
			return shape;
		}

		public PhysicsShape Moved(Vector3 offset)
		{
			var shape = this;
			shape.Center += offset;
			shape.P0 += offset;
			shape.P1 += offset;
			shape.Min += offset;
			shape.Max += offset;
			return shape;
		}

		public bool BoundsOverlap(Vector3 min, Vector3 max)
		{
			return Min.x <= max.x && Max.x >= min.x
				&& Min.y <= max.y && Max.y >= min.y
				&& Min.z <= max.z && Max.z >= min.z;
		}

		#region Distance

		// Signed distance from p to the surface (negative inside).
		public float Distance(Vector3 p)
		{
			if (IsBox)
			{
				Vector3 local = ToLocal(p);
				float qx = Math.Abs(local.x) - Half.x;
				float qy = Math.Abs(local.y) - Half.y;
				float qz = Math.Abs(local.z) - Half.z;
				var outside = new Vector3(Math.Max(qx, 0f), Math.Max(qy, 0f), Math.Max(qz, 0f));
				float inside = Math.Min(Math.Max(qx, Math.Max(qy, qz)), 0f);
				return outside.magnitude + inside;
			}
			return (p - ClosestOnSegment(p)).magnitude - Radius;
		}

		// Smallest signed distance between the segment a-b and the surface (the distance is convex along a line).
		public float SegmentDistance(Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			if (ab.sqrMagnitude < 1e-12f)
			{
				return Distance(a);
			}
			float lo = 0f;
			float hi = 1f;
			for (int i = 0; i < 32; i++)
			{
				float m1 = lo + (hi - lo) / 3f;
				float m2 = hi - (hi - lo) / 3f;
				if (Distance(a + ab * m1) < Distance(a + ab * m2))
				{
					hi = m2;
				}
				else
				{
					lo = m1;
				}
			}
			float best = Distance(a + ab * ((lo + hi) * 0.5f));
			return Math.Min(best, Math.Min(Distance(a), Distance(b)));
		}

		// The point of the shape closest to p (p itself when inside).
		public Vector3 ClosestPoint(Vector3 p)
		{
			if (IsBox)
			{
				Vector3 local = ToLocal(p);
				return ToWorld(new Vector3(
					Mathf.Clamp(local.x, -Half.x, Half.x),
					Mathf.Clamp(local.y, -Half.y, Half.y),
					Mathf.Clamp(local.z, -Half.z, Half.z)));
			}
			Vector3 c = ClosestOnSegment(p);
			Vector3 d = p - c;
			float m = d.magnitude;
			return m <= Radius ? p : c + d * (Radius / m);
		}

		private Vector3 ClosestOnSegment(Vector3 p)
		{
			Vector3 ab = P1 - P0;
			float length2 = Vector3.Dot(ab, ab);
			if (length2 < 1e-12f)
			{
				return P0;
			}
			float t = Mathf.Clamp01(Vector3.Dot(p - P0, ab) / length2);
			return P0 + ab * t;
		}

		private Vector3 ToLocal(Vector3 p)
		{
			Vector3 d = p - Center;
			return new Vector3(Vector3.Dot(d, AxisX), Vector3.Dot(d, AxisY), Vector3.Dot(d, AxisZ));
		}

		private Vector3 ToWorld(Vector3 local)
		{
			return Center + AxisX * local.x + AxisY * local.y + AxisZ * local.z;
		}

		#endregion

		#region Casts

		// Distance along the unit direction at which the ray (inflate = 0) or a sphere of radius inflate
		// first touches the shape, within maxDistance. An origin already touching gives 0.
		public bool Cast(Vector3 origin, Vector3 direction, float inflate, float maxDistance, out float distance)
		{
			float t;
			bool hit = IsBox
				? CastBox(origin, direction, inflate, maxDistance, out t)
				: CastCapsule(origin, direction, Radius + inflate, out t);
			distance = hit ? Math.Max(t, 0f) : 0f;
			return hit && t <= maxDistance;
		}

		private bool CastBox(Vector3 origin, Vector3 direction, float inflate, float maxDistance, out float t)
		{
			t = 0f;
			Vector3 lo = ToLocal(origin);
			var ld = new Vector3(Vector3.Dot(direction, AxisX), Vector3.Dot(direction, AxisY), Vector3.Dot(direction, AxisZ));
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			if (!Slab(lo.x, ld.x, Half.x + inflate, ref tMin, ref tMax)
				|| !Slab(lo.y, ld.y, Half.y + inflate, ref tMin, ref tMax)
				|| !Slab(lo.z, ld.z, Half.z + inflate, ref tMin, ref tMax))
			{
				return false;
			}
			// A ray starting inside the box hits at distance 0 here; Unity's Raycast does not
			// report a collider that contains its origin.
			t = tMin;
			if (inflate <= 0f)
			{
				return true;
			}
			// the swept sphere meets a rounded box: march from the entry of the inflated box
			for (int i = 0; i < 64; i++)
			{
				float d = Distance(origin + direction * t) - inflate;
				if (d <= 1e-5f)
				{
					return true;
				}
				t += d;
				if (t > tMax || t > maxDistance)
				{
					return false;
				}
			}
			return false;
		}

		private static bool Slab(float origin, float direction, float half, ref float tMin, ref float tMax)
		{
			if (Math.Abs(direction) < 1e-9f)
			{
				return Math.Abs(origin) <= half;
			}
			float t1 = (-half - origin) / direction;
			float t2 = (half - origin) / direction;
			if (t1 > t2)
			{
				float swap = t1;
				t1 = t2;
				t2 = swap;
			}
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}

		private bool CastCapsule(Vector3 origin, Vector3 direction, float radius, out float t)
		{
			Vector3 ba = P1 - P0;
			float baba = Vector3.Dot(ba, ba);
			if (baba < 1e-12f)
			{
				return CastSphere(origin, direction, P0, radius, out t);
			}
			Vector3 oa = origin - P0;
			float bard = Vector3.Dot(ba, direction);
			float baoa = Vector3.Dot(ba, oa);
			float rdoa = Vector3.Dot(direction, oa);
			float oaoa = Vector3.Dot(oa, oa);
			float a = baba - bard * bard;
			if (a <= 1e-9f * baba)
			{
				// along the axis: the first cap on the way is met first
				return CastSphere(origin, direction, bard > 0f ? P0 : P1, radius, out t);
			}
			float b = baba * rdoa - baoa * bard;
			float c = baba * oaoa - baoa * baoa - radius * radius * baba;
			float h = b * b - a * c;
			if (h < 0f)
			{
				t = 0f;
				return false;
			}
			t = (-b - (float)Math.Sqrt(h)) / a;
			float y = baoa + t * bard;
			if (y > 0f && y < baba)
			{
				return t >= 0f;
			}
			return CastSphere(origin, direction, y <= 0f ? P0 : P1, radius, out t);
		}

		private static bool CastSphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float t)
		{
			Vector3 oc = origin - center;
			float b = Vector3.Dot(oc, direction);
			float c = Vector3.Dot(oc, oc) - radius * radius;
			float h = b * b - c;
			if (h < 0f)
			{
				t = 0f;
				return false;
			}
			t = -b - (float)Math.Sqrt(h);
			return t >= 0f;
		}

		#endregion

		#region Overlap

		public bool Overlaps(PhysicsShape other)
		{
			if (!BoundsOverlap(other.Min, other.Max))
			{
				return false;
			}
			if (!IsBox)
			{
				return other.SegmentDistance(P0, P1) <= Radius;
			}
			if (!other.IsBox)
			{
				return SegmentDistance(other.P0, other.P1) <= other.Radius;
			}
			return BoxesOverlap(this, other);
		}

		// Separating axis test of two oriented boxes.
		private static bool BoxesOverlap(PhysicsShape a, PhysicsShape b)
		{
			Vector3 between = b.Center - a.Center;
			for (int i = 0; i < 3; i++)
			{
				if (Separates(a.Axis(i), a, b, between) || Separates(b.Axis(i), a, b, between))
				{
					return false;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 axis = Vector3.Cross(a.Axis(i), b.Axis(j));
					if (axis.sqrMagnitude > 1e-8f && Separates(axis, a, b, between))
					{
						return false;
					}
				}
			}
			return true;
		}

		private static bool Separates(Vector3 axis, PhysicsShape a, PhysicsShape b, Vector3 between)
		{
			return Math.Abs(Vector3.Dot(between, axis)) > a.ProjectedRadius(axis) + b.ProjectedRadius(axis);
		}

		private float ProjectedRadius(Vector3 axis)
		{
			return Half.x * Math.Abs(Vector3.Dot(AxisX, axis))
				+ Half.y * Math.Abs(Vector3.Dot(AxisY, axis))
				+ Half.z * Math.Abs(Vector3.Dot(AxisZ, axis));
		}

		private Vector3 Axis(int index)
		{
			return index == 0 ? AxisX : index == 1 ? AxisY : AxisZ;
		}

		#endregion
	}
}
