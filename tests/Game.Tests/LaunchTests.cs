using System.IO;
using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchLandsOnTheMenuWithDefaultsUserIdAndServerPrices()
	{
		Boot();
		// The user id and the server's prices are asserted only after the shop user has been
		// retrieved.
		RunUntil(() => Watch(W.SHOP_USER_RETRIEVED) == 1f);

		Assert.Contains("MainMenu(Clone)/Batteries/Count: \"50\"", Screen);
		Assert.Equal(0.5f, Watch(W.SOUND_VOLUME));
		Assert.True(Watch(W.SHOP_USER_ID) > 0f);
		Assert.Equal(ProductType.UPGRADE, Managers.TAM.TypeForProduct("slingshot"));
		Assert.Equal(450, Managers.TAM.PriceForProduct("slingshot"));
		Assert.Contains("450", File.ReadAllText(Path.Combine(Application.persistentDataPath, "pricesv2.plist")));
		NoExceptions();
	}

	[Fact]
	public void ABrokenPriceFileFallsBackToTheBundledCopy()
	{
		Boot();
		// Garbage over the saved server price file: reloading must give the bundled 500, not the
		// server's 450.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "pricesv2.plist"), "not a plist");

		Managers.ConfigurationUpdater.LoadConfiguration();

		Assert.Equal(500, Managers.TAM.PriceForProduct("slingshot"));
	}
}
