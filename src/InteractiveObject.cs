using System.Collections;
using UnityEngine;

/// <summary>
/// Base of everything a projectile can hit: furniture (Destructible), armour, bonuses and props.
/// Its material picks the impact sound.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
	public MaterialType materialType;

	/// <summary>
	/// Seconds a piece marked by ToDestroy stays in the room (falling) before it is destroyed.
	/// </summary>
	public float destroyDelay = 3.0f;

	protected bool toDestroy = false;

	/// <summary>
	/// A non-null result lists the chunks the object broke into. The base object never breaks.
	/// </summary>
	public virtual ArrayList BeenHit(ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		return null;
	}

	public virtual bool IsDestructible()
	{
		return false;
	}

	protected void ApplyGlow()
	{
		Managers.FXManager.AddGlowInGameFx(gameObject, true);
	}

	protected void ToDestroy()
	{
		toDestroy = true;
		Destroy(gameObject, destroyDelay);
	}

	public virtual void Update()
	{
	}
}
