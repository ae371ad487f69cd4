/*
 * Object that falls apart into its child pieces. Start records every descendant, and
 * ResolveContact removes its own collider and gives each remaining piece a rigidbody with
 * piecesMass, interpolation and continuous collision.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Crumble : Destructible
{
	private List<GameObject> pieces;
	public float piecesMass = 1;

	public void Start()
	{
		pieces = new List<GameObject>();
		// GetComponentsInChildren also returns the object itself, which is skipped.
		foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
		{
			if (child == gameObject.transform)
				continue;
			pieces.Add(child.gameObject);
		}
	}

	public override ArrayList ResolveContact (Vector3 contactPoint, Vector3 force)
	{
		Destroy(gameObject.collider);
		foreach (GameObject piece in pieces)
		{
			if (piece == null)
				continue;

			if (piece.rigidbody == null)
			{
				piece.AddComponent<Rigidbody>();
			}
			
			piece.rigidbody.mass = piecesMass;
			piece.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			piece.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
		}
		
		// Returning null means Destructible.BeenHit pushes no impulse onto these pieces.
		return null;
	}
}
