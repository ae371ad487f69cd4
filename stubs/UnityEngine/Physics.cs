// Stand-in for UnityEngine.Physics, Collision, ContactPoint and RaycastHit (Unity 4): queries answered from the active colliders in the scene, each taken as a ball around its object; collisions are reported by the start or a test; nothing is simulated.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) =>
			Cast(ray.origin, 0f, ray.direction, distance, out hitInfo);

		// All objects are on the Default layer (layer 0).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return (layerMask & 1) != 0 && Raycast(ray, out hitInfo, distance);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) =>
			Cast(origin, radius, direction.normalized, float.PositiveInfinity, out hitInfo);

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			System.Collections.Generic.List<Collider> found = new System.Collections.Generic.List<Collider>();
			foreach (Collider c in Colliders())
				if (Vector3.Distance(c.transform.position, position) <= radius + c.reach)
					found.Add(c);
			return found.ToArray();
		}

		// Feeding (the physics engine's report): a and b touch; each gets OnCollisionEnter with the other.
		public static void Collide(GameObject a, GameObject b)
		{
			a.SendMessage("OnCollisionEnter", Report(b, a));
			b.SendMessage("OnCollisionEnter", Report(a, b));
		}

		// What self is told about other: the contact is on other's ball, facing self.
		static Collision Report(GameObject other, GameObject self)
		{
			Collider c = other.GetComponent<Collider>();
			Vector3 normal = (self.transform.position - other.transform.position).normalized;
			Vector3 point = other.transform.position + normal * (c != null ? c.reach : 0f);
			return new Collision(other, new ContactPoint[] { new ContactPoint(point, normal) });
		}

		// The nearest ball that a ball of the given radius, moving from origin along the unit direction, meets within distance; balls it starts inside are passed over.
		static bool Cast(Vector3 origin, float radius, Vector3 direction, float distance, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Vector3 toCenter = c.transform.position - origin;
				float r = c.reach + radius, along = Vector3.Dot(toCenter, direction);
				float miss = toCenter.sqrMagnitude - along * along;
				if (toCenter.sqrMagnitude <= r * r || along <= 0f || miss > r * r)
					continue;
				float t = along - Mathf.Sqrt(r * r - miss);
				if (t > best)
					continue;
				best = t;
				Vector3 centre = origin + direction * t;
				hitInfo = new RaycastHit(c, centre + (c.transform.position - centre).normalized * radius);
			}
			return hitInfo.collider != null;
		}

		static System.Collections.Generic.IEnumerable<Collider> Colliders()
		{
			foreach (Object o in Object.FindSceneObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && c.gameObject.activeInHierarchy)
					yield return c;
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }

		internal Collision(GameObject gameObject, ContactPoint[] contacts) { this.gameObject = gameObject; this.contacts = contacts; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }

		internal ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }

		internal RaycastHit(Collider collider, Vector3 point) { this.collider = collider; this.point = point; }
	}
}
