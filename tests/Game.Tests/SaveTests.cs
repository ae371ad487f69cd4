using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class SaveTests : GameTest
{
	[Fact]
	public void ProgressAndTheSoundSettingAreTheSameAfterARestart()
	{
		Boot();
		// Waits for the server's price, so the slingshot costs 450: 1000 - 450 = 550.
		RunUntil(() => Managers.TAM.PriceForProduct("slingshot") == 450);
		Managers.GameWatches.incrementWatch(W.CURRENT_CANDIES, 1000);
		Managers.GameWatches.incrementWatch(W.BATTERY_COUNT, 7);
		Managers.GameWatches.incrementWatch(W.CANDY_COLLECTED, 50);
		Do("click ShopButton");
		Do("click ButtonPanel/Buy");
		Do("click CloseShop");
		Do("click OptionsButton");
		// The sound button answers only while the options are open; the wait lets them open.
		Do("wait 1");
		Do("click SoundButton");

		Boot();

		Assert.Contains("MainMenu(Clone)/Candies/Count: \"550\"", Screen);
		// The starting 50 plus 7.
		Assert.Contains("MainMenu(Clone)/Batteries/Count: \"57\"", Screen);
		Assert.Equal(1f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
		// Fifty collected candies finish the "Collect 50 candies" mission.
		Assert.True(Managers.MissionManager.currentMissions[1].finished);
		Assert.Equal(1f, AudioListener.volume);
		NoExceptions();
	}

	[Fact]
	public void WatchTotalsSavedByOneGameWatchesAreReadByTheNextWhileRunValuesStartFresh()
	{
		Boot();
		Managers.GameWatches.StartRun();
		Managers.GameWatches.incrementWatch(W.ENNEMY_KILLED, 3);
		Managers.GameWatches.SaveWatches();
		// Counted after the save, so the next boot loses it.
		Managers.GameWatches.incrementWatch(W.COON_HIT, 1);

		Boot();

		Assert.Equal(3f, Watch(W.ENNEMY_KILLED));
		// The run value starts at 0 while the total keeps 3.
		Assert.Equal(0f, Managers.GameWatches.getWatch(W.ENNEMY_KILLED, false));
		Assert.Equal(0f, Watch(W.COON_HIT));
	}

	[Fact]
	public void TheSoundButtonOfTheOptionsTurnsTheVolumeUp()
	{
		Boot();
		Do("click OptionsButton");
		Do("wait 1");

		Do("click SoundButton");

		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1f, Watch(W.SOUND_VOLUME));
		Assert.Contains("SoundButton/SoundUp: [menu_icon_sound_up]", Screen);
		Assert.DoesNotContain("SoundButton/SoundLow", Screen);
	}

	[Fact]
	public void TheSoundCyclesHalfFullOffOnlyWhileTheOptionsAreOpen()
	{
		Boot();

		Do("click SoundButton");
		Assert.Equal(0.5f, AudioListener.volume);
		Do("click OptionsButton");
		Do("wait 1");
		// The volume goes 0.5 to 1, then 1 to 0.
		Do("click SoundButton");
		Do("click SoundButton");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("SoundButton/SoundOff: [menu_icon_sound_off]", Screen);
		Do("click SoundButton");
		Assert.Equal(0.5f, AudioListener.volume);
	}
}
