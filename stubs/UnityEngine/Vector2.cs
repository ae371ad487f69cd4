// Stand-in for UnityEngine.Vector2 (Unity 4): a 2D vector value.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => Mathf.Sqrt(x * x + y * y);

		public static float Distance(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude;

		// Unsigned angle in degrees.
		public static float Angle(Vector2 from, Vector2 to)
		{
			float m = from.magnitude * to.magnitude;
			if (m < 1e-15f) return 0f;
			return (float)System.Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / m, -1f, 1f)) * Mathf.Rad2Deg;
		}
	}
}
