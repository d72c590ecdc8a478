// Stand-in for Unity's UnityEngine.RaycastHit (the engine is absent here): what a Physics ray or sphere cast met.
namespace UnityEngine
{
	/// <summary>
	/// Has no normal or transform, unlike Unity's RaycastHit.
	/// </summary>
	public struct RaycastHit
	{
		private Collider m_Collider;
		private Vector3 m_Point;
		private float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Distance = distance;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}
	}
}
