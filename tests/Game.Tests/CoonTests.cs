using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class CoonTests : RoomPlayTest
{
	/// <summary>A run whose first room hides the coon (it comes one time in ten; with this seed it does).</summary>
	void StartRunWithTheCoon()
	{
		Random.seed = 14;
		StartRun();
		Assert.NotNull(Program.Find("level/Coon2/Coon(Clone)"));
	}

	/// <summary>A finger down, swept four times across the screen and back, lifted: nine strokes in ten frames.</summary>
	void Swipe()
	{
		Do("touch 300 360");
		for (int i = 0; i < 4; i++)
		{
			Do("drag 900 360");
			Do("drag 300 360");
		}
		Do("release");
	}

	[Fact]
	public void AShotCoonLeapsAndClawsTheScreenUntilSwipesFreeThePlayer()
	{
		StartRunWithTheCoon();
		Coon coon = Find<Coon>("Coon(Clone)");
		Shoot();
		HitWithShot("Coon(Clone)");
		// While the coon is on the player the pause button is hidden; it comes back once swipes
		// free the player.
		Assert.DoesNotContain("PauseButton", Screen);
		RunUntil(() => Managers.Controls.IsHit());
		Assert.Equal(1f, Watch(W.HIT_BY_COON));
		// Within 2.5 units of the camera, the coon sits on the screen.
		Assert.True(Vector3.Distance(coon.transform.position, Managers.Controls.GetCameraPosition()) < 2.5f);
		Assert.False(Managers.Controls.AreControlsEnabled());

		Swipe();
		Assert.False(Managers.Controls.IsHit());
		Assert.Contains("PauseButton", Screen);
		// 1.1 s lets the freed coon be destroyed, so it converts to false.
		Engine.Run(1.1f);
		Assert.False(coon);
		Shoot();
		Assert.Equal(2f, Watch(W.PROJECTILE_FIRED));
		NoExceptions();
	}

	[Fact]
	public void WithoutSwipesTheClawsLetGoOnceTheirTimeIsUp()
	{
		StartRunWithTheCoon();
		Shoot();
		HitWithShot("Coon(Clone)");
		RunUntil(() => Managers.Controls.IsHit());
		// Still hit 2.8 s in, free 0.3 s later: the claws hold between 2.8 and 3.1 s.
		Engine.Run(2.8f);
		Assert.True(Managers.Controls.IsHit());
		Engine.Run(0.3f);
		Assert.False(Managers.Controls.IsHit());
		Assert.Equal(0f, Watch(W.COON_TAPPED));
		NoExceptions();
	}

	[Fact]
	public void TheCoonLeapsOnceAndCountsAsAMiss()
	{
		StartRunWithTheCoon();
		Shoot();
		HitWithShot("Coon(Clone)");
		Shoot();
		HitWithShot("Coon(Clone)");
		Assert.Equal(1f, Watch(W.COON_HIT));
		// The second shot does not hit the coon again, yet both shots count as misses.
		Assert.Equal(2f, Watch(W.PROJECTILE_MISSED_ENNEMY));
		NoExceptions();
	}

	[Fact]
	public void TheCoonsCardHasItsTimeBeforeTheBombasCardShows()
	{
		Random.seed = 14;
		Boot();
		Do("click PlayButton");
		RunUntil(() => Screen.Contains("Starring: the raccoon"));
		// The coon's card lasts between 2.9 and 3.1 s before the bomba's shows.
		Do("wait 2.9");
		Assert.Contains("Starring: the raccoon", Screen);
		Do("wait 0.2");
		Assert.Contains("Starring: the bomba", Screen);
		NoExceptions();
	}

	[Fact]
	public void AnEnemysSuctionCupBlindsThePlayerUntilSwipesPeelItOff()
	{
		StartRun();
		RunUntil(() => Managers.Controls.IsHit());
		GameObject cup = Program.Find("level/Ventouse(Clone)");
		Assert.True(Vector3.Distance(cup.transform.position, Managers.Controls.GetCameraPosition()) < 0.5f);
		Assert.False(Managers.Controls.AreControlsEnabled());

		Swipe();
		Assert.False(Managers.Controls.IsHit());
		Assert.Equal(1f, Watch(W.VENTOUSE_REMOVED));
		Engine.Run(1.1f);
		Assert.False(cup);
		NoExceptions();
	}
}
