// Stand-in for Unity's UnityEngine.Rigidbody (the engine is absent here): a non-kinematic body integrates its velocity and gravity each FixedUpdate and stops on the floor (the plane y = 0) or on the top of a non-trigger collider below it, where ground friction slows it down, and sleeps once at rest until moved or pushed. No rotation, no collisions on the sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private const float k_Friction = 0.6f;      // Unity's default physic material
		private const float k_GroundProbe = 0.1f;   // how far above its lowest point the body looks for the ground

		private bool m_IsKinematic = false;
		private bool m_UseGravity = true;
		private Vector3 m_Velocity;
		private bool m_Sleeping;           // at rest on the ground, untouched since
		private Vector3 m_SleepPosition;

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		// Mass is 1: an Impulse, like a VelocityChange, adds the vector to the velocity.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			m_Velocity += force;
		}

		private void FixedUpdate()
		{
			float deltaTime = Time.deltaTime;
			if (m_IsKinematic || deltaTime <= 0f)
			{
				return;
			}
			if (m_Sleeping && m_Velocity.Equals(Vector3.zero) && transform.position.Equals(m_SleepPosition))
			{
				return;
			}
			if (m_UseGravity)
			{
				m_Velocity += Physics.Gravity * deltaTime;
			}

			Vector3 move = m_Velocity * deltaTime;
			bool grounded = false;
			if (move.y <= 0f)
			{
				List<Collider> own = OwnColliders(out Vector3 foot);
				// the floor of the level is the plane y = 0; a body already below it does not sink further
				float ground = Math.Min(foot.y, 0f);
				if (Physics.GroundBelow(foot + Vector3.up * k_GroundProbe, k_GroundProbe - move.y, this, own, out float surface))
				{
					ground = Math.Max(ground, surface);
				}
				if (foot.y + move.y <= ground)
				{
					move.y = ground - foot.y;
					m_Velocity.y = 0f;
					grounded = true;
				}
			}
			if (grounded)
			{
				var horizontal = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
				float speed = horizontal.magnitude;
				float slowed = Math.Max(speed - k_Friction * -Physics.Gravity.y * deltaTime, 0f);
				if (speed > 0f)
				{
					horizontal *= slowed / speed;
					m_Velocity = new Vector3(horizontal.x, m_Velocity.y, horizontal.z);
				}
			}
			transform.position += move;
			m_Sleeping = grounded && m_Velocity.Equals(Vector3.zero);
			m_SleepPosition = transform.position;
		}

		// The live non-trigger colliders of this body, and the middle of their lowest point (the body's position when it has none).
		private List<Collider> OwnColliders(out Vector3 foot)
		{
			var own = new List<Collider>();
			bool any = false;
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			foreach (Collider collider in GetComponentsInChildren<Collider>())
			{
				if (!collider.IsLive || collider.isTrigger || !ReferenceEquals(collider.attachedRigidbody, this))
				{
					continue;
				}
				own.Add(collider);
				PhysicsShape shape = collider.GetWorldShape();
				min = any ? Vector3.Min(min, shape.Min) : shape.Min;
				max = any ? Vector3.Max(max, shape.Max) : shape.Max;
				any = true;
			}
			foot = any ? new Vector3((min.x + max.x) * 0.5f, min.y, (min.z + max.z) * 0.5f) : transform.position;
			return own;
		}
	}
}
