// Stand-in for Unity's UnityEngine.Time (the engine is absent here): frame times advanced by Application.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		// kept in double so that waits of whole seconds end on the expected frame
		internal static double s_Time;
		internal static double s_LevelLoadTime;

		private static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(s_Time - s_LevelLoadTime); }
		}

		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaledDelta)
		{
			frameCount++;
			unscaledDeltaTime = unscaledDelta;
			deltaTime = unscaledDelta * s_TimeScale;
			s_Time += deltaTime;
		}

		internal static void ResetLevelTime()
		{
			s_LevelLoadTime = s_Time;
		}
	}
}
