// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (the engine is absent here): the navigation mesh is absent, so the agent walks the straight line to its destination on its own height at `speed`, turning toward where it walks.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		private const float k_AngularSpeed = 120f; // Unity's default, degrees per second

		private float m_Speed = 3.5f;
		private bool m_UpdatePosition = true;
		private bool m_UpdateRotation = true;
		private bool m_IsStopped;
		private bool m_HasPath;
		private Vector3 m_Destination;
		private Vector3 m_Velocity;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public bool isStopped
		{
			get { return m_IsStopped; }
			set { m_IsStopped = value; }
		}

		public bool updatePosition
		{
			get { return m_UpdatePosition; }
			set { m_UpdatePosition = value; }
		}

		public bool updateRotation
		{
			get { return m_UpdateRotation; }
			set { m_UpdateRotation = value; }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
		}

		// There are no off-mesh links on a straight path.
		public bool isOnOffMeshLink
		{
			get { return false; }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		public void ResetPath()
		{
			m_HasPath = false;
			m_Velocity = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		public void CompleteOffMeshLink()
		{
		}

		private void Update()
		{
			m_Velocity = Vector3.zero;
			float deltaTime = Time.deltaTime;
			if (!m_HasPath || m_IsStopped || deltaTime <= 0f)
			{
				return;
			}
			Vector3 position = transform.position;
			Vector3 toDestination = Flat(m_Destination - position);
			float distance = toDestination.magnitude;
			if (distance <= 1e-4f)
			{
				return;
			}
			Vector3 direction = toDestination / distance;
			float step = Math.Min(m_Speed * deltaTime, distance);
			m_Velocity = direction * (step / deltaTime);
			if (m_UpdatePosition)
			{
				transform.position = position + direction * step;
			}
			if (m_UpdateRotation)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), k_AngularSpeed * deltaTime);
			}
		}

		private void OnDisable()
		{
			ResetPath();
		}

		private static Vector3 Flat(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}
	}
}
