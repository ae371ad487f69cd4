using UnityEngine;

/// <summary>
/// Dents the mesh of a hit object that did not break: the vertices within radius of the impact
/// point are pushed along the force, the nearest the most, by at most maxDent.
/// </summary>
public class deform : MonoBehaviour
{
	public float radius = 0.5f;
	public float softness = 0.01f;
	public float maxDent = 0.1f;

	public void Deform(Vector3 point, Vector3 force)
	{
		// World to local: undo the position, the rotation (its conjugate) and the scale.
		Quaternion q = transform.rotation;
		Quaternion toLocal = new Quaternion(-q.x, -q.y, -q.z, q.w);
		Vector3 scale = transform.localScale;
		Vector3 p = toLocal * (point - transform.position);
		Vector3 localPoint = new Vector3(p.x / scale.x, p.y / scale.y, p.z / scale.z);
		Vector3 direction = (toLocal * force).normalized;
		float dent = Mathf.Min(Mathf.Sqrt(force.sqrMagnitude) * softness, maxDent);

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; i++)
		{
			float distance = Vector3.Distance(vertices[i], localPoint);
			if (distance < radius)
				vertices[i] += direction * (dent * (1 - distance / radius));
		}
		mesh.vertices = vertices;
	}
}
