/*
 * Ice block that encases a Behavior for a set time. AttachToBehavior parents it to the owner and
 * starts the timer; Update ramps the owner's freeze effect in and, once time runs out, back out
 * while a fade removes the block and tells the owner to drop the freeze. Hits wear it down through
 * the inherited Destructible logic, switching material as life falls, and breaking it kills the
 * owner. It cannot itself be frozen.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreezeBlock : Fracture
{
	public Material[] freezeMaterials;

	/// <summary>
	/// Used as the length of both the fade-in ramp and the fade-out ramp.
	/// </summary>
	private float freezeIntroDuration = 0.6f;
	private float currentFreezeTime = 0.0f;
	private float currentFreezeIntroTime = 0.0f;
	private float freezeDuration;
	private Boolean isFadeout = false;
	// the gameobject so that we know when this block is destroyed.
	private Behavior owner;
	private Boolean destroyed = false;

	public override Boolean CanBeFreezed()
	{
		return false;
	}

	protected override void ObjectIsDestroyed()
	{
		destroyed = true;
		// detacher du niveau.
		Managers.Game.currentLevelComponent.AttachToLevel(gameObject);

		AddFreezeExplosionFx();

		// Make owner die
		owner.hitDirection = Vector3.zero;
		// The owner dies with its head part named and no hit direction.
		owner.Die("Head");
	}
	
	protected override void ObjectHasBeenDamaged()
	{
		// Example: 50 of 100 life gives 0.5 and material 1; life at or below zero gives material
		// 2. At least three materials are needed.
		float factor = lifePoints / initialLifePoints;
		if (factor < 0.33f)
			renderer.material = freezeMaterials[2];
		else if (factor < 0.66f)
			renderer.material = freezeMaterials[1];
		else
			renderer.material = freezeMaterials[0];
	}

	public void ResetTimer()
	{
		// Once fading out, the freeze ends as planned.
		if (destroyed || isFadeout)
			return;

		// Restarts the full duration.
		currentFreezeTime = freezeDuration;
	}

	public void AttachToBehavior(Behavior behavior, float duration)
	{
		owner = behavior;
		destroyed = false;

		freezeDuration = duration;
		currentFreezeTime = freezeDuration;
		currentFreezeIntroTime = freezeIntroDuration;
		// The block's parent, not the block, is moved under the behavior and centred on it.
		transform.parent.parent = behavior.transform;
		transform.parent.localPosition = new Vector3 (0, 0, 0);

		Hashtable iArgs = new Hashtable();
		iArgs["scale"] = new Vector3(0.1f, 0.1f, 0.1f);
		iArgs["time"] = 0.3f;
		iArgs["easetype"] = iTween.EaseType.easeOutBounce;
		// The block grows from a tenth of its size over 0.3 seconds.
		iTween.ScaleFrom(gameObject, iArgs);
	}

	private void DestroyFreezeFx()
	{
		if (destroyed)
			return;

		// Reached through the fade's oncomplete; does nothing if the block was broken in the
		// meantime.
		owner.RemoveFreeze();
	}

	// Method Call with Hashtable
	private void AddFreezeExplosionFx()
	{
        GameObject glasses = CharacterLoader.LoadGlassesFX();

        glasses.transform.parent = transform.parent;
        glasses.transform.localPosition = new Vector3(0, renderer.bounds.size.y * 0.8f, 0);
	}

	// Method call with Hashtable
	private void RemoveFreezeFx(float duration)
	{
		isFadeout = true;

		Hashtable iArgs = new Hashtable ();
		iArgs["alpha"] = 0.0f;
		iArgs["time"] = 0.3f;
		// With the 0.6 second value passed from Update, the fade waits 0.3 seconds and lasts 0.3,
		// ending as the owner's fade-out ramp does; the glasses effect spawns when the fade
		// starts.
		iArgs["delay"] = duration - 0.3f;
		iArgs["easetype"] = iTween.EaseType.easeOutCubic;
		iArgs["oncomplete"] = "DestroyFreezeFx";
		iArgs["oncompletetarget"] = gameObject;
		iArgs["onstart"] = "AddFreezeExplosionFx";
		iArgs["onstarttarget"] = gameObject;
		iTween.FadeTo(gameObject, iArgs);
	}

	public override ArrayList BeenHit(ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		// Hits are ignored while the block is fading out.
		if (!isFadeout)
			return base.BeenHit (contactPoint, force, damage, projectileType);

		return null;
	}

	public override void Update()
	{
		if (destroyed)
			return;

		if (currentFreezeIntroTime > 0)
		{
			currentFreezeIntroTime -= Time.deltaTime;

			// Fade in only, or also fade out.
			if (currentFreezeTime > 0)
				owner.UpdateFreezeEffect(1.0f - currentFreezeIntroTime / freezeIntroDuration);
			else
				owner.UpdateFreezeEffect(currentFreezeIntroTime / freezeIntroDuration);
		}
		else if (currentFreezeTime > 0)
		{
			currentFreezeTime -= Time.deltaTime;

			if (currentFreezeTime <= 0)
            {
                // Rearms the ramp timer so the next frames run the fade-out.
                currentFreezeIntroTime = freezeIntroDuration;
                RemoveFreezeFx(freezeIntroDuration);
            }
		}
	}

	public override ArrayList ResolveContact(Vector3 contactPoint, Vector3 force)
	{
		
		// Propulser le joueur.
		return base.ResolveContact(contactPoint, Vector3.up * 25);
	}
}
