using System.Linq;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>Long stretches of play: frames without the network waits of RunUntil.</summary>
public class CaughtTests : GameTest
{
	static string[] Characters => Managers.Game.currentLevelComponent.characters.Select(c => c.name).ToArray();

	/// <summary>Plays on until a catch finds no free tazer charge and the save-me screen asks for batteries.</summary>
	static void UntilSaveMe() => PlayUntil(() => Managers.IsSaveMeMenuShown());

	[Fact]
	public void TheFreeChargeTazesDadThenBatteriesTazeMomAndTheNextCatchCostsMore()
	{
		StartRun();
		UntilSaveMe();   // Dad catches first and is tazed for free, then Mom catches
		Assert.Equal(new[] { "Mom(Clone)" }, Characters);
		Assert.Contains("SaveMe(Clone)/Panel/Batteries: \"1x\"", Screen);

		Do("click SaveMeButton");
		PlayUntil(() => Managers.Game.CurrentLevelIndex == 2 && Managers.Game.isInGame());
		Assert.Equal(49f, Watch(W.BATTERY_COUNT));
		Assert.Equal(1f, Watch(W.LAST_CHANCE_USED));

		UntilSaveMe();
		Assert.Contains("SaveMe(Clone)/Panel/Batteries: \"2x\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void ATazerUpgradedBetweenRunsTazesTheSecondCatcherForFree()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.TAZER_UPGRADE_LEVEL, 2f);   // bought in the shop
		Play();
		PlayUntil(() => Managers.IsSaveMeMenuShown() || Managers.Game.CurrentLevelIndex == 2);

		Assert.False(Managers.IsSaveMeMenuShown());
		Assert.Equal(2f, Watch(W.ENNEMY_KILLED));   // Dad and Mom
		NoExceptions();
	}

	[Fact]
	public void TheTazerAlsoKnocksOutTheCatchersNeighbours()
	{
		LDScene.Boot(Boot);
		UntilSaveMe();           // Dad catches with Mom beside him; Brother is further back

		Assert.Equal(2f, Watch(W.ENNEMY_KILLED));
		Assert.Equal(new[] { "Brother(Clone)", "Sister(Clone)" }, Characters);
	}

	[Fact]
	public void GivingUpLosesTheRunAndCountsTheCatch()
	{
		StartRun();
		UntilSaveMe();
		Assert.DoesNotContain("SaveMeClose", Screen);   // the give-up button comes at half time
		RunUntil(() => Screen.Contains("SaveMeClose"));
		Do("click SaveMeClose");
		PlayUntil(() => Managers.Game.State is LoseState);

		Assert.Contains("Debrief(Clone)/Picture: [menu_lose_mother]", Screen);
		Assert.Equal(1f, Watch(W.CAUGHT_BY_MOM));
		Assert.Equal(50f, Watch(W.BATTERY_COUNT));
		NoExceptions();
	}

	[Fact]
	public void WithoutBatteriesAPackIsOfferedAndAnUnpaidPurchaseLetsTheTimerLoseTheRun()
	{
		StartRun();
		Managers.GameWatches.setWatchValue(W.BATTERY_COUNT, 0f);
		UntilSaveMe();
		Do("click SaveMeButton");
		Assert.Contains("PopupMenu(Clone)/Child/PreviewTitle/Label: \"Battery pack\"", Screen);
		Assert.Equal(0f, Time.timeScale);

		Do("click PopupBuy");   // the billing answers unpaid
		Engine.Step();
		Assert.DoesNotContain("PopupMenu", Screen);
		Assert.Equal(1f, Time.timeScale);
		PlayUntil(() => Managers.Game.State is LoseState);

		Assert.Equal(0f, Watch(W.BATTERY_COUNT));
		Assert.Equal(1f, Watch(W.CAUGHT_NUMBER));
		NoExceptions();
	}

	[Fact]
	public void APaidBatteryPackSavesThePlayer()
	{
		StartRun();
		GoogleIAB.testApprovePurchases = true;
		Managers.GameWatches.setWatchValue(W.BATTERY_COUNT, 0f);
		UntilSaveMe();
		Do("click SaveMeButton");
		Do("click PopupBuy");
		RunUntil(() => !Managers.IsSaveMeMenuShown());

		Assert.Equal(9f, Watch(W.BATTERY_COUNT));   // a pack of 10, less the one spent
		Assert.Equal(1f, Watch(W.LAST_CHANCE_USED));
		Assert.Equal(0f, Watch(W.CAUGHT_NUMBER));
		NoExceptions();
	}
}
