using System.Linq;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class ShootingTests : ShootingTest
{
	[Fact]
	public void PlaySendsTheMenuDadToHisAttackWhichStartsRoomOneWithItsHud()
	{
		Boot();
		Behavior dad = Find<Behavior>("Dad");

		Do("click PlayButton");
		// A game is counted as soon as Dad leaves for his attack, before room one starts.
		RunUntil(() => Watch(W.GAMES_PLAYED) == 1f);
		Assert.Equal(ActionType.MENU_ATTACK, ((ActionPoint)dad.currentPathPoint).actionType);
		Assert.True(Vector3.Distance(dad.transform.position, dad.currentPathPoint.transform.position) < 0.3f);
		RunUntil(() => Managers.Game.isInGame());

		Assert.Equal(1, Managers.Game.CurrentLevelIndex);
		Assert.Contains("GameHUD(Clone)/Score/Digits/Digit0: \"0\"", Screen);
		Assert.DoesNotContain("MainMenu(Clone)", Screen);
		NoExceptions();
	}

	[Fact]
	public void DraggingAimsHoldingChargesAndReleasingFiresTheBallOfTheUpgradeLevel()
	{
		Boot();
		// Projectile upgrade level 1 fires the golf ball.
		Managers.GameWatches.setWatchValue(W.PROJECTILE_UPGRADE_LEVEL, 1);
		Play();
		Controls controls = Managers.Controls;

		Do("touch 640 240");
		Do("drag 540 150");
		Engine.Run(0.3f);
		// Power after 0.3 seconds of holding, under half; after 1.3 seconds it is full.
		float early = controls.percentPower;
		Assert.True(controls.trajectoryLine.renderer.enabled);
		Engine.Run(1f);
		Do("release");

		baseProjectile shot = InFlight();
		Vector3 start = shot.transform.position;
		Engine.Run(0.2f);
		Assert.True(early < 0.5f);
		Assert.Equal(1f, shot.currentPercentPower);
		Assert.Equal(ProjectileType.golf, shot.projectileType);
		Assert.Equal(1f, Watch(W.PROJECTILE_FIRED));
		// Pulled left and down, the ball flies right, up and away.
		Assert.True(shot.transform.position.z > start.z + 1f);
		Assert.True(shot.transform.position.x > start.x && shot.transform.position.y > start.y);
		NoExceptions();
	}

	[Fact]
	public void PastTheFirstRoomTheAimingLineNeedsTheGadgetOrSpecialAmmo()
	{
		StartRun();
		// Three head shots each knock out Dad and Mom, which opens room 2.
		Kill("Dad(Clone)", 3);
		Kill("Mom(Clone)", 3);
		RunUntil(() => Managers.Game.CurrentLevelIndex == 2 && Managers.Controls.AreControlsEnabled());
		Renderer line = Managers.Controls.trajectoryLine.renderer;

		// Room 2 with the default ammo and no gadget: no aiming line.
		Assert.False(Aiming(line));
		Managers.Controls.SetProjectile(ProjectileType.acide, 1);
		Assert.True(Aiming(line));
		// Back to the default ammo, where only the gadget brings the line back.
		Managers.Controls.SetProjectile(ProjectileType.prefabChewingBullet);
		Managers.GameWatches.setWatchValue(W.EQUIPED_GADGET, (float)Gadget.TRAJECTORY);
		Assert.True(Aiming(line));
		NoExceptions();
	}

	[Fact]
	public void ShotsTakeAnEnemysLifeByBodyPartUntilItDiesAndItsNodeFiresDead()
	{
		StartRun();
		RunUntil(() => Program.Find("Dad(Clone)") != null);
		Behavior dad = Find<Behavior>("Dad(Clone)");
		int score = Managers.Game.totalScore;

		FullShot("Dad(Clone)/Hips/Chest");
		// A full chest shot takes 40: 200 - 40 = 160, and 40 is added to the score.
		Assert.Equal(160, dad.lifePoints);
		Assert.Equal(score + 40, Managers.Game.totalScore);
		// Without a playing hit reaction, a second hit does nothing.
		FullShot("Dad(Clone)/Hips/Chest");
		Assert.Equal(160, dad.lifePoints);

		HitReactionPlays("Dad(Clone)");
		FullShot("Dad(Clone)/Hips/Chest/Head");
		Assert.Equal(80, dad.lifePoints);
		// The last 80 points go once Dad has reached his catch point.
		RunUntil(() => dad.currentPathPoint.IsCatchPoint());
		FullShot("Dad(Clone)/Hips/Chest/Head");

		Assert.True(dad == null);
		Assert.True(Managers.Controls.AreControlsEnabled());
		Assert.Equal(1f, Watch(W.ENNEMY_KILLED));
		Assert.NotNull(Program.Find("level/Obj2/battery(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void ArmourTakesTheHitUntilItBreaksAndTheWeaponArmOfAnAttackerDisarmsAndInterrupts()
	{
		StartRun();
		Kill("Dad(Clone)", 3);
		RunUntil(() => Program.Find("Mom(Clone)") != null);
		Behavior mom = Find<Behavior>("Mom(Clone)");
		HitReactionPlays("Mom(Clone)");

		FullShot("Mom(Clone)/Hips/Chest/Head");
		Assert.Equal(160, mom.lifePoints);
		Assert.Null(mom.armor[(int)ArmorLocation.HEAD]);
		Assert.Equal(1f, Watch(W.ARMOR_ELEMENT_DESTROYED));
		Weapon weapon = mom.GetComponentInChildren<Weapon>();
		// The hand shot disarms and interrupts only while Mom is acting.
		RunUntil(() => Watch(W.ENNEMY_ACTION) == 1f);
		FullShot("Mom(Clone)/Hips/Chest/Upper_Arm_R/Lower_Arm_R/Hand_R");

		Assert.Equal(160, mom.lifePoints);
		Assert.Equal(1f, Watch(W.DISARM_ENNEMY));
		Assert.Equal(1f, Watch(W.INTERRUPT_ENNEMY_ACTION));
		// The weapon no longer hangs under Mom.
		Assert.NotSame(mom.transform, weapon.transform.root);
		FullShot("Mom(Clone)/Hips/Chest/Head");
		Assert.Equal(80, mom.lifePoints);
		NoExceptions();
	}

	[Fact]
	public void AWeakShotDealsAQuarterAndTheScoreGrowsByThePlayerLevel()
	{
		Boot();
		// Skipping all three missions raises the player to level 2.
		foreach (Mission mission in Managers.MissionManager.currentMissions.ToArray())
			Managers.MissionManager.SkipMission(mission);
		Managers.MissionManager.RefreshMissions();
		Play();
		RunUntil(() => Program.Find("Dad(Clone)") != null);
		Behavior dad = Find<Behavior>("Dad(Clone)");
		int score = Managers.Game.totalScore;

		// 0.2 seconds of holding makes a weak shot.
		Shoot(hold: 0.2f);
		Do("collide prefabChewingBullet(Clone) Dad(Clone)/Hips/Chest");

		Assert.Equal(2, Managers.MissionManager.PlayerLevel);
		// A weak chest shot deals a quarter of 40: 200 - 10 = 190. The score gains 10 × level 2 =
		// 20.
		Assert.Equal(190, dad.lifePoints);
		Assert.Equal(score + 2 * 10, Managers.Game.totalScore);
		NoExceptions();
	}

	[Fact]
	public void TheHitIsTheShotJustFiredNotAMissedOneStillFlying()
	{
		StartRun();
		RunUntil(() => Program.Find("Dad(Clone)") != null);

		// This weak shot misses and is still flying when the full shot hits.
		Shoot(hold: 0.2f);
		FullShot("Dad(Clone)/Hips/Chest");

		// 160 is the full shot's 40; the weak shot's 10 would have left 190.
		Assert.Equal(160, Find<Behavior>("Dad(Clone)").lifePoints);
	}

	/// <summary>Whether the aiming line shows while the finger pulls the slingshot; then the finger lets go.</summary>
	bool Aiming(Renderer line)
	{
		Do("touch 640 240");
		Do("drag 640 150");
		Engine.Run(0.2f);
		bool shown = line.enabled;
		Do("release");
		Engine.Run(0.2f);
		return shown;
	}
}

/// <summary>Shots as a finger and the physics engine make them, for the shooting and destructible tests.</summary>
public abstract class ShootingTest : GameTest
{
	/// <summary>A shot held to full power, which the physics engine reports touching the target.</summary>
	protected void FullShot(string target)
	{
		// 1.2 seconds of holding reaches full power.
		Shoot(hold: 1.2f);
		Assert.Equal("ok", Do("collide prefabChewingBullet(Clone) " + target));
	}

	/// <summary>The hit reaction of an enemy plays from now on: a hit lets it be hit again.</summary>
	protected void HitReactionPlays(string enemy) => Do("state " + enemy + " 1 HitLayer.HitState");

	/// <summary>Waits for the enemy, then shoots its head until it is dead.</summary>
	protected void Kill(string enemy, int headShots)
	{
		RunUntil(() => Program.Find(enemy) != null);
		HitReactionPlays(enemy);
		for (int i = 0; i < headShots; i++)
			FullShot(enemy + "/Hips/Chest/Head");
		// headShots must be enough to remove the enemy.
		Assert.Null(Program.Find(enemy));
	}
}
