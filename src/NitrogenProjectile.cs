/*
 * Freezes what a nitrogen projectile touches: the struck object and, when the level-based radius
 * is positive, every other collider in that sphere. Objects whose root carries a Behavior go
 * through HitCollider with no impulse. Other objects that have a Destructible are frozen for the
 * level's duration. HitCharacter counts the frozen enemy, freezes the character, then runs the
 * base handling.
 */
using UnityEngine;

public class NitrogenProjectile : baseProjectile
{	
	public NitrogenProjectile() : base()
	{
	}

	protected bool ApplyFreeze(GameObject objectToFreeze, ContactPoint contact, bool isTarget)
	{
		// A disabled collider is ignored and reports true, so it never changes the and-ed stop
		// result.
		if ( !objectToFreeze.collider.enabled )
		{
			return true;
		}

		Behavior behavior = objectToFreeze.transform.root.GetComponent<Behavior>();
		
		if( behavior )
		{
			return HitCollider( objectToFreeze, contact, Vector3.zero, contact.point, isTarget );
		}
		else
		{
			// Non-character objects return true, whether or not a Destructible was found.
			Destructible destruct = objectToFreeze.GetComponent<Destructible>();

			if ( destruct )
			{
				destruct.Freeze( RealFreezeDuration() );
			}
		}
		return true;
	}
	
	protected override bool OnHit(Collision collision)
	{
		bool stop = true;
		
		float realFreezeRadius = RealFreezeRadius();

		// target hit

		stop &= ApplyFreeze( collision.gameObject, collision.contacts[0], true );


		// other things hit
		if( realFreezeRadius > 0f )
		{
			Collider[] thingsToFreeze = Physics.OverlapSphere(collision.contacts[0].point, realFreezeRadius);
			
			foreach( Collider collider in thingsToFreeze )
			{
				if( collider.gameObject == gameObject || collider.gameObject == collision.gameObject )
				{
					continue;
				}
				
				stop &= ApplyFreeze( collider.gameObject, collision.contacts[0], false );
			}
		}
		
		return stop;
	}

	protected override void HitCharacter(GameObject colliderObject, int _damage, Vector3 position, bool mainTarget)
	{
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_FROZEN, 1f);

		Behavior character = colliderObject.transform.root.GetComponent<Behavior>();
		// The character freeze uses both the level's duration and its radius, looked up again on
		// every call.
		character.Freeze(RealFreezeDuration(), RealFreezeRadius());
		
		base.HitCharacter(colliderObject, _damage, position, mainTarget);
	}
	
	protected override GameObject impactGO()
	{
		return Managers.FXManager.nitrogenFX;
	}
	
	protected override GameObject impactMissGO()
	{
		return Managers.FXManager.nitrogenFX;
	}
	
	protected override void customizeImpactFX(GameObject impactFx)
	{
		float realFreezeRadius = RealFreezeRadius();
		impactFx.transform.Find("RadiusSphere").localScale = new Vector3(realFreezeRadius, realFreezeRadius, realFreezeRadius);
	}

	protected float RealFreezeDuration()
	{
		// Duration and radius come straight from per-level tables, not from fields on the
		// projectile.
		int pelletNitroLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_NITROGEN_UPGRADE_LEVEL, true);
		return Managers.Game.nitrogenDuration[pelletNitroLevel];
	}
	
	protected float RealFreezeRadius()
	{
		int pelletNitroLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_NITROGEN_UPGRADE_LEVEL, true);
		return Managers.Game.nitrogenRadius[pelletNitroLevel];
	}
}
