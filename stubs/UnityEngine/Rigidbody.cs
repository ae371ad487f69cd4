// Stand-in for UnityEngine.Rigidbody, CharacterJoint and their enums (Unity 4): holders of the body's settings and velocity; forces change the velocity, nothing moves by itself.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse)
				velocity += force / mass;
		}
	}

	public sealed class CharacterJoint : Component { }

	[System.Flags]
	public enum RigidbodyConstraints { FreezePosition = 14, FreezeRotationY = 32, FreezeRotation = 112 }

	public enum RigidbodyInterpolation { Interpolate = 1 }

	public enum CollisionDetectionMode { Continuous = 1 }

	public enum ForceMode { Impulse = 1 }
}
