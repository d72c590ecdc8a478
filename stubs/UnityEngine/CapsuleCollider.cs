// Stand-in for Unity's UnityEngine.CapsuleCollider (the engine is absent here): a capsule of `radius` and `height` around `center` along the transform's up axis, scaled by the transform.
using System;

namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;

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

		internal override PhysicsShape GetWorldShape()
		{
			return UprightCapsule(this, m_Center, m_Radius, m_Height, transform.rotation * Vector3.up);
		}

		// The capsule of a collider: radius scaled by the larger horizontal scale, height by the vertical scale.
		internal static PhysicsShape UprightCapsule(Collider collider, Vector3 center, float radius, float height, Vector3 axis)
		{
			Vector3 scale = collider.transform.lossyScale;
			float r = radius * MaxAbs(scale.x, scale.z);
			float half = Math.Max(height * Math.Abs(scale.y) * 0.5f - r, 0f);
			Vector3 c = collider.LocalToWorld(center);
			Vector3 up = axis.normalized;
			return PhysicsShape.Capsule(c - up * half, c + up * half, r);
		}
	}
}
