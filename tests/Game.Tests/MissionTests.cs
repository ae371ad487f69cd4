using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class MissionTests : GameTest
{
	const string Panel = "MissionMenu(Clone)/MissionPanel(Clone)/";

	/// <summary>Opens the missions screen and waits for its percentages and ticks to settle.</summary>
	void OpenMissions()
	{
		Do("click MissionsButton");
		// Either the missions panel settles or, when missions were completed, the level unlock
		// screen comes first.
		RunUntil(() => Find<MissionButton>("Skip1").isEnabled || Screen.Contains("UnlockScreen/LevelScreen/Level"));
	}

	[Fact]
	public void MissionsDoneInPlayGiveXpAndThreeRaiseTheMultiplierAndUnlockAProjectile()
	{
		Boot();
		// Two of three knocked out shows as 66%, the fraction cut down, not rounded up.
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 2);
		OpenMissions();
		Assert.Contains(Panel + "Mission1/InProgress/MissionText: \"Knock out 3 family members\"", Screen);
		Assert.Contains(Panel + "Mission1/InProgress/Progress: \"66%\"", Screen);
		Assert.Contains(Panel + "Mission2/InProgress/MissionText: \"Collect 50 candies\"", Screen);
		Assert.Contains(Panel + "Mission3/InProgress/MissionText: \"Reach room 3 in one run\"", Screen);
		Assert.Contains(Panel + "Multiplier: \"x2\"", Screen);
		Do("click CloseMissions");

		// Play: the game counts the knocked-out family members, the candies and the headshots.
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 1);
		// The reminder shows the finished mission during play, before the missions screen is
		// opened.
		Assert.Contains("MissionReminder/Mission1: \"Knock out 3 family members 100%\"", Screen);
		Managers.GameWatches.incrementWatch(W.CANDY_COLLECTED, 50);
		Managers.GameWatches.incrementWatch(W.HIT_ENNEMY_HEAD, 10);
		OpenMissions();
		Assert.Contains("UnlockScreen/LevelScreen/Level: \"x2\"", Screen);
		Do("click CloseUnlockLevel");
		Assert.Contains("UnlockScreen/Screen/Projectile: \"Acid projectile\"", Screen);
		Do("click CloseUnlock");
		RunUntil(() => Find<MissionButton>("Skip1").isEnabled);
		Assert.Contains(Panel + "Multiplier: \"x3\"", Screen);
		Assert.Contains(Panel + "Mission1/InProgress/MissionText: \"Break 5 candy jars\"", Screen);
		Assert.Contains(Panel + "Mission2/InProgress/MissionText: \"Redecorate a room\"", Screen);

		// The level and the unlocked projectile are read back from the saves.
		Boot();
		Assert.Equal(2, Managers.MissionManager.PlayerLevel);
		Assert.Contains(ProjectileType.acide, Managers.MissionManager.getUnlockedProjectiles());
		NoExceptions();
	}

	[Fact]
	public void AOneRunMissionCountsTheWatchOfASingleRun()
	{
		Boot();
		Mission rooms = Managers.MissionManager.currentMissions[2];
		for (int run = 0; run < 2; run++)
		{
			// Two runs of 2 rooms make 4 in all, but the mission counts a single run's watch.
			Managers.GameWatches.StartRun();
			Managers.GameWatches.incrementWatch(W.ROOMS_VISITED, 2);
			Managers.GameWatches.EndRun();
		}
		Assert.False(rooms.finished);

		// Three rooms in one run finish it at once, before the run ends.
		Managers.GameWatches.StartRun();
		Managers.GameWatches.incrementWatch(W.ROOMS_VISITED, 3);
		Assert.True(rooms.finished);
	}

	[Fact]
	public void SkippingAMissionTakesItsCandiesAndCountsItsXp()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CURRENT_CANDIES, 1200);
		OpenMissions();
		Do("click Skip1");
		Assert.Contains("PopupMenu(Clone)/Child/Mission/Label: \"Knock out 3 family members\"", Screen);
		Do("click PopupConfirm");
		RunUntil(() => Find<MissionButton>("Skip1").isEnabled);

		// The skip costs 1000: 1200 - 1000 = 200.
		Assert.Equal(200, Watch(W.CURRENT_CANDIES));
		Assert.Equal(1, Managers.MissionManager.totalXP);
		// The skipped mission is replaced by the next one.
		Assert.Contains(Panel + "Mission1/InProgress/MissionText: \"Hit 10 heads\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void ASkipWithoutEnoughCandiesOffersCandiesAndIsRefusedUnpaid()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CURRENT_CANDIES, 400);
		OpenMissions();
		Do("click Skip2");
		Do("click PopupConfirm");
		// With 400 candies, under the skip's 1000, the popup offers candies instead.
		Assert.Contains("PopupMenu(Clone)/Child/ConfirmBuyPanel/PopupBuy", Screen);
		Do("click PopupBuy");
		Engine.Run(1f);

		Assert.Equal(400, Watch(W.CURRENT_CANDIES));
		Assert.False(Managers.MissionManager.currentMissions[1].finished);
		Assert.Equal(0, Managers.MissionManager.totalXP);
		NoExceptions();
	}
}
