// Stand-in for UnityEngine.Random: numbers from one seeded generator, so runs can be repeated.
namespace UnityEngine
{
	public static class Random
	{
		static int s_seed;
		static System.Random s_random = new System.Random(0);

		// Setting the seed starts the sequence again.
		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				// A seed gives other numbers than Unity's own generator.
				s_random = new System.Random(value);
			}
		}

		// 0 to 1, both included.
		public static float value
		{
			get { return (float)(s_random.Next() / (double)(int.MaxValue - 1)); }
		}

		// min to max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max left out; min when max is not above it.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}
	}
}
