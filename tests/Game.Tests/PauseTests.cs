using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>The HUD's buttons during a run: pause (resume, restart, back to the room) and, in room 1, the head starts.</summary>
public class PauseTests : GameTest
{
	/// <summary>A player who has played before: what earlier runs left in the saves.</summary>
	void Saved(params (W watch, float value)[] watches)
	{
		// Set and saved, so the run's boot reads them as a previous session's.
		Boot();
		foreach (var (watch, value) in watches)
			Managers.GameWatches.setWatchValue(watch, value);
		Managers.GameWatches.SaveWatches();
	}

	/// <summary>Shoots the room's candy jar: 5 candies.</summary>
	void WinCandies()
	{
		Shoot();
		Do("collide prefabChewingBullet(Clone) candy(Clone)");
	}

	[Fact]
	public void PauseShowsTheMissionsAndFreezesTheRoomThenResumeGoesOn()
	{
		StartRun();
		Engine.Run(2f);   // Dad comes in
		Do("click PauseButton");
		Assert.Contains("PauseMenu(Clone)/PausePanel/Mission3/InProgress/MissionText: \"Reach room 3 in one run\"", Screen);
		Vector3 dad = Program.Find("Dad(Clone)").transform.position;
		// Two seconds paused leave Dad where he was.
		Engine.Run(2f);
		Assert.Equal(dad, Program.Find("Dad(Clone)").transform.position);

		Do("click Resume");
		Engine.Run(1f);
		Assert.NotEqual(dad, Program.Find("Dad(Clone)").transform.position);
		Assert.DoesNotContain("PauseMenu(Clone)/PausePanel", Screen);
		Assert.Contains("GameHUD(Clone)/PausePanel/PauseButton", Screen);
		NoExceptions();
	}

	[Fact]
	public void RestartingTakesBackTheCandiesOfTheRun()
	{
		Saved((W.CURRENT_CANDIES, 100f));
		StartRun();
		WinCandies();
		// The jar's 5 candies on top of the saved 100.
		Assert.Equal(105f, Watch(W.CURRENT_CANDIES));

		Do("click PauseButton");
		Do("click Restart");
		Assert.Contains("PopupMenu(Clone)/Child/Text/Label: \"Give up this run? The candies of this run will be lost.\"", Screen);
		Do("click PopupConfirm");
		// A restart counts as a new game, the second.
		RunUntil(() => Watch(W.GAMES_PLAYED) == 2f && Managers.Game.isInGame());

		// The run's 5 candies are taken back.
		Assert.Equal(100f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(1, Managers.Game.CurrentLevelIndex);
		// The pause's frozen time does not carry into the new run.
		Assert.Equal(1f, Time.timeScale);
		NoExceptions();
	}

	[Fact]
	public void RestartingWhileAnEnemyIsTazedTakesBackTheCandiesOfTheRun()
	{
		Saved((W.CURRENT_CANDIES, 100f));
		StartRun();
		WinCandies();
		PlayUntil(() => Managers.IsSaveMeMenuShown());   // Dad tazed by the free charge, Mom catches
		Do("click SaveMeButton");   // Mom is tazed for a battery

		Do("click PauseButton");
		Do("click Restart");
		Do("click PopupConfirm");
		RunUntil(() => Watch(W.GAMES_PLAYED) == 2f && Managers.Game.isInGame());

		Assert.Equal(100f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(1, Managers.Game.CurrentLevelIndex);
		NoExceptions();
	}

	[Fact]
	public void BackToTheRoomWhileAnEnemyIsTazedTakesBackTheCandiesOfTheRun()
	{
		Saved((W.CURRENT_CANDIES, 100f));
		StartRun();
		WinCandies();
		PlayUntil(() => Managers.IsSaveMeMenuShown());
		Do("click SaveMeButton");
		Do("click PauseButton");
		Do("click BackToRoom");
		Do("click PopupConfirm");
		// The menu shows the saved 100, without the run's 5.
		RunUntil(() => Screen.Contains("MainMenu(Clone)/Candies/Count: \"100\""));

		Assert.DoesNotContain("GameHUD", Screen);
		NoExceptions();
	}

	[Fact]
	public void AHeadStartInRoomOneSkipsToTheNextTierForCandies()
	{
		Saved((W.HEADSTART1_UNLOCKED, 1f), (W.CURRENT_CANDIES, 600f));
		StartRun();
		RunUntil(() => Screen.Contains("HeadStartPanel/HeadStart/Price: \"500\""));
		Assert.DoesNotContain("MegaHeadStart", Screen);   // still locked

		// Costs 500 of the 600 candies.
		Do("click HeadStart");
		RunUntil(() => Managers.Game.isInGame());
		// The head start skips to tier 1 with a score of 5000 and leaves 600 - 500 = 100 candies.
		Assert.Equal(1, Managers.Game.tierIdx);
		Assert.Equal(5000, Managers.Game.totalScore);
		Assert.Equal(100f, Watch(W.CURRENT_CANDIES));
		NoExceptions();
	}

	[Fact]
	public void AHeadStartIsOfferedOnlyIfAffordableAndAnOfferLeftToFadeKeepsThePauseButton()
	{
		Saved((W.HEADSTART1_UNLOCKED, 1f), (W.HEADSTART2_UNLOCKED, 1f), (W.CURRENT_CANDIES, 1000f));
		StartRun();
		RunUntil(() => Screen.Contains("HeadStartPanel/HeadStart"));
		Assert.DoesNotContain("MegaHeadStart", Screen);   // 1500 candies

		// The offer fades unused; the pause button must still answer and no candies are spent.
		RunUntil(() => !Screen.Contains("HeadStartPanel"));
		Do("click PauseButton");
		Assert.Contains("PauseMenu(Clone)/PausePanel", Screen);
		Assert.Equal(1000f, Watch(W.CURRENT_CANDIES));
	}
}
