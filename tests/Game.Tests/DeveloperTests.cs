using System.Linq;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

/// <summary>The level-design test scene, as the start loads it with GAME_SCENE=LDTest: its LDTest
/// object plays tier 3's first room (Dad, Mom and Brother at once, then Sister).</summary>
static class LDScene
{
	public static void Boot(System.Action boot)
	{
		System.Environment.SetEnvironmentVariable("GAME_SCENE", "LDTest");
		// The finally clears the variable even when boot throws, so later tests boot the usual
		// scene.
		try { boot(); }
		finally { System.Environment.SetEnvironmentVariable("GAME_SCENE", null); }
	}
}

public class DeveloperTests : GameTest
{
	public override void Dispose()
	{
		// These are static, so they are reset for the next test: a plain device, no pad, a release
		// build.
		SystemInfo.deviceModel = "Player stand-in";
		Input.joysticks = new string[0];
		Engine.DebugBuild = false;
		base.Dispose();
	}

	[Fact]
	public void TheXperiaPlayPadStartsARunAimsFiresAndPauses()
	{
		// This model with this pad name is what turns the pad on; another pad on another phone is
		// ignored.
		SystemInfo.deviceModel = "Sony Ericsson R800i";
		Input.joysticks = new[] { "Xperia Play" };
		Boot();
		Do("key joystick button 14");   // confirms the Xperia gift popup
		Do("key joystick button 14");   // Play, where the menu's pad cursor starts
		RunUntil(() => Managers.Game.isInGame());
		Engine.Run(1f);

		// Holding button 11 for 0.5 s with the stick at -0.6 charges the shot; letting go fires it
		// at over 30% power.
		Do("keydown joystick button 11");
		Do("axis Vertical1 -0.6");
		Do("wait 0.5");
		Do("keyup joystick button 11");
		// Button 3 opens the pause menu.
		Do("key joystick button 3");

		Assert.Equal(1f, Watch(W.PROJECTILE_FIRED));
		Assert.True(InFlight().currentPercentPower > 0.3f);
		Assert.Contains("PauseMenu(Clone)/PausePanel/Title: \"Pause\"", Screen);
		NoExceptions();
	}

	[Fact]
	public void APadOnAnotherPhoneIsIgnored()
	{
		Input.joysticks = new[] { "Some pad" };
		StartRun();
		Do("key joystick button 3");

		Assert.False(Managers.Controls.padControlStatus);
		Assert.DoesNotContain("PauseMenu", Screen);
	}

	[Fact]
	public void TheCheatOverlayOfADebugBuildGivesCandiesAndLosesTheRun()
	{
		Engine.DebugBuild = true;
		StartRun();
		Do("click ");   // the blank corner button opens the overlay
		Do("click Add Canddies");
		RunUntil(() => Screen.Contains("GameHUD(Clone)/Candies/Count: \"10000\""));

		Do("click Loose");
		RunUntil(() => Managers.Game.State is LoseState);
		Assert.Contains("Debrief(Clone)/Picture: [menu_lose_father]", Screen);
		NoExceptions();
	}

	[Fact]
	public void AReleaseBuildHasNoCheatOverlay()
	{
		Boot();
		Do("click ");
		Do("click Add Canddies");

		Assert.Equal(0f, Watch(W.CURRENT_CANDIES));
		Assert.Null(Object.FindObjectOfType(typeof(CheatManager)));
	}

	[Fact]
	public void TheLevelDesignSceneStartsItsRoomDirectly()
	{
		LDScene.Boot(Boot);
		// Dad, Mom and Brother come at once; Sister only comes later.
		RunUntil(() => Managers.Game.currentLevelComponent.characters.Count == 3);

		Assert.Contains("GameHUD(Clone)/PausePanel/PauseButton", Screen);
		Assert.DoesNotContain("MainMenu", Screen);
		Assert.True(Managers.Game.isInGame());
		Assert.Equal(new[] { "Dad(Clone)", "Brother(Clone)", "Mom(Clone)" }, Managers.Game.currentLevelComponent.characters.Select(c => c.name));
		NoExceptions();
	}
}
