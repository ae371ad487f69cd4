using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class ComboTests : RoomPlayTest
{
	/// <summary>The score the HUD's bill shows, its digits read from the highest.</summary>
	static string HudScore()
	{
		string digits = "";
		// The highest digit is read first so the string reads as written, and Trim strips the
		// whitespace around it.
		for (int i = Bill.DIGIT_COUNT - 1; i >= 0; i--)
			digits += Find<UILabel>("GameHUD(Clone)/Score/Digits/Digit" + i).text;
		return digits.Trim();
	}

	/// <summary>The combo text shown just after a shot at the target (null if none); returns once it has faded.</summary>
	string ComboTextAfterAShotAt(string target)
	{
		Shoot();
		HitWithShot(target);
		// One frame lets the combo feedback appear before it is read.
		Engine.Step();
		string text = Program.Find("ScoreComboManager(Clone)/Feedback")?.GetComponent<UILabel>().text;
		// 1.6 s lets the text fade, so the next call cannot read this same text again.
		Engine.Run(1.6f);
		return text;
	}

	[Fact]
	public void AQuickHeadShotKnockoutPaysItsCombosTimesThePlayerLevelWithTheirTexts()
	{
		Boot();
		RunUntil(() => Watch(W.SHOP_USER_RETRIEVED) == 1);
		// With Mission_XP at 3 the HUD's bonus count reads 2, the factor the combos are paid at.
		PlayerPrefs.SetInt("Mission_XP", 3);
		StartRun();
		Assert.Contains("GameHUD(Clone)/HudCombo/BonusCountLabel: \"2\"", Screen);

		Behavior dad = Enemy("Dad");
		Load(ProjectileType.bomba, "Bomba");
		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest/Head");
		Engine.Step();
		// A destroyed object converts to false, so this one head shot knocked Dad out within the
		// frame.
		Assert.False(dad);
		Assert.Contains("ScoreComboManager(Clone)/Feedback: \"Headshot X1\n+50\"", Screen);
		// The quick-knockout text only shows once the headshot text has had its 1.6 s.
		Engine.Run(1.6f);
		Assert.Contains("ScoreComboManager(Clone)/Feedback: \"Quick knockout!\n+200\"", Screen);
		Engine.Run(1f);
		Assert.Equal("900", HudScore());
		NoExceptions();
	}

	[Fact]
	public void HeadShotsInARowGrowTheStreakAndABodyHitEndsIt()
	{
		StartRun();
		Enemy("Dad");
		HitReactionPlays("Dad(Clone)");
		Assert.Equal("Headshot X1\n+50", ComboTextAfterAShotAt("Dad(Clone)/Hips/Chest/Head"));
		Assert.Equal("Headshot X2\n+100", ComboTextAfterAShotAt("Dad(Clone)/Hips/Chest/Head"));
		// A body hit shows no combo text, and Mom's head shot then proves the streak restarted at
		// X1.
		Assert.Null(ComboTextAfterAShotAt("Dad(Clone)/Hips/Chest"));
		Enemy("Mom");
		Assert.Equal("Headshot X1\n+50", ComboTextAfterAShotAt("Mom(Clone)/Hips/Chest/Head"));
		NoExceptions();
	}

	[Fact]
	public void TwoKnockoutsWithinTwoSecondsMakeADoubleAndSlowerOnesNothing()
	{
		StartRun();
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 1);
		// 2.5 s between knockouts is past the two-second window, so no double and no points.
		Engine.Run(2.5f);
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 1);
		Engine.Step();
		Assert.Equal(0, Managers.Game.totalScore);

		// One second after the last knockout is inside the window: a double, +300.
		Engine.Run(1f);
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 1);
		Engine.Step();
		Assert.Contains("Feedback: \"Double knockout!\n+300\"", Screen);
		Assert.Equal(300, Managers.Game.totalScore);
		NoExceptions();
	}

	[Fact]
	public void OnlyAKnockoutWithinThreeSecondsOfComingInIsQuickAndOneComboPaysPerTenthOfASecond()
	{
		StartRun();
		Managers.GameWatches.setWatchValue(W.LAST_ENNEMY_LIFETIME, 4f);
		Engine.Step();
		Assert.Equal(0, Managers.Game.totalScore);

		// Two quick lifetimes set in the same frame pay one quick knockout, 200, not 400.
		Managers.GameWatches.setWatchValue(W.LAST_ENNEMY_LIFETIME, 2.5f);
		Managers.GameWatches.setWatchValue(W.LAST_ENNEMY_LIFETIME, 1f);
		Engine.Step();
		Assert.Contains("Feedback: \"Quick knockout!\n+200\"", Screen);
		Assert.Equal(200, Managers.Game.totalScore);
		Engine.Run(1.6f);
		Assert.DoesNotContain("Feedback:", Screen);
		NoExceptions();
	}

	[Fact]
	public void TheHudCountsTheCandiesAndBatteriesShot()
	{
		StartRun();
		Assert.Contains("GameHUD(Clone)/Batteries/Count: \"50\"", Screen);
		Shoot();
		HitWithShot("level/Obj1/candy(Clone)");
		Behavior dad = Enemy("Dad");
		Load(ProjectileType.bomba, "Bomba");
		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest/Head");
		Shoot();
		HitWithShot("level/Obj2/battery(Clone)");
		Engine.Run(1f);
		Assert.Contains("GameHUD(Clone)/Candies/Count: \"5\"", Screen);
		Assert.Contains("GameHUD(Clone)/Batteries/Count: \"51\"", Screen);
		NoExceptions();
	}
}
