/*
 * Models a hittable object whose life points, once used up, make it break apart. BeenHit subtracts
 * damage and lets subclasses react through ObjectHasBeenDamaged and ObjectIsDestroyed. On the
 * destroying hit it turns child objects, and an optional linked object, into loose rigidbody
 * chunks that all receive the hit force as an impulse, with ResolveContact letting subclasses add
 * extra chunks. A timed freeze swaps every mesh material to the level's freeze material, and any
 * hit on a frozen object breaks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Edelweiss.DecalSystem;

public class Destructible : InteractiveObject
{
	public delegate void DestroyDelegate();

	/// <summary>
	/// Start copies this into initialLifePoints so subclasses can compute the remaining fraction;
	/// the object counts as destructible only while it stays above zero.
	/// </summary>
	public float lifePoints = 100.0f;
    public bool ignoreInRedecorationGrade = false;
	public int scorePoints = 10;
	public float mass = 1.0f;
	/// <summary>
	/// Invoked once, from the destroying hit, before any chunks are built.
	/// </summary>
	public DestroyDelegate destroyedDelegate;
	public List<DecalProjector> decals = new List<DecalProjector>();
	public GameObject shadow;

	public GameObject linkedObject;

	protected float initialLifePoints;
	/// <summary>
	/// Set true on Destructible chunks that received a new rigidbody in CreateChunks.
	/// </summary>
	private bool falling = false;
	private float fallingTime = 0;

	/// <summary>
	/// freezeAccumTime counts up in Update while freezeDuration is positive; a duration of zero
	/// means not frozen.
	/// </summary>
	private float freezeAccumTime = 0;
	private float freezeDuration = 0;

	private void Start()
	{
		initialLifePoints = lifePoints;
	}

	private void Update()
	{
		// Runs the InteractiveObject per-frame logic before the freeze timer.
		base.Update();

		if (freezeDuration > 0)
		{
			freezeAccumTime += Time.deltaTime;

			// Example: after Freeze(2), once two seconds of frame time have built up, Unfreeze
			// resets freezeDuration to 0, which stops this timer.
			if (freezeAccumTime >= freezeDuration)
			{
				Unfreeze();
			}
		}
	}

	/// <summary>
	/// Subclasses return false to make Freeze do nothing.
	/// </summary>
	public virtual Boolean CanBeFreezed()
	{
		return true;
	}

	public void Freeze(float duration)
	{
		if (!CanBeFreezed())
			return;

		freezeAccumTime = 0;
		freezeDuration = duration;

		if (freezeAccumTime <= 0)
		{
			// Requires the hierarchy root to carry a Level with an Environment below it; the
			// freeze material then replaces the material on every MeshRenderer under this object,
			// children included.
			Level level = transform.root.GetComponent<Level>();
			
			Material mtl = level.GetComponentInChildren<Environment>().freezeMaterial;
			MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
			
			foreach (MeshRenderer renderer in meshRenderers)
			{
				renderer.material = mtl;
			}
		}
	}

	public void Unfreeze()
	{
		freezeDuration = 0;

		Level level = transform.root.GetComponent<Level>();

		// Sets the Environment's defaultMaterial on every MeshRenderer below, not whatever each
		// renderer had before the freeze.
		Material mtl = level.GetComponentInChildren<Environment>().defaultMaterial;
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer renderer in meshRenderers)
		{
			renderer.material = mtl;
		}
	}

	// Ranger les decals en tant que fils direct de l'objet principal.
	protected void CleanDestructible(Transform goTransform)
	{
		// The walk includes goTransform itself, so its own shadow is destroyed here too.
		foreach (Transform chunkTransform in goTransform.GetComponentsInChildren<Transform>())
		{
			if (chunkTransform.gameObject.GetComponent<DS_Decals>() != null)
			{
				chunkTransform.transform.parent = goTransform.parent;
				Destroy(chunkTransform.gameObject);
			}

			Destructible destructibe = chunkTransform.gameObject.GetComponent<Destructible>();

			if (destructibe != null)
			{
				Destroy(destructibe.shadow);
			}

			// Any Coon inside the broken hierarchy is hit as well.
			if (chunkTransform.gameObject.GetComponent<Coon>() != null)
			{
                chunkTransform.gameObject.GetComponent<Coon>().BeenHit();
			}
		}
	}

	/// <summary>
	/// Detaches every transform under go, go included, to go's parent. Only objects that lacked a
	/// Rigidbody are appended to chunks, so only those get the impulse from BeenHit. Nothing
	/// happens when go has no children, and force is not read.
	/// </summary>
	protected void CreateChunks(GameObject go, Vector3 force, ArrayList chunks)
	{
	    // Add gravity
        if (go.transform.childCount > 0)
        {
			foreach (Transform chunkTransform in go.GetComponentsInChildren<Transform>())
			{
				// Bonus objects are detached but get no gravity or rigidbody and are not chunks.
				if (chunkTransform.gameObject.GetComponent<Bonus>() != null)
				{
					chunkTransform.transform.parent = go.transform.parent;
					continue;
				}

				if (Debug.isDebugBuild)
				{
					if (!chunkTransform.localScale.Equals(Vector3.one))
						Debug.LogWarning("Attention l'objet " + chunkTransform.gameObject.name + " a un scale différent de (1, 1, 1)!");
				}

				if (chunkTransform.gameObject.GetComponent<InteractiveObject>() == null)
				{
					Gravity gravity = chunkTransform.gameObject.AddComponent<Gravity>();
					gravity.lifePoints = 0;			// Pour que l'objet ne soit pas destructible
					gravity.scorePoints = 0;
				}

				// If it has no rigidbody, it is not destroyable and doesn't have gravity.
				if (chunkTransform.gameObject.GetComponent<Rigidbody>() == null)
				{
					chunkTransform.gameObject.AddComponent<Rigidbody>();

					// Mass comes from the child's own Destructible.mass when it has one, otherwise
					// 1.
					Destructible destructible = chunkTransform.gameObject.GetComponent<Destructible>();
					if (destructible != null)
					{
						chunkTransform.gameObject.rigidbody.mass = destructible.mass;

						destructible.falling = true;
					}
					else
					{
						chunkTransform.gameObject.rigidbody.mass = 1.0f;
					}
				

					chunks.Add(chunkTransform.gameObject);
				}

				// Local scale is saved and put back after reparenting, so the detached chunk keeps
				// the value it had under go.
				Vector3 scale = chunkTransform.localScale;
				chunkTransform.transform.parent = go.transform.parent;
				chunkTransform.localScale = scale;
			}
        }
	}

	public void HitFeedback()
	{
		gameObject.GetComponent<Renderer>().material.color = Color.red;
	}

	virtual protected void ObjectHasBeenDamaged() {}
	virtual protected void ObjectIsDestroyed() {}	// condition : lifePoints < 0 bien que le message soit appele a lifePoints == 0.

	public override ArrayList BeenHit(ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		// Hits on an already broken object skip damage: they only glow and push whatever
		// ResolveContact returns, and the method returns null.
		if (lifePoints <= 0)
		{
			ApplyGlow();
			ArrayList chunks = ResolveContact(contactPoint.point, force);
			if (chunks != null)
			{
				foreach (GameObject go in chunks)
				{
					if (go.rigidbody != null)
						go.rigidbody.AddForce(force, ForceMode.Impulse);
				}
			}
			return null;
		}
	
		// Example: with 100 life, a 30 damage hit leaves 70 and the object survives; a later 80
		// damage hit leaves -10 and goes on to destruction.
		lifePoints -= damage;

		// Unfreeze on hit.
		if (freezeDuration > 0)
		{
			// A frozen object breaks on any hit, whatever the damage.
			lifePoints = 0;
			Unfreeze();
		}

		ObjectHasBeenDamaged();

		// While life remains, the hit goes to InteractiveObject handling and null is returned;
		// only the destroying hit returns chunks.
		if (lifePoints > 0)
		{
			base.BeenHit(contactPoint, force, damage, projectileType);
			ApplyGlow();
			return null;
		}

		Managers.Game.ItemDestroy(this);

		if (destroyedDelegate != null)
			destroyedDelegate();

		if (shadow != null)
		{
			Destroy(shadow);
		}

		CleanDestructible(transform);
			
		ArrayList chunkList = new ArrayList();

        CreateChunks(gameObject, force, chunkList);
        
		// The linked object breaks along with this one. Its shadow and decals are cleared, it gets
		// a rigidbody with its Destructible mass or 1, it becomes a chunk itself, and its children
		// are split off too.
		if (linkedObject)
		{
			if (linkedObject.GetComponent<Destructible>().shadow != null)
			{
				Destroy(linkedObject.GetComponent<Destructible>().shadow);
			}

			CleanDestructible(linkedObject.transform);

			if (linkedObject.rigidbody == null)
			{
				linkedObject.AddComponent<Rigidbody>();
			}

			if (linkedObject.GetComponent<Destructible>() != null)
			{
				linkedObject.rigidbody.mass = linkedObject.GetComponent<Destructible>().mass;
			}
			else
			{
				linkedObject.rigidbody.mass = 1.0f;
			}

			chunkList.Add(linkedObject);

			CreateChunks(linkedObject, force, chunkList);
		}

		// Add special chunks/
		ArrayList resolveChunks = ResolveContact(contactPoint.point, force);
		// Chunks from a subclass's ResolveContact are appended after the child chunks.
		if (resolveChunks != null && resolveChunks.Count > 0)
			chunkList.AddRange(resolveChunks);

		// Apply force to all chunks
		foreach (GameObject go in chunkList)
		{
			// Every chunk with a rigidbody, including those from ResolveContact, receives the same
			// hit force as an instantaneous impulse.
			if (go.rigidbody != null)
				go.rigidbody.AddForce(force, ForceMode.Impulse);
		}

		ObjectIsDestroyed();

		Managers.Decals.ObjectDestroyed(this);


		// The returned list is never null, even when no chunk was made.
		return chunkList;
	}

	/// <summary>
	/// The default adds no special chunks; overrides can return objects to be pushed along with the
	/// others.
	/// </summary>
	public virtual ArrayList ResolveContact(Vector3 contactPoint, Vector3 force)
	{
		return null;
	}

	public override Boolean IsDestructible ()
	{
		return lifePoints > 0.0f;
	}
}
