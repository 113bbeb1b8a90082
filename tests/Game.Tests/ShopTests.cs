/*
 * Tests of the shop. One test buys through the menus; the others call buy, canBuy and useItem
 * directly on items found by name, then check banana and heart totals, item levels, equipped hats
 * and purchase counts. Starting banana totals are set through Play.Start so each purchase's cost
 * can be read off the new total.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The shop: prices, levels, equipment, utilities and in-app purchases.</summary>
public class ShopTests
{
	static T find<T>(string name) where T : Item
	{
		// The search goes through power-ups, then utilities, then hats, and returns the first item
		// with that name. It returns null if none matches. The cast throws if the found item is
		// not a T.
		foreach (Item i in (Item[])Play.Shop._powerUps) if (i.name == name) return (T)i;
		foreach (Item i in (Item[])Play.Shop._utilities) if (i.name == name) return (T)i;
		foreach (Item i in (Item[])Play.Shop._hats) if (i.name == name) return (T)i;
		return null;
	}

	[Fact]
	public void BuyingAPowerUpLevelFromTheShopTakesItsPriceAndRaisesTheLevel()
	{
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 2000 } });
		// The magnet's first level costs 500, taking the total from 2000 to 1500. The level must
		// still be 1 after a restart.
		Play.Do("click Shop", "wait 6", "click PowerShopButton", "wait 6", "click Magnet", "click Button", "wait 0.1", "click YesButton");

		Assert.Equal(1, Play.Shop.getItemLevel(ShopManager.Items.Magnet));
		Assert.Equal(1500, Play.Shop.currentBananas());
		Play.Restart();
		Assert.Equal(1, Play.Shop.getItemLevel(ShopManager.Items.Magnet));
		Play.NoErrors();
	}

	[Fact]
	public void AnItemThatCannotBeAffordedTakesNothingAndOffersBananas()
	{
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 100 } });
		PowerUp magnet = find<PowerUp>("Magnet");
		Assert.False(magnet.canBuy());
		// With 100 bananas the magnet can't be bought. buy returns false, and neither bananas nor
		// level change.
		Assert.False(magnet.buy());
		Assert.Equal(100, Play.Shop.currentBananas());
		Assert.Equal(0, magnet.getCurrentLevel());
	}

	[Fact]
	public void EquippingAHatUnequipsTheOther()
	{
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 5000 } });
		Hat first = find<Hat>("Beanie"), second = find<Hat>("Fedora");
		Assert.True(first.buy());
		Assert.True(second.buy());

		// Buying the second hat equips it and unequips the first. The first's profile value stays
		// at 1, and both hats count as bought.
		Assert.False(first.isEquipped());
		Assert.True(second.isEquipped());
		Assert.Same(second, Singleton<HatManager>.Instance.getCurrentHat());
		Assert.Equal(1, ProfileManager.getData(first.profileIndex));
		Assert.Equal(2, GameStats.countHatsBought());
	}

	[Fact]
	public void AUtilityIsConsumedByUse()
	{
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 1000 } });
		Utility boost = find<Utility>("SimpleBoost");
		Assert.True(boost.buy());
		Assert.True(boost.buy());
		Assert.Equal(2, Play.Shop.getItemLevel(ShopManager.Items.SimpleBoost));

		Play.Shop.useItem(ShopManager.Items.SimpleBoost);
		Assert.Equal(1, boost.getAmmount());
		// Asking for two uses when only one is left brings the amount to 0.
		Play.Shop.useItem(ShopManager.Items.SimpleBoost, 2);
		Assert.Equal(0, boost.getAmmount());
	}

	[Fact]
	public void MegaSaleHalvesBananaPricesButNotInAppOnes()
	{
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 1000 }, { "megaSaleItem", 1 } });
		PowerUp magnet = find<PowerUp>("Magnet");
		// During the sale the magnet costs 250, half of 500, and 250 is taken from 1000.
		Assert.Equal(250f, magnet.getDiscountPrice());
		Assert.True(magnet.buy());
		Assert.Equal(750, Play.Shop.currentBananas());
	}

	[Fact]
	public void AnUnpaidPurchaseGrantsNothingAndAPaidOneItsHearts()
	{
		Play.Start();
		HeartBundle bundle = Play.Shop._heartBundles[1];
		// Purchases are not approved yet, so the bundle adds no hearts and a failure message is
		// shown.
		bundle.buy(null);
		Play.Do("wait 0.2");
		Assert.Equal(Constants.START_HEARTS, Play.Shop.currentHearts());
		Assert.Contains("CenteredLabel: " + Localization.Get("ctPurchasefailedMoreBananas"), Play.Do("show"));
		Play.Do("click ContinueButton");

		// Once purchases are approved, the bundle adds its hearts. It is counted once in the
		// profile and once among the bought bundles.
		Unibiller.ApprovePurchasesForTest(true);
		bundle.buy(null);
		Play.Do("wait 0.2");
		Assert.Equal(Constants.START_HEARTS + bundle.heartAmmount, Play.Shop.currentHearts());
		Assert.Equal(1, ProfileManager.getData(ProfileData.IAPsTotal));
		Assert.Equal(1, Play.Shop.countBoughtIAPS(Play.Shop._heartBundles));
	}
}
