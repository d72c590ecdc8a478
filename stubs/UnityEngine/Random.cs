// Stand-in for Unity's UnityEngine.Random (the engine is absent here): Unity's ranges (int max exclusive, float max inclusive).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		// seeds the generator (for repeatable test runs)
		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		// max is exclusive; returns min when max <= min (as Unity does for min == max)
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return s_Random.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
		}
	}
}
