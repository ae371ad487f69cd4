/*
 * Resolves an anti-armor projectile's collision. The struck object gets a forward impulse, and
 * when the upgrade-level radius is positive, every other collider inside that sphere gets an
 * outward impulse. Characters found to be armored go to their anti-armor hit handler and are
 * scored; others fall back to the base handling. Radius and damage are read from per-level tables
 * on each call.
 */
using UnityEngine;
using System;

public class AntiArmorProjectile : baseProjectile 
{
	// members
	protected float radius;
	
	
	protected override bool OnHit(Collision collision)
	{
		// Stays true only if every HitCollider call returns true, because each result is and-ed
		// in.
		bool stop = true;
		
		float realRadius = RealRadius();
		float realImpactForce = RealImpactForce();
		
		// apply damage to target
		stop &= HitCollider(collision.gameObject, collision.contacts[0], 
			projectileInitialRotation*new Vector3(0f,0f,realImpactForce), collision.contacts[0].point, true);

		
		// apply damage to collateral
		if(realRadius>0f)
		{
			Collider[] colliders = Physics.OverlapSphere(collision.contacts[0].point, realRadius);
			foreach(Collider c in colliders)
			{
				if(c.gameObject == gameObject || c.gameObject == collision.gameObject) continue;
								
				// Pushes away from the projectile: a collider 3 units along x and 4 along z gets
				// direction (0.6,0,0.8), which a force of 10 scales to (6,0,8).
				Vector3 impactImpulse = c.transform.position - gameObject.transform.position;
				impactImpulse.Normalize();
				impactImpulse.Scale(new Vector3(realImpactForce,realImpactForce,realImpactForce));
				
				stop &= HitCollider(c.gameObject, collision.contacts[0], impactImpulse, c.transform.position, false);
			}
		}
		
		return stop;
	}

	protected override void HitCharacter(GameObject colliderObject, int damage, Vector3 position, bool mainTarget)
	{
		Behavior character = colliderObject.transform.root.GetComponent<Behavior>();
		
		// for ninjas
		if(!character.CanBeHit())
		{
			return;
		}
		
		// damage only armored opponents
		if(character.IsArmored())
		{
			character.BeenHitByAntiArmor( colliderObject.name, damage, projectileType, mainTarget,
				currentPercentPower );
			
			Managers.Game.IncreaseScoreForCharacterHit( colliderObject.name, colliderObject.transform.root.gameObject, position,
				currentPercentPower, RealDamage() );
		}
		else
		{
			base.HitCharacter(colliderObject, damage, position, mainTarget);
		}
	}
	
	protected override GameObject impactGO()
	{
		return Managers.FXManager.acideFX;
	}
	
	protected override GameObject impactMissGO()
	{
		return Managers.FXManager.acideFX;
	}

	protected float RealRadius()
	{
		// The upgrade level is used directly as an index, so the tables need an entry for every
		// reachable level.
		int pelletAntiArmorLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_UPGRADE_LEVEL, true);
		return Managers.Game.antiArmorRadius[pelletAntiArmorLevel];
	}

	protected override float RealDamage()
	{
		int pelletAntiArmorLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_UPGRADE_LEVEL, true);
		return base.damage * Managers.Game.antiArmorDamageBonus[pelletAntiArmorLevel];
	}
}
