// Stand-in for Unity's UnityEngine.Screen (the engine is absent here): a fixed phone-sized landscape screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}
	}
}
