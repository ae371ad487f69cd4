using System.Linq;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>Play in the first room with any ammo: the shot fired last, and what it touches as the physics engine reports it.</summary>
public abstract class RoomPlayTest : ShootingTest
{
	/// <summary>The flying shot touches the object at the path (the start's collide, with the shot fired last).</summary>
	protected static void HitWithShot(string path)
	{
		// The shot fired last is the last launched one whose collider is still on. Last throws
		// when no shot matches, so a test must have shot first.
		baseProjectile shot = Object.FindSceneObjectsOfType(typeof(baseProjectile)).Cast<baseProjectile>().Last(p => p.launched && p.collider.enabled);
		Physics.Collide(shot.gameObject, Program.Find(path));
		// One step lets the reported touch take effect, so callers can read life points right
		// after.
		Engine.Step();
	}

	/// <summary>The enemy of the model, once it has come in.</summary>
	protected static Behavior Enemy(string model)
	{
		// Enemies come in as clones, so this waits until the "(Clone)" object exists.
		RunUntil(() => Program.Find(model + "(Clone)") != null);
		return Find<Behavior>(model + "(Clone)");
	}

	/// <summary>One special ammo in the stock, loaded with its HUD button.</summary>
	protected void Load(ProjectileType type, string button)
	{
		Managers.Game.bonusInventory.AddBonus(type);
		// The step comes between adding and clicking, as in the two-bonus test, so the HUD slot is
		// there to click.
		Engine.Step();
		Do("click " + button);
	}

	protected static Slingshot Slingshot => Managers.Controls.slingshotComponent;
}

public class SpecialAmmoTests : RoomPlayTest
{
	[Fact]
	public void APelletShotGoesIntoTheStockItsButtonLoadsItAndTheBombaBlastsAllAround()
	{
		StartRun();
		Shoot();
		HitWithShot("level/Obj5/bomba(Clone)");
		Engine.Step();
		Assert.Contains("GameHUD(Clone)/Pellets/BombaSlot/Bomba/Count: \"1\"", Screen);
		Assert.NotNull(Program.Find("level/Obj5/nitrogen(Clone)"));

		Do("click Bomba");
		Assert.Equal(ProjectileType.bomba, Slingshot.currentProjectile);
		Assert.DoesNotContain("BombaSlot", Screen);

		Behavior dad = Enemy("Dad");
		// Dad is shot only once he is nearer than z 4.5.
		RunUntil(() => dad.transform.position.z < 4.5f);
		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest");
		Engine.Run(2f);
		Assert.Equal(100, dad.lifePoints);
		Assert.Contains("GameHUD(Clone)/Candies/Count: \"5\"", Screen);
		Assert.Equal(150f, Find<Destructible>("level/Sofa").lifePoints);
		NoExceptions();
	}

	[Fact]
	public void UsingABonusTakesOneFromTheStockForThreeShotsThenTheDefaultComesBack()
	{
		StartRun();
		Managers.Game.bonusInventory.UseBonus(ProjectileType.bomba);
		Assert.Equal(ProjectileType.prefabChewingBullet, Slingshot.currentProjectile);

		// Two bombas go in the stock and clicking loads one, so the count shows 1.
		Managers.Game.bonusInventory.AddBonus(ProjectileType.bomba);
		Managers.Game.bonusInventory.AddBonus(ProjectileType.bomba);
		Engine.Step();
		Do("click Bomba");
		Assert.Equal(1f, Watch(W.PELLET_BOMBA_COUNT));
		Assert.Contains("GameHUD(Clone)/Pellets/BombaSlot/Bomba/Count: \"1\"", Screen);
		// One bonus lasts three shots, and the fourth shot is the default pellet again.
		for (int shot = 0; shot < 3; shot++)
		{
			Assert.Equal(ProjectileType.bomba, Slingshot.currentProjectile);
			Shoot();
		}
		Assert.Equal(ProjectileType.prefabChewingBullet, Slingshot.currentProjectile);
		Assert.Equal(3f, Watch(W.PELLET_BOMBA_USED));
		NoExceptions();
	}

	[Fact]
	public void AcidDissolvesArmourWithoutWoundingAndWoundsTheUnarmoured()
	{
		StartRun();
		Behavior mom = Enemy("Mom"), dad = Enemy("Dad");
		Load(ProjectileType.acide, "Acide");
		Shoot();
		HitWithShot("Mom(Clone)/Hips/Chest");
		Assert.Equal(160, mom.lifePoints);
		Assert.Equal(1f, Watch(W.ARMOR_ELEMENT_DESTROYED));
		Engine.Run(3.5f);
		Assert.False(mom.IsArmored());

		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest");
		Assert.Equal(180, dad.lifePoints);
		NoExceptions();
	}

	[Fact]
	public void NitrogenFreezesAnEnemyInIceAndAShotAtTheIceKnocksHimOut()
	{
		StartRun();
		Behavior dad = Enemy("Dad");
		Load(ProjectileType.azote, "Azote");
		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest");
		// After 0.6 s, z must stay the same over the next 0.3 s, proving Dad is frozen.
		Engine.Run(0.6f);
		float z = dad.transform.position.z;
		Engine.Run(0.3f);
		Assert.Equal(z, dad.transform.position.z);
		Assert.False(dad.CanBeHit());

		Shoot();
		// Two shots at the block: the first swaps its material, and the second removes Dad.
		HitWithShot("Dad(Clone)/FX_Freeze(Clone)/FreezeBlock");
		Assert.StartsWith("Ice2", Find<MeshRenderer>("Dad(Clone)/FX_Freeze(Clone)/FreezeBlock").material.name);
		Shoot();
		HitWithShot("Dad(Clone)/FX_Freeze(Clone)/FreezeBlock");
		Engine.Step();
		// A destroyed Unity object compares false, so this checks that Dad is gone.
		Assert.False(dad);
		Assert.Equal(1f, Watch(W.ENNEMY_KILLED));
		NoExceptions();
	}

	[Fact]
	public void UnshotIceMeltsAfterTheFreezeAndTheEnemyWalksOn()
	{
		StartRun();
		Behavior dad = Enemy("Dad");
		Load(ProjectileType.azote, "Azote");
		Shoot();
		HitWithShot("Dad(Clone)/Hips/Chest");
		// After 3.5 s the freeze effect is gone, Dad moves to a lower z, and his chest collider is
		// on again.
		Engine.Run(3.5f);
		Assert.Null(Program.Find("Dad(Clone)/FX_Freeze(Clone)"));
		float z = dad.transform.position.z;
		Engine.Run(0.5f);
		Assert.True(dad.transform.position.z < z);
		Assert.True(Find<Collider>("Dad(Clone)/Hips/Chest").enabled);
		NoExceptions();
	}

	[Fact]
	public void APigeonShotAwayFromAnEnemyTurnsToHimAndFliesOnAfterTheHit()
	{
		StartRun();
		Behavior dad = Enemy("Dad");
		Load(ProjectileType.pigeon, "Pigeon");
		// The shot is aimed aside (dx 200). The x check proves it left away from Dad before
		// turning to him.
		Shoot(dx: 200);
		PigeonProjectile pigeon = Object.FindSceneObjectsOfType(typeof(PigeonProjectile)).Cast<PigeonProjectile>().Single(p => p.launched);
		Transform head = CharacterHelper.GetHeadTransform(dad.gameObject);
		Assert.True(pigeon.transform.position.x < -0.2f);
		PlayUntil(() => Vector3.Distance(pigeon.transform.position, head.position) <= 0.3f, 2f);

		HitWithShot("Dad(Clone)/Hips/Chest/Head");
		Assert.Equal(80, dad.lifePoints);
		Assert.Equal(1f, Watch(W.ENNEMY_PIGEONED));
		Vector3 at = pigeon.transform.position;
		Engine.Run(0.2f);
		// The pigeon must still exist and keep moving after the hit.
		Assert.True(pigeon && Vector3.Distance(pigeon.transform.position, at) > 0f);
		NoExceptions();
	}

	[Fact]
	public void APigeonThatHitsAnEnemyFliesOnToTheNextOne()
	{
		StartRun();
		Behavior dad = Enemy("Dad");
		Behavior mom = Enemy("Mom");
		Load(ProjectileType.pigeon, "Pigeon");
		Shoot(dx: 200);
		baseProjectile pigeon = InFlight();
		Transform dadHead = CharacterHelper.GetHeadTransform(dad.gameObject);
		PlayUntil(() => Vector3.Distance(pigeon.transform.position, dadHead.position) <= 0.3f, 2f);
		HitWithShot("Dad(Clone)/Hips/Chest/Head");

		Transform momHead = CharacterHelper.GetHeadTransform(mom.gameObject);
		PlayUntil(() => Vector3.Distance(pigeon.transform.position, momHead.position) <= 0.3f, 2f);
		NoExceptions();
	}
}
