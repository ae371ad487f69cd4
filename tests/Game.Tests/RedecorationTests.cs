using System.Linq;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>
/// Redecoration rooms: a briefing, a timed round of wrecking the room with bombas, a grade for the
/// share destroyed, its candy bonus, and on to the next room.
/// </summary>
public class RedecorationTests : GameTest
{
	[Fact]
	public void ARedecorationRoomBriefsTimesGradesAndPaysThenTheRunGoesOn()
	{
		ReachRedecorationRoom();
		RunUntil(() => Managers.Game.State is RedecorationBriefState && Screen.Contains("Redecoration!"));
		Assert.Contains("RedecorationBrief(Clone)/Text: \"Wreck the room before the time runs out!\"", Screen);
		RunUntil(() => Managers.Game.isInGame());
		float start = Time.time;
		Engine.Step();
		Assert.DoesNotContain("Redecoration!", Screen);
		Assert.Contains("GameHUD(Clone)/Timer/Time: \"29\"", Screen);

		// Two of the room's six pieces (four of furniture, a vase and a plant) destroyed: grade D.
		Engine.Run(1f);
		ShotAt("Lamp");
		ShotAt("Shelf");
		Assert.Contains("GameHUD(Clone)/Timer/Time: \"25\"", Screen);
		float candies = Watch(W.CURRENT_CANDIES);
		Do("wait 26");
		RunUntil(() => Program.Find("Redecoration(Clone)/Buttons/Continue") != null);
		Assert.True(Time.time - start >= 30f);
		Engine.Run(2f);
		Assert.Contains("Redecoration(Clone)/Grade/Image: [menu_grade_d]", Screen);
		Assert.Contains("Redecoration(Clone)/Annotation/Label: \"Could be messier\"", Screen);
		Assert.Contains("Redecoration(Clone)/Bonus/Value: \"+ 30\"", Screen);
		Assert.Equal(candies + 30f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(1f, Watch(W.REDECORATED_A_ROOM));
		Assert.Equal(1f, Watch(W.REDECORATE_GET_D));

		Do("click Continue");
		RunUntil(() => Managers.Game.isInGame());
		Assert.False(Managers.Game.currentLevelComponent.RedecorationMode);
		Assert.DoesNotContain("RoomCleaned", Screen);
		NoExceptions();
	}

	[Fact]
	public void TheGradeFollowsTheShareOfTheRoomDestroyed()
	{
		ReachRedecorationRoom();
		RunUntil(() => Managers.Game.State is RedecorationBriefState);
		RunUntil(() => Managers.Game.isInGame());
		Engine.Run(1f);

		// Six pieces: 0 F, 1 E (> 15 %), 2 D (> 30 %), 3 C (> 45 %), 4 B (> 60 %), 5 A (> 80 %).
		// The table first: a bomba on the vase or the plant may blast it too.
		var grades = new System.Collections.Generic.List<RedecorationGrade> { Managers.Game.GetRedecorationGrade() };
		foreach (string piece in new[] { "Table", "Vase", "Plant", "Lamp", "Shelf" })
		{
			ShotAt(piece);
			grades.Add(Managers.Game.GetRedecorationGrade());
		}
		Assert.Equal(new[] {
			RedecorationGrade.REDECORATION_GRADE_F, RedecorationGrade.REDECORATION_GRADE_E, RedecorationGrade.REDECORATION_GRADE_D,
			RedecorationGrade.REDECORATION_GRADE_C, RedecorationGrade.REDECORATION_GRADE_B, RedecorationGrade.REDECORATION_GRADE_A }, grades);
	}

	[Fact]
	public void ShareWritesTheAfterPhotoToPost()
	{
		ReachRedecorationRoom();
		RunUntil(() => Managers.Game.isInGame());
		Do("wait 31");
		RunUntil(() => Program.Find("Redecoration(Clone)/Buttons/Share") != null);
		Do("click Share");
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Engine.DataPath, "redecorate.png")));
		NoExceptions();
	}

	[Fact]
	public void ARestartedRunsRedecorationRoomHasTheFullTime()
	{
		ReachRedecorationRoom();
		RunUntil(() => Managers.Game.State is RedecorationBriefState);
		RunUntil(() => Managers.Game.isInGame());
		Do("click PauseButton");
		Do("click Restart");
		Do("click PopupConfirm");
		RunUntil(() => Watch(W.GAMES_PLAYED) == 2f && Managers.Game.isInGame());

		RoomTests.WinRoom();
		Managers.Game.LevelWon();
		RunUntil(() => Managers.Game.State is RedecorationBriefState);
		RunUntil(() => Managers.Game.isInGame());
		Engine.Step();
		Assert.Contains("GameHUD(Clone)/Timer/Time: \"29\"", Screen);
	}

	/// <summary>Starts a run and wins its two rooms; the Bedroom's redecoration room comes next.</summary>
	void ReachRedecorationRoom()
	{
		StartRun();
		RoomTests.WinRoom();
		Managers.Game.LevelWon();
	}

	/// <summary>A bomba (the only shot of a redecoration room) that meets the object at the path;
	/// the slingshot has reloaded a second later.</summary>
	void ShotAt(string path)
	{
		Shoot();
		Do("collide bomba(Clone) " + path);
		Engine.Run(1f);
	}
}
