using Prime31;
using UnityEngine;
using Xunit;

public class AndroidTests : GameTest
{
	/// <summary>
	/// Checks the title and the whole button list in order; the message is checked separately where
	/// a test needs it.
	/// </summary>
	static void Alert(string title, params string[] buttons) {
		Assert.Equal(title, EtceteraAndroid.alertTitle);
		Assert.Equal(buttons, EtceteraAndroid.alertButtons);
	}

	void ToShop() {
		ToMain(RuntimePlatform.Android);
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		Click("buttonShop01Renderer");
		To(LoopHandler.SHOP_ITEMS_STATE);
	}

	// Jobs 2 and 18: More games falls back to the Play store when Chartboost has none, Leaderboards opens them, Quit asks and quits
	[Fact]
	public void AndroidMainMenuMoreGamesOpensTheStoreLeaderboardsShowAndQuitAsksBeforeQuitting() {
		ToMain(RuntimePlatform.Android);
		AndroidStoreFacade.lastUrl = null; // the stand-in's record of earlier tests
		int boards = SocialGaming.showLeaderboardsCount;
		Click("buttonMoreGamesRenderer");
		// Plugin answers arrive on PluginMessages' Update, so a frame must pass before checking
		// what the game did with them.
		Wait(0.1f);
		Assert.Equal("market://search?q=pub:\"CyroLin Games\"", AndroidStoreFacade.lastUrl);
		Click("buttonSocialGamingRenderer");
		Assert.Equal(boards + 1, SocialGaming.showLeaderboardsCount);

		Click("buttonQuitRenderer");
		Alert("Quit Game", "Quit", "Cancel");
		// Pressing a button closes the alert, so the check after Escape sees a newly opened one.
		EtceteraAndroid.PressAlertButton("Cancel");
		Wait(0.1f);
		Assert.False(Application.quitRequested);
		// On Android, Escape opens the same quit alert instead of quitting at once.
		Host.Key(KeyCode.Escape);
		Alert("Quit Game", "Quit", "Cancel");
		EtceteraAndroid.PressAlertButton("Quit");
		Wait(0.1f);
		Assert.True(Application.quitRequested);
		NoErrors();
	}

	// Jobs 3 and 18: Clear data asks first (No keeps everything); its Clear button clears the settings (music back on)
	[Fact]
	public void AndroidSettingsClearDataAsksFirstAndOnlyItsClearButtonClearsTheSettings() {
		ToMain(RuntimePlatform.Android);
		Click("buttonSettingsRenderer");
		To(LoopHandler.SETTINGS_STATE);
		Click("buttonMusicOnRenderer");
		Assert.True(Shown("buttonMusicOffRenderer"));

		Click("buttonClearDataRenderer");
		Alert("Clear Data", "Clear", "No");
		EtceteraAndroid.PressAlertButton("No");
		Wait(0.1f);
		Assert.True(Shown("buttonMusicOffRenderer"));

		Click("buttonClearDataRenderer");
		EtceteraAndroid.PressAlertButton("Clear");
		Wait(0.1f);
		Assert.False(Shown("buttonMusicOffRenderer"));
		Assert.True(Get<AudioSource>("ASMusic").isPlaying);
		NoErrors();
	}

	// Jobs 4 and 18: Free coins has no video by default; a watched video adds its coins (saved); Share opens the share sheet
	[Fact]
	public void AndroidHubFreeCoinsVideoAddsSavedCoinsOnceWatchedAndShareOpensTheShareSheet() {
		ToMain(RuntimePlatform.Android);
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		Click("buttonFreeCoinsRenderer");
		Wait(0.1f);
		Alert("Video Unavailable", "Ok");

		ChartboostAndroid.CompleteRewardedVideo(50);
		Wait(0.1f);
		Assert.Equal("50", Text("textCoinsAvailable01"));
		Alert("New Reward:", "Ok");

		AndroidShareThisFacade.text = null; // the stand-in's record of earlier tests
		Click("buttonShareRenderer");
		Assert.Contains("play.google.com/store/apps/details?id=com.CyroLin.RocketRacer", AndroidShareThisFacade.text);
		NoErrors();

		Start(RuntimePlatform.Android);
		Assert.Equal(250, LoopHandler.availableCoins); // the video's 50 and the day's first share's 200
	}

	// Job 13 (Android): too few coins show "Need more Coins?"; its Get Coins! opens the coin shop
	[Fact]
	public void AndroidShopTooFewCoinsAskNeedMoreCoinsWhoseGetCoinsOpensTheCoinShop() {
		ToShop();
		Click("buttonItemPurchase02Renderer");
		Alert("Need more Coins?", "Ok", "Get Coins!");
		Assert.Equal("Earn 1000 coins to upgrade.", EtceteraAndroid.alertMessage);
		// Still level 1, because the refused purchase upgraded nothing.
		Assert.Equal(1, LoopHandler.starsLevel);

		EtceteraAndroid.PressAlertButton("Get Coins!");
		To(LoopHandler.SHOP_COINS_STATE);
		Assert.True(Shown("buttonCoinsPurchase01Renderer"));
		NoErrors();
	}

	// Jobs 14 and 18: billing answers unpaid ("Purchase Failed"); a completed purchase is consumed, adds its pack once and is saved
	[Fact]
	public void AndroidCoinShopUnpaidPackFailsAndACompletedPurchaseAddsItsCoinsOnceAndSavesThem() {
		ToShop();
		Click("buttonBuyCoinsRenderer");
		To(LoopHandler.SHOP_COINS_STATE);
		Click("buttonCoinsPurchase02Renderer");
		Wait(0.1f);
		Alert("Purchase Failed", "Ok");
		Assert.Equal("0", Text("textCoinsAvailable03"));

		GoogleIAB.CompletePurchase("YOUR_PURCHASE_ID_02"); // the player pays for pack 02 in the store
		// Half a second covers two deliveries: the purchase answer, then the consume answer posted
		// from its handler. Update clears the queue before calling handlers, so that answer waits
		// a frame.
		Wait(0.5f);
		Assert.Equal("15000", Text("textCoinsAvailable03"));
		Assert.Empty(GoogleIAB.owned);
		NoErrors();

		Start(RuntimePlatform.Android);
		// After the restart the coins stay at 15000, not 30000: the consumed purchase is no longer
		// owned, so nothing is added twice.
		Wait(1);
		Assert.Equal(15000, LoopHandler.availableCoins);
		Assert.Equal(15000, PlayerPrefs.GetInt("availableCoins"));
		NoErrors();
	}
}
