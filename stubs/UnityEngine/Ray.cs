// Stand-in for UnityEngine.Ray (Unity 4): an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; }
		public Vector3 direction { get; }

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
}
