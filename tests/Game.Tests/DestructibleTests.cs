using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class DestructibleTests : ShootingTest
{
	[Fact]
	public void ShotsBreakFurnitureForScoreAndACandyJarGivesItsCandies()
	{
		StartRun();
		Destructible table = Find<Destructible>("level/Table");
		int score = Managers.Game.totalScore;

		FullShot("level/Table");
		// One full shot leaves the table 40 life points; the second breaks it for +80 and one
		// destroyed object.
		Assert.Equal(40f, table.lifePoints);
		FullShot("level/Table");
		Assert.Equal(score + 80, Managers.Game.totalScore);
		Assert.Equal(1f, Watch(W.DESTROYED_OBJECTS));
		Assert.NotNull(Find<Rigidbody>("level/Top"));
		FullShot("level/Table");
		// A broken table gives no more score.
		Assert.Equal(score + 80, Managers.Game.totalScore);

		FullShot("level/Obj1/candy(Clone)");
		// 2 s lets the shot jar be removed.
		Engine.Run(2f);
		Assert.Null(Program.Find("level/Obj1/candy(Clone)"));
		Assert.Equal(5f, Watch(W.CURRENT_CANDIES));
		Assert.Contains("GameHUD(Clone)/Candies/Count: \"5\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void TheCandyDoublerDoublesAJarsCandies()
	{
		Boot();
		Managers.GameWatches.setWatchValue(W.CANDIES_DOUBLER_BOUGHT, 1f);
		Play();

		FullShot("level/Obj1/candy(Clone)");

		// The doubler turns the jar's 5 candies into 10.
		Assert.Equal(10f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(10f, Watch(W.CANDY_COLLECTED));
	}

	[Fact]
	public void TheBatteryThatComesWhenDadFallsIsShotForABattery()
	{
		StartRun();
		Kill("Dad(Clone)", 3);

		FullShot("level/Obj2/battery(Clone)");
		Engine.Run(2f);

		Assert.Equal(51f, Watch(W.BATTERY_COUNT));
		Assert.Contains("GameHUD(Clone)/Batteries/Count: \"51\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void ATimedBonusLeftAloneBlinksThenVanishes()
	{
		StartRun();
		Kill("Dad(Clone)", 3);
		Bonus battery = Find<Bonus>("level/Obj2/battery(Clone)");
		float spawned = Time.time;

		RunUntil(() => battery.isBlinking);
		// Blinking starts about 9 s after the spawn and the bonus goes about 3 s later, leaving
		// the count at 50.
		Assert.InRange(Time.time - spawned, 8.9f, 9.1f);
		Assert.False(battery.renderer.enabled);
		RunUntil(() => battery.renderer.enabled);
		RunUntil(() => battery == null);

		Assert.InRange(Time.time - spawned, 11.9f, 12.1f);
		Assert.Equal(50f, Watch(W.BATTERY_COUNT));
		NoExceptions();
	}
}
