/*
 * Sets up the main controller once, when Unity calls Awake on the LoopHandler component. It first
 * caches the transforms, colliders and handler scripts that later code reaches through fields. It
 * then measures the screen to pick an aspect-ratio bucket and a uniform scale, and classifies the
 * platform. On Android and Windows it estimates screen size and hardware strength to choose a
 * graphics quality tier, and on Android it attaches ad, alert and billing handlers before starting
 * those services. Only after these fields are set does it load user data, lay out and activate the
 * UI, place the UI camera and prepare gamepad input.
 */
using UnityEngine;
using System;
using AppBrainSdk;
using Prime31;

public partial class LoopHandler : MonoBehaviour
{

	
	/// <summary>
	/// Unity calls Awake once per instance, before any Start; being virtual, a subclass can
	/// override it and call this base version to keep the setup below.
	/// </summary>
	public virtual void Awake()
	{
		// Each renderer field leads to its GameObject, and GetComponent fetches a sibling
		// component from it once here. GetComponent yields null when the GameObject has no such
		// component, so each listed object needs the matching Transform, Collider2D or script for
		// its cached field to be usable.
		eGameTitleTransform = eGameTitleRenderer.GetComponent<Transform>();
		buttonRemoveAdsTransform = buttonRemoveAdsRenderer.GetComponent<Transform>();
		buttonBuyCoinsTransform = buttonBuyCoinsRenderer.GetComponent<Transform>();
		buttonStartCollider = buttonStartRenderer.GetComponent<Collider2D>();
		buttonMoreGamesCollider = buttonMoreGamesRenderer.GetComponent<Collider2D>();
		buttonSocialGamingCollider = buttonSocialGamingRenderer.GetComponent<Collider2D>();
		buttonSettingsCollider = buttonSettingsRenderer.GetComponent<Collider2D>();
		buttonQuitCollider = buttonQuitRenderer.GetComponent<Collider2D>();
		buttonClearDataCollider = buttonClearDataRenderer.GetComponent<Collider2D>();
		buttonHowToOnCollider = buttonHowToOnRenderer.GetComponent<Collider2D>();
		buttonMusicOnCollider = buttonMusicOnRenderer.GetComponent<Collider2D>();
		buttonSoundOnCollider = buttonSoundOnRenderer.GetComponent<Collider2D>();
		buttonBack01Collider = buttonBack01Renderer.GetComponent<Collider2D>();
		buttonBack02Collider = buttonBack02Renderer.GetComponent<Collider2D>();
		buttonBack03Collider = buttonBack03Renderer.GetComponent<Collider2D>();
		buttonBack04Collider = buttonBack04Renderer.GetComponent<Collider2D>();
		buttonBack05Collider = buttonBack05Renderer.GetComponent<Collider2D>();
		buttonBack06Collider = buttonBack06Renderer.GetComponent<Collider2D>();
		buttonBack07Collider = buttonBack07Renderer.GetComponent<Collider2D>();
		buttonNext01Collider = buttonNext01Renderer.GetComponent<Collider2D>();
		buttonNext02Collider = buttonNext02Renderer.GetComponent<Collider2D>();
		buttonNext03Collider = buttonNext03Renderer.GetComponent<Collider2D>();
		buttonMenu01Collider = buttonMenu01Renderer.GetComponent<Collider2D>();
		buttonMenu02Collider = buttonMenu02Renderer.GetComponent<Collider2D>();
		buttonResume01Collider = buttonResume01Renderer.GetComponent<Collider2D>();
		buttonResume02Collider = buttonResume02Renderer.GetComponent<Collider2D>();
		buttonResume03Collider = buttonResume03Renderer.GetComponent<Collider2D>();
		buttonRetryCollider = buttonRetryRenderer.GetComponent<Collider2D>();
		buttonNextStageCollider = buttonNextStageRenderer.GetComponent<Collider2D>();
		buttonPauseCollider = buttonPauseRenderer.GetComponent<Collider2D>();
		buttonRaceCollider = buttonRaceRenderer.GetComponent<Collider2D>();
		buttonShop01Collider = buttonShop01Renderer.GetComponent<Collider2D>();
		buttonShop02Collider = buttonShop02Renderer.GetComponent<Collider2D>();
		buttonFreeCoinsCollider = buttonFreeCoinsRenderer.GetComponent<Collider2D>();
		buttonRemoveAdsCollider = buttonRemoveAdsRenderer.GetComponent<Collider2D>();
		buttonShareCollider = buttonShareRenderer.GetComponent<Collider2D>();
		buttonBuyCoinsCollider = buttonBuyCoinsRenderer.GetComponent<Collider2D>();
		buttonShopExtenderCollider = buttonShopExtenderRenderer.GetComponent<Collider2D>();
		buttonItemPurchase01Collider = buttonItemPurchase01Renderer.GetComponent<Collider2D>();
		buttonItemPurchase02Collider = buttonItemPurchase02Renderer.GetComponent<Collider2D>();
		buttonItemPurchase03Collider = buttonItemPurchase03Renderer.GetComponent<Collider2D>();
		buttonItemPurchase04Collider = buttonItemPurchase04Renderer.GetComponent<Collider2D>();
		buttonItemPurchase05Collider = buttonItemPurchase05Renderer.GetComponent<Collider2D>();
		buttonItemPurchase06Collider = buttonItemPurchase06Renderer.GetComponent<Collider2D>();
		buttonItemPurchase07Collider = buttonItemPurchase07Renderer.GetComponent<Collider2D>();
		buttonItemPurchase08Collider = buttonItemPurchase08Renderer.GetComponent<Collider2D>();
		buttonItemPurchase09Collider = buttonItemPurchase09Renderer.GetComponent<Collider2D>();
		buttonItemPurchase10Collider = buttonItemPurchase10Renderer.GetComponent<Collider2D>();
		buttonItemPurchase11Collider = buttonItemPurchase11Renderer.GetComponent<Collider2D>();
		buttonCoinsPurchase01Collider = buttonCoinsPurchase01Renderer.GetComponent<Collider2D>();
		buttonCoinsPurchase02Collider = buttonCoinsPurchase02Renderer.GetComponent<Collider2D>();
		buttonCoinsPurchase03Collider = buttonCoinsPurchase03Renderer.GetComponent<Collider2D>();
		buttonCoinsPurchase04Collider = buttonCoinsPurchase04Renderer.GetComponent<Collider2D>();
		buttonCoinsPurchase05Collider = buttonCoinsPurchase05Renderer.GetComponent<Collider2D>();
		buttonPlayerSelectCollider = buttonPlayerSelectRenderer.GetComponent<Collider2D>();
		buttonPlayerArrowLeftCollider = buttonPlayerArrowLeftRenderer.GetComponent<Collider2D>();
		buttonPlayerArrowRightCollider = buttonPlayerArrowRightRenderer.GetComponent<Collider2D>();
		buttonWorldSelectCollider = buttonWorldSelectRenderer.GetComponent<Collider2D>();
		buttonWorldArrowLeftCollider = buttonWorldArrowLeftRenderer.GetComponent<Collider2D>();
		buttonWorldArrowRightCollider = buttonWorldArrowRightRenderer.GetComponent<Collider2D>();
		buttonStage01SelectCollider = buttonStage01SelectRenderer.GetComponent<Collider2D>();
		buttonStage02SelectCollider = buttonStage02SelectRenderer.GetComponent<Collider2D>();
		buttonStage03SelectCollider = buttonStage03SelectRenderer.GetComponent<Collider2D>();
		buttonStage04SelectCollider = buttonStage04SelectRenderer.GetComponent<Collider2D>();
		buttonStage05SelectCollider = buttonStage05SelectRenderer.GetComponent<Collider2D>();
		buttonStage06SelectCollider = buttonStage06SelectRenderer.GetComponent<Collider2D>();
		buttonStage07SelectCollider = buttonStage07SelectRenderer.GetComponent<Collider2D>();
		buttonStage08SelectCollider = buttonStage08SelectRenderer.GetComponent<Collider2D>();
		buttonStage09SelectCollider = buttonStage09SelectRenderer.GetComponent<Collider2D>();
		buttonActionItemCollider = buttonActionItemRenderer.GetComponent<Collider2D>();
		loadingWorldScript = eLoadingWorldRenderer.GetComponent<BounceEffect>();
		// Fills slots 0 to 2 in place, so both starsRewardScript and eStarsRewardRenderer must
		// already hold at least three elements when Awake runs.
		starsRewardScript[0] = eStarsRewardRenderer[0].GetComponent<BounceEffect>();
		starsRewardScript[1] = eStarsRewardRenderer[1].GetComponent<BounceEffect>();
		starsRewardScript[2] = eStarsRewardRenderer[2].GetComponent<BounceEffect>();
		buttonActionItemScript = buttonActionItemRenderer.GetComponent<BounceEffect>();
		textStatTrackTimeScript = textStatTrackTime.GetComponent<BounceEffect>();
		textStatStarsCollectedScript = textStatStarsCollected.GetComponent<BounceEffect>();
		textStatCoinsCollectedScript = textStatCoinsCollected.GetComponent<BounceEffect>();
		buttonStartScript = buttonStartRenderer.GetComponent<ButtonStandardHandler>();
		// GetComponent on a collider searches the same GameObject as on its renderer, so these
		// three lookups give the same results as fetching from the renderer fields.
		buttonMoreGamesScript = buttonMoreGamesCollider.GetComponent<ButtonStandardHandler>();
		buttonSocialGamingScript = buttonSocialGamingCollider.GetComponent<ButtonStandardHandler>();
		buttonSettingsScript = buttonSettingsCollider.GetComponent<ButtonStandardHandler>();
		buttonQuitScript = buttonQuitRenderer.GetComponent<ButtonStandardHandler>();
		buttonClearDataScript = buttonClearDataRenderer.GetComponent<ButtonStandardHandler>();
		buttonHowToOnScript = buttonHowToOnRenderer.GetComponent<ButtonStandardHandler>();
		buttonMusicOnScript = buttonMusicOnRenderer.GetComponent<ButtonStandardHandler>();
		buttonSoundOnScript = buttonSoundOnRenderer.GetComponent<ButtonStandardHandler>();
		buttonBack01Script = buttonBack01Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack02Script = buttonBack02Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack03Script = buttonBack03Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack04Script = buttonBack04Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack05Script = buttonBack05Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack06Script = buttonBack06Renderer.GetComponent<ButtonStandardHandler>();
		buttonBack07Script = buttonBack07Renderer.GetComponent<ButtonStandardHandler>();
		buttonNext01Script = buttonNext01Renderer.GetComponent<ButtonStandardHandler>();
		buttonNext02Script = buttonNext02Renderer.GetComponent<ButtonStandardHandler>();
		buttonNext03Script = buttonNext03Renderer.GetComponent<ButtonStandardHandler>();
		buttonMenu01Script = buttonMenu01Renderer.GetComponent<ButtonStandardHandler>();
		buttonMenu02Script = buttonMenu02Renderer.GetComponent<ButtonStandardHandler>();
		buttonResume01Script = buttonResume01Renderer.GetComponent<ButtonStandardHandler>();
		buttonResume02Script = buttonResume02Renderer.GetComponent<ButtonStandardHandler>();
		buttonResume03Script = buttonResume03Renderer.GetComponent<ButtonStandardHandler>();
		buttonRetryScript = buttonRetryRenderer.GetComponent<ButtonStandardHandler>();
		buttonNextStageScript = buttonNextStageRenderer.GetComponent<ButtonStandardHandler>();
		buttonPauseScript = buttonPauseRenderer.GetComponent<ButtonStandardHandler>();
		buttonRaceScript = buttonRaceRenderer.GetComponent<ButtonStandardHandler>();
		buttonShop01Script = buttonShop01Renderer.GetComponent<ButtonStandardHandler>();
		buttonShop02Script = buttonShop02Renderer.GetComponent<ButtonStandardHandler>();
		buttonFreeCoinsScript = buttonFreeCoinsRenderer.GetComponent<ButtonStandardHandler>();
		buttonRemoveAdsScript = buttonRemoveAdsRenderer.GetComponent<ButtonStandardHandler>();
		buttonShareScript = buttonShareRenderer.GetComponent<ButtonStandardHandler>();
		buttonBuyCoinsScript = buttonBuyCoinsRenderer.GetComponent<ButtonStandardHandler>();
		buttonShopExtenderScript = buttonShopExtenderRenderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase01Script = buttonItemPurchase01Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase02Script = buttonItemPurchase02Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase03Script = buttonItemPurchase03Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase04Script = buttonItemPurchase04Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase05Script = buttonItemPurchase05Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase06Script = buttonItemPurchase06Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase07Script = buttonItemPurchase07Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase08Script = buttonItemPurchase08Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase09Script = buttonItemPurchase09Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase10Script = buttonItemPurchase10Renderer.GetComponent<ButtonStandardHandler>();
		buttonItemPurchase11Script = buttonItemPurchase11Renderer.GetComponent<ButtonStandardHandler>();
		buttonCoinsPurchase01Script = buttonCoinsPurchase01Renderer.GetComponent<ButtonStandardHandler>();
		buttonCoinsPurchase02Script = buttonCoinsPurchase02Renderer.GetComponent<ButtonStandardHandler>();
		buttonCoinsPurchase03Script = buttonCoinsPurchase03Renderer.GetComponent<ButtonStandardHandler>();
		buttonCoinsPurchase04Script = buttonCoinsPurchase04Renderer.GetComponent<ButtonStandardHandler>();
		buttonCoinsPurchase05Script = buttonCoinsPurchase05Renderer.GetComponent<ButtonStandardHandler>();
		buttonPlayerSelectScript = buttonPlayerSelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonPlayerArrowLeftScript = buttonPlayerArrowLeftRenderer.GetComponent<ButtonStandardHandler>();
		buttonPlayerArrowRightScript = buttonPlayerArrowRightRenderer.GetComponent<ButtonStandardHandler>();
		buttonWorldSelectScript = buttonWorldSelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonWorldArrowLeftScript = buttonWorldArrowLeftRenderer.GetComponent<ButtonStandardHandler>();
		buttonWorldArrowRightScript = buttonWorldArrowRightRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage01SelectScript = buttonStage01SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage02SelectScript = buttonStage02SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage03SelectScript = buttonStage03SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage04SelectScript = buttonStage04SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage05SelectScript = buttonStage05SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage06SelectScript = buttonStage06SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage07SelectScript = buttonStage07SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage08SelectScript = buttonStage08SelectRenderer.GetComponent<ButtonStandardHandler>();
		buttonStage09SelectScript = buttonStage09SelectRenderer.GetComponent<ButtonStandardHandler>();
		// Text objects get their SimpleTextHandler, while the enemy score text below takes a
		// ScoreOnScreenHandler instead.
		textPauseScript = textPause.GetComponent<SimpleTextHandler>();
		textGameOverScript = textGameOver.GetComponent<SimpleTextHandler>();
		textMissionsScript = textMissions.GetComponent<SimpleTextHandler>();
		textEnemyCountScript = textEnemyCount.GetComponent<SimpleTextHandler>();
		textPlaytimeMsgScript = textPlaytimeMsg.GetComponent<SimpleTextHandler>();
		textPlaytimeScoreScript = textPlaytimeScore.GetComponent<SimpleTextHandler>();
		textEnemyScoreScript = textEnemyScore.GetComponent<ScoreOnScreenHandler>();
		objectTransform = this.GetComponent<Transform>();
		// Transform.Find looks only at direct children with exactly this name, so the UI camera
		// must sit one level under this object.
		cameraUITransform = objectTransform.Find("Camera-UI");
		cameraUI = cameraUITransform.GetComponent<Camera>();
		// Puts the longer screen side in xWidth, so the ratio below is at least 1 whether the
		// device is held in landscape or portrait.
		if (Screen.width >= Screen.height)
		{
			xWidth = Screen.width;
			yHeight = Screen.height;
		}
		else
		{
			xWidth = Screen.height;
			yHeight = Screen.width;
		}
		print(("Screen.width=" + Screen.width) + ", Screen.height=" + Screen.height);
		// The ratio is snapped to the nearest named bucket through rising thresholds. For example,
		// a ratio of about 1.33 falls under 1.415 and becomes SCREEN_AR_4_3, 1.6 lands in
		// SCREEN_AR_16_10, about 1.78 lands under 1.785 as SCREEN_AR_16_9, and anything above
		// 1.785 becomes SCREEN_AR_9_5.
		deviceScreenAR = xWidth / yHeight;
		if (deviceScreenAR <= 1.415f)
		{
			deviceScreenAR = SCREEN_AR_4_3;
		}
		else
		{
			if (deviceScreenAR <= 1.55f)
			{
				deviceScreenAR = SCREEN_AR_3_2;
			}
			else
			{
				if (deviceScreenAR <= 1.63f)
				{
					deviceScreenAR = SCREEN_AR_16_10;
				}
				else
				{
					if (deviceScreenAR <= 1.68f)
					{
						deviceScreenAR = SCREEN_AR_5_3;
					}
					else
					{
						if (deviceScreenAR <= 1.735f)
						{
							deviceScreenAR = SCREEN_AR_5_3_B;
						}
						else
						{
							if (deviceScreenAR <= 1.785f)
							{
								deviceScreenAR = SCREEN_AR_16_9;
							}
							else
							{
								deviceScreenAR = SCREEN_AR_9_5;
							}
						}
					}
				}
			}
		}
		// The 480f and 320f literals force float division. The y factor is then overwritten with
		// x, so both axes scale by the width ratio. A 960 by 540 screen gives (2, 1.6875) first
		// and ends as (2, 2).
		scaleFactors = new Vector2(xWidth / 480f, yHeight / 320f);
		scaleFactors.y = scaleFactors.x;
		// Maps Unity's runtime platform onto the game's own platform constants; all three Windows
		// Store CPU variants share PLATFORM_WINDOWS.
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			{
				devicePlatform = PLATFORM_IOS;
				break;
			}
			case RuntimePlatform.Android:
			{
				devicePlatform = PLATFORM_ANDROID;
				break;
			}
			case RuntimePlatform.WSAPlayerX86:
			case RuntimePlatform.WSAPlayerX64:
			case RuntimePlatform.WSAPlayerARM:
			{
				devicePlatform = PLATFORM_WINDOWS;
				break;
			}
			// On any other platform outside the editor, devicePlatform is not assigned here and
			// keeps whatever value it already held.
			default:
			{
				if (Application.isEditor)
				{
					devicePlatform = PLATFORM_EDITOR;
				}
				break;
			}
		}
		// Hands screen dimming back to the operating system's own setting on phones, tablets and
		// Windows Store builds.
		if (((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) || (devicePlatform == PLATFORM_WINDOWS))
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		// These locals start at zero and are only filled on the Android and Windows paths below.
		float deviceScreenWidthInInches = default(float);
		float deviceScreenHeightInInches = default(float);
		double deviceScreenDiagonalInInches = default(double);
		int sysRAM = default(int);
		int cPUSpeed = default(int);
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// A dpi of zero or less means the size in inches cannot be computed, so the device is
			// treated as a phone. A diagonal over 6 inches sets isTablet; a smaller one leaves the
			// field as it was.
			if (Screen.dpi <= 0)
			{
				isTablet = false;
			}
			else
			{
				deviceScreenWidthInInches = xWidth / Screen.dpi;
				deviceScreenHeightInInches = yHeight / Screen.dpi;
				// Pythagoras on the physical sides. At 440 dpi, 1920 by 1080 gives 4.36 by 2.45
				// inches, about a 5.0 inch diagonal, so not a tablet. At 160 dpi, 1280 by 800
				// gives 8 by 5 inches, about 9.4, so a tablet.
				deviceScreenDiagonalInInches = Mathf.Sqrt(Mathf.Pow(deviceScreenWidthInInches, 2) + Mathf.Pow(deviceScreenHeightInInches, 2));
				if (deviceScreenDiagonalInInches > 6.0f)
				{
					isTablet = true;
				}
			}
			// Unity reports processor frequency in MHz and memory in MB. A value of zero or less
			// means it is unknown, and 1000 is used in its place so the tier tests below still
			// compare numbers.
			cPUSpeed = SystemInfo.processorFrequency;
			if (cPUSpeed <= 0)
			{
				cPUSpeed = 1000;
			}
			sysRAM = SystemInfo.systemMemorySize;
			if (sysRAM <= 0)
			{
				sysRAM = 1000;
			}
			// Tiers are tested from weakest to strongest, and the first match wins. For Android,
			// LOW needs one core or both RAM under 1700 and CPU under 1500. Each later tier needs
			// both limits at once. So 2000 MB with 2200 MHz fails MID on CPU and becomes HIGH,
			// while 8000 MB with an unknown CPU (1000) passes every lower test and becomes BEST.
			if ((SystemInfo.processorCount == 1) || ((sysRAM < 1700) && (cPUSpeed < 1500)))
			{
				gameGfxQuality = LOW_QUALITY;
			}
			else
			{
				if (((SystemInfo.processorCount >= 2) && (sysRAM < 2500)) && (cPUSpeed < 2000))
				{
					gameGfxQuality = MID_QUALITY;
				}
				else
				{
					if (((SystemInfo.processorCount >= 2) && (sysRAM < 3500)) && (cPUSpeed < 2700))
					{
						gameGfxQuality = HIGH_QUALITY;
					}
					else
					{
						if (SystemInfo.processorCount >= 2)
						{
							gameGfxQuality = BEST_QUALITY;
						}
					}
				}
			}
			// Checked after the tiers, so a device whose model or name contains SHIELD always ends
			// at BEST, whatever its measured hardware.
			if ((SystemInfo.deviceModel.Contains("SHIELD")) || (SystemInfo.deviceName.Contains("SHIELD")))
			{
				gameGfxQuality = BEST_QUALITY;
			}
		}
		else
		{
			if (devicePlatform == PLATFORM_WINDOWS)
			{
				if (Screen.dpi <= 0)
				{
					isTablet = false;
				}
				else
				{
					deviceScreenWidthInInches = xWidth / Screen.dpi;
					deviceScreenHeightInInches = yHeight / Screen.dpi;
					deviceScreenDiagonalInInches = Mathf.Sqrt(Mathf.Pow(deviceScreenWidthInInches, 2) + Mathf.Pow(deviceScreenHeightInInches, 2));
					if (deviceScreenDiagonalInInches > 6.0f)
					{
						isTablet = true;
					}
				}
				cPUSpeed = SystemInfo.processorFrequency;
				if (cPUSpeed <= 0)
				{
					cPUSpeed = 1000;
				}
				sysRAM = SystemInfo.systemMemorySize;
				if (sysRAM <= 0)
				{
					sysRAM = 1000;
				}
				// Unlike Android, the Windows LOW test uses OR. RAM under 1500 or CPU under 1300
				// is enough, so 8000 MB with an unreported CPU (fallback 1000) lands in LOW here.
				// The HIGH CPU limit is also 2500 rather than 2700.
				if ((SystemInfo.processorCount == 1) || ((SystemInfo.processorCount >= 2) && ((sysRAM < 1500) || (cPUSpeed < 1300))))
				{
					gameGfxQuality = LOW_QUALITY;
				}
				else
				{
					if (((SystemInfo.processorCount >= 2) && (sysRAM < 2500)) && (cPUSpeed < 2000))
					{
						gameGfxQuality = MID_QUALITY;
					}
					else
					{
						if (((SystemInfo.processorCount >= 2) && (sysRAM < 3500)) && (cPUSpeed < 2500))
						{
							gameGfxQuality = HIGH_QUALITY;
						}
						else
						{
							if (SystemInfo.processorCount >= 2)
							{
								gameGfxQuality = BEST_QUALITY;
							}
						}
					}
				}
			}
			else
			{
				// The editor always runs at BEST. iOS gets no quality assignment in Awake, so
				// gameGfxQuality keeps its prior value there.
				if (devicePlatform == PLATFORM_EDITOR)
				{
					gameGfxQuality = BEST_QUALITY;
				}
			}
		}
		// Picks the social gaming backend from the platform: Play Games on Android, Game Center on
		// iOS, and none elsewhere, including Windows and the editor.
		if (devicePlatform == PLATFORM_ANDROID)
		{
			SocialGaming.InitGameSession(SocialGaming.PLAY_GAMES);
		}
		else
		{
			if (devicePlatform == PLATFORM_IOS)
			{
				SocialGaming.InitGameSession(SocialGaming.GAME_CENTER);
			}
			else
			{
				SocialGaming.InitGameSession(SocialGaming.NONE);
			}
		}
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// AlertButtonClickedEvent is attached only on Android, where the Etcetera alert
			// manager is used.
			EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
		}
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// The AdMob and Chartboost handlers are attached before ChartboostAndroid.init and
			// AppBrain.Init. Any event raised once those services start therefore already has a
			// listener. Since += adds a new subscription each time, running Awake again on another
			// instance would add more handlers.
			AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialFailedToReceiveAdEvent;
			ChartboostAndroidManager.didCacheInterstitialEvent += DidCacheInterstitialEvent;
			ChartboostAndroidManager.didCacheMoreAppsEvent += DidCacheMoreAppsEvent;
			ChartboostAndroidManager.didFailToCacheInterstitialEvent += DidFailToCacheInterstitialEvent;
			ChartboostAndroidManager.didFailToCacheMoreAppsEvent += DidFailToCacheMoreAppsEvent;
			ChartboostAndroidManager.didCompleteRewardedVideoEvent += DidCompleteRewardedVideoEvent;
			ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += DidFailToLoadRewardedVideoEvent;
			ChartboostAndroid.init(CHARTBOOST_APP_ID_ANDROID, CHARTBOOST_APP_SIGN_ANDROID, false);
			AppBrain.Init();
		}
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// The billing handlers are attached before GoogleIAB.init for the same reason: results
			// reported after init, such as billing support or inventory queries, reach these
			// methods.
			GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
			GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
			GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
			GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		}
		// Asks Unity for 60 frames per second on all platforms.
		Application.targetFrameRate = 60;
		// InitUserData, AdjustUIToCurrentScreen and ActivateUI run only now, after deviceScreenAR,
		// scaleFactors, isTablet, devicePlatform and gameGfxQuality have been set above.
		InitUserData();
		AdjustUIToCurrentScreen();
		ActivateUI();
		// Starts the UI camera at the menu position and rotation that StageHandler defines.
		cameraUITransform.position = StageHandler.CAM_MENU_POS;
		cameraUITransform.eulerAngles = StageHandler.CAM_MENU_ROT;
		// InitUIForGamepad runs before the detection coroutine starts. StartCoroutine runs a
		// coroutine up to its first yield before returning, so the print below reads
		// isGamepadConnected as it stands at that point.
		InitUIForGamepad();
		StartCoroutine(CheckForGamepadConnected(2.5f));
		if (isGamepadConnected)
		{
			print(("Gamepad connected: [" + Input.GetJoystickNames()[0]) + "]");
		}
		else
		{
			print("Gamepad connected: [NONE]");
		}
		// Allocates 4096 arrays of 1024 bytes, 4 MiB in all, then drops the only reference so the
		// whole block is unreachable before UnloadUnusedGameAssets runs.
		object[] objLoad = new object[4096];
		for (int i = 0; i < objLoad.Length; i++)
		{
			objLoad[i] = new byte[1024];
		}
		objLoad = null;
		// Ends Awake by calling UnloadUnusedGameAssets, after the UI and camera setup and the
		// allocation above.
		UnloadUnusedGameAssets();
	}
}
