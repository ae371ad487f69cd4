// Stand-in for the Unity 4 shorthand properties of Component and GameObject (renderer, audio, collider, rigidbody, camera, light): each is GetComponent of its type.
namespace UnityEngine
{
	public partial class Component
	{
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
	}

	public sealed partial class GameObject
	{
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
	}
}
