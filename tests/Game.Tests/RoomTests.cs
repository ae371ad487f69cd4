using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>
/// A room's waves (sequencer files), what its enemies do on their paths, winning it and the rooms
/// that follow.
/// </summary>
public class RoomTests : ShootingTest
{
	[Fact]
	public void TheWavesWalkInAndAShooterBlindsThePlayerUntilTheCupIsSwipedOff()
	{
		StartRun();

		// sequencer-1: Dad after 1 s, at the start of Spawn2's Path1; Mom, who shoots, after 5 s.
		RunUntil(() => Enemy("Dad") != null);
		Behavior dad = Enemy("Dad");
		Transform spawn = Program.Find("level/Spawn2").transform;
		Assert.Equal(spawn.GetComponent<SpawnPoint>(), dad.spawnPoint);
		Assert.Equal("Path1", dad.spawnPath.name);
		Assert.Equal(spawn.Find("Path1/Start").position, dad.transform.position);
		Assert.Null(Enemy("Mom"));
		Engine.Run(2f);
		Assert.True(dad.transform.position.z < spawn.position.z - 1f);

		// Hit: no shot until the cup is off (tapVentouseDuration, 3 s, or sooner with six swipes).
		RunUntil(() => Managers.Controls.IsHit());
		float hitAt = Time.time;
		Assert.Equal(1f, Watch(W.ENNEMY_ACTION));
		float fired = Watch(W.PROJECTILE_FIRED);
		Shoot();
		Assert.Equal(fired, Watch(W.PROJECTILE_FIRED));
		Do("touch 100 400");
		for (int swipe = 1; swipe <= 5; swipe++)
			Do($"drag {(swipe % 2 == 1 ? 500 : 100)} 400");
		Do("release");

		Assert.False(Managers.Controls.IsHit());
		Assert.True(Time.time - hitAt < 1f);
		Assert.Equal(1f, Watch(W.VENTOUSE_REMOVED));
		NoExceptions();
	}

	[Fact]
	public void ARallyCallsASwatInAndTheRoomWaitsForItAndForEveryoneElse()
	{
		PlayRoom2();
		// Room 1's two enemies took exit inputs 1 and 2, room 2's five take 3 to 7: as after two
		// rallies earlier in the session, this one is the third (Sister's number, the file's first).
		typeof(RallyAction).GetField("rallyCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 2);

		// Sister (Rally, the file's first character) rallies at her RALLY point.
		RunUntil(() => Enemy("Swat") != null);
		Behavior swat = Enemy("Swat");
		Assert.True(swat.isRallyCharacter);
		Assert.Equal(Enemy("Sister").spawnPath, swat.spawnPath);
		Assert.Equal(swat.spawnPath.pathPoints[0].transform.position, swat.transform.position);

		// Everyone but the rallier down, the Dad that the first death brings too: not won.
		TazeAllBut("Sister");
		RunUntil(() => Enemy("Dad") != null);
		TazeAllBut("Sister");
		Engine.Run(1f);
		Assert.False(Managers.Game.IsLevelFinished());

		Enemy("Sister").TakeTazer();
		Engine.Step();
		Assert.True(Managers.Game.IsLevelFinished());
		NoExceptions();
	}

	[Fact]
	public void AMotivatedAllyShrugsOffShotsForAWhile()
	{
		PlayRoom2();

		// Granny (Support) at her MOTIVATE point boosts someone else.
		RunUntil(() => Managers.Game.currentLevelComponent.characters.Exists(c => c.GetComponent<Behavior>().boosted));
		Behavior boosted = Managers.Game.currentLevelComponent.characters.Find(c => c.GetComponent<Behavior>().boosted).GetComponent<Behavior>();
		string head = boosted.name + "/Hips/Chest/Head";
		int life = boosted.lifePoints;
		Assert.NotEqual(Enemy("Granny"), boosted);

		float boostEnds = Time.time + Managers.Game.invicibleDuration;
		FullShot(head);
		Assert.Equal(life, boosted.lifePoints);

		// The next shot lands just after the boost (a full shot is held 1.2 s).
		Engine.Run(boostEnds - Time.time - 1.1f);
		FullShot(head);
		Assert.True(boosted.lifePoints < life);
		NoExceptions();
	}

	[Fact]
	public void AStealthEnemyDucksBehindTheSofaUntilTheSofaBreaks()
	{
		PlayRoom2();
		Destructible sofa = Find<Destructible>("level/Sofa");
		Behavior papy = null;
		RunUntil(() => (papy = Enemy("Papy")) != null);

		// Three shots at the sofa on the way (150 life, 40 a full shot), then Papy ducks at his HIDE point.
		for (int i = 0; i < 3; i++)
			FullShot("level/Sofa");
		RunUntil(() => papy.animator.GetInteger("actionType") == (int)ActionType.HIDE_RIGHT);
		Assert.Equal("Hide", papy.currentPathPoint.name);
		Engine.Run(1f);
		Assert.Equal("Hide", papy.currentPathPoint.name);

		FullShot("level/Sofa");
		Assert.True(sofa.lifePoints <= 0);
		Assert.Equal("Near", papy.currentPathPoint.name);
		NoExceptions();
	}

	[Fact]
	public void EnemiesWaitAndTauntAtTheirPointsThenWalkOn()
	{
		PlayRoom2();
		Behavior brother = null, sister = null;

		// Brother at the WAIT point of Spawn3's Path2: he stays for the room's action duration.
		RunUntil(() => (brother = Enemy("Brother")) != null && AtPoint(brother, "Wait"));
		Engine.Run(2.5f);
		Assert.True(AtPoint(brother, "Wait"));
		RunUntil(() => brother.currentPathPoint.name == "Near");

		// Sister, past her rally, taunts at her TAUNT point, then goes for the catch.
		RunUntil(() => (sister = Enemy("Sister")) != null && AtPoint(sister, "Taunt") && sister.animator.GetInteger("actionType") == (int)ActionType.TAUNT);
		Engine.Run(2.5f);
		Assert.True(AtPoint(sister, "Taunt"));
		RunUntil(() => sister.currentPathPoint.name == "Catch");
		NoExceptions();
	}

	[Fact]
	public void ShootingDownTheLastEnemyWinsTheRoomPaysTheCleanedBonusAndBringsTheNextRoom()
	{
		StartRun();
		float candies = Watch(W.CURRENT_CANDIES);

		Kill("Dad(Clone)", 3);
		// Mom has not come in yet: the room waits for her.
		RunUntil(() => Enemy("Mom") != null);
		Assert.False(Managers.Game.IsLevelFinished());
		Kill("Mom(Clone)", 3);

		RunUntil(() => Screen.Contains("RoomCleaned(Clone)/Panel/Title: \"Room 1 cleaned!\""));
		Assert.Contains("RoomCleaned(Clone)/Panel/Bonus: \"+ 10\"", Screen);
		Assert.Equal(candies + 10f, Watch(W.CURRENT_CANDIES));
		RunUntil(() => Managers.Game.isInGame());
		Assert.Equal(2, Managers.Game.CurrentLevelIndex);
		RunUntil(() => Enemy("Sister") != null);
		Assert.Contains("PauseButton", Screen);
		NoExceptions();
	}

	[Fact]
	public void RoomsFollowTheirEnvironmentThenItsRedecorationRoomThenTheNextEnvironmentAndTier()
	{
		var log = new System.IO.StringWriter();
		var durations = new System.Collections.Generic.List<int>();
		System.IO.TextWriter output = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			StartRun();
			for (int room = 1; room < 7; room++)
			{
				if (room == 6)
					Managers.Game.increaseScore(Managers.LevelGeneration.tiers[0].maxScore);
				if (Managers.Game.currentLevelComponent.RedecorationMode)
					durations.Add(Managers.Game.currentLevelComponent.GetRedecorationRemainingTime());
				WinRoom();
			}
		}
		finally
		{
			System.Console.SetOut(output);
		}

		// Levels as "build index/tier/environment/level": the Bedroom's two rooms and its
		// redecoration room, the Kitchen's, then (the score at Tier1's maxScore) Tier2's first room.
		Assert.Equal(new[] {
			"Level loaded 1/0/0/0", "Loading sequencer sequencer-1", "Level loaded 2/0/0/1", "Loading sequencer sequencer-2",
			"Loading sequencer sequencer-redecorate",
			"Level loaded 4/0/1/0", "Loading sequencer sequencer-1", "Level loaded 5/0/1/1", "Loading sequencer sequencer-2",
			"Loading sequencer sequencer-redecorate",
			"Level loaded 7/1/0/0", "Loading sequencer sequencer-3" },
			log.ToString().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("Level loaded") || line.StartsWith("Loading sequencer")));
		// The second redecoration room is shorter (whole seconds left, a frame in).
		Assert.Equal(new[] { 29, 24 }, durations);
		NoExceptions();
	}

	/// <summary>Starts a run, wins room 1 and waits until room 2 (sequencer-2) is played.</summary>
	void PlayRoom2()
	{
		StartRun();
		WinRoom();
	}

	/// <summary>Wins the room being played (what the sequencer's exit, or a redecoration room's
	/// timer, calls), taps Continue after a redecoration room and waits until the next is played.</summary>
	internal static void WinRoom()
	{
		bool redecoration = Managers.Game.currentLevelComponent.RedecorationMode;
		Managers.Game.LevelWon();
		Engine.Run(Managers.Game.levelEndWaitDuration);
		RunUntil(() => !Managers.Game.isInGame());
		if (redecoration)
		{
			RunUntil(() => Program.Find("Redecoration(Clone)/Buttons/Continue") != null);
			Program.Command(new[] { "click", "Continue" });
		}
		RunUntil(() => Managers.Game.isInGame());
	}

	static Behavior Enemy(string model) => Program.Find(model + "(Clone)")?.GetComponent<Behavior>();

	static bool AtPoint(Behavior enemy, string point)
	{
		Vector3 d = enemy.currentPathPoint.transform.position - enemy.transform.position;
		return enemy.currentPathPoint.name == point && new Vector2(d.x, d.z).magnitude < 0.35f;
	}

	/// <summary>The toyzer's shock (what a catch ends with) for every enemy in the room but one.</summary>
	static void TazeAllBut(string model)
	{
		foreach (GameObject enemy in Managers.Game.currentLevelComponent.characters.ToArray())
			if (enemy.name != model + "(Clone)")
				enemy.GetComponent<Behavior>().TakeTazer();
		Engine.Step();
	}
}
