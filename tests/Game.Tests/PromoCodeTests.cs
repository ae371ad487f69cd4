using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class PromoCodeTests : GameTest
{
	const string Popup = "PopupMenu(Clone)/Child/";
	const string Unlocked = "Managers/UnlockedPromoCode(Clone)/PromoCodeUnlockScreen/Screen/";

	/// <summary>Boots, opens the shop, turns its wheel to the bonus category (the fourth of six,
	/// 120 pixels each) and types the code into the promo code card, then Enter.</summary>
	void EnterCode(string code, bool boot = true)
	{
		if (boot)
		{
			Boot();
			Do("click ShopButton");
			Do("touch Wheel");
			// Three steps of 120 pixels, from the first category to the fourth.
			Do("drag 0 360");
			Do("release");
		}
		Do("type PromoCode " + code);
		// Waits for whichever answer comes: the unlock screen or an error popup.
		RunUntil(() => Screen.Contains(Unlocked) || Screen.Contains(Popup + "Title"));
	}

	[Fact]
	public void AKnownCodeGivesItsRewardOnTheUnlockScreen()
	{
		EnterCode("BATTERIES20");

		Assert.Contains(Unlocked + "WinCount: \"20 Batteries\"", Screen);
		// The starting 50 batteries plus the code's 20.
		Assert.Equal(70, Watch(W.BATTERY_COUNT));
		Do("click PromoCodeUnlockScreen/Screen/Close");
		Assert.DoesNotContain(Unlocked, Screen);
		NoExceptions();
	}

	[Fact]
	public void AWrongCodeShowsTheErrorPopup()
	{
		EnterCode("NOTACODE");

		Assert.Contains(Popup + "Text/Label: \"This code is not valid.\"", Screen);
		Assert.Equal(50, Watch(W.BATTERY_COUNT));
		Assert.False(Managers.TAM.IsPromoCodeUnlocked("promo_batteries"));
		Do("click PopupClose");
		Assert.DoesNotContain(Popup, Screen);
	}

	[Fact]
	public void ACodeWorksOnceAndItsRewardOutlivesARestart()
	{
		EnterCode("BATTERIES20");
		// The reward is read back from the saves.
		Boot();
		Assert.Equal(70, Watch(W.BATTERY_COUNT));

		// A used code is refused after a reboot too.
		EnterCode("BATTERIES20");
		Assert.Contains(Popup + "Text/Label: \"This code is not valid.\"", Screen);
		Assert.Equal(70, Watch(W.BATTERY_COUNT));
		Do("click PopupClose");
	}

	[Fact]
	public void OnceEveryGiftIsTakenAnyCodeIsRefused()
	{
		EnterCode("WELCOMEPACK");
		Assert.Equal(70, Watch(W.BATTERY_COUNT));
		Assert.Equal(1000, Watch(W.CURRENT_CANDIES));
		Do("click PromoCodeUnlockScreen/Screen/Close");

		// No reboot: the shop is still on the bonus category.
		EnterCode("WELCOMEPACK", false);
		Assert.Contains(Popup + "Text/Label: \"This code is not valid.\"", Screen);
		Assert.Equal(1000, Watch(W.CURRENT_CANDIES));
		Do("click PopupClose");
	}
}
