using System.Collections;
using UnityEngine;

/// <summary>
/// A Destructible that shatters: when it breaks it hides itself and puts the pieces of its
/// fragments prefab in its place, pushed by the force given to ResolveContact. Later hits push
/// the same pieces again.
/// </summary>
public class Fracture : Destructible
{
	/// <summary>
	/// The broken version of this object; each of its children is one piece.
	/// </summary>
	public GameObject fragmentsPrefab;

	private ArrayList fragments = null;

	public override ArrayList ResolveContact(Vector3 contactPoint, Vector3 force)
	{
		if (fragments == null)
		{
			fragments = new ArrayList();
			GameObject broken = (GameObject)Instantiate(fragmentsPrefab, transform.position, transform.rotation);
			broken.transform.parent = transform.parent;
			foreach (Transform piece in broken.GetComponentsInChildren<Transform>())
			{
				if (piece == broken.transform)
					continue;
				if (piece.gameObject.rigidbody == null)
					piece.gameObject.AddComponent<Rigidbody>();
				fragments.Add(piece.gameObject);
			}

			if (fragments.Count > 0)
			{
				renderer.enabled = false;
				collider.enabled = false;
			}
		}

		foreach (GameObject piece in fragments)
		{
			if (piece.rigidbody != null)
				piece.rigidbody.AddForce(force, ForceMode.Impulse);
		}
		return fragments;
	}
}
