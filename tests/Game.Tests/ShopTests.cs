using UnityEngine;
using Xunit;
using W = GameWatches.GameWatch;

public class ShopTests : GameTest
{
	/// <summary>Boots, waits for the server's prices (slingshot level 2 at 450), gives the candies as a run would have, and opens the shop from the menu.</summary>
	void OpenShopWith(float candies)
	{
		Boot();
		// Waits for the server's price of 450 before buying.
		RunUntil(() => Managers.TAM.PriceForProduct("slingshot") == 450);
		Managers.GameWatches.incrementWatch(W.CURRENT_CANDIES, candies);
		Do("click ShopButton");
	}

	/// <summary>Turns the category wheel by a finger drag, one step a category (SHOP_CAT_1 to _6).</summary>
	void Turn(int categories)
	{
		Do("touch Wheel");
		Do("drag 0 " + categories * 120);
		Do("release");
	}

	[Fact]
	public void AnUpgradeIsBoughtWithCandies()
	{
		OpenShopWith(1000);

		Do("click ButtonPanel/Buy");

		// 1000 - 450 = 550.
		Assert.Contains("Shop(Clone)/Candies/Count: \"550\"", Screen);
		Assert.Contains("ShopSticker/Title: \"Slingshot level 3\"", Screen);
		Assert.Contains("ShopSticker/Upgrades/Levels/Level2: [menu_shop_level]", Screen);
		Do("click CloseShop");
		Do("wait 2");
		Assert.Contains("MainMenu(Clone)/Candies/Count: \"550\"", Screen);
		Assert.Equal(1f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
		NoExceptions();
	}

	[Fact]
	public void TheSecondCardIsBoughtByItsOwnButton()
	{
		OpenShopWith(1000);

		// The second card is the tazer; the slingshot stays at 0.
		Do("click ShopSticker[2]/ButtonPanel/Buy");

		Assert.Equal(0f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
		Assert.Equal(1f, Watch(W.TAZER_UPGRADE_LEVEL));
	}

	[Fact]
	public void TheWheelShowsEachCategoryAndLockedProjectilesCannotBeBought()
	{
		OpenShopWith(5000);

		// One step from the first category lands on the acid, locked below player level 2.
		Turn(1);

		Assert.Contains("ShopSticker/Title: \"Acid level 2\"", Screen);
		Assert.Contains("ShopSticker/Locked/Text: \"Unlocks at level 2\"", Screen);
		Assert.DoesNotContain("Buy/Label", Screen);
		// Turning back past the first category wraps to the last, the batteries.
		Turn(-2);
		Assert.Contains("ShopSticker/Title: \"Batteries\"", Screen);
	}

	[Fact]
	public void TheCandiesCategoryShowsItsPromoBadge()
	{
		OpenShopWith(0);

		Assert.Contains("Shop(Clone)/Wheel/Promo5: [menu_shop_promo]", Screen);
		Assert.DoesNotContain("Wheel/Promo1", Screen);
		NoExceptions();
	}

	[Fact]
	public void AConsumableAddsToItsStock()
	{
		// 300 candies buy 5 batteries: 50 + 5 = 55, nothing left.
		OpenShopWith(300);
		Turn(-1);

		Do("click ButtonPanel/Buy");

		Assert.Contains("ShopSticker/Upgrades/Quantity: \"55\"", Screen);
		Assert.Equal(0f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(55f, Watch(W.BATTERY_COUNT));
	}

	[Fact]
	public void ANonConsumableIsBoughtOnceThenEquippedAndUnequipped()
	{
		OpenShopWith(5000);
		Turn(2);

		Do("click ButtonPanel/Buy");
		// A second purchase of the gadget, made directly, is not charged again.
		Managers.TAM.Purchase("gadget_trajectory");

		// Charged once: 5000 - 2400 = 2600.
		Assert.Equal(2600f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(1f, Watch(W.TRAJECTORY_GADGET_BOUGHT));
		Do("click Equip");
		Assert.Contains("Equip/Label: \"Unequip\"", Screen);
		Assert.Equal(Gadget.TRAJECTORY, Managers.Game.equipedGadget);
		Do("click Equip");
		Assert.Contains("Equip/Label: \"Equip\"", Screen);
		Assert.Equal(Gadget.NONE, Managers.Game.equipedGadget);
		// Two more steps away, the gadget's equip button is gone.
		Turn(2);
		Assert.DoesNotContain("Equip/Label", Screen);
	}

	[Fact]
	public void UpgradesStopAtTheirCap()
	{
		Boot();
		// From level 3, one purchase reaches the cap of 4, and no further buy is offered.
		Managers.GameWatches.setWatchValue(W.SLINGSHOT_UPGRADE_LEVEL, 3);
		Managers.GameWatches.incrementWatch(W.CURRENT_CANDIES, 10000);
		Do("click ShopButton");

		Do("click ButtonPanel/Buy");

		Assert.Equal(4f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
		Assert.Contains("ShopSticker/Upgrades/Levels/Level5: [menu_shop_level]", Screen);
		Assert.DoesNotContain("Buy/Label: \"10000\"", Screen);
	}

	[Fact]
	public void NotEnoughCandiesOffersTheSmallestCandyPack()
	{
		OpenShopWith(100);

		// 100 candies are under the 450 price.
		Do("click ButtonPanel/Buy");

		Assert.Contains("PopupMenu(Clone)/Child/Title/Label: \"Not enough candies\"", Screen);
		Assert.Contains("PreviewTitle/Label: \"Bag of candies\"", Screen);
		Do("click PopupClose");
		Assert.DoesNotContain("PopupMenu", Screen);
		Assert.Equal(100f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(0f, Watch(W.SLINGSHOT_UPGRADE_LEVEL));
	}

	[Fact]
	public void ARealMoneyProductGoesToTheBillingWhichLeavesItUnpaid()
	{
		OpenShopWith(0);
		// Four steps reach a real-money product.
		Turn(4);

		Do("click ButtonPanel/Buy");
		Do("wait 0.1");

		Assert.Equal(0f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(0f, Watch(W.SHOP_PURCHASES_COUNT));
		// The interaction blocker is removed once the billing answers.
		Assert.Null(Program.Find("DisableInteractions(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void RestoreAndTheFreeCandiesVideoGrantNothing()
	{
		OpenShopWith(0);

		Do("click Restore");
		Do("click FreeCandies");
		Do("wait 0.5");

		Assert.Equal(0f, Watch(W.CURRENT_CANDIES));
		Assert.Equal(50f, Watch(W.BATTERY_COUNT));
		Assert.Equal(0f, Watch(W.STOP_AD_PACK_BOUGHT));
		Assert.DoesNotContain("PopupMenu", Screen);
		NoExceptions();
	}
}
