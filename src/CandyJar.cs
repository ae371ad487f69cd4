/*
 * Candy jar bonus that, when hit, fires the static candyJarHasBeenHit event, counts the break as
 * big or small, credits candies scaled by the game multiplier to several watches and the save
 * system, spawns a candy effect and removes itself.
 */
using UnityEngine;

public class CandyJar : Bonus
{
	public delegate void CandyJarHasBeenHit();
	/// <summary>
	/// Static, so it is shared by every jar: subscribers hear the hit of any jar.
	/// </summary>
	public static CandyJar.CandyJarHasBeenHit candyJarHasBeenHit;

	public int candiesNb;
	public bool isBigCandyJar;
	public GameObject TutorialNotifier;

	public void ShowTutorial()
	{
		TutorialNotifier.SetActive(true);
	}
	
	public override System.Collections.ArrayList BeenHit (ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		base.BeenHit (contactPoint, force, damage, projectileType);

		bonusNode.BonusIsGone();

		if (candyJarHasBeenHit != null)
			candyJarHasBeenHit();

		if (isBigCandyJar)
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.BIG_CANDY_JAR_DESTROYED, 1.0f);
		} 
		else
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.SMALL_CANDY_JAR_DESTROYED, 1.0f);			
		}

			// Example: candiesNb 5 with a multiplier of 2 credits 10 candies to each of the three
			// candy watches and to the save system.
			int candies = candiesNb * Managers.CandiesMultiplier();
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CANDY_JAR_DESTROYED, 1.0f);
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CANDY_COLLECTED, candies);
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, candies);
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, candies);
			Managers.SaveSystem.IncreaseCandies(candies);
			GameObject.Instantiate(Managers.FXManager.candyFX, gameObject.transform.position + new Vector3(0, 0.3f, 0), Quaternion.Euler(Vector3.up));
			// Destroy only takes effect at the end of the frame, so transform is still readable
			// for the feedback call below.
			Destroy (gameObject);
			Managers.FXManager.AddCandyFeedback (candies, transform.position);

		return null;
	}
}
