/*
 * Handles an explosive projectile. On impact the struck object receives a forward impulse, and
 * every other collider inside the upgrade-scaled blast sphere receives an outward one, all between
 * BeginScoreFeedback and EndScoreFeedback. Damage, impact force and radius are the base fields
 * multiplied by bonus tables indexed by the bomb upgrade level. The impact effect's RadiusSphere
 * is sized to the same radius. The child particle emission is off from Start until ReloadFX turns
 * it on.
 */
using UnityEngine;
using System;

public class BombeProjectile : baseProjectile 
{
	// members
	public float	explosionRadius;

	// Use this for initialization
	public override void Start () 
	{		
		gameObject.GetComponentInChildren<ParticleSystem>().enableEmission = false;
	}
	
	protected override bool OnHit(Collision collision)
	{
		bool stop = true;
		
		Managers.FXManager.BeginScoreFeedback();
		
		float realImpactForce = RealImpactForce();
		
		// apply damage in a radius
		Collider[] thingsToDamage = Physics.OverlapSphere(collision.contacts[0].point, RealExplosionRadius());
		
		stop &= HitCollider(collision.gameObject, collision.contacts[0], 
			projectileInitialRotation*new Vector3(0f,0f,realImpactForce), collision.contacts[0].point, true);
				
		foreach(Collider c in thingsToDamage)
		{
			// Skips the bomb itself and the directly struck object, which was already hit with the
			// forward impulse, so the main target is hit only once.
			if(c.gameObject == gameObject || c.gameObject == collision.gameObject) continue;
			
			Vector3 impactImpulse = c.transform.position - gameObject.transform.position;
			impactImpulse.Normalize();
			impactImpulse.Scale(new Vector3(realImpactForce, realImpactForce, realImpactForce));
			
			stop &= HitCollider(c.gameObject, collision.contacts[0],
				impactImpulse, c.transform.position, false);
		}
		
		Managers.FXManager.EndScoreFeedback();
		
		return stop;
	}

	protected override void HitCharacter(GameObject colliderObject, int _damage, Vector3 position, bool mainTarget)
	{
		Behavior character = colliderObject.transform.root.GetComponent<Behavior>();
		
		// Only hittable characters count toward the burnt-enemy watch, but the base handler runs
		// either way.
		if(character.CanBeHit())
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_BURNT, 1f);
		}
		
		base.HitCharacter(colliderObject, _damage, position, mainTarget);
	}
	
	protected override GameObject impactGO()
	{
		return Managers.FXManager.explosionFX;
	}
	
	protected override GameObject impactMissGO()
	{
		return Managers.FXManager.explosionFX;
	}
	
	protected override void customizeImpactFX(GameObject impactFx)
	{	
		// With explosionRadius 2 and a level bonus of 1.5, the sphere is scaled to (3,3,3),
		// matching the overlap radius used in OnHit.
		float realExplosionRadius = RealExplosionRadius();
		impactFx.transform.Find("RadiusSphere").localScale = new Vector3(realExplosionRadius, realExplosionRadius, realExplosionRadius);
	}

	protected override float RealDamage()
	{
		int pelletBombaLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_BOMBA_UPGRADE_LEVEL, true);
		return damage * Managers.Game.bombaDamageBonus[pelletBombaLevel];
	}
	
	protected override float RealImpactForce()
	{
		int pelletBombaLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_BOMBA_UPGRADE_LEVEL, true);
		return impactForce * Managers.Game.bombaImpactForceBonus[pelletBombaLevel];
	}

	protected float RealExplosionRadius()
	{
		int pelletBombaLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_BOMBA_UPGRADE_LEVEL, true);
		return explosionRadius * Managers.Game.bombaRadiusBonus[pelletBombaLevel];
	}

	public override void ReloadFX()
	{
		gameObject.GetComponentInChildren<ParticleSystem>().enableEmission = true;
	}
}
