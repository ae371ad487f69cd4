using System;
using System.IO;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>The main menu's options, theme, quit, rating, more games, and the debrief's
/// leaderboard button and contextual offer. The stand-ins' calls are read from their log.</summary>
public class MenuTests : GameTest
{
	const string Popup = "PopupMenu(Clone)/Child/";

	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public MenuTests() => Console.SetOut(log);

	public override void Dispose()
	{
		// The console is process-wide, so it is restored before anything else is disposed.
		Console.SetOut(console);
		base.Dispose();
	}

	/// <summary>Plays on without shooting until caught; the save-me offer times out, the run is lost
	/// and its debrief's Continue slides in the second part.</summary>
	void PlayUntilCaught()
	{
		// At most 120 steps of half a second, sixty seconds of game time, until the run is lost
		// and its debrief can continue.
		for (int i = 0; i < 120 && !(Managers.Game.State is LoseState && Find<MissionButton>("Continue").isEnabled); i++)
			Engine.Run(0.5f);
		Do("click Continue");
		Engine.Run(1f);
	}

	/// <summary>A lost run without the play, for the rules (a run takes a few seconds): the loss
	/// recorded as the toyzer records it (caught by Dad, 200 life points), then LoseState and its
	/// debrief and its Continue.</summary>
	void LoseARun()
	{
		Behavior dad = Managers.Game.currentLevelComponent.characters[0].GetComponent<Behavior>();
		// The loss is recorded before the state turns to LoseState, the order play uses.
		Managers.ContextualPopupManager.RunLost(dad);
		Managers.Game.SetState(typeof(LoseState));
		RunUntil(() => Find<MissionButton>("Continue").isEnabled);
		Do("click Continue");
		Engine.Run(1f);
	}

	void LoseThreeRuns()
	{
		// Two runs end back in the room. The third stays on its debrief, where every third lost
		// run shows the offer.
		for (int run = 0; run < 2; run++)
		{
			LoseARun();
			Do("click ToYourRoom");
			// Both are needed: the state changes before the menu's clone exists.
			RunUntil(() => Managers.Game.State is MenuState && Program.Find("MainMenu(Clone)") != null);
		}
		LoseARun();
	}

	[Fact]
	public void StatsShowTheLifetimeCounters()
	{
		Boot();
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds, shown as 1:02:05.
		Managers.GameWatches.setWatchValue(W.GAMES_PLAYED, 4);
		Managers.GameWatches.setWatchValue(W.IN_GAME_TIME, 3725);
		Do("click OptionsButton");
		Do("click StatsButton");

		Assert.Contains("StatsMenu(Clone)/GamesPlayed/Value: \"4\"", Screen);
		Assert.Contains("StatsMenu(Clone)/InGameTime/Value: \"1:02:05\"", Screen);
		Do("click CloseStats");
		Assert.DoesNotContain("StatsMenu", Screen);
		NoExceptions();
	}

	[Fact]
	public void CreditsOpenFromTheOptionsAndClose()
	{
		Boot();
		Do("click OptionsButton");
		Do("click CreditsButton");

		Assert.Contains("Credits/CreditsPanel/Title: \"Credits\"", Screen);
		Do("click Credits/Close");
		Assert.DoesNotContain("Credits/CreditsPanel", Screen);
	}

	[Fact]
	public void ResetAsksThenBringsBackTheDefaultsButKeepsUsedPromoCodes()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CURRENT_CANDIES, 500);
		Managers.GameWatches.setWatchValue(W.PROJECTILE_UPGRADE_LEVEL, 2);
		// Three kills finish the first mission, so the reset has XP and a mission to undo.
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 3);
		Managers.MissionManager.ValidateMission();
		Managers.TAM.SetPromoCodeUnlocked("promo_batteries");
		Do("click OptionsButton");
		Do("click ResetButton");
		Assert.Contains(Popup + "Title/Label: \"Reset game\"", Screen);
		// Closing the question resets nothing.
		Do("click PopupClose");
		Assert.Equal(500, Watch(W.CURRENT_CANDIES));

		Do("click ResetButton");
		Do("click PopupConfirm");
		// The defaults are checked as the next boot reads them from the saves.
		Boot();
		Assert.Contains("MainMenu(Clone)/Candies/Count: \"0\"", Screen);
		Assert.Contains("MainMenu(Clone)/Batteries/Count: \"50\"", Screen);
		Assert.Equal(0, Watch(W.PROJECTILE_UPGRADE_LEVEL));
		Assert.Equal(0, Managers.MissionManager.totalXP);
		Assert.Equal("MISSION_KILL_3", Managers.MissionManager.currentMissions[0].missionText);
		// A used promo code stays used through a reset.
		Assert.True(Managers.TAM.IsPromoCodeUnlocked("promo_batteries"));
		NoExceptions();
	}

	[Fact]
	public void TheThemeButtonSwitchesHalloweenAndBack()
	{
		Boot();
		Do("click ThemeButton");
		Assert.Equal(SGSkin.HALLOWEEN, Managers.Game.skinManager.currentSkin);
		Assert.Contains("ThemeButton/Label: \"Classic\"", Screen);

		Do("click ThemeButton");
		Assert.Equal(SGSkin.CLASSIC, Managers.Game.skinManager.currentSkin);
		Assert.Contains("ThemeButton/Label: \"Halloween\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void BackAsksBeforeQuitting()
	{
		Boot();
		Do("key escape");
		Assert.Contains(Popup + "Text/Label: \"Do you really want to quit?\"", Screen);
		Do("click PopupClose");
		Engine.Run(1f);
		Assert.False(Engine.QuitRequested);

		Do("key escape");
		Do("click PopupConfirm");
		Engine.Run(1f);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheSceneOpensTheAnalyticsSessionAndQuitEndsIt()
	{
		Boot();
		Assert.Contains("Flurry: session started", log.ToString());
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(UnityEngine.Screen.lockCursor);

		Do("quit");
		Assert.Contains("Flurry: session ended", log.ToString());
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BackFromTheBackgroundTheInteractionsComeBackAndChartBoostRestarts()
	{
		Boot();
		Managers.DisableInteractions();   // as a store's dialog leaves them while the app is away
		// Only what is logged after this point is searched, so a message logged at boot cannot
		// pass the check.
		int logged = log.ToString().Length;

		Do("pause");
		Do("resume");

		Assert.Null(Program.Find("DisableInteractions(Clone)"));
		Assert.Contains("ChartBoost: onStart", log.ToString().Substring(logged));
	}

	[Fact]
	public void TheRatingPromptComesBackInTheMenuAfterEveryTenGames()
	{
		Boot();
		// At four games the boot shows no prompt.
		Managers.GameWatches.setWatchValue(W.GAMES_PLAYED, 4);
		Managers.GameWatches.SaveWatches();
		Boot();
		Assert.DoesNotContain("App rating", log.ToString());

		// At five games it does, and the next prompt moves ten games on: 5 + 10 = 15.
		Managers.GameWatches.setWatchValue(W.GAMES_PLAYED, 5);
		Managers.GameWatches.SaveWatches();
		Boot();
		Assert.Contains("App rating: You have played a lot!", log.ToString());
		Assert.Equal(15, Watch(W.GAMES_PLAYED_NEXT_RATING));
	}

	[Fact]
	public void MoreGamesAndTheLeaderboardCallTheirServices()
	{
		Boot();
		Do("click MoreGamesButton");
		Assert.Contains("ChartBoost: showMoreApps", log.ToString());

		LoseARun();
		Do("click Leaderboard");
		Assert.Contains("Flurry: event GAME_OPEN_LEADERBOARD", log.ToString());
	}

	[Fact]
	public void AfterEveryThirdLostRunAnUpgradeFittingTheLossIsOffered()
	{
		// The first two lost runs show no offer; the third does.
		StartRun();
		PlayUntilCaught();
		for (int run = 0; run < 2; run++)
		{
			Assert.DoesNotContain(Popup, Screen);
			Do("click Replay");
			RunUntil(() => Managers.Game.isInGame());
			PlayUntilCaught();
		}

		// Caught by armoured Mom: the acid fits (the offers go by the loss, not by the player's level).
		Assert.Contains(Popup + "PreviewTitle/Label: \"Acid level 2\"", Screen);
		// The acid's price.
		Assert.Contains(Popup + "ConfirmBuyPanel/PopupBuy/Label: \"600\"", Screen);
		Do("click PopupClose");
		Assert.DoesNotContain(Popup, Screen);
		NoExceptions();
	}

	[Fact]
	public void AProductAtItsTopLevelIsNotOffered()
	{
		Boot();
		// Level 4 is the top of the projectile upgrade, the product a loss to Dad offers (see the
		// purchase test), so nothing is offered.
		Managers.GameWatches.setWatchValue(W.PROJECTILE_UPGRADE_LEVEL, 4);
		LoseThreeRuns();

		Assert.DoesNotContain(Popup, Screen);
	}

	[Fact]
	public void AnOfferBoughtWithCandiesUpgradesAndIsTracked()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CURRENT_CANDIES, 1000);
		LoseThreeRuns();
		Do("click PopupBuy");

		Assert.Equal(1, Watch(W.PROJECTILE_UPGRADE_LEVEL));
		// The offer costs 300: 1000 - 300 = 700.
		Assert.Equal(700, Watch(W.CURRENT_CANDIES));
		Assert.Contains("Flurry: event SHOP_BUY_AFTER_POPUP", log.ToString());
	}

	[Fact]
	public void ADismissedOfferDoesNotTrackALaterShopPurchase()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CURRENT_CANDIES, 1000);
		LoseThreeRuns();
		Do("click PopupClose");
		Do("click ToYourRoom");
		RunUntil(() => Managers.Game.State is MenuState && Program.Find("MainMenu(Clone)") != null);
		Do("click ShopButton");
		// The shop's first card raises the slingshot, and the offer closed before it is not
		// tracked.
		Do("click ButtonPanel/Buy");

		Assert.Equal(1f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
		Assert.DoesNotContain("Flurry: event SHOP_BUY_AFTER_POPUP", log.ToString());
	}
}
