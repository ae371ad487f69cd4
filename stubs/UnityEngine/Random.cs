// Stand-in for UnityEngine.Random (Unity 4): random numbers, seedable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Restarts the sequence (as Unity 4's Random.seed does).
		public static int seed { set { rng = new System.Random(value); } }

		// 0 to 1, both included.
		public static float value => rng.Next((1 << 24) + 1) / (float)(1 << 24);

		public static float Range(float min, float max) => min + (max - min) * value;

		// max excluded; min when max <= min.
		public static int Range(int min, int max) => max <= min ? min : (int)(min + rng.NextInt64((long)max - min));

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.x * p.x + p.y * p.y <= 1f) return p;
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
