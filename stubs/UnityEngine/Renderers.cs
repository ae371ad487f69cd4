// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer, ParticleSystemRenderer) (Unity 4): holders of materials and line points; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];

		public bool enabled { get; set; } = true;

		public Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// As in Unity, reading material or materials gives this renderer its own copies; assigning shares the given ones.
		public Material material
		{
			get { return materials[0]; }
			set { shared = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				if (shared == null || shared.Length == 0)
					shared = new Material[] { new Material() };
				for (int i = 0; i < shared.Length; i++)
					if (shared[i] != null && shared[i].owner != this)
						shared[i] = shared[i].CopyFor(this);
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		internal Color startColor = Color.white, endColor = Color.white;
		internal Vector3[] positions = new Vector3[0];

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
}
