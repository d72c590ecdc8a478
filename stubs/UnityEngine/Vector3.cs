// Stand-in for Unity's UnityEngine.Vector3 (the engine is absent here): a plain 3D vector value with Unity's math.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 3D value with Unity's vector math: normalizing a vector shorter than 1e-5 gives zero, ==
	/// compares within that distance while Equals compares exactly, and RotateTowards turns and
	/// rescales in one step, falling back to MoveTowards when either vector is near zero.
	/// </summary>
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		private const float kEpsilon = 0.00001f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized { get { return Normalize(this); } }

		private static Vector3 Normalize(Vector3 value)
		{
			float mag = value.magnitude;
			if (mag > kEpsilon)
			{
				return value / mag;
			}
			return zero;
		}

		public static float Dot(Vector3 lhs, Vector3 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float dist = delta.magnitude;
			if (dist <= maxDistanceDelta || dist == 0f)
			{
				return target;
			}
			return current + delta / dist * maxDistanceDelta;
		}

		public static Vector3 Min(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Math.Min(lhs.x, rhs.x), Math.Min(lhs.y, rhs.y), Math.Min(lhs.z, rhs.z));
		}

		public static Vector3 Max(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Math.Max(lhs.x, rhs.x), Math.Max(lhs.y, rhs.y), Math.Max(lhs.z, rhs.z));
		}

		// Angle in degrees between two vectors (0..180), as Unity computes it.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
			{
				return 0f;
			}
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return (float)Math.Acos(dot) * Mathf.Rad2Deg;
		}

		// Rotates current towards target by at most maxRadiansDelta (angle) and maxMagnitudeDelta (length).
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float currentMag = current.magnitude;
			float targetMag = target.magnitude;
			if (currentMag > kEpsilon && targetMag > kEpsilon)
			{
				Vector3 currentNorm = current / currentMag;
				Vector3 targetNorm = target / targetMag;
				float dot = Mathf.Clamp(Dot(currentNorm, targetNorm), -1f, 1f);
				float angle = (float)Math.Acos(dot);
				float newMag = Mathf.MoveTowards(currentMag, targetMag, maxMagnitudeDelta);
				if (angle <= maxRadiansDelta || angle < 1e-6f)
				{
					return targetNorm * newMag;
				}
				float step = Math.Max(maxRadiansDelta, -angle);
				// axis of rotation; for opposite vectors take any perpendicular axis
				Vector3 axis = Cross(currentNorm, targetNorm);
				if (axis.sqrMagnitude < 1e-12f)
				{
					axis = Cross(currentNorm, Math.Abs(currentNorm.y) < 0.99f ? up : right);
				}
				axis = axis.normalized;
				Vector3 rotated = Quaternion.AngleAxis(step * Mathf.Rad2Deg, axis) * currentNorm;
				return rotated.normalized * newMag;
			}
			return MoveTowards(current, target, maxMagnitudeDelta);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Unity compares vectors approximately (squared distance below 1e-10).
		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			float dz = lhs.z - rhs.z;
			return dx * dx + dy * dy + dz * dz < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 && Equals((Vector3)other);
		}

		public bool Equals(Vector3 other)
		{
			return x == other.x && y == other.y && z == other.z;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}
}
