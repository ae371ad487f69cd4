// Stand-in for UnityEngine.Mesh and MeshFilter (Unity 4): a blank mesh that holds the vertices, UVs and bounds set on it.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh current;

		// A filter with no mesh gets a blank one, as Unity makes an instance on first read.
		public Mesh mesh
		{
			get { return current ?? (current = new Mesh()); }
			set { current = value; }
		}
	}
}
