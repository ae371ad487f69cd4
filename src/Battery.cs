/*
 * Collectible that, when hit, plays the base pickup sound, frees its sequencer slot, adds one to
 * the battery count, total and last-run counters, shows feedback and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Battery : Bonus
{
	public override ArrayList BeenHit(ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		// The base call plays the destroy sound at this position before the object is removed.
		base.BeenHit(contactPoint, force, damage, projectileType);
		bonusNode.BonusIsGone();
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.BATTERY_COUNT, 1);
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.BATTERIES_COLLECTED, 1);
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.BATTERIES_COLLECTED_IN_LAST_RUN, 1);
		Managers.FXManager.AddBatteryFeedback(1, transform.position);
		Destroy(this.gameObject);
		return null;
	}
}
