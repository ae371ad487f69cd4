/*
 * Homing pigeon projectile that can pass through several characters. For the first
 * timeToLockTarget seconds it follows the base trajectory. It then picks, once, the live character
 * nearest its launch line and steers toward that character's head at a speed shaped by
 * flyingSpeed. Each character hit counts toward a limit taken from the upgrade level; below that
 * limit it re-aims, skipping the character just hit. Indestructible objects destroy it, and other
 * objects destroy it too unless the upgrade makes it invincible.
 */
using UnityEngine;

public class PigeonProjectile : baseProjectile {

	public float timeToLockTarget = 0.3f; //Time during which the pigeon will fly orientated towards the launch direction.
	private float timeFlying = 0f;
	private bool targetChosen = false;
	public AnimationCurve flyingSpeed;
	public float FlyingVelocity = 10;
	public float FlyingBaseVelocityFactor = 0.4f;
	private GameObject target = null;

	private Animator animator;
	private ParticleSystem feather_particleEmitter;
	/// <summary>
	/// Characters hit so far; the bird is destroyed when this reaches maximumTargetsHit.
	/// </summary>
	private int numberOfTargetsHit;
	private int maximumTargetsHit;
	private bool invincible;
	private bool shouldBeDestroyed;


    public override void Start()
    {
        animator = GetComponent<Animator>();
        feather_particleEmitter = GetComponentInChildren<ParticleSystem>();

		shouldBeDestroyed = false;
		numberOfTargetsHit = 0;

		// Both per-level arrays are indexed by the pigeon upgrade level, so each needs an entry
		// for every reachable level.
		maximumTargetsHit = Managers.Game.pigeonTargets[(int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_UPGRADE_LEVEL, true)];
		invincible = Managers.Game.pigeonInvincibility[(int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_UPGRADE_LEVEL, true)];
    }

	protected override GameObject impactGO()
	{
		return Managers.FXManager.featherExplosionFX;
	}

	protected override GameObject impactMissGO()
	{
		return Managers.FXManager.featherExplosionFX;
	}

	/// <summary>
	/// Picks the live character closest to the line from the launch point through the current
	/// position, not the one closest to the bird itself, leaving out the character just hit.
	/// </summary>
	private GameObject GetClosestTarget()
	{
		GameObject closestTarget = null;
		float sqrMinDistance = Mathf.Infinity;
		Vector3 initialToProjectile = (transform.position - projectileInitialPosition);

		foreach (GameObject target in Managers.Game.currentLevel.GetComponent<Level>().characters)
		{
			Behavior behavior = target.GetComponent<Behavior>();
			// Skips inactive or dead characters and the one stored in target, which after a hit is
			// the character just struck.
			if (target.activeInHierarchy && behavior.lifePoints > 0 && target != this.target)
			{
				Vector3 initialToTarget = (target.transform.position - projectileInitialPosition);
				// Nearest point on the launch line: launch at the origin, bird at (0,0,10),
				// character at (3,0,5) gives a projection of (0,0,5) and a squared distance of 9.
				Vector3 projection = Vector3.Project(initialToTarget, initialToProjectile) + projectileInitialPosition;
				Vector3 projectToTarget = projection - target.transform.position;
				float sqrDistance = projectToTarget.sqrMagnitude;

				if (sqrDistance < sqrMinDistance)
				{
					closestTarget = target;
					sqrMinDistance = sqrDistance;
				}
			}
		}
		return closestTarget;
	}

	protected override bool OnHit(Collision collision)
	{
        // Uses the root Behavior, so hitting any child collider of a character counts as hitting
        // that character.
        Behavior behavior = collision.gameObject.transform.root.GetComponent<Behavior>();

        if (behavior != null && behavior.CanBeHit())
        {
			hasHit = true; //Projectile hits a character
			physicsDriven = true;
			target = behavior.gameObject;
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_PIGEONED, 1);
			numberOfTargetsHit ++;
		}
		else if (collision.gameObject.GetComponent<IndestructibleObject>() != null)
		{
			shouldBeDestroyed = true;
			physicsDriven = true;
		}
        else if (!invincible)
        {
			//Projectile will fall from the floor or any undetroyed object.
            shouldBeDestroyed = true;
			physicsDriven = true;
		}

		// The base OnHit applies damage through HitCollider and returns whether the hit
		// propagated, which picks the impact effect.
		return base.OnHit(collision);
	}


	public override void Launch()
	{
		base.Launch();
		targetChosen = false;
		// Replaces the base launchPower of 1 plus half the power, so the lock phase flies the base
		// path at 0.4 speed.
		launchPower = FlyingBaseVelocityFactor;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Unlike the base handler, there is no hasHit guard, so every collision while launched is
		// processed.
		if (!launched) return;

		// apply extra force to the impact
		gameObject.rigidbody.AddForce(projectileInitialRotation * new Vector3(0, 0, currentPercentPower * impactForce), ForceMode.Impulse);

		GameObject impactFx = null;
		if (OnHit(collision))
		{
			impactFx = impactMissGO();
		}
		else
		{
			impactFx = impactGO();
		}
		//stop the bullet dead in it's tracks
		gameObject.rigidbody.velocity = Vector3.zero;

		AudioSource.PlayClipAtPoint(specialImpactSound, collision.gameObject.transform.position);
		Instantiate(impactFx, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));

		if (shouldBeDestroyed == true)
		{
			Destroy(gameObject);
		}
		else if (hasHit == true)
		{
			if (numberOfTargetsHit >= maximumTargetsHit)
			{
				Destroy(gameObject);
			}
			else
			{
				// Setting timeFlying to the lock time skips the straight phase, so the next
				// FixedUpdate picks a new target at once.
				timeFlying = timeToLockTarget;
				hasHit = false;
				targetChosen = false;
				physicsDriven = false;
			}
		}
	}

	protected override void FixedUpdate()
	{
		if (!launched) return;

		if (!feather_particleEmitter.isPlaying)
		{
			feather_particleEmitter.Play();
		}

		animator.SetBool("fly", true);

		timeFlying += Time.deltaTime;

		// During the lock phase the base class moves the bird along its launch trajectory.
		if (timeFlying < timeToLockTarget)
		{
			base.FixedUpdate();

			return;
		}

		if (!targetChosen)
		{
			target = GetClosestTarget();
			targetChosen = true;
		}

		if (target == null)
		{
			// If the projectile has no target, it will just keep flying in the same direction.
			base.FixedUpdate();

			return;
		}

		if (!physicsDriven)
		{
            // The speed curve is sampled from the time since homing began, not since launch.
            float curveFactor = flyingSpeed.Evaluate(timeFlying - timeToLockTarget);

			Vector3 directionToTarget = CharacterHelper.GetHeadTransform(target).position - transform.position;
			directionToTarget.Normalize();
			// Moves 20% of the way from the current heading toward the target each step; heading
			// (0,0,1) and target (1,0,0) give (0.2,0,0.8), about 0.82 long, so turns also slow the
			// bird.
			Vector3 targetVector = Vector3.Lerp(directionVector, directionToTarget, 0.2f);

			transform.position += targetVector * Time.deltaTime * FlyingVelocity * curveFactor;
            transform.rotation = Quaternion.LookRotation(targetVector);

			// The heading is rebuilt from the actual displacement so the next step's blend starts
			// from where the bird really went.
			directionVector = transform.position - previousPosition;
			directionVector.Normalize();
			previousPosition = transform.position;
		}

		// Catches birds that fall out of the level, including those on the no-target path that
		// returns early above.
		if (transform.position.y < -10f)
		{
			Destroy(gameObject);
		}
	}


	/// <summary>
	/// Damage depends on the upgrade bonus instead of launch power, unlike the base, which cuts
	/// damage when not at full power.
	/// </summary>
	protected override float RealDamage()
	{
		int level = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_UPGRADE_LEVEL, true);

		return damage * Managers.Game.pigeonDamageBonus[level];
	}

	/// <summary>
	/// Impact force scaled by the per-level pigeon bonus rather than by launch power.
	/// </summary>
	protected override float RealImpactForce()
	{
		int level = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_UPGRADE_LEVEL, true);

		return impactForce * Managers.Game.pigeonImpactForceBonus[level];
	}

}
