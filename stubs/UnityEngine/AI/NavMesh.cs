// Stand-in for Unity's UnityEngine.AI NavMesh, NavMeshHit, NavMeshPath and NavMeshPathStatus (the engine is absent here): there is no navigation mesh, so every position counts as on it and every path is the straight line.
namespace UnityEngine.AI
{
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.Set(new[] { sourcePosition, targetPosition }, NavMeshPathStatus.PathComplete);
			return true;
		}
	}

	public struct NavMeshHit
	{
		private Vector3 m_Position;

		public Vector3 position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}
	}

	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public sealed class NavMeshPath
	{
		private Vector3[] m_Corners = new Vector3[0];
		private NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

		public Vector3[] corners
		{
			get { return (Vector3[])m_Corners.Clone(); }
		}

		public NavMeshPathStatus status
		{
			get { return m_Status; }
		}

		public void ClearCorners()
		{
			m_Corners = new Vector3[0];
		}

		internal void Set(Vector3[] corners, NavMeshPathStatus status)
		{
			m_Corners = corners;
			m_Status = status;
		}
	}
}
