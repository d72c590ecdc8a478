// Stand-in for Unity's UnityEngine.Gizmos (the engine and its editor are absent here): drawing calls do nothing; color and matrix are kept.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static Matrix4x4 matrix { get; set; }

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
