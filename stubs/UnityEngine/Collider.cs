// Stand-in for Unity's UnityEngine.Collider (the engine is absent here): enabled/isTrigger/attachedRigidbody, and the world shape (from the transform's position, rotation and lossyScale) that the stand-in's Physics queries and trigger step use.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger = false;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		// Counts for physics: not destroyed, enabled, and on an object active in the hierarchy.
		internal bool IsLive
		{
			get { return this != null && m_Enabled && gameObject.activeInHierarchy; }
		}

		internal abstract PhysicsShape GetWorldShape();

		// World point of a point given in the transform's local space.
		internal Vector3 LocalToWorld(Vector3 local)
		{
			return transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale);
		}

		internal static float MaxAbs(float a, float b)
		{
			return Math.Max(Math.Abs(a), Math.Abs(b));
		}
	}
}
