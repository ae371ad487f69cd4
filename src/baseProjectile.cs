/*
 * Base projectile. After Launch, each FixedUpdate moves it along a path in a local frame, where z
 * grows by initialVelocity times launchPower per second and y is a linear function of z. That path
 * is rotated by projectileInitialRotation and offset by projectileInitialPosition. The first
 * collision applies an impulse and calls OnHit, whose HitCollider damages, scores and plays sounds
 * on what was hit. It then spawns impact effects, hides and freezes the projectile, and destroys
 * it after trajectoryLifeTime while FixedUpdate fades the trail over that time. Subclasses
 * override OnHit, RealDamage, the effect choice and FixedUpdate.
 */
using UnityEngine;
using System.Collections;


public class baseProjectile : MonoBehaviour
{
    // goes to the next projectile after fx measures are taken
    protected bool hasHit = false;
    /// <summary>
    /// Set only by Launch; FixedUpdate movement and collision handling ignore the projectile until
    /// then.
    /// </summary>
    public bool launched = false;

    // use to know when consider position has driven by physics
    protected bool physicsDriven = false;

    // physic characteristics
    public float initialVelocity = 0.0f;
    public float initialAngle = 0.0f;
    public float dragForce = 0.0f;
    public float impactForce = 5.0f;

    /// <summary>
    /// Position in the launch frame; Launch resets it to zero so each flight starts at
    /// projectileInitialPosition.
    /// </summary>
    protected Vector3 projectileRelativePosition = new Vector3(0.0f, 0.0f, 0.0f);

    public float mass = 2.0f;
    public float damage = 40.0f;
    public float rotateAngle = 90.0f;

    // time scalar
    public float launchPower = 1.0f;

    /// <summary>
    /// Doubles as the delay before the object is destroyed after a hit and as the trail fade
    /// duration.
    /// </summary>
    public float trajectoryLifeTime = 1.0f;

    /// <summary>
    /// Origin and orientation of the launch frame, used by FixedUpdate placement and by the impact
    /// impulse direction.
    /// </summary>
    public Vector3 projectileInitialPosition;
    public Quaternion projectileInitialRotation;

    public ProjectileType projectileType;
    public AudioClip specialImpactSound;
    public bool rotateOnLaunch = false;

    protected Vector3 previousPosition = new Vector3(0f, 0f, 0f);
    protected Vector3 directionVector = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Compared for exact equality with 1.0 to mark a full-power shot in damage, scoring and effect
	/// choice.
	/// </summary>
	public float currentPercentPower;
	/// <summary>
	/// Only drives the spin of rotateFX, fed through SetPercentPower.
	/// </summary>
	private float percentPowerInSlingshot = 0.01f;
    
    /// <summary>
    /// Set on the first hit; stops movement and starts the trail fade.
    /// </summary>
    private bool destroyed = false;
    private float alpha = 1.0f;


    public AnimationCurve rotateCurve;
	public GameObject rotateFX;
	private Transform rotateFXtransform;

    public virtual void Start()
    {
        if(rotateFX)
        {
            rotateFXtransform = (Transform)rotateFX.GetComponent(typeof(Transform));
        }
    }
    // call when we use it
    public virtual void Launch()
    {
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PROJECTILE_FIRED, 1);

        launched = true;
		// E.g. a power of 0.5 gives 1.25 and full power gives 1.5, shortening the time to reach a
		// given z.
		launchPower = 1.0f + (currentPercentPower * 0.5f);
        projectileRelativePosition = Vector3.zero;

		Managers.Game.currentLevelComponent.ProjectileLaunched();


		TrailRenderer trail = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
		if (trail != null)
		{
			trail.enabled = true;
		}
    }



	/// <summary>
	/// Exactly four projectile types count as special.
	/// </summary>
	public static bool isSpecialProjectile(ProjectileType projectileType)
	{
		switch(projectileType)
		{
			case ProjectileType.azote:
			case ProjectileType.bomba:
			case ProjectileType.pigeon:
			case ProjectileType.acide:
			return true;
		}
		
		return false;
	}

    // return trajectory height for a distance "z"
    public static float getTrajectoryYfor(float z, float initialVelocity, float initialAngle, float dragForce, float mass)
    {
        // Height is 0.02 times z times initialAngle: at z 10 with angle 30 it is 6, so the path is
        // a straight line whose slope is set by initialAngle.
        return 0.02f * z * initialAngle;
    }

	protected virtual void FixedUpdate()
	{
		// The fade runs before the early return below, so it keeps going after the hit until the
		// delayed destroy.
		if (destroyed)
		{
			TrailRenderer trail = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
			// With trajectoryLifeTime 1 and a 0.02 s step, alpha loses 0.02 per step and reaches
			// zero after 50 steps.
			float decrement = Time.deltaTime / trajectoryLifeTime;
			alpha = Mathf.Max(0.0f, alpha - decrement);
			if (trail != null)
			{
				Color newcolor = new Color(trail.material.color.r, trail.material.color.g, trail.material.color.b, alpha);
				trail.material.SetColor("_Color", newcolor);
			}
		}

		// Called before the launched check, so the power effect spins while the projectile is
		// still loaded.
		UpdatePowerRotation();
		
		if (!launched || destroyed) return;

		if (!physicsDriven)
		{
			// E.g. initialVelocity 20, launchPower 1.25 and a 0.02 s step advance z by 0.5 per
			// step.
			projectileRelativePosition.z += Time.fixedDeltaTime * (initialVelocity * launchPower);
			projectileRelativePosition.y = getTrajectoryYfor(projectileRelativePosition.z, initialVelocity, initialAngle, dragForce, mass);
		
			transform.position = projectileInitialRotation * projectileRelativePosition + projectileInitialPosition;

			// The normalized frame-to-frame heading is kept for subclasses, which steer from it.
			directionVector = transform.position - previousPosition;
			directionVector.Normalize();
			previousPosition = transform.position;
		}
		
		if (rotateOnLaunch)
		{
			// Spins rotateAngle degrees about the local x axis every fixed step.
			transform.Rotate(Vector3.right, rotateAngle);        
		}
		
		// Removes projectiles that fall far below the level without hitting anything.
		if (transform.position.y < -10f)
		{
			Destroy(gameObject);
		}
     
	}

    private void PlayImpactSound(GameObject collidedObject)
    {
        // A projectile-specific sound takes priority over the material-based sound of the object
        // hit.
        if(specialImpactSound != null)
        {
            AudioSource.PlayClipAtPoint(specialImpactSound, collidedObject.transform.position);
        }
        else
        {
            InteractiveObject io = collidedObject.GetComponent<InteractiveObject>();
            if(io != null)
            {
                AudioClip impactSound = null;
                switch(io.materialType)
                {
                    case MaterialType.BRICK:
                        impactSound = Managers.Sound.projHitBrick;
                        break;
                    case MaterialType.GLASS:
                        impactSound = Managers.Sound.projHitGlass;
                        break;
                    case MaterialType.ICE:
                        impactSound = Managers.Sound.projHitIce;
                        break;
                    case MaterialType.MARBLE:
                        impactSound = Managers.Sound.projHitMarble;
                        break;
                    case MaterialType.WOOD:
                        impactSound = Managers.Sound.projHitWood;
                        break;
                }
                AudioSource.PlayClipAtPoint(impactSound, collidedObject.transform.position);
            }
        }
    }

	void OnCollisionEnter(Collision collision)
	{
		// hasHit makes only the first collision count; later contacts while it fades are ignored.
		if(!launched || hasHit) return;

        hasHit = true; //Projectile hits something
        physicsDriven = true; //Physics are taking control of the projectile

        // apply extra force to the impact		
		gameObject.rigidbody.AddForce(projectileInitialRotation * new Vector3(0, 0, currentPercentPower * impactForce), ForceMode.Impulse);

		GameObject impactFx;
		// OnHit returns true when nothing absorbed the hit, and that case gets the miss effect.
		if (OnHit(collision))
		{
			impactFx = impactMissGO();
		}
		else
		{
			impactFx = impactGO();
		}

        // play impact sound effect
        PlayImpactSound(collision.gameObject);

        // The effect faces along the first contact's normal, and subclasses can adjust it in
        // customizeImpactFX.
        GameObject impactFxInstance = (GameObject)Instantiate(impactFx, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));
        customizeImpactFX(impactFxInstance);

		// Destruction is delayed so the trail can fade, while rendering, collision and motion stop
		// at once.
		Destroy(gameObject, trajectoryLifeTime);
		renderer.enabled = false;
		if (rotateFX)
			rotateFX.renderer.enabled = false;
		collider.enabled = false;
		destroyed = true;
        rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationY;

    }

    //override if managing special collisions of projectile below
    protected virtual bool OnHit(Collision collision)
    {
		// The contact force equals the impulse applied in OnCollisionEnter, and the directly hit
		// object is flagged as the main target.
		return HitCollider(collision.gameObject, collision.contacts[0], projectileInitialRotation * new Vector3(0, 0, currentPercentPower * impactForce), collision.contacts[0].point, true);
    }

    protected bool BelongsToCharacter(GameObject collidedObject)
    {
        if (collidedObject.transform.root.GetComponent<Behavior>() != null)
        {
			return true;
        }
        return false;
    }

	protected virtual bool HitCollider(GameObject collidedObject, ContactPoint contactPoint, Vector3 contactForce, Vector3 feedbackLocation, bool mainTarget)
	{
		// The return value is true only if nothing below claims the hit: an interactive object, a
		// destroyed object, a character or a Coon sets it to false.
		bool propagate = true;
        bool destroyed = false;

        InteractiveObject io = collidedObject.GetComponent<InteractiveObject>();
        if (io)
        {
			// add score point
			Destructible destructible = io as Destructible;
			// Score is added only while the destructible still has life, so hitting wreckage earns
			// nothing.
			if (destructible != null && destructible.lifePoints > 0)
			{
				// Rounds damage up to a multiple of 5: 12 damage gives ceil(2.4) = 3, so 15
				// points, and 10 damage gives 10.
				int scoreAdded = 5 * (int)Mathf.Ceil(RealDamage() / 5);
				Managers.Game.increaseScore(scoreAdded);
				Managers.Game.addScoreFeedback(scoreAdded, feedbackLocation, currentPercentPower == 1.0f, false);
			}

			// A non-null list means the object broke into chunks, which are handed to the game to
			// track.
			ArrayList explodedObjects = io.BeenHit(contactPoint, contactForce, RealDamage(), projectileType);
			//recursively affect other objects
			if (explodedObjects != null)
			{
                destroyed = true;

				Managers.Game.RegisterChunks(explodedObjects);
			}
			
			propagate = false;
			// Any interactive object hit counts as a missed-enemy shot.
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PROJECTILE_MISSED_ENNEMY, 1);
		}
		
		if (!destroyed)
		{
			// apply impact or deform if it's special object:
			if (collidedObject.GetComponent<deform>())
			{
				// Deformation and particle reactions apply only to objects that did not break.
				collidedObject.GetComponent<deform>().Deform(contactPoint.point, contactForce);
			}
			
			if (collidedObject.GetComponent<ParticleFX>())
			{
				collidedObject.GetComponent<ParticleFX>().BeenHit(contactPoint);
			}
		}
		
		// sound effect
        DestructibleSettings soundSystem = collidedObject.GetComponent<DestructibleSettings>();
        // A broken object plays its explosion sound and an intact one its hit sound, both taken
        // from DestructibleSettings.
        if (destroyed)
        {
            if (soundSystem != null)
            {
                collidedObject.audio.clip = soundSystem.explosionSound;
                collidedObject.audio.Play();
            }



            propagate = false;
        }
        else if (soundSystem != null)
        {
            collidedObject.audio.clip = soundSystem.hitSound;
            collidedObject.audio.Play();
        }
		
		// add collision effect
		if (collidedObject.transform.parent != null && collidedObject.transform.parent.gameObject != null)
		{
			// The custom collision effect is looked up on the parent of the collider hit, not on
			// the collider itself.
			CollisionFX customCollisionFX = collidedObject.transform.parent.gameObject.GetComponent<CollisionFX>();
			if (customCollisionFX != null)
			{
				Instantiate(customCollisionFX.collisionFX, contactPoint.point, Quaternion.LookRotation(contactPoint.normal));
			}
		}


        // Any part of a character stops propagation, even when CanBeHit is false and no damage is
        // dealt.
        if (BelongsToCharacter(collidedObject))
        {
            Behavior behavior = collidedObject.transform.root.GetComponent<Behavior>();
			if (behavior.CanBeHit())
			{
                behavior.hitDirection = contactForce;
				// Damage is truncated to an int for the character, while scoring below uses the
				// float value.
				HitCharacter(collidedObject, (int)RealDamage(), contactPoint.point, mainTarget);
			}
            propagate = false;
        }
		
		if (collidedObject.GetComponent<Coon>())
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PROJECTILE_MISSED_ENNEMY, 1);
			collidedObject.GetComponent<Coon>().BeenHit();
			propagate = false;
		}
		
		return propagate;
	}
	
	protected virtual void HitCharacter(GameObject colliderObject, int _damage, Vector3 position, bool mainTarget)
	{
		// The collider's name is passed on unchanged to both the behavior hit and the score
		// calculation.
		var character = colliderObject.transform.root.GetComponent<Behavior>();
		character.BeenHit(colliderObject.name, _damage, projectileType, mainTarget, currentPercentPower);

		Managers.Game.IncreaseScoreForCharacterHit(colliderObject.name, colliderObject.transform.root.gameObject, position, currentPercentPower, RealDamage());
	}

	protected virtual float RealDamage()
	{
		// if shot separatly, max damage = max pic
		// else, max damage = half max pic
		float damagePower = currentPercentPower == 1.0f ? 1.0f : 0.25f;
		// E.g. damage 40 gives 40 at full power and 10 otherwise; damage 16 below full power gives
		// 4, raised to the floor of 5.
		return Mathf.Max(5.0f, damage * damagePower);
	}

    protected virtual float RealImpactForce()
    {
        // Floor of 0.1, so a zero-power shot with impactForce 5 still yields 0.1.
        return Mathf.Max(0.1f, impactForce * currentPercentPower);
    }

	//Allow Projectile to customize its projectil impactFX by overrideing this method.
	protected virtual void customizeImpactFX(GameObject impactFx){}

    protected virtual GameObject impactGO()
    {
        // Only an exact full-power shot gets the big effect.
        return currentPercentPower == 1.0f ? Managers.FXManager.impactFXBig : Managers.FXManager.impactFX;
    }
    
    protected virtual GameObject impactMissGO()
    {
		return currentPercentPower == 1.0f ? Managers.FXManager.impactMissFXBig : Managers.FXManager.impactMissFX;
    }

	public void SetPercentPower(float percentpower)
	{
		percentPowerInSlingshot = percentpower;
	}

	void UpdatePowerRotation()
	{
		if (rotateFXtransform)
		{
			// Turns the effect by 45 times the curve value, in degrees, each fixed step, so the
			// spin rate follows the slingshot power through rotateCurve.
			rotateFXtransform.Rotate(Vector3.down, 45f * rotateCurve.Evaluate(percentPowerInSlingshot));
		}
	}


    /// <summary>
    /// Empty hook that subclasses can override to refresh their effects.
    /// </summary>
    public virtual void ReloadFX() {}
}
