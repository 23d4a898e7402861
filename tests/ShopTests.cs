using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// Job 13 (issue 3): an upgrade costs its price and raises its level, which is saved; too few coins buy nothing; Back returns to the hub
	[Fact]
	public void BuyingAnUpgradeTakesItsPriceAndRaisesItsSavedLevelTooFewCoinsBuyNothingAndBackReturnsToTheHub() {
		ToMain();
		// Set in memory after ToMain, so the shop reads 1500.
		LoopHandler.availableCoins = 1500; // many races' worth of coins
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		Click("buttonShop01Renderer");
		To(LoopHandler.SHOP_ITEMS_STATE);
		Assert.Equal("1000", Text("textItem01Cost"));
		Assert.Equal("1500", Text("textCoinsAvailable02"));
		Assert.False(Get<SpriteRenderer>("eItem01LevelsRendererList[0]").enabled);

		// 1500 - 1000 leaves 500, and the next level costs 2000.
		Click("buttonItemPurchase01Renderer");
		Assert.Equal("500", Text("textCoinsAvailable02"));
		Assert.Equal("2000", Text("textItem01Cost"));
		Assert.True(Get<SpriteRenderer>("eItem01LevelsRendererList[0]").enabled);
		Assert.False(Get<SpriteRenderer>("eItem01LevelsRendererList[1]").enabled);

		// 500 is below 2000, so nothing changes.
		Click("buttonItemPurchase01Renderer");
		Assert.Equal("500", Text("textCoinsAvailable02"));
		Assert.Equal("2000", Text("textItem01Cost"));
		Assert.False(Get<SpriteRenderer>("eItem01LevelsRendererList[1]").enabled);

		Click("buttonBack06Renderer");
		To(LoopHandler.GAME_HUB_STATE);
		Assert.Equal("500", Text("textCoinsAvailable01"));
		NoErrors();

		// A fresh Start reads back the saved level and coins.
		Start();
		Assert.Equal(2, LoopHandler.coinsLevel);
		Assert.Equal(500, LoopHandler.availableCoins);
	}

	// Job 13 rules: the page toggle shows the second page; the buy that reaches MAX_POW_LEVEL (6) shows "max", then nothing more is sold
	[Fact]
	public void PageToggleShowsTheSecondPageAndAnUpgradeAtTheTopLevelShowsMaxAndSellsNoMore() {
		Start();
		// Written after Start and saved, so the game reads them.
		PlayerPrefs.SetInt("timeSlowLevel", 5); // four upgrades and many races away
		PlayerPrefs.SetInt("availableCoins", 100000);
		PlayerPrefs.Save();
		ToMain();
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		Click("buttonShop01Renderer");
		To(LoopHandler.SHOP_ITEMS_STATE);
		Assert.False(Shown("buttonItemPurchase10Renderer"));

		Click("buttonShopExtenderRenderer");
		Assert.True(Shown("buttonItemPurchase10Renderer"));
		Assert.False(Shown("buttonItemPurchase01Renderer"));
		Assert.Equal("Page 01", Text("textShopExtender"));
		Assert.Equal("5000", Text("textItem10Cost"));

		Click("buttonItemPurchase10Renderer");
		// 100000 - 5000 leaves 95000, and the level is now 6.
		Assert.Equal("max", Text("textItem10Cost"));
		Assert.Equal("95000", Text("textCoinsAvailable02"));
		for (int i = 0; i < 5; i++) Assert.True(Get<SpriteRenderer>("eItem10LevelsRendererList[" + i + "]").enabled);

		// At the top level a buy spends nothing.
		Click("buttonItemPurchase10Renderer");
		Assert.Equal("95000", Text("textCoinsAvailable02"));
		Assert.Equal(6, LoopHandler.timeSlowLevel);

		Click("buttonShopExtenderRenderer");
		Assert.True(Shown("buttonItemPurchase01Renderer"));
		Assert.Equal("Page 02", Text("textShopExtender"));
		NoErrors();
	}

	// Job 14 (editor): Buy coins opens the coin shop, where each shown pack adds its coins; Back returns to the item shop
	[Fact]
	public void BuyCoinsOpensTheCoinShopWhoseShownPacksAddTheirCoinsInTheEditorAndBackReturnsToTheItemShop() {
		ToMain();
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		Click("buttonShop01Renderer");
		To(LoopHandler.SHOP_ITEMS_STATE);
		Click("buttonBuyCoinsRenderer");
		To(LoopHandler.SHOP_COINS_STATE);
		Assert.False(Shown("buttonItemPurchase01Renderer"));

		int[] packs = { 5000, 15000, 50000, 100000 }; // the coin shop hides pack 05 itself (_Run/LoopHandler.cs:118)
		int total = 0;
		for (int i = 0; i < 4; i++) {
			Click("buttonCoinsPurchase0" + (i + 1) + "Renderer");
			// Gives the purchase time to apply.
			Wait(0.1f);
			total += packs[i];
			// A running sum of 5000, 20000, 70000 and 170000, so the test starts with no coins.
			Assert.Equal("" + total, Text("textCoinsAvailable03"));
		}

		Click("buttonBack07Renderer");
		To(LoopHandler.SHOP_ITEMS_STATE);
		Assert.Equal("" + total, Text("textCoinsAvailable02"));
		NoErrors();
	}
}
