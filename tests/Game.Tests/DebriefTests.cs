using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class DebriefTests : GameTest
{
	/// <summary>Plays a run until the catchers win and the save-me countdown runs out.</summary>
	void LoseARun()
	{
		StartRun();
		PlayUntil(() => Managers.Game.State is LoseState);
	}

	/// <summary>Two shots: the candy jar (5 candies), then Dad's head (points).</summary>
	void HitTheCandyJarAndDad()
	{
		Engine.Run(3f);
		Shoot();
		// The collide command puts the bullet on its target, whatever the aim.
		Do("collide prefabChewingBullet(Clone) candy(Clone)");
		Engine.Run(1f);
		Shoot();
		Do("collide prefabChewingBullet(Clone) Dad(Clone)/Hips/Chest/Head");
	}

	/// <summary>Continue, once the missions have counted up: the score, the candies and the offer.</summary>
	void ToTheScore()
	{
		RunUntil(() => Find<MissionButton>("Continue").isEnabled);
		Do("click Continue");
		RunUntil(() => Screen.Contains("Part2/Replay"));
	}

	static float StampAlpha => Find<UIPanel>("HighScoreStamp").alpha;

	[Fact]
	public void ALostRunShowsWhoCaughtTheMissionsTheBestScoreAndTheCandiesThenReplays()
	{
		StartRun();
		HitTheCandyJarAndDad();
		PlayUntil(() => Managers.Game.State is LoseState);

		Assert.Contains("Debrief(Clone)/Picture: [menu_lose_mother]", Screen);
		RunUntil(() => Screen.Contains("Mission2/InProgress/Progress: \"10%\""));   // 5 of 50 candies
		ToTheScore();
		// A first run beats no earlier best, so the stamp fades fully in.
		RunUntil(() => StampAlpha == 1f);
		float score = Managers.Game.totalScore;   // a hit on the head, tens of points
		// Digit1 is the tens digit: a score of 50 shows "5" there.
		Assert.Contains($"Part2/Score/Digits/Digit1: \"{(int)score / 10 % 10}\"", Screen);
		RunUntil(() => Screen.Contains("Part2/RunCandies/Count: \"5\""));
		Assert.Equal(score, Watch(W.MAX_SCORE));

		Do("click Replay");
		RunUntil(() => Managers.Game.isInGame());
		// Replay restarts at level index 1.
		Assert.Equal(1, Managers.Game.CurrentLevelIndex);
		Assert.DoesNotContain("Debrief", Screen);
		NoExceptions();
	}

	[Fact]
	public void BackToTheRoomThenPlayAgain()
	{
		LoseARun();
		ToTheScore();
		Do("click ToYourRoom");
		RunUntil(() => Managers.Game.State is MenuState && Screen.Contains("MainMenu(Clone)/PlayPanel/PlayButton"));

		Do("click PlayButton");
		RunUntil(() => Managers.Game.isInGame());
		// Two games: the lost run and this new one.
		Assert.Equal(2f, Watch(W.GAMES_PLAYED));
		NoExceptions();
	}

	[Fact]
	public void TheShopFromTheDebriefAndBack()
	{
		LoseARun();
		ToTheScore();
		Do("click ToTheShop");
		Assert.Contains("Shop(Clone)/CloseShop", Screen);
		Assert.DoesNotContain("Debrief", Screen);

		Do("click CloseShop");
		RunUntil(() => !Screen.Contains("Shop(Clone)"));
		Assert.Contains("Debrief(Clone)/Part2/Replay", Screen);
	}

	[Fact]
	public void TheSuggestedProductIsBoughtWhenTheStorePays()
	{
		LoseARun();
		ToTheScore();
		GoogleIAB.testApprovePurchases = true;
		Do("click BuyProduct");   // without candies every suggestion is a real-money product
		RunUntil(() => Watch(W.SHOP_PURCHASES_COUNT) == 1f);
		NoExceptions();
	}

	[Fact]
	public void AnUnpaidSuggestedProductGivesNothing()
	{
		LoseARun();
		ToTheScore();
		Do("click BuyProduct");
		// Without testApprovePurchases the store never pays, so candies stay at 0 and batteries at
		// their starting 50.
		Engine.Run(1f);

		Assert.Equal(0f, Watch(W.SHOP_PURCHASES_COUNT));
		Assert.Equal(0f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(50f, Watch(W.BATTERY_COUNT));
	}

	[Fact]
	public void SharingTheScorePostsItOnFacebookAndTwitter()
	{
		LoseARun();
		ToTheScore();
		Do("click Options");
		Assert.Contains("StickerDebrief/StickerSprite: [menu_sticker]", Screen);
		Do("click Facebook");
		Do("click Twitter");

		Assert.Equal(2f, Watch(W.SCORE_SHARED));
	}

	[Fact]
	public void ABestScoreOfTheFirstTierUnlocksTheHeadStartAndOnlyANewBestGetsTheStamp()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.MAX_SCORE, 5000f);   // tier 1's threshold, from an earlier run
		Managers.GameWatches.SaveWatches();
		StartRun();
		HitTheCandyJarAndDad();
		PlayUntil(() => Managers.Game.State is LoseState);
		ToTheScore();
		RunUntil(() => Screen.Contains("Unlock/Screen/HeadStart"));

		// This run's few tens of points do not beat the best of 5000, so no stamp, though that
		// best still unlocks tier 1's head start.
		Assert.Equal(0f, StampAlpha);
		Assert.Equal(1f, Watch(W.HEADSTART1_UNLOCKED));
		Assert.Equal(0f, Watch(W.HEADSTART2_UNLOCKED));
		Do("click CloseUnlock");
		Assert.DoesNotContain("Unlock/Screen", Screen);
	}
}
