/*
 * Pickup that, when hit, adds its projectile type to the game's bonus inventory, counts the hit,
 * plays an effect and removes itself.
 */
using UnityEngine;

public class Pellet : Bonus
{
    /// <summary>
    /// Four projectile types listed for pellets; each instance's own type is set separately below.
    /// </summary>
    public static ProjectileType[] availableTypes = new ProjectileType[]{  ProjectileType.azote
                                                                         , ProjectileType.pigeon
                                                                         , ProjectileType.bomba
                                                                         , ProjectileType.acide};

    public ProjectileType type;

    /// <summary>
    /// Base Bonus handling and the node notice run before the inventory gain; null is returned, so
    /// no chunks are pushed.
    /// </summary>
    public override System.Collections.ArrayList BeenHit(ContactPoint contactPoint, UnityEngine.Vector3 force, float damage, ProjectileType projectileType)
	{
		base.BeenHit(contactPoint, force, damage, projectileType);

		bonusNode.BonusIsGone();

		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PELLET_HIT, 1);

		Managers.Game.bonusInventory.AddBonus(type);

        GameObject.Instantiate(Managers.FXManager.pelletFX, gameObject.transform.position, gameObject.transform.rotation);

		Destroy (gameObject);

		return null;
	}	
}
