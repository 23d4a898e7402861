/*
 * Loads, resets and saves the player's progress in PlayerPrefs, rescales the menu layout to the
 * screen's aspect ratio, and handles banners, interstitials and purchases for LoopHandler.
 * InitUserData copies stored keys into the class fields. ClearUserData wipes the store, writes
 * back the fields it keeps, and then calls InitUserData so the fields reload from the cleaned
 * store. CompletePurchase, RemoveAds and UnlockRacer update a field and its key together and save
 * at once. The ad methods do real work only on Android: PreCacheInterstitialAd fills the AdMob and
 * Chartboost caches that ShowAnInterstitialAd later draws from, and ShowBannerAd and RemoveAds
 * share the isBannerCreated flag.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class LoopHandler : MonoBehaviour {
	
	
	//Processing data
	//Init user data
	private void InitUserData () {
		//이곳에서 유저의 플레이어 프레프를 가져온다
		if( PlayerPrefs.GetInt("first_launch", 0) == 0 ) {
			// The first_launch key is only ever raised from 0 to 1 here, and ClearUserData keeps
			// its value across a reset.
			PlayerPrefs.SetInt("first_launch", 1);
		}
		// A missing key means the setting is on. ClearUserData relies on this: after its
		// DeleteAll, these three read back as SET_TO_ON.
		enableHowToPlay	= PlayerPrefs.GetInt("howToOn", SET_TO_ON);
		enableMusic	= PlayerPrefs.GetInt("musicOn", SET_TO_ON);
		enableSound	= PlayerPrefs.GetInt("soundOn", SET_TO_ON);
		int i = 0;
		// needTuturial starts true and stays true only if no tutorial flag ends up 0 after the
		// loop.
		var needTuturial = true;
		howToTextsNeededList	= new int[HOW_TO_PLAY_COUNT];
		// A stored 1 is first turned into 0, so a stored 0, a stored 1 or a missing key each clear
		// needTuturial. For example, with every flag missing, the first iteration reads 0 and sets
		// it to false.
		for( i=0; i<howToTextsNeededList.Length; i++ ) {
			howToTextsNeededList[i]	= PlayerPrefs.GetInt("howTo"+i+"-show", 0);
			if( howToTextsNeededList[i] == 1 ) {
				howToTextsNeededList[i] = 0;
			}
			if( howToTextsNeededList[i] == 0 ) {
				needTuturial = false;
			}
		}
		// This runs only when every flag holds some value other than 0 or 1, or when
		// HOW_TO_PLAY_COUNT is 0 and the loop never runs. The how-to setting is then forced off
		// and stored.
		if( needTuturial == true ) {
			enableHowToPlay	= SET_TO_OFF;
			PlayerPrefs.SetInt("howToOn", enableHowToPlay);
		}
		//임시로 버그 해결.
		if( PlayerPrefs.GetInt("rocketracer_content_1_no.ads", 1) == 0 ) {
			// Both branches set the flag, so adsRemoved is true after this method whatever the
			// stored value.
			adsRemoved		= true;
		}
		else {
			adsRemoved		= true;
		}
		//임시로 버그 해결.
		if( PlayerPrefs.GetInt("rocketracer_content_2_unlock.racer.sheena", 1) == 0 ) {
			// As with adsRemoved, both branches set the flag, so player02SheenaUnlocked is true
			// after this method whatever the key holds.
			player02SheenaUnlocked		= true;
		}
		else {
			player02SheenaUnlocked		= true;
		}
		// Every upgrade level defaults to 1 when its key is missing.
		coinsLevel					= PlayerPrefs.GetInt("coinsLevel", 1);
		starsLevel					= PlayerPrefs.GetInt("starsLevel", 1);
		missleLevel     			= PlayerPrefs.GetInt("missleLevel", 1);
		multiMissleLevel			= PlayerPrefs.GetInt("multiMissleLevel", 1);
		seekerMissleLevel			= PlayerPrefs.GetInt("seekerMissleLevel", 1);
		superMissleLevel			= PlayerPrefs.GetInt("superMissleLevel", 1);
		invincibilityLevel			= PlayerPrefs.GetInt("invincibilityLevel", 1);
		hyperBarrierLevel			= PlayerPrefs.GetInt("hyperBarrierLevel", 1);
		highJumpLevel				= PlayerPrefs.GetInt("highJumpLevel", 1);
		timeSlowLevel				= PlayerPrefs.GetInt("timeSlowLevel", 1);
		magnetLevel					= PlayerPrefs.GetInt("magnetLevel", 1);
		availableCoins				= PlayerPrefs.GetInt("availableCoins", 0);
		// lastAvailableCoins starts equal to the balance just loaded.
		lastAvailableCoins			= availableCoins;
		purchasedCoinsAmount		= PlayerPrefs.GetInt("purchasedCoinsAmount", 0);
		// Keys are 1-based: index 0 is stored as stagesStatus-1. Only the first stage defaults to
		// 0 and every later stage to -1, so an empty store gives 0, -1, -1, and so on.
		for( i=0; i<stagesStatus.Length; i++ ) {
			if( i == 0 ) {
				stagesStatus[i]		= PlayerPrefs.GetInt("stagesStatus-"+(i+1), 0);
			}
			else {
				stagesStatus[i]		= PlayerPrefs.GetInt("stagesStatus-"+(i+1), -1);
			}
		}
		for( i=0; i<stagesTimes.Length; i++ ) {
			// A missing stage time reads as 100000f.
			stagesTimes[i]		= PlayerPrefs.GetFloat("stagesTimes-"+(i+1), 100000f);
		}
		// Saving here persists the first_launch and howToOn writes made above.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Resets progress while keeping what the player paid for or earned. After DeleteAll it writes
	/// back first_launch, lastDay, coins, the purchased amount, both purchase flags, upgrade levels
	/// and stage status. Settings, tutorial flags, stage times and any other key are dropped. The
	/// kept values come from the current fields, so those fields must already hold loaded data.
	/// </summary>
	private void ClearUserData() {
		//유저데이타 리셋
		var first_launch = PlayerPrefs.GetInt("first_launch", 1); 
		var lastDay = PlayerPrefs.GetInt("lastDay", 0); 
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("first_launch", first_launch);
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
		PlayerPrefs.SetInt("lastDay", lastDay);
		if( adsRemoved == true ) {
			PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
		}
		else {
			PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 0);
		}
		if( player02SheenaUnlocked == true ) {
			PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 1);
		}
		else {
			PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 0);
		}
		PlayerPrefs.SetInt("coinsLevel", coinsLevel);
		PlayerPrefs.SetInt("starsLevel", starsLevel);
		PlayerPrefs.SetInt("missleLevel", missleLevel);
		PlayerPrefs.SetInt("multiMissleLevel", multiMissleLevel);
		PlayerPrefs.SetInt("seekerMissleLevel", seekerMissleLevel);
		PlayerPrefs.SetInt("superMissleLevel", superMissleLevel);
		PlayerPrefs.SetInt("invincibilityLevel", invincibilityLevel);
		PlayerPrefs.SetInt("hyperBarrierLevel", hyperBarrierLevel);
		PlayerPrefs.SetInt("highJumpLevel", highJumpLevel);
		PlayerPrefs.SetInt("timeSlowLevel", timeSlowLevel);
		PlayerPrefs.SetInt("magnetLevel", magnetLevel);
		int i = 0;
		for( i=0;i<stagesStatus.Length; i++ ) {
			PlayerPrefs.SetInt("stagesStatus-"+(i+1), stagesStatus[i]);
		}
		// Reloading turns the deleted keys into their defaults: music, sound and how-to read as
		// SET_TO_ON and stage times as 100000f. The values rewritten above come back unchanged.
		InitUserData();
		//소셜 게이밍 관련 유저데이타도 리셋
		SocialGaming.ClearSocialGamingData();
		//플랫폼별 체크도 리셋.
		if( devicePlatform == PLATFORM_ANDROID ) {
			Prime31.EtceteraAndroid.resetAskForReview();
		}
		else if( devicePlatform == PLATFORM_IOS ) {
		}
		else if( devicePlatform == PLATFORM_WINDOWS ) {
		}
		//UI에 관련된 것들도 변경.
		if( enableHowToPlay == SET_TO_ON ) {
			// The off-state buttons are only ever hidden here, never shown. With the defaults just
			// reloaded, all three get hidden.
			buttonHowToOffRenderer.gameObject.SetActive(false);
		}
		if( enableMusic == SET_TO_ON ) {
			buttonMusicOffRenderer.gameObject.SetActive(false);
		}
		if( enableSound == SET_TO_ON ) {
			buttonSoundOffRenderer.gameObject.SetActive(false);
		}
		if( enableMusic == SET_TO_ON ) {
			AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
		}
		if( enableSound == SET_TO_ON ) {
			AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		}
		//디버깅용 코드는 로컬 데이타까지 지운다
		if( StageHandler.debugMode == true ) {
			// In debug mode the store is wiped again after all the rewrites above, so nothing
			// persists on disk. The fields still hold their values until the next load.
			PlayerPrefs.DeleteAll();
		}
	}
	
	//UI display adjusting //Should run only one time.
	private void AdjustUIToCurrentScreen() {
		// newAdjustment is the screen aspect ratio relative to 3:2, nudged by a per-ratio factor.
		// For 16:9, 1.7778 / 1.5 = 1.1852, and times 1.02 gives 1.2089, so a local x of 0.5 moves
		// to about 0.604. For 4:3, 0.8889 × 0.98 = 0.8711. A 3:2 screen gives exactly 1.0 and
		// nothing moves. An unlisted ratio keeps the factor at 1.0.
		var screenAR 				= xWidth/yHeight;//1.333 ~ 1.777
		var newAdjustment 			= 1.0f;
		var aRToBeMultiplied 		= 1.0f;
		if( deviceScreenAR == SCREEN_AR_3_2 ) {
			aRToBeMultiplied 		= 1.0f;
		}
		else if( deviceScreenAR == SCREEN_AR_4_3 ) {
			aRToBeMultiplied 		= 0.98f;
		}
		else if( deviceScreenAR == SCREEN_AR_16_10 ) {
			aRToBeMultiplied 		= 1.015f;
		}
		else if( deviceScreenAR == SCREEN_AR_5_3 ) {
			aRToBeMultiplied 		= 1.018f;
		}
		else if( deviceScreenAR == SCREEN_AR_5_3_B ) {
			aRToBeMultiplied 		= 1.0185f;
		}
		else if( deviceScreenAR == SCREEN_AR_16_9 ) {
			aRToBeMultiplied 		= 1.02f;
		}
		else if( deviceScreenAR == SCREEN_AR_9_5 ) {
			aRToBeMultiplied 		= 1.023f;
		}
		newAdjustment				= screenAR / 1.5f;
		newAdjustment				*= aRToBeMultiplied;
		Component[] transforms  		= null;
		Transform target 				= null;
		Transform howToPlayUITransform	= null;
		float tempFloat;
		Vector3 tempVect3;
		//Back button 01 adjust
		tempFloat					= (buttonBack01Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack01Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack01Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 02 adjust
		tempFloat					= (buttonBack02Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack02Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack02Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 03 adjust
		tempFloat					= (buttonBack03Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack03Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack03Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 04 adjust
		tempFloat					= (buttonBack04Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack04Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack04Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 05 adjust
		tempFloat					= (buttonBack05Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack05Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack05Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 06 adjust
		tempFloat					= (buttonBack06Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack06Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack06Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Back button 07 adjust
		tempFloat					= (buttonBack07Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonBack07Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBack07Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Next button 01 adjust
		tempFloat					= (buttonNext01Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonNext01Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonNext01Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		
		//Next button 02 adjust
		tempFloat					= (buttonNext02Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonNext02Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonNext02Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		//Next button 03 adjust
		tempFloat					= (buttonNext03Renderer.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= buttonNext03Renderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonNext03Renderer.GetComponent<Transform>().localPosition		= tempVect3;
		
		
		//Share button adjust
		tempFloat					= (buttonShareRenderer.GetComponent<Transform>().localPosition.x) * (newAdjustment*0.97f);
		tempVect3					= buttonShareRenderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonShareRenderer.GetComponent<Transform>().localPosition		= tempVect3;
		
		//Remove Ads button adjust
		tempFloat					= (buttonRemoveAdsRenderer.GetComponent<Transform>().localPosition.x) * (newAdjustment*0.97f);
		tempVect3					= buttonRemoveAdsRenderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonRemoveAdsRenderer.GetComponent<Transform>().localPosition		= tempVect3;
		
		//Buy Coins button adjust
		tempFloat					= (buttonBuyCoinsRenderer.GetComponent<Transform>().localPosition.x) * (newAdjustment*0.97f);
		tempVect3					= buttonBuyCoinsRenderer.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		buttonBuyCoinsRenderer.GetComponent<Transform>().localPosition		= tempVect3;
		
		//Game version Texta adjust
		tempFloat					= (textGameVersion.GetComponent<Transform>().localPosition.x) * newAdjustment;
		tempVect3					= textGameVersion.GetComponent<Transform>().localPosition;
		tempVect3.x 				= tempFloat;
		textGameVersion.GetComponent<Transform>().localPosition			= tempVect3;
		
		//SelectedPlayer01 Text adjust
		tempFloat					= (selectedPlayer01UITransform.localPosition.x) * newAdjustment;
		tempVect3					= selectedPlayer01UITransform.localPosition;
		tempVect3.x 				= tempFloat;
		selectedPlayer01UITransform.localPosition						= tempVect3;
		
		//SelectedPlayer02 Text adjust
		tempFloat					= (selectedPlayer02UITransform.localPosition.x) * newAdjustment;
		tempVect3					= selectedPlayer02UITransform.localPosition;
		tempVect3.x 				= tempFloat;
		selectedPlayer02UITransform.localPosition						= tempVect3;
		
		//More Games button adjust
		if( devicePlatform == PLATFORM_IOS ) {
			// On iOS and Windows these buttons get fixed x values rather than scaled ones: one
			// button is centred and the other two sit at ±0.14. Other platforms keep the current
			// positions.
			tempFloat					= 0;
			tempVect3					= buttonMoreGamesRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonMoreGamesRenderer.GetComponent<Transform>().localPosition		= tempVect3;
			
			//Settings button adjust
			tempFloat					= 0.14f;
			tempVect3					= buttonSettingsRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonSettingsRenderer.GetComponent<Transform>().localPosition		= tempVect3;
			
			//Social Gaming button adjust
			tempFloat					= -0.14f;
			tempVect3					= buttonSocialGamingRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonSocialGamingRenderer.GetComponent<Transform>().localPosition		= tempVect3;
		}
		else if( devicePlatform == PLATFORM_WINDOWS ) {
			//More Games button adjust
			tempFloat					= 0;
			tempVect3					= buttonMoreGamesRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonMoreGamesRenderer.GetComponent<Transform>().localPosition		= tempVect3;
			
			//Settings button adjust
			tempFloat					= 0.14f;
			tempVect3					= buttonSettingsRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonSettingsRenderer.GetComponent<Transform>().localPosition		= tempVect3;
			
			//Quit button adjust
			tempFloat					= -0.14f;
			tempVect3					= buttonQuitRenderer.GetComponent<Transform>().localPosition;
			tempVect3.x 				= tempFloat;
			buttonQuitRenderer.GetComponent<Transform>().localPosition		= tempVect3;
		}
		
		//StarrArt adjust & HowToInfo adjust
		howToPlayUITransform			= null;
		// includeInactive is true, so hidden children are adjusted too. The result includes
		// playScreenTransform itself, which both branches skip. Nodes listed before the one named
		// How_To_Play_UI are scaled. From that node on, it and its descendants are left alone
		// while every other node still scales.
		transforms						= playScreenTransform.GetComponentsInChildren(typeof(Transform), true);
		foreach( Transform t in transforms ) {
			target 					= t;
			if( target.gameObject.name == "How_To_Play_UI" ) {
				howToPlayUITransform = target;
			}
			if( target!=playScreenTransform && howToPlayUITransform==null ) {
				tempFloat				= ((target.localPosition.x) * newAdjustment);
				tempVect3				= target.localPosition;
				tempVect3.x 			= tempFloat;
				target.localPosition	= tempVect3;
			}
			//Only X impacted.
			else if( target!=playScreenTransform && howToPlayUITransform!=null && target!=howToPlayUITransform && !target.IsChildOf(howToPlayUITransform) ) {
				tempFloat				= ((target.localPosition.x) * newAdjustment);
				tempVect3				= target.localPosition;
				tempVect3.x 			= tempFloat;
				target.localPosition	= tempVect3;
			}
		}
		
		//Save deafult title and button scale
		defaultTitleScale				= eGameTitleTransform.localScale;
		defaultRemoveAdsButtonScale		= buttonRemoveAdsRenderer.transform.localScale;
		defaultBuyCoinsButtonScale		= buttonBuyCoinsRenderer.transform.localScale;
	}
	
	/// <summary>
	/// Coroutine that shows or hides the bottom banner, optionally after a delay. When waitTime is
	/// positive it remembers loopMainState and gives up if the state changed during the wait, so an
	/// outdated request does nothing. With a waitTime of 0 or less it acts at once, without that
	/// check.
	/// </summary>
	private IEnumerator ShowBannerAd(bool show, float waitTime) {
		//wait if needs
		if( waitTime > 0 ) {
			int currentMainState = loopMainState;
			yield return new WaitForSeconds(waitTime);
			if( currentMainState != loopMainState ) {
				yield break;
			}
		}
		//Hide banner
		if( show == false ) {
			if( devicePlatform == PLATFORM_ANDROID ) {
				if( isBannerCreated == true ) {
					// Hiding is only attempted once a banner exists. On iOS and Windows nothing
					// happens.
					Prime31.AdMobAndroid.hideBanner(true);
				}
			}
			else if( devicePlatform == PLATFORM_IOS ) {
				if( isBannerCreated == true ) {
				}
			}
			else if( devicePlatform == PLATFORM_WINDOWS ) {
				if( isBannerCreated == true ) {
				}
			}
		}
		//Show banner
		else {
			// Showing needs a network connection. Offline, the request is dropped, not retried.
			if( Application.internetReachability != NetworkReachability.NotReachable ) {
				if( devicePlatform == PLATFORM_ANDROID ) {
					if( isBannerCreated == false ) {
						// The flag is set before createBanner so later calls take the unhide path
						// instead of creating a second banner. Tablets get the larger
						// IABLeaderboard size and other devices the standard Banner.
						isBannerCreated = true;
						if( isTablet == false ) {
							Prime31.AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.Banner, AdMobAdPlacement.BottomCenter);
						}
						else {
							Prime31.AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.IABLeaderboard, AdMobAdPlacement.BottomCenter);
						}
					}
					else if( isBannerCreated == true ) {
						Prime31.AdMobAndroid.hideBanner(false);
					}
				}
				else if( devicePlatform == PLATFORM_IOS ) {
					if( isBannerCreated == false ) {
					}
					else if( isBannerCreated == true ) {
					}
				}
				else if( devicePlatform == PLATFORM_WINDOWS ) {
				}
			}
		}
	}
	
	/// <summary>
	/// Polls every waitTime seconds for as long as the coroutine runs. Only the first joystick slot
	/// is checked, so an empty name there counts as no gamepad even if a later slot is named.
	/// </summary>
	private IEnumerator CheckForGamepadConnected(float waitTime) {
		while( true ) {
			string[] names = Input.GetJoystickNames();
			isGamepadConnected = names.Length > 0 && !string.IsNullOrEmpty(names[0]);
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	/// <summary>
	/// Android only. Asks AdMob for an interstitial if none is ready and caches one Chartboost
	/// interstitial at the Default location, so ShowAnInterstitialAd has something to draw from.
	/// Offline, it returns before making any request.
	/// </summary>
	private void PreCacheInterstitialAd() {
		if( Application.internetReachability == NetworkReachability.NotReachable ) {
			return;
		}
		if( devicePlatform == PLATFORM_ANDROID ) {
			if( Prime31.AdMobAndroid.isInterstitalReady() == false ) {
				Prime31.AdMobAndroid.requestInterstital(ADMOB_INTERSTITIAL_ID_ANDROID);
			}
			if( Prime31.ChartboostAndroid.hasCachedInterstitial("Default") == false ) {
			    Prime31.ChartboostAndroid.cacheInterstitial("Default");//Cache 1 interstitial
			}
		}
		else if( devicePlatform == PLATFORM_IOS ) {
		}
		else if( devicePlatform == PLATFORM_WINDOWS ) {
		}
	}
	
	private void ShowAnInterstitialAd() {
		if( Application.internetReachability == NetworkReachability.NotReachable ) {
			return;
		}
		// interstitialTimer must reach INTERSTITIAL_TTL before an ad is tried. It is reset to 0
		// only when an ad is shown, so if neither network has one ready, the next call may try
		// again at once.
		if( interstitialTimer >= INTERSTITIAL_TTL ) {
			bool showed	= false;
			if( devicePlatform == PLATFORM_ANDROID ) {
				// Random.Range with ints excludes the upper bound, giving 1 to 100. Each network
				// therefore gets first choice half the time, with the other as fallback. For
				// example, a roll of 73 tries Chartboost first and falls back to AdMob.
				if( UnityEngine.Random.Range(1, 101) <= 50 ) {
					if( Prime31.AdMobAndroid.isInterstitalReady() == true ) {
						Prime31.AdMobAndroid.displayInterstital();
						showed		= true;
					}
					else if( Prime31.ChartboostAndroid.hasCachedInterstitial("Default") == true ) {
						Prime31.ChartboostAndroid.showInterstitial("Default");
						showed		= true;
					}				
				}
				else {
					if( Prime31.ChartboostAndroid.hasCachedInterstitial("Default") == true ) {
						Prime31.ChartboostAndroid.showInterstitial("Default");
						showed		= true;
					}
					else if( Prime31.AdMobAndroid.isInterstitalReady() == true ) {
						Prime31.AdMobAndroid.displayInterstital();
						showed		= true;
					}
				}
			}
			else if( devicePlatform == PLATFORM_IOS ) {
			}
			else if( devicePlatform == PLATFORM_WINDOWS ) {
			}
			if( showed == true ) {
				interstitialTimer	= 0;
			}
		}
	}
	
	//안티파이러씨 체크
	private void AntiPiracyCheck() {
	}
	
	//Purchase related functions.
	//인앱결제 성공시 세팅 / 더이상 성공 여부를 체크 할 필요는 없음.
	//근데 받을거는 다 받아야 함.
	private void CompletePurchase( string productId ) {
		// The balance is reread from PlayerPrefs rather than taken from the field, so the stored
		// value is the base for the credit. For example, a stored 1200 plus PURCHASE_ID_02 gives
		// 16200 in both the field and the store. purchasedCoinsAmount, by contrast, adds to the
		// in-memory field.
		availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
		if( productId == PURCHASE_ID_01 ) {
			availableCoins				+= 5000;
			purchasedCoinsAmount		+= 5000;
		}
		else if( productId == PURCHASE_ID_02 ) {
			availableCoins				+= 15000;
			purchasedCoinsAmount		+= 15000;
		}
		else if( productId == PURCHASE_ID_03 ) {
			availableCoins				+= 50000;
			purchasedCoinsAmount		+= 50000;
		}
		else if( productId == PURCHASE_ID_04 ) {
			availableCoins				+= 100000;
			purchasedCoinsAmount		+= 100000;
		}
		else if( productId == PURCHASE_ID_05 ) {
			availableCoins				+= 250000;
			purchasedCoinsAmount		+= 250000;
		}
		// An unknown productId adds nothing, but both values are still written and saved.
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
		PlayerPrefs.Save();
		if( devicePlatform == PLATFORM_ANDROID ) {
		}
		else if( devicePlatform == PLATFORM_IOS ) {
		}
		else if( devicePlatform == PLATFORM_WINDOWS ) {
		}
	}
	
	//광고제거 구매 성공시 세팅
	private void RemoveAds() {
		// Only the Android and editor branches record the purchase. On iOS and Windows nothing is
		// stored, though InitUIForGamepad still runs on every platform.
		if( devicePlatform == PLATFORM_ANDROID ) {
			adsRemoved					= true;
			PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
			PlayerPrefs.Save();
			// Destroying the banner and clearing isBannerCreated together means ShowBannerAd's
			// hide path does nothing afterwards, and its show path would create a new banner.
			if( isBannerCreated == true ) {
				isBannerCreated				= false;
				Prime31.AdMobAndroid.destroyBanner();
			}
			// The hub button is hidden only when the hub is the current state.
			if( loopMainState == GAME_HUB_STATE ) {
				buttonRemoveAdsRenderer.gameObject.SetActive(false);
			}
		}
		else if( devicePlatform == PLATFORM_IOS ) {
		}
		else if( devicePlatform == PLATFORM_WINDOWS ) {
		}
		else if( devicePlatform == PLATFORM_EDITOR ) {
			adsRemoved					= true;
			PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
			PlayerPrefs.Save();
			if( loopMainState == GAME_HUB_STATE ) {
				buttonRemoveAdsRenderer.gameObject.SetActive(false);
			}
		}
		InitUIForGamepad();
	}
	
	//레이서 언락성공시 세팅.
	private void UnlockRacer( int racerId ) {
		// Only SHEENA_PUNK is handled; any other racerId changes nothing.
		if( racerId == RacerHandler.SHEENA_PUNK ) {
			player02SheenaUnlocked		= true;
			PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 1);
			PlayerPrefs.Save();
			if( devicePlatform == PLATFORM_IOS ) {
			}
		}
	}
}
