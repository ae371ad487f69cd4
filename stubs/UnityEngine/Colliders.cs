// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider (Unity 4): shapes held for the Physics queries, which treat each as a ball around its object.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// The radius of the ball the queries use.
		internal virtual float reach => 0.5f;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		internal override float reach => size.magnitude / 2f;
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override float reach => radius;
	}
}
