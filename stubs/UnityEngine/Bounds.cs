// Stand-in for UnityEngine.Bounds (Unity 4): an axis-aligned box value.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}
}
