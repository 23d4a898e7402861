/*
 * Runs the whole game's screen flow once per frame, driven by four shared fields: loopMainState,
 * loopSubState, loopPrevState and loopNewState. Each frame starts by clearing a set of local
 * one-frame flags. Touch or mouse hits on the current screen's buttons set those flags, and so do
 * gamepad presses on the focused cell of that screen's button grid. A large state machine then
 * reads the flags: each screen has an ENTER step, an UPDATE step and an EXIT step. A screen leaves
 * only once its pressed button is back to RELEASED and its screen transition has reached DONE, and
 * only then is the next state written.
 */
using UnityEngine;
using Prime31;

public partial class LoopHandler : MonoBehaviour {
	/// <summary>
	/// Unity calls this once per frame. It is virtual, so a subclass can override the whole frame,
	/// but the input section and the state machine below must stay in this order: the state code
	/// reads the flags that the input section sets earlier in the same call.
	/// </summary>
	public virtual void Update () {
		// Every fade, pulse and timer in this method advances by timeStep instead of
		// Time.deltaTime directly, so capping it here caps them all.
		float timeStep = Time.deltaTime;
		// The cap is 0.0625 s, one sixteenth of a second. After a 0.2 s hitch, a fade running at 1
		// alpha per second moves only 0.0625 instead of 0.2, so a fade cannot jump past most of
		// its range in one frame.
		if (timeStep > 0.0625f)
			timeStep = 0.0625f;
	
		// interstitialTimer advances only while it is zero or positive, so a negative value keeps
		// it stopped. Any code that wants it counting must first set it to 0 or more.
		if (interstitialTimer >= 0)
			interstitialTimer += timeStep;

		// touchPoint holds the pointer position on the UI plane during input handling. Several
		// screens below reuse it as a small random offset that makes titles jitter.
		Vector2 touchPoint;
		bool isTouchActive = false;
		int tmpPointerId;
		Ray ray;
		Plane plane;
		float collisionPoint;

		// Every flag from here to touchActionItem is declared inside Update and starts false. A
		// flag therefore means "this button was hit this frame" and can never stay set into the
		// next frame.
		bool touchButtonGPlusClose = false;
		bool touchButtonGPlusSignIn = false;

		bool touchButtonStart = false;
		bool touchButtonMoreGames = false;
		bool touchButtonSocialGaming = false;
		bool touchButtonSettings = false;
		bool touchButtonQuit = false;

		// Back and Next are shared flags: several screens have their own Back or Next button, and
		// loopMainState decides which one set the flag. The state code must read these flags only
		// inside the matching state branch.
		bool touchButtonBack = false;
		bool touchButtonNext = false;
	
		bool touchButtonClearData = false;
		bool touchButtonHowToOn = false;
		bool touchButtonMusicOn = false;
		bool touchButtonSoundOn = false;

		// Menu and Resume are also shared. Menu comes from the pause or game-over screen, and
		// Resume from the pause screen, the in-race help overlay or the missions screen.
		bool touchButtonMenu = false;
		bool touchButtonResume = false;
		bool touchButtonRetry = false;
		bool touchButtonNextStage = false;
		bool touchButtonPause = false;
		
		bool touchButtonRace = false;
		bool touchButtonShop01 = false;
		bool touchButtonShop02 = false;
		bool touchButtonFreeCoins = false;
		bool touchButtonRemoveAds = false;
		bool touchButtonShare = false;
		bool touchButtonBuyCoins = false;
		bool touchButtonShopExtender = false;

		// The eleven item-purchase flags match the eleven upgrade buttons on the item shop screen,
		// in the same order as the level checks in the SHOP_ITEMS_STATE branch.
		bool touchButtonItemPurchase01 = false;
		bool touchButtonItemPurchase02 = false;
		bool touchButtonItemPurchase03 = false;
		bool touchButtonItemPurchase04 = false;
		bool touchButtonItemPurchase05 = false;
		bool touchButtonItemPurchase06 = false;
		bool touchButtonItemPurchase07 = false;
		bool touchButtonItemPurchase08 = false;
		bool touchButtonItemPurchase09 = false;
		bool touchButtonItemPurchase10 = false;
		bool touchButtonItemPurchase11 = false;
		
		// The five coin-pack flags match the five coin purchase buttons on the coin shop screen.
		bool touchButtonCoinsPurchase01 = false;
		bool touchButtonCoinsPurchase02 = false;
		bool touchButtonCoinsPurchase03 = false;
		bool touchButtonCoinsPurchase04 = false;
		bool touchButtonCoinsPurchase05 = false;

		bool touchButtonPlayerSelect = false;
		bool touchButtonPlayerArrowLeft = false;
		bool touchButtonPlayerArrowRight = false;

		bool touchButtonWorldSelect = false;
		bool touchButtonWorldArrowLeft = false;
		bool touchButtonWorldArrowRight = false;

		// The nine stage flags stand for the nine stage slots of whichever cup is selected. The
		// actual stage id is worked out later from the cup and the slot.
		bool touchButtonStage01Select = false;
		bool touchButtonStage02Select = false;
		bool touchButtonStage03Select = false;
		bool touchButtonStage04Select = false;
		bool touchButtonStage05Select = false;
		bool touchButtonStage06Select = false;
		bool touchButtonStage07Select = false;
		bool touchButtonStage08Select = false;
		bool touchButtonStage09Select = false;
		
		// touchActionItem fires the item the player is currently holding during a race. It comes
		// from the on-screen item button, or from a gamepad face button.
		bool touchActionItem = false;

		// sPath is the button grid of the current screen for gamepad focus. It stays null on
		// screens that have no grid, such as the splash screen and the missions screen, and the
		// focus-moving code is skipped whenever it is null.
		ButtonStandardHandler[,] sPath;
		// These four axes are the stick and d-pad values for this frame. They are filled only when
		// a gamepad is connected, and focus moves at full deflection (±1).
		float axisHorV;
		float axisVerV;
		float axisDPadHor;
		float axisDPadVer;
		bool buttonA;
		bool buttonB;
		bool buttonX;
		bool buttonY;
		bool buttonStartMOGA;
		bool buttonStartNvidia;
		bool buttonPauseMOGA;
		bool buttonPauseNvidia;
		// needSelectButton is set when focus moved this frame. It tells the selector code below to
		// move and restyle the highlight.
		bool needSelectButton;
		
		Transform trOut;
		ButtonStandardHandler btMainButton;

		Color tmpColor;
		// needStageOkToPlay is set when the tapped stage slot is unlocked for the current cup.
		bool needStageOkToPlay;
		bool isPlayerAuthenticated;

		// Touch input is used on iOS, on Android, and on Windows when the device reports touch
		// support. Windows without touch, and the editor, use the mouse branch below instead.
		if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || (devicePlatform == PLATFORM_WINDOWS && Input.touchSupported)){
			// Every touch in this frame is checked. Two fingers landing on different buttons in
			// one frame can set two flags; within one screen the else-if chain lets each touch set
			// at most one.
			for (tmpPointerId = 0; tmpPointerId < Input.touches.Length; tmpPointerId++){				
				// Casts a ray from the UI camera through the finger's screen position. The
				// camera's z is passed as the depth, but ScreenPointToRay uses only x and y to
				// build the ray.
				ray = cameraUI.ScreenPointToRay(new Vector3(Input.touches[tmpPointerId].position.x, Input.touches[tmpPointerId].position.y, cameraUITransform.position.z));
				// The hit plane faces along +z and sits 0.5 units below the camera's z. The UI
				// colliders are expected to lie on this plane, so the ray's hit point can be
				// compared with them in 2D.
				plane = new Plane(Vector3.forward, new Vector3(0, 0, cameraUITransform.position.z - 0.5f));
				collisionPoint = 0;
				// The bool result of Raycast is not checked. The point below is built from
				// whatever distance Raycast writes into collisionPoint.
				plane.Raycast(ray, out collisionPoint);
				// touchPoint is the world-space point where the ray meets the plane. OverlapPoint
				// uses only its x and y.
				touchPoint = ray.GetPoint(collisionPoint);

				// Buttons respond only in the Began phase, so a finger held down or dragged onto a
				// button does not trigger it again on later frames.
				if (Input.touches[tmpPointerId].phase == TouchPhase.Began){ 
					isTouchActive = true;

					// On the splash screen the two sign-in prompt buttons are hit-tested with no
					// state check, unlike every other screen.
					if (loopMainState == SPLASH_STATE){
						if (buttonGPlusCloseCollider.OverlapPoint(touchPoint))
							touchButtonGPlusClose = true;
						else if (buttonGPlusSignInCollider.OverlapPoint(touchPoint))
							touchButtonGPlusSignIn = true;

					} else if (loopMainState == MAIN_STATE){
						// Each button counts only while its handler state is RELEASED, so a button
						// still running its press animation cannot fire again. The else-if order
						// decides which button wins when colliders overlap: Start is tested first
						// here.
						if (buttonStartScript.state == ButtonStandardHandler.RELEASED && buttonStartCollider.OverlapPoint(touchPoint))
							touchButtonStart = true;
						else if (buttonMoreGamesScript.state == ButtonStandardHandler.RELEASED && buttonMoreGamesCollider.OverlapPoint(touchPoint))
							touchButtonMoreGames = true;
						else if (buttonSocialGamingScript.state == ButtonStandardHandler.RELEASED && buttonSocialGamingCollider.OverlapPoint(touchPoint))
							touchButtonSocialGaming = true;
						else if (buttonSettingsScript.state == ButtonStandardHandler.RELEASED && buttonSettingsCollider.OverlapPoint(touchPoint))
							touchButtonSettings = true;
						else if (buttonQuitScript.state == ButtonStandardHandler.RELEASED && buttonQuitCollider.OverlapPoint(touchPoint))
							touchButtonQuit = true;
						
					} else if (loopMainState == SETTINGS_STATE){
						// Settings screen: clear data, help toggle, music toggle, sound toggle,
						// then Back. These are one-frame taps; the toggling itself happens in the
						// SETTINGS_STATE branch.
						if (buttonClearDataScript.state == ButtonStandardHandler.RELEASED && buttonClearDataCollider.OverlapPoint(touchPoint))
							touchButtonClearData = true;
						else if (buttonHowToOnScript.state == ButtonStandardHandler.RELEASED && buttonHowToOnCollider.OverlapPoint(touchPoint))
							touchButtonHowToOn = true;
						else if (buttonMusicOnScript.state == ButtonStandardHandler.RELEASED && buttonMusicOnCollider.OverlapPoint(touchPoint))
							touchButtonMusicOn = true;
						else if (buttonSoundOnScript.state == ButtonStandardHandler.RELEASED && buttonSoundOnCollider.OverlapPoint(touchPoint))
							touchButtonSoundOn = true;
						else if (buttonBack01Script.state == ButtonStandardHandler.RELEASED && buttonBack01Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;
						
					} else if (loopMainState == GAME_HUB_STATE){
						// Game hub: race, item shop, free coins, remove ads, share, then Back.
						if (buttonRaceScript.state == ButtonStandardHandler.RELEASED && buttonRaceCollider.OverlapPoint(touchPoint))
							touchButtonRace = true;
						else if (buttonShop01Script.state == ButtonStandardHandler.RELEASED && buttonShop01Collider.OverlapPoint(touchPoint))
							touchButtonShop01 = true;
						else if (buttonFreeCoinsScript.state == ButtonStandardHandler.RELEASED && buttonFreeCoinsCollider.OverlapPoint(touchPoint))
							touchButtonFreeCoins = true;
						else if (buttonRemoveAdsScript.state == ButtonStandardHandler.RELEASED && buttonRemoveAdsCollider.OverlapPoint(touchPoint))
							touchButtonRemoveAds = true;
						else if (buttonShareScript.state == ButtonStandardHandler.RELEASED && buttonShareCollider.OverlapPoint(touchPoint))
							touchButtonShare = true;
						else if (buttonBack02Script.state == ButtonStandardHandler.RELEASED && buttonBack02Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;

					} else if (loopMainState == PLAYER_SELECT_STATE){
						// Player select: Next, Back, tapping the racer portrait, and the two
						// arrows that cycle racers. A tap on the portrait is treated like Next
						// later on.
						if (buttonNext01Script.state == ButtonStandardHandler.RELEASED && buttonNext01Collider.OverlapPoint(touchPoint))
							touchButtonNext = true;
						else if (buttonBack03Script.state == ButtonStandardHandler.RELEASED && buttonBack03Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;
						else if (buttonPlayerSelectScript.state == ButtonStandardHandler.RELEASED && buttonPlayerSelectCollider.OverlapPoint(touchPoint))
							touchButtonPlayerSelect = true;
						else if (buttonPlayerArrowLeftScript.state == ButtonStandardHandler.RELEASED && buttonPlayerArrowLeftCollider.OverlapPoint(touchPoint))
							touchButtonPlayerArrowLeft = true;
						else if (buttonPlayerArrowRightScript.state == ButtonStandardHandler.RELEASED && buttonPlayerArrowRightCollider.OverlapPoint(touchPoint))
							touchButtonPlayerArrowRight = true;
					

					} else if (loopMainState == WORLD_SELECT_STATE){
						// World select follows the same pattern as player select, with the cup
						// portrait and arrows in place of the racer ones.
						if (buttonNext02Script.state == ButtonStandardHandler.RELEASED && buttonNext02Collider.OverlapPoint(touchPoint))
							touchButtonNext = true;
						else if (buttonBack04Script.state == ButtonStandardHandler.RELEASED && buttonBack04Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;
						else if (buttonWorldSelectScript.state == ButtonStandardHandler.RELEASED && buttonWorldSelectCollider.OverlapPoint(touchPoint))
							touchButtonWorldSelect = true;
						else if (buttonWorldArrowLeftScript.state == ButtonStandardHandler.RELEASED && buttonWorldArrowLeftCollider.OverlapPoint(touchPoint))
							touchButtonWorldArrowLeft = true;
						else if (buttonWorldArrowRightScript.state == ButtonStandardHandler.RELEASED && buttonWorldArrowRightCollider.OverlapPoint(touchPoint))
							touchButtonWorldArrowRight = true;

					} else if (loopMainState == STAGE_SELECT_STATE){
						// Stage slots accept a tap in the SELECTED state as well as RELEASED. A
						// first tap selects a slot and a second tap on the selected slot starts
						// the race, so a selected slot must still be able to register a touch.
						if (buttonNext03Script.state == ButtonStandardHandler.RELEASED && buttonNext03Collider.OverlapPoint(touchPoint))
							touchButtonNext = true;
						else if (buttonBack05Script.state == ButtonStandardHandler.RELEASED && buttonBack05Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;
						else if (((buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage01SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage01SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage01Select = true;
						else if (((buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage02SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage02SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage02Select = true;
						else if (((buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage03SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage03SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage03Select = true;
						else if (((buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage04SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage04SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage04Select = true;
						else if (((buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage05SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage05SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage05Select = true;
						else if (((buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage06SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage06SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage06Select = true;
						else if (((buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage07SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage07SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage07Select = true;
						else if (((buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage08SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage08SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage08Select = true;
						else if (((buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage09SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage09SelectCollider.OverlapPoint(touchPoint))
							touchButtonStage09Select = true;
					} else if (loopMainState == SHOP_ITEMS_STATE){
						// Item shop: eleven upgrade buttons, the page-switch button, buy coins and
						// Back. All of them are tested on both pages, and buttons on the hidden
						// page are only stopped from firing if their colliders are inactive.
						if (buttonItemPurchase01Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase01Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase01 = true;
						else if (buttonItemPurchase02Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase02Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase02 = true;
						else if (buttonItemPurchase03Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase03Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase03 = true;
						else if (buttonItemPurchase04Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase04Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase04 = true;
						else if (buttonItemPurchase05Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase05Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase05 = true;
						else if (buttonItemPurchase06Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase06Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase06 = true;
						else if (buttonItemPurchase07Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase07Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase07 = true;
						else if (buttonItemPurchase08Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase08Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase08 = true;
						else if (buttonItemPurchase09Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase09Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase09 = true;
						else if (buttonItemPurchase10Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase10Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase10 = true;
						else if (buttonItemPurchase11Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase11Collider.OverlapPoint(touchPoint))
							touchButtonItemPurchase11 = true;
						else if (buttonShopExtenderScript.state == ButtonStandardHandler.RELEASED && buttonShopExtenderCollider.OverlapPoint(touchPoint))
							touchButtonShopExtender = true;
						else if (buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED && buttonBuyCoinsCollider.OverlapPoint(touchPoint))
							touchButtonBuyCoins = true;
						else if (buttonBack06Script.state == ButtonStandardHandler.RELEASED && buttonBack06Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;

					} else if (loopMainState == SHOP_COINS_STATE){
						// Coin shop: five coin packs, then Back.
						if (buttonCoinsPurchase01Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase01Collider.OverlapPoint(touchPoint))
							touchButtonCoinsPurchase01 = true;
						else if (buttonCoinsPurchase02Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase02Collider.OverlapPoint(touchPoint))
							touchButtonCoinsPurchase02 = true;
						else if (buttonCoinsPurchase03Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase03Collider.OverlapPoint(touchPoint))
							touchButtonCoinsPurchase03 = true;
						else if (buttonCoinsPurchase04Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase04Collider.OverlapPoint(touchPoint))
							touchButtonCoinsPurchase04 = true;
						else if (buttonCoinsPurchase05Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase05Collider.OverlapPoint(touchPoint))
							touchButtonCoinsPurchase05 = true;
						else if (buttonBack07Script.state == ButtonStandardHandler.RELEASED && buttonBack07Collider.OverlapPoint(touchPoint))
							touchButtonBack = true;

					} else if (loopMainState == PLAY_STATE){
						// During a race, the Resume button of the help overlay counts only while
						// its object is active. The item button counts only while its collider
						// object is active, and it has no animation-state check.
						if (buttonPauseScript.state == ButtonStandardHandler.RELEASED && buttonPauseCollider.OverlapPoint(touchPoint))
							touchButtonPause = true;
						else if (buttonResume02Renderer.gameObject.activeSelf && buttonResume02Script.state == ButtonStandardHandler.RELEASED && buttonResume02Collider.OverlapPoint(touchPoint))
							touchButtonResume = true;
						else if (buttonActionItemCollider.gameObject.activeSelf && buttonActionItemCollider.OverlapPoint(touchPoint))
							touchActionItem = true;

					} else if (loopMainState == PAUSE_STATE){
						// Pause screen: Menu, then Resume.
						if (buttonMenu01Script.state == ButtonStandardHandler.RELEASED && buttonMenu01Collider.OverlapPoint(touchPoint))
							touchButtonMenu = true;
						else if (buttonResume01Script.state == ButtonStandardHandler.RELEASED && buttonResume01Collider.OverlapPoint(touchPoint))
							touchButtonResume = true;
					
					} else if (loopMainState == GAMEOVER_STATE){
						// Game-over screen: Menu, Retry, next stage, and the shop.
						if (buttonMenu02Script.state == ButtonStandardHandler.RELEASED && buttonMenu02Collider.OverlapPoint(touchPoint))
							touchButtonMenu = true;
						else if (buttonRetryScript.state == ButtonStandardHandler.RELEASED && buttonRetryCollider.OverlapPoint(touchPoint))
							touchButtonRetry = true;
						else if (buttonNextStageScript.state == ButtonStandardHandler.RELEASED && buttonNextStageCollider.OverlapPoint(touchPoint))
							touchButtonNextStage = true;
						else if (buttonShop02Script.state == ButtonStandardHandler.RELEASED && buttonShop02Collider.OverlapPoint(touchPoint))
							touchButtonShop02 = true;
					
					} else if (loopMainState == MISSIONS_STATE){
						// The missions screen has a single Resume button.
						if (buttonResume03Script.state == ButtonStandardHandler.RELEASED && buttonResume03Collider.OverlapPoint(touchPoint))
							touchButtonResume = true;

					}
				} else if (Input.touches[tmpPointerId].phase == TouchPhase.Moved || Input.touches[tmpPointerId].phase == TouchPhase.Stationary){ //Pointer Down
					// A finger that is moving or held still also marks touch as active. Only the
					// Began phase can press a button.
					isTouchActive = true;
				}
			}
		} else if (devicePlatform == PLATFORM_EDITOR || (devicePlatform == PLATFORM_WINDOWS && !Input.touchSupported)){
			// The mouse stands in for one touch. GetMouseButtonDown(0) is true only on the first
			// frame of the click, which gives the same one-shot behaviour as TouchPhase.Began.
			if (Input.GetMouseButtonDown(0)){ 
				// The ray and plane are built the same way as in the touch branch, so touch and
				// mouse hit the same colliders at the same places.
				ray = cameraUI.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cameraUITransform.position.z));
				plane = new Plane(Vector3.forward, new Vector3(0, 0, cameraUITransform.position.z - 0.5f));
				collisionPoint = 0;
				plane.Raycast(ray, out collisionPoint);
				touchPoint = ray.GetPoint(collisionPoint);

				// The per-screen hit tests below repeat the touch branch one for one. A button
				// added to or removed from one branch needs the same change in the other, or that
				// button only works for one kind of input.
				if (loopMainState == SPLASH_STATE){
					if (buttonGPlusCloseCollider.OverlapPoint(touchPoint))
						touchButtonGPlusClose = true;
					else if (buttonGPlusSignInCollider.OverlapPoint(touchPoint))
						touchButtonGPlusSignIn = true;

				} else if (loopMainState == MAIN_STATE){
					// Main menu mouse tests, in the same priority order as the touch branch.
					if (buttonStartScript.state == ButtonStandardHandler.RELEASED && buttonStartCollider.OverlapPoint(touchPoint))
						touchButtonStart = true;
					else if (buttonMoreGamesScript.state == ButtonStandardHandler.RELEASED && buttonMoreGamesCollider.OverlapPoint(touchPoint))
						touchButtonMoreGames = true;
					else if (buttonSocialGamingScript.state == ButtonStandardHandler.RELEASED && buttonSocialGamingCollider.OverlapPoint(touchPoint))
						touchButtonSocialGaming = true;
					else if (buttonSettingsScript.state == ButtonStandardHandler.RELEASED && buttonSettingsCollider.OverlapPoint(touchPoint))
						touchButtonSettings = true;
					else if (buttonQuitScript.state == ButtonStandardHandler.RELEASED && buttonQuitCollider.OverlapPoint(touchPoint))
						touchButtonQuit = true;

				} else if (loopMainState == SETTINGS_STATE){
					// Settings mouse tests.
					if (buttonClearDataScript.state == ButtonStandardHandler.RELEASED && buttonClearDataCollider.OverlapPoint(touchPoint))
						touchButtonClearData = true;
					else if (buttonHowToOnScript.state == ButtonStandardHandler.RELEASED && buttonHowToOnCollider.OverlapPoint(touchPoint))
						touchButtonHowToOn = true;
					else if (buttonMusicOnScript.state == ButtonStandardHandler.RELEASED && buttonMusicOnCollider.OverlapPoint(touchPoint))
						touchButtonMusicOn = true;
					else if (buttonSoundOnScript.state == ButtonStandardHandler.RELEASED && buttonSoundOnCollider.OverlapPoint(touchPoint))
						touchButtonSoundOn = true;
					else if (buttonBack01Script.state == ButtonStandardHandler.RELEASED && buttonBack01Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;

				} else if (loopMainState == GAME_HUB_STATE){
					// Game hub mouse tests.
					if (buttonRaceScript.state == ButtonStandardHandler.RELEASED && buttonRaceCollider.OverlapPoint(touchPoint))
						touchButtonRace = true;
					else if (buttonShop01Script.state == ButtonStandardHandler.RELEASED && buttonShop01Collider.OverlapPoint(touchPoint))
						touchButtonShop01 = true;
					else if (buttonFreeCoinsScript.state == ButtonStandardHandler.RELEASED && buttonFreeCoinsCollider.OverlapPoint(touchPoint))
						touchButtonFreeCoins = true;
					else if (buttonRemoveAdsScript.state == ButtonStandardHandler.RELEASED && buttonRemoveAdsCollider.OverlapPoint(touchPoint))
						touchButtonRemoveAds = true;
					else if (buttonShareScript.state == ButtonStandardHandler.RELEASED && buttonShareCollider.OverlapPoint(touchPoint))
						touchButtonShare = true;
					else if (buttonBack02Script.state == ButtonStandardHandler.RELEASED && buttonBack02Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;

				} else if (loopMainState == PLAYER_SELECT_STATE){
					// Player select mouse tests.
					if (buttonNext01Script.state == ButtonStandardHandler.RELEASED && buttonNext01Collider.OverlapPoint(touchPoint))
						touchButtonNext = true;
					else if (buttonBack03Script.state == ButtonStandardHandler.RELEASED && buttonBack03Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;
					else if (buttonPlayerSelectScript.state == ButtonStandardHandler.RELEASED && buttonPlayerSelectCollider.OverlapPoint(touchPoint))
						touchButtonPlayerSelect = true;
					else if (buttonPlayerArrowLeftScript.state == ButtonStandardHandler.RELEASED && buttonPlayerArrowLeftCollider.OverlapPoint(touchPoint))
						touchButtonPlayerArrowLeft = true;
					else if (buttonPlayerArrowRightScript.state == ButtonStandardHandler.RELEASED && buttonPlayerArrowRightCollider.OverlapPoint(touchPoint))
						touchButtonPlayerArrowRight = true;
				

				} else if (loopMainState == WORLD_SELECT_STATE){
					// World select mouse tests.
					if (buttonNext02Script.state == ButtonStandardHandler.RELEASED && buttonNext02Collider.OverlapPoint(touchPoint))
						touchButtonNext = true;
					else if (buttonBack04Script.state == ButtonStandardHandler.RELEASED && buttonBack04Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;
					else if (buttonWorldSelectScript.state == ButtonStandardHandler.RELEASED && buttonWorldSelectCollider.OverlapPoint(touchPoint))
						touchButtonWorldSelect = true;
					else if (buttonWorldArrowLeftScript.state == ButtonStandardHandler.RELEASED && buttonWorldArrowLeftCollider.OverlapPoint(touchPoint))
						touchButtonWorldArrowLeft = true;
					else if (buttonWorldArrowRightScript.state == ButtonStandardHandler.RELEASED && buttonWorldArrowRightCollider.OverlapPoint(touchPoint))
						touchButtonWorldArrowRight = true;

				} else if (loopMainState == STAGE_SELECT_STATE){
					// Stage select mouse tests; as with touch, a SELECTED slot still accepts a
					// click.
					if (buttonNext03Script.state == ButtonStandardHandler.RELEASED && buttonNext03Collider.OverlapPoint(touchPoint))
						touchButtonNext = true;
					else if (buttonBack05Script.state == ButtonStandardHandler.RELEASED && buttonBack05Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;
					else if (((buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage01SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage01SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage01Select = true;
					else if (((buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage02SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage02SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage02Select = true;
					else if (((buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage03SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage03SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage03Select = true;
					else if (((buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage04SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage04SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage04Select = true;
					else if (((buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage05SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage05SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage05Select = true;
					else if (((buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage06SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage06SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage06Select = true;
					else if (((buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage07SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage07SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage07Select = true;
					else if (((buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage08SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage08SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage08Select = true;
					else if (((buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED) || (buttonStage09SelectScript.state == ButtonStandardHandler.SELECTED)) && buttonStage09SelectCollider.OverlapPoint(touchPoint))
						touchButtonStage09Select = true;
				} else if (loopMainState == SHOP_ITEMS_STATE){
					// Item shop mouse tests.
					if (buttonItemPurchase01Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase01Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase01 = true;
					else if (buttonItemPurchase02Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase02Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase02 = true;
					else if (buttonItemPurchase03Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase03Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase03 = true;
					else if (buttonItemPurchase04Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase04Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase04 = true;
					else if (buttonItemPurchase05Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase05Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase05 = true;
					else if (buttonItemPurchase06Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase06Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase06 = true;
					else if (buttonItemPurchase07Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase07Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase07 = true;
					else if (buttonItemPurchase08Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase08Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase08 = true;
					else if (buttonItemPurchase09Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase09Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase09 = true;
					else if (buttonItemPurchase10Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase10Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase10 = true;
					else if (buttonItemPurchase11Script.state == ButtonStandardHandler.RELEASED && buttonItemPurchase11Collider.OverlapPoint(touchPoint))
						touchButtonItemPurchase11 = true;
					else if (buttonShopExtenderScript.state == ButtonStandardHandler.RELEASED && buttonShopExtenderCollider.OverlapPoint(touchPoint))
						touchButtonShopExtender = true;
					else if (buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED && buttonBuyCoinsCollider.OverlapPoint(touchPoint))
						touchButtonBuyCoins = true;
					else if (buttonBack06Script.state == ButtonStandardHandler.RELEASED && buttonBack06Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;

				} else if (loopMainState == SHOP_COINS_STATE){
					// Coin shop mouse tests.
					if (buttonCoinsPurchase01Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase01Collider.OverlapPoint(touchPoint))
						touchButtonCoinsPurchase01 = true;
					else if (buttonCoinsPurchase02Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase02Collider.OverlapPoint(touchPoint))
						touchButtonCoinsPurchase02 = true;
					else if (buttonCoinsPurchase03Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase03Collider.OverlapPoint(touchPoint))
						touchButtonCoinsPurchase03 = true;
					else if (buttonCoinsPurchase04Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase04Collider.OverlapPoint(touchPoint))
						touchButtonCoinsPurchase04 = true;
					else if (buttonCoinsPurchase05Script.state == ButtonStandardHandler.RELEASED && buttonCoinsPurchase05Collider.OverlapPoint(touchPoint))
						touchButtonCoinsPurchase05 = true;
					else if (buttonBack07Script.state == ButtonStandardHandler.RELEASED && buttonBack07Collider.OverlapPoint(touchPoint))
						touchButtonBack = true;

				} else if (loopMainState == PLAY_STATE){
					// In-race mouse tests. As with touch, the item button needs only its object to
					// be active.
					if (buttonPauseScript.state == ButtonStandardHandler.RELEASED && buttonPauseCollider.OverlapPoint(touchPoint))
						touchButtonPause = true;
					else if (buttonResume02Renderer.gameObject.activeSelf && buttonResume02Script.state == ButtonStandardHandler.RELEASED && buttonResume02Collider.OverlapPoint(touchPoint))
						touchButtonResume = true;
					else if (buttonActionItemCollider.gameObject.activeSelf && buttonActionItemCollider.OverlapPoint(touchPoint))
						touchActionItem = true;

				} else if (loopMainState == PAUSE_STATE){
					// Pause screen mouse tests.
					if (buttonMenu01Script.state == ButtonStandardHandler.RELEASED && buttonMenu01Collider.OverlapPoint(touchPoint))
						touchButtonMenu = true;
					else if (buttonResume01Script.state == ButtonStandardHandler.RELEASED && buttonResume01Collider.OverlapPoint(touchPoint))
						touchButtonResume = true;
				
				} else if (loopMainState == GAMEOVER_STATE){
					// Game-over mouse tests.
					if (buttonMenu02Script.state == ButtonStandardHandler.RELEASED && buttonMenu02Collider.OverlapPoint(touchPoint))
						touchButtonMenu = true;
					else if (buttonRetryScript.state == ButtonStandardHandler.RELEASED && buttonRetryCollider.OverlapPoint(touchPoint))
						touchButtonRetry = true;
					else if (buttonNextStageScript.state == ButtonStandardHandler.RELEASED && buttonNextStageCollider.OverlapPoint(touchPoint))
						touchButtonNextStage = true;
					else if (buttonShop02Script.state == ButtonStandardHandler.RELEASED && buttonShop02Collider.OverlapPoint(touchPoint))
						touchButtonShop02 = true;
				
				} else if (loopMainState == MISSIONS_STATE){				
					// Missions screen mouse test.
					if (buttonResume03Script.state == ButtonStandardHandler.RELEASED && buttonResume03Collider.OverlapPoint(touchPoint))
						touchButtonResume = true;

				}
			}
		}

		// Gamepad handling runs after touch and mouse, so in one frame a gamepad press can add to
		// flags already set by a tap. It also moves the focus highlight around the current
		// screen's grid.
		if (isGamepadConnected){
			// Everything is reset first, so a platform that matches neither branch below reads no
			// input at all.
			sPath = null;
			axisHorV=0.0f;
			axisVerV=0.0f;
			axisDPadHor=0.0f;
			axisDPadVer=0.0f;
			buttonA=false;
			buttonB=false;
			buttonX=false;
			buttonY=false;
			buttonStartMOGA=false;
			buttonStartNvidia=false;
			buttonPauseMOGA=false;
			buttonPauseNvidia=false;

			// iOS reads controllers through the MFI-* entries of the Input Manager. Only one pause
			// button exists there, and it is stored in buttonPauseMOGA.
			if (devicePlatform == PLATFORM_IOS){
				// GetAxis returns -1 to 1. Focus moves only at exactly ±1 below, so small stick
				// pushes do nothing.
				axisHorV=Input.GetAxis("MFI-Horizontal");
				axisDPadHor=Input.GetAxis("MFI-DPad-Horizontal");
				axisVerV=Input.GetAxis("MFI-Vertical");
				axisDPadVer=Input.GetAxis("MFI-DPad-Vertical");
				// GetButton returns true for as long as the button is held, not only on the first
				// frame. A held A button is stopped from firing again because each activation
				// below also needs the target button to be RELEASED.
				buttonA=Input.GetButton("MFI-ButtonA");
				buttonB=Input.GetButton("MFI-ButtonB");
				buttonX=Input.GetButton("MFI-ButtonX");
				buttonY=Input.GetButton("MFI-ButtonY");
				buttonPauseMOGA=Input.GetButton("MFI-Pause");

			} else if (devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS || devicePlatform == PLATFORM_EDITOR){
				// Android, Windows and the editor read the HID-* entries. These have separate
				// start and pause buttons for two controller layouts.
				axisHorV=Input.GetAxis("HID-Horizontal");
				axisDPadHor=Input.GetAxis("HID-DPad-Horizontal");
				axisVerV=Input.GetAxis("HID-Vertical");
				axisDPadVer=Input.GetAxis("HID-DPad-Vertical");
				buttonA=Input.GetButton("HID-ButtonA");
				buttonB=Input.GetButton("HID-ButtonB");
				buttonX=Input.GetButton("HID-ButtonX");
				buttonY=Input.GetButton("HID-ButtonY");
				buttonStartMOGA=Input.GetButton("HID-Start-Moga");
				buttonStartNvidia=Input.GetButton("HID-Start-Nvidia");
				buttonPauseMOGA=Input.GetButton("HID-Pause-Moga");
				buttonPauseNvidia=Input.GetButton("HID-Pause-Nvidia");
			}
			

			// Each screen chooses its grid here, and an A or X press activates the button in the
			// focused cell [indexUI_I, indexUI_J].
			if (loopMainState == MAIN_STATE){
				sPath = mainScreenMatrixUI;
		
				// On the main menu, either controller's Start button presses Start wherever the
				// focus is. This path is not used on iOS, which has no separate start button.
				if (devicePlatform != PLATFORM_IOS && (buttonStartMOGA || buttonStartNvidia)){
					if (buttonStartScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStart = true;
				} else if (buttonA || buttonX){
					// The focused grid cell is compared by reference with each button handler.
					// Only a cell that holds that exact handler activates it.
					if (sPath[indexUI_I, indexUI_J] == buttonStartScript && buttonStartScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStart = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonSocialGamingScript && buttonSocialGamingScript.state == ButtonStandardHandler.RELEASED)
						touchButtonSocialGaming = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonSettingsScript && buttonSettingsScript.state == ButtonStandardHandler.RELEASED)
						touchButtonSettings = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonMoreGamesScript && buttonMoreGamesScript.state == ButtonStandardHandler.RELEASED)
						touchButtonMoreGames = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonQuitScript && buttonQuitScript.state == ButtonStandardHandler.RELEASED)
						touchButtonQuit = true;
				}

			} else if (loopMainState == SETTINGS_STATE){
				// Settings grid; A or X activates the focused toggle or Back.
				sPath = settingsScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack01Script && buttonBack01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonMusicOnScript && buttonMusicOnScript.state == ButtonStandardHandler.RELEASED)
						touchButtonMusicOn = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonSoundOnScript && buttonSoundOnScript.state == ButtonStandardHandler.RELEASED)
						touchButtonSoundOn = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonHowToOnScript && buttonHowToOnScript.state == ButtonStandardHandler.RELEASED)
						touchButtonHowToOn = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonClearDataScript && buttonClearDataScript.state == ButtonStandardHandler.RELEASED)
						touchButtonClearData = true;
				}
				
			} else if (loopMainState == GAME_HUB_STATE){
				// Game hub grid; Back is checked first, but only one cell can be focused, so the
				// order only matters if a handler appears in more than one cell.
				sPath = gameHubScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack02Script && buttonBack02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonRaceScript && buttonRaceScript.state == ButtonStandardHandler.RELEASED)
						touchButtonRace = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonShop01Script && buttonShop01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonShop01 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonFreeCoinsScript && buttonFreeCoinsScript.state == ButtonStandardHandler.RELEASED)
						touchButtonFreeCoins = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonShareScript && buttonShareScript.state == ButtonStandardHandler.RELEASED)
						touchButtonShare = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonRemoveAdsScript && buttonRemoveAdsScript.state == ButtonStandardHandler.RELEASED)
						touchButtonRemoveAds = true;
				}
				
			} else if (loopMainState == SHOP_ITEMS_STATE){
				// The page-switch label names the page that is not on screen: "Page 02" is written
				// while page one is visible (see the page switch in the shop state). So the "Page
				// 02" text selects the grid for page one.
				if (textShopExtender.text == "Page 02")
					sPath = shopItems01ScreenMatrixUI;
				else
					sPath = shopItems02ScreenMatrixUI;

				// The Back button is matched in whichever page grid is active, so it must be
				// placed in both grids.
				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack06Script && buttonBack06Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase01Script && buttonItemPurchase01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase01 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase02Script && buttonItemPurchase02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase02 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase03Script && buttonItemPurchase03Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase03 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase04Script && buttonItemPurchase04Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase04 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase05Script && buttonItemPurchase05Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase05 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase06Script && buttonItemPurchase06Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase06 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase07Script && buttonItemPurchase07Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase07 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase08Script && buttonItemPurchase08Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase08 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase09Script && buttonItemPurchase09Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase09 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase10Script && buttonItemPurchase10Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase10 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonItemPurchase11Script && buttonItemPurchase11Script.state == ButtonStandardHandler.RELEASED)
						touchButtonItemPurchase11 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonShopExtenderScript && buttonShopExtenderScript.state == ButtonStandardHandler.RELEASED)
						touchButtonShopExtender = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonBuyCoinsScript && buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED)
						touchButtonBuyCoins = true;
				}

			} else if (loopMainState == SHOP_COINS_STATE){
				// Coin shop grid.
				sPath = shopCoinsScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack07Script && buttonBack07Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonCoinsPurchase01Script && buttonCoinsPurchase01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonCoinsPurchase01 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonCoinsPurchase02Script && buttonCoinsPurchase02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonCoinsPurchase02 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonCoinsPurchase03Script && buttonCoinsPurchase03Script.state == ButtonStandardHandler.RELEASED)
						touchButtonCoinsPurchase03 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonCoinsPurchase04Script && buttonCoinsPurchase04Script.state == ButtonStandardHandler.RELEASED)
						touchButtonCoinsPurchase04 = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonCoinsPurchase05Script && buttonCoinsPurchase05Script.state == ButtonStandardHandler.RELEASED)
						touchButtonCoinsPurchase05 = true;
				}

			} else if (loopMainState == PLAYER_SELECT_STATE){
				// Player select grid.
				sPath = playerSelectScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack03Script && buttonBack03Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonNext01Script && buttonNext01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonNext = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonPlayerSelectScript && buttonPlayerSelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonPlayerSelect = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonPlayerArrowLeftScript && buttonPlayerArrowLeftScript.state == ButtonStandardHandler.RELEASED)
						touchButtonPlayerArrowLeft = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonPlayerArrowRightScript && buttonPlayerArrowRightScript.state == ButtonStandardHandler.RELEASED)
						touchButtonPlayerArrowRight = true;
				}

			} else if (loopMainState == WORLD_SELECT_STATE){
				// World select grid.
				sPath = worldSelectScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonBack04Script && buttonBack04Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonNext02Script && buttonNext02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonNext = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonWorldSelectScript && buttonWorldSelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonWorldSelect = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonWorldArrowLeftScript && buttonWorldArrowLeftScript.state == ButtonStandardHandler.RELEASED)
						touchButtonWorldArrowLeft = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonWorldArrowRightScript && buttonWorldArrowRightScript.state == ButtonStandardHandler.RELEASED)
						touchButtonWorldArrowRight = true;
				}
				
			} else if (loopMainState == STAGE_SELECT_STATE){
				// Stage select grid.
				sPath = stageSelectScreenMatrixUI;

				if (buttonA || buttonX){
					// Unlike touch, the gamepad path needs a stage slot to be RELEASED. If a
					// selected slot sits in a state other than RELEASED, the second press that
					// starts the race has to come from touch, mouse or the Next button.
					if (sPath[indexUI_I, indexUI_J] == buttonBack05Script && buttonBack05Script.state == ButtonStandardHandler.RELEASED)
						touchButtonBack = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonNext03Script && buttonNext03Script.state == ButtonStandardHandler.RELEASED)
						touchButtonNext = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage01SelectScript && buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage01Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage02SelectScript && buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage02Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage03SelectScript && buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage03Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage04SelectScript && buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage04Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage05SelectScript && buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage05Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage06SelectScript && buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage06Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage07SelectScript && buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage07Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage08SelectScript && buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage08Select = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonStage09SelectScript && buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED)
						touchButtonStage09Select = true;
				}

			} else if (loopMainState == PLAY_STATE){
				// The race grid is set only so that sPath is not null; the in-race buttons below
				// are mapped directly and do not depend on focus.
				sPath = playScreenMatrixUI;

				// Pause takes priority: the MOGA-layout pause button on any platform, or the
				// Nvidia-layout one on Android only. Next, B, X or Y uses the held item while its
				// button is showing. Last, A or X closes the help overlay, but only while it is
				// on.
				if ((buttonPauseMOGA || (devicePlatform == PLATFORM_ANDROID && buttonPauseNvidia)) && buttonPauseScript.state == ButtonStandardHandler.RELEASED)
					touchButtonPause = true;
				else if ((buttonB || buttonX || buttonY) && showingWpnItemButton)
					touchActionItem = true;
				else if ((buttonA || buttonX) && buttonResume02Script.state == ButtonStandardHandler.RELEASED && currentHowToPlayState == HOW_TO_ON)
					touchButtonResume = true;

			} else if (loopMainState == PAUSE_STATE){
				// Pause screen grid.
				sPath = pauseScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonMenu01Script && buttonMenu01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonMenu = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonResume01Script && buttonResume01Script.state == ButtonStandardHandler.RELEASED)
						touchButtonResume = true;
				}

			} else if (loopMainState == GAMEOVER_STATE){
				// Game-over grid.
				sPath = gameoverScreenMatrixUI;

				if (buttonA || buttonX){
					if (sPath[indexUI_I, indexUI_J] == buttonMenu02Script && buttonMenu02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonMenu = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonRetryScript && buttonRetryScript.state == ButtonStandardHandler.RELEASED)
						touchButtonRetry = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonNextStageScript && buttonNextStageScript.state == ButtonStandardHandler.RELEASED)
						touchButtonNextStage = true;
					else if (sPath[indexUI_I, indexUI_J] == buttonShop02Script && buttonShop02Script.state == ButtonStandardHandler.RELEASED)
						touchButtonShop02 = true;
				}
			} 

			needSelectButton = false;
			// needAnalogNeutral acts as a latch: once focus moves, no more moves happen until
			// every axis returns near the centre (the else branch below). One full push of the
			// stick therefore moves focus by exactly one cell.
			if (!needAnalogNeutral && (sPath != null)){
				// Full left on the stick or d-pad, or a Left Arrow key press, moves focus one
				// column left. Arrow keys are also blocked by the latch.
				if (axisHorV <= -1 || axisDPadHor <= -1 || Input.GetKeyDown(KeyCode.LeftArrow)){
					// The column index wraps: from 0 it goes to 9. The grid code assumes indices 0
					// to 9 in both dimensions.
					if (indexUI_I > 0)
						indexUI_I--;
					else
						indexUI_I = 9;

					// Empty (null) cells are skipped by moving on in the same direction. Example:
					// starting at column 0 with [9,J] and [8,J] null, the index goes 9, then 8,
					// then stops at 7. The row the cursor moves along must hold at least one
					// button for this loop to end.
					while (sPath[indexUI_I, indexUI_J] == null){
						if (indexUI_I > 0)
							indexUI_I--;
						else
							indexUI_I = 9;
					}

					// Focus moved, so the selector is re-parented further down.
					needSelectButton = true;
					
					// After the skip loop the cell is always non-null, so the latch is set on
					// every move.
					if (sPath[indexUI_I, indexUI_J] != null)
						needAnalogNeutral = true;
				} else if (axisHorV >= 1 || axisDPadHor >= 1 || Input.GetKeyDown(KeyCode.RightArrow)){
					// Right is the mirror image: column 9 wraps to 0.
					if (indexUI_I < 9)
						indexUI_I++;
					else
						indexUI_I = 0;
					
					// Null cells are skipped going right, with the same need for at least one
					// button in the row.
					while (sPath[indexUI_I, indexUI_J] == null){
						if (indexUI_I < 9)
							indexUI_I++;
						else
							indexUI_I = 0;
					}

					needSelectButton = true;

					if (sPath[indexUI_I, indexUI_J] != null)
						needAnalogNeutral = true;
				}

				// Vertical input is handled on its own after the horizontal check, in the same
				// frame. A diagonal push can therefore move focus both across and down before the
				// latch takes effect next frame. Up lowers indexUI_J.
				if (axisVerV <= -1 || axisDPadVer <= -1 || Input.GetKeyDown(KeyCode.UpArrow)){
					// The row index wraps from 0 to 9.
					if (indexUI_J > 0)
						indexUI_J--;
					else
						indexUI_J = 9;
					
					// Null cells are skipped going up; the column must contain at least one
					// button.
					while (sPath[indexUI_I, indexUI_J] == null){
						if (indexUI_J > 0)
							indexUI_J--;
						else
							indexUI_J = 9;
					}

					needSelectButton = true;

					if (sPath[indexUI_I, indexUI_J] != null)
						needAnalogNeutral = true;
				} else if (axisVerV >= 1 || axisDPadVer >= 1 || Input.GetKeyDown(KeyCode.DownArrow)){
					// Down raises indexUI_J, and row 9 wraps to 0.
					if (indexUI_J < 9)
						indexUI_J++;
					else
						indexUI_J = 0;
					
					// Null cells are skipped going down.
					while (sPath[indexUI_I, indexUI_J] == null){
						if (indexUI_J < 9)
							indexUI_J++;
						else
							indexUI_J = 0;
					}

					needSelectButton = true;

					if (sPath[indexUI_I, indexUI_J] != null)
						needAnalogNeutral = true;
				}

				// The selector's sprite is chosen from the focused button's tag. A button with
				// none of these tags keeps the previous sprite.
				if ((needSelectButton) && (sPath[indexUI_I, indexUI_J] != null)){
					btMainButton = null;
			
					if (sPath[indexUI_I, indexUI_J] != null) {
						btMainButton = sPath[indexUI_I, indexUI_J];

						// The two square tags and the two rounded-rectangle tags share a sprite;
						// their scales differ below.
						if (btMainButton.gameObject.CompareTag("ui_butt_square") || btMainButton.gameObject.CompareTag("ui_butt_square2"))
							selectorUIRenderer.sprite = selectorSquareSprite;
						else if (btMainButton.gameObject.CompareTag("ui_butt_circle"))
							selectorUIRenderer.sprite = selectorCircleSprite;
						else if (btMainButton.gameObject.CompareTag("ui_butt_rect"))
							selectorUIRenderer.sprite = selectorRectSprite;
						else if (btMainButton.gameObject.CompareTag("ui_butt_rectround") || btMainButton.gameObject.CompareTag("ui_butt_rectround2"))
							selectorUIRenderer.sprite = selectorRectRoundedSprite;
						else if (btMainButton.gameObject.CompareTag("ui_butt_arrow"))
							selectorUIRenderer.sprite = selectorArrowSprite;
					}
				}
				
				// The highlight is parented to the focused button and zeroed in local space, so it
				// follows that button's position and rotation. The splash screen is excluded.
				if (needSelectButton && loopMainState != SPLASH_STATE && sPath[indexUI_I, indexUI_J] != null){
					trOut = sPath[indexUI_I, indexUI_J].GetComponent<Transform>();
					
					// Setting Transform.parent keeps the world pose, so the local position and
					// rotation are cleared right after to snap the highlight onto the button.
					selectorUITransform.parent = trOut;
					selectorUITransform.localPosition = Vector3.zero;
					selectorUITransform.localEulerAngles = Vector3.zero;

					// The scale per tag is chosen so the highlight's sprite frames that kind of
					// button. Since the highlight is a child, these values multiply with the
					// button's own scale.
					if (trOut.gameObject.CompareTag("ui_butt_square"))
						selectorUITransform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
					else if (trOut.gameObject.CompareTag("ui_butt_circle"))
						selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
					else if (trOut.gameObject.CompareTag("ui_butt_rect"))
						selectorUITransform.localScale = new Vector3(2.05f, 2.1f, 2.05f);
					else if (trOut.gameObject.CompareTag("ui_butt_rectround"))
						selectorUITransform.localScale = new Vector3(4.5f, 5, 5);
					else if (trOut.gameObject.CompareTag("ui_butt_arrow"))
						selectorUITransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
					else if (trOut.gameObject.CompareTag("ui_butt_square2"))
						selectorUITransform.localScale = new Vector3(4.6f, 4.7f, 4.6f);
					else if (trOut.gameObject.CompareTag("ui_butt_rectround2")){
						// The rounded-rect-2 shape also gets a small upward offset of 0.009, which
						// replaces the zero position set above.
						selectorUITransform.localScale = new Vector3(1, 1.05f, 1);
						selectorUITransform.localPosition = new Vector3(0, 0.009f, 0);
					}
				}
			} else {
				// The latch is released only when all four axes are within ±0.4. Triggering at ±1
				// and releasing at ±0.4 stops a stick resting near full deflection from stepping
				// focus every frame.
				if (!(axisHorV > 0.4f) && !(axisHorV < -0.4f) &&
				    !(axisVerV > 0.4f) && !(axisVerV < -0.4f) &&
				    !(axisDPadHor > 0.4f) && !(axisDPadHor < -0.4f) &&
				    !(axisDPadVer > 0.4f) && !(axisDPadVer < -0.4f))
					needAnalogNeutral = false;
			}
		}
		
		// Every screen follows one pattern. ENTER runs one frame of setup and moves to UPDATE.
		// UPDATE reacts to this frame's flags by starting a button animation, setting loopSubState
		// to EXIT and putting the target in loopNewState. EXIT waits for that button to be
		// RELEASED, fades the screen out, and on DONE writes the new main state with ENTER, the
		// previous state, and NONE as the pending state.
		if (loopMainState == SPLASH_STATE){
			if (loopSubState == ENTER_STATE){
				// Menu assets are loaded before the logo effect starts, so they are ready by the
				// time the main menu appears.
				LoadMenuAssets();
				// The logo effect is started once; UPDATE then polls its state each frame.
				logoEffectScript.Init();
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The splash screen waits until the logo effect reports DONE, then starts the menu
				// music.
				if (logoEffectScript.state == LogoEffectHandler.DONE){
					AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					// On Android the "more apps" page is cached early, so the main menu's More
					// Games button can usually show it at once.
					if (devicePlatform == PLATFORM_ANDROID)
						ChartboostAndroid.cacheMoreApps("Default");
					else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					}
			
					// EXIT is used here as a gate, not a fade: the move to the main menu happens
					// in the EXIT branch.
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
			} else if (loopSubState == EXIT_STATE){		
				// The move to the main menu happens only when it is allowed. If it is not, the
				// game stays in this EXIT step and checks again every frame.
				bool needMainState = false;
				
				// On each listed platform the gate is isAppLicensed; any other platform value
				// never leaves the splash screen.
				if (devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS || devicePlatform == PLATFORM_EDITOR){
					if (isAppLicensed)
						needMainState = true;
				}
				
				if (needMainState) {
					// The full-screen black overlay is forced to alpha 1. The main menu's ENTER
					// step checks for alpha ≥ 0.99 to decide whether to rebuild its UI, so this
					// makes that setup run.
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = 1.0f;
					bgFadeToBlackRenderer.color = tmpColor;

					logoEffectScript.Clear();
					AudioManager.PlaySoundFX(AudioManager.UI_SHOW_TITLE);
					// CleanUp runs after the logo is cleared and before the state switch, so the
					// main menu starts from a tidied scene.
					CleanUp();
					// This is a direct switch with no screen transition, because the splash screen
					// has none.
					loopMainState = MAIN_STATE;
					loopSubState = ENTER_STATE;
					loopPrevState = SPLASH_STATE;
					loopNewState = NONE;
				}
			}
		} else if (loopMainState == MAIN_STATE) {
			if (loopSubState == ENTER_STATE){
				// The full menu setup runs only when arriving from black, that is from the splash
				// screen, pause or game over. Because the fade below removes timeStep of alpha at
				// once, alpha drops under 0.99 on the first frame (1 → 0.984 at 60 fps), so this
				// block normally runs once.
				if (bgFadeToBlackRenderer.color.a >= 0.99f) {
					// Coming back from a race: hide the loading text, restart the menu music and
					// let the device sleep again. The race had set NeverSleep.
					if (loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE) {
						textLoading.gameObject.SetActive(false);
						textLoading.GetComponent<Renderer>().enabled = false;
					
						AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
						if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS)
							Screen.sleepTimeout = SleepTimeout.SystemSetting;
						// ShowBannerAd is started as a coroutine with false and no delay, and only
						// while ads are not removed.
						if (!adsRemoved) StartCoroutine(ShowBannerAd(false, 0));
					}
					// An interstitial is pre-cached on every arrival from black, unless ads are
					// removed.
					if (!adsRemoved) PreCacheInterstitialAd();

					// The UI is activated, and the main screen fades in over the next frames.
					ActivateUI();
					mainScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.0f);
				}
			
				//Reset rate timer
				stateTimer = 0;

				// The black overlay fades at 1 alpha per second, so a fade from full black takes
				// about one second. On arrival from settings or the hub the overlay is already at
				// 0, so this makes it negative and the next check clamps it at once.
				tmpColor = bgFadeToBlackRenderer.color;
				tmpColor.a = tmpColor.a - timeStep;
				bgFadeToBlackRenderer.color = tmpColor;

				// The fade is finished: alpha is clamped to exactly 0 so later checks such as "≥
				// 0.99" and "≤ 0.01" behave.
				if (bgFadeToBlackRenderer.color.a <= 0){
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = 0;
					bgFadeToBlackRenderer.color = tmpColor;

					// Settings and the hub never raise the black overlay, so the ActivateUI call
					// at the top was skipped for them. This runs it in the same frame, because the
					// overlay reaches 0 straight away.
					if (loopPrevState == SETTINGS_STATE || loopPrevState == GAME_HUB_STATE){
						ActivateUI();
						mainScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.0f);
					}

					// Each time the menu finishes appearing with a network connection, Android
					// calls the Etcetera rating prompt helper. Its numeric arguments are passed as
					// they are.
					if (devicePlatform == PLATFORM_ANDROID && Application.internetReachability != NetworkReachability.NotReachable)
						EtceteraAndroid.askForReview(2, 0, 1, "Rocket Racer", "Support this game and rate it on Google Play! Thank You!", false);
					else if (devicePlatform == PLATFORM_IOS && Application.internetReachability != NetworkReachability.NotReachable) {
					} else if (devicePlatform == PLATFORM_WINDOWS && Application.internetReachability != NetworkReachability.NotReachable) {
					}

					// The Google Play Games connection is checked each time the main menu appears
					// on Android.
					if (devicePlatform == PLATFORM_ANDROID)
						SocialGaming.CheckConnectionToGooglePlus();

					loopSubState = UPDATE_STATE;
				}

			} else if (loopSubState == UPDATE_STATE){
				// The sign-in state is polled only once per second, not every frame. At 60 fps
				// about 60 frames pass between calls to IsPlayerAuthenticated.
				if (devicePlatform == PLATFORM_ANDROID){
					stateTimer += timeStep;

					if (stateTimer > 1.0f){
						stateTimer = 0;
						isPlayerAuthenticated = SocialGaming.IsPlayerAuthenticated();

						// The social button's sprite changes only when it differs from the wanted
						// one. A sprite left null in the inspector is never assigned.
						if (isPlayerAuthenticated && gplayControllerSprite != null && buttonSocialGamingRenderer.sprite != gplayControllerSprite)
							buttonSocialGamingRenderer.sprite = gplayControllerSprite;
						else if (!isPlayerAuthenticated && gplaySignInSprite != null && buttonSocialGamingRenderer.sprite != gplaySignInSprite)
							buttonSocialGamingRenderer.sprite = gplaySignInSprite;
					}
				}

				// The Start button's alpha pulses in two phases: it falls at 4 per second to 0,
				// then rises at 2 per second to 1.5. From 1.5 that is 0.375 s down and 0.75 s up,
				// and needFxState flips at each end.
				if (needFxState == 0){
					tmpColor = buttonStartRenderer.material.color;
					tmpColor.a = tmpColor.a - (timeStep * 4);
					buttonStartRenderer.material.color = tmpColor;

					// Clamped to 0 before switching direction, so each fall always starts from the
					// same 1.5 peak and the timing stays even.
					if (buttonStartRenderer.material.color.a <= 0){
						tmpColor = buttonStartRenderer.material.color;
						tmpColor.a = 0;
						buttonStartRenderer.material.color = tmpColor;
					
						needFxState = 1;
					}
				} else if (needFxState == 1){
					// The rising phase; the 1.5 cap keeps the button fully opaque for part of each
					// cycle.
					tmpColor = buttonStartRenderer.material.color;
					tmpColor.a = tmpColor.a + (timeStep * 2);
					buttonStartRenderer.material.color = tmpColor;
				
					// Clamped at 1.5 and switched back to falling.
					if (buttonStartRenderer.material.color.a >= 1.5f){
						tmpColor = buttonStartRenderer.material.color;
						tmpColor.a = 1.5f;
						buttonStartRenderer.material.color = tmpColor;

						needFxState = 0;
					}
				}

				// While the screen transition is idle, the title is moved each frame to 0.17 plus
				// a random offset inside a circle of radius 0.002, which makes it shimmer
				// slightly.
				if (mainScreenTransitionScript.state == NONE){
					touchPoint = UnityEngine.Random.insideUnitCircle * 0.002f;
					eGameTitleTransform.localPosition = new Vector3(touchPoint.x, 0.17f + touchPoint.y, 0);
				}
				
				// The static black background fades out at 2 per second; settings and the hub
				// raise it, so returning here fades it back down.
				if (bgStaticBlackRenderer.color.a > 0){
					tmpColor = bgStaticBlackRenderer.color;
					tmpColor.a -= timeStep * 2;
					bgStaticBlackRenderer.color = tmpColor;
				}

				// Menu buttons respond only while the main screen transition is idle, so taps
				// during a fade are ignored.
				if (touchButtonStart && mainScreenTransitionScript.state == ScreenTransition.NONE){
					buttonStartScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					// The pulse is frozen at alpha 1 so Start looks solid while the screen leaves.
					tmpColor = buttonStartRenderer.material.color;
					tmpColor.a = 1;
					buttonStartRenderer.material.color = tmpColor;

					// Setting EXIT hands control to the exit branch, which waits for Start to
					// finish its press animation before fading.
					loopSubState = EXIT_STATE;
					loopNewState = GAME_HUB_STATE;
				} else if (touchButtonMoreGames && mainScreenTransitionScript.state == ScreenTransition.NONE){
					// More Games does not change state; it stays on the menu.
					buttonMoreGamesScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					// requestMoreGames stays true when nothing has been cached yet. It is cleared
					// only when a cached page is shown here.
					requestMoreGames = true;
					if (devicePlatform == PLATFORM_ANDROID){
						if (!ChartboostAndroid.hasCachedMoreApps("Default"))
							ChartboostAndroid.cacheMoreApps("Default");
						else {
							requestMoreGames = false;
							// After showing the cached page, another fetch starts at once, so the
							// next press can show one without waiting.
							ChartboostAndroid.showMoreApps("Default");
							ChartboostAndroid.cacheMoreApps("Default");
						}
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					}
					
				} else if (touchButtonSocialGaming && mainScreenTransitionScript.state == ScreenTransition.NONE){
					// Both Android and iOS open the leaderboards through SocialGaming; Windows
					// does nothing.
					buttonSocialGamingScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID)
						SocialGaming.ShowLeaderboards();
					else if (devicePlatform == PLATFORM_IOS)
						SocialGaming.ShowLeaderboards();
					else if (devicePlatform == PLATFORM_WINDOWS) {
					}
					
				} else if (touchButtonSettings && mainScreenTransitionScript.state == ScreenTransition.NONE){
					// Settings uses the same two-step exit as Start.
					buttonSettingsScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					loopSubState = EXIT_STATE;
					loopNewState = SETTINGS_STATE;
				} else if (touchButtonQuit || (Input.GetKeyDown(KeyCode.Escape) && mainScreenTransitionScript.state == ScreenTransition.NONE)){
					// Quit can come from the button or from Escape, which is the Android back key.
					buttonQuitScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						// With ads active and a network connection, the AppBrain interstitial is
						// shown; otherwise a confirmation alert is shown instead. What happens
						// after either one is not handled here.
						if (!adsRemoved && Application.internetReachability != NetworkReachability.NotReachable) {
							AppBrainSdk.AppBrain.GetAds().ShowInterstitial(true);
						} else
							EtceteraAndroid.showAlert("Quit Game", "Do you really want to quit?", "Quit", "Cancel");
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit waits for Start to return to RELEASED before starting the fade-out, so
				// the press animation plays fully first.
				if (loopNewState == GAME_HUB_STATE && buttonStartScript.state == ButtonStandardHandler.RELEASED){
					// The first frame starts the fade-out. The screen then passes through states
					// other than NONE and DONE, during which neither branch runs.
					if (mainScreenTransitionScript.state == ScreenTransition.NONE){
						mainScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 4.0f, 0.0f);
					} else if (mainScreenTransitionScript.state == ScreenTransition.DONE){
						// When the fade-out is DONE, the transition is cleared before the switch
						// so it reads NONE the next time this screen is entered.
						mainScreenTransitionScript.Clear();
						
						// The next frame runs the game hub's ENTER step; loopPrevState lets the
						// hub and later screens see where the player came from.
						loopMainState = GAME_HUB_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = MAIN_STATE;
						loopNewState = NONE;
					}
				} else if (loopNewState == SETTINGS_STATE && buttonSettingsScript.state == ButtonStandardHandler.RELEASED){
					// Same two-step fade as above, leading to settings.
					if (mainScreenTransitionScript.state == ScreenTransition.NONE){
						mainScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 4.0f, 0.0f);
					} else if (mainScreenTransitionScript.state == ScreenTransition.DONE){
						mainScreenTransitionScript.Clear();
						
						loopMainState = SETTINGS_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = MAIN_STATE;
						loopNewState = NONE;
					}
				}
			}
		} else if (loopMainState == SETTINGS_STATE){
			// Settings ENTER runs in one frame: activate the UI, start the fade-in and move to
			// UPDATE.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				// The third value given to the fade-in (0.7) is used by the other sub-menus as
				// well; the main screen passes 0.
				settingsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	
				
				// angleRot1 is a shared animation clock, reset on every screen that uses it.
				angleRot1 = 0;
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){	
				// The credits text jitters around 0.25 on y while the transition is idle, like the
				// main title.
				if (settingsScreenTransitionScript.state == NONE){
					touchPoint = UnityEngine.Random.insideUnitCircle * 0.002f;
					textSpecialThanks.GetComponent<Transform>().localPosition = new Vector3(touchPoint.x, 0.25f + touchPoint.y, 0);
				}
				
				// The static black background rises at 2 per second to 1, the reverse of the main
				// menu's fade. Leaving settings and returning to the main menu brings it back
				// down.
				if (bgStaticBlackRenderer.color.a < 1.0f){
					tmpColor = bgStaticBlackRenderer.color;
					tmpColor.a += timeStep * 2;
					bgStaticBlackRenderer.color = tmpColor;
				}

				// Back or Escape returns to the main menu through the usual exit.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && settingsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				} else if (touchButtonHowToOn && settingsScreenTransitionScript.state == ScreenTransition.NONE){
					// The help toggle flips enableHowToPlay and then rewrites every per-tip entry,
					// so the two always agree.
					buttonHowToOnScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					// Turning help off stores 2 for every tip and shows the "off" overlay. Each
					// value is saved under "howTo" + index + "-show", for example "howTo0-show"
					// for tip 0.
					if (enableHowToPlay == SET_TO_ON){
						enableHowToPlay = SET_TO_OFF;
						buttonHowToOffRenderer.gameObject.SetActive(true);

						for (int h0 = 0; h0 < howToTextsNeededList.Length; h0++){
							howToTextsNeededList[h0] = 2;
							PlayerPrefs.SetInt("howTo" + h0 + "-show", howToTextsNeededList[h0]);
						}
					} else {
						enableHowToPlay = SET_TO_ON;
						buttonHowToOffRenderer.gameObject.SetActive(false);

						// Turning help on stores 0 for every tip, so every tip becomes eligible
						// again.
						for (int h1 = 0; h1 < howToTextsNeededList.Length; h1++){
							howToTextsNeededList[h1] = 0;
							PlayerPrefs.SetInt("howTo" + h1 + "-show", howToTextsNeededList[h1]);
						}
					}

					// The setting is saved as the int value of SET_TO_ON or SET_TO_OFF.
					PlayerPrefs.SetInt("howToOn", enableHowToPlay);
				} else if (touchButtonMusicOn && settingsScreenTransitionScript.state == ScreenTransition.NONE){
					// Music toggle: the "off" overlay object is shown while music is off.
					buttonMusicOnScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					if (enableMusic == SET_TO_ON){
						enableMusic = SET_TO_OFF;
						buttonMusicOffRenderer.gameObject.SetActive(true);
						
						// Music stops at once when turned off.
						AudioManager.StopMusic();
					} else {
						enableMusic = SET_TO_ON;
						buttonMusicOffRenderer.gameObject.SetActive(false);

						// Turning music back on in settings always plays the menu track, because
						// settings is only reachable from the main menu.
						AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					}

				    // Saved right after the toggle; PlayerPrefs writes it to disk on its own
				    // schedule unless Save is called.
				    PlayerPrefs.SetInt("musicOn", enableMusic);
				} else if (touchButtonSoundOn && settingsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonSoundOnScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					// The sound toggle only flips the flag and its overlay; nothing playing is
					// stopped here.
					if (enableSound == SET_TO_ON){
						enableSound = SET_TO_OFF;
						buttonSoundOffRenderer.gameObject.SetActive(true);
					} else {
						enableSound = SET_TO_ON;
						buttonSoundOffRenderer.gameObject.SetActive(false);
					}

				    PlayerPrefs.SetInt("soundOn", enableSound);
				} else if (touchButtonClearData && settingsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonClearDataScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					// Android asks for confirmation in an alert; the editor clears the data at
					// once with no prompt; iOS and Windows do nothing.
					if (devicePlatform == PLATFORM_ANDROID)
						EtceteraAndroid.showAlert("Clear Data", "Do you really want to clear all the game's data?", "Clear", "No");
					else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						ClearUserData ();
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit waits for Back to be RELEASED. Back is the only way out of settings.
				if (buttonBack01Script.state == ButtonStandardHandler.RELEASED){
					if (settingsScreenTransitionScript.state == ScreenTransition.NONE){
						settingsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (settingsScreenTransitionScript.state == ScreenTransition.DONE){
						settingsScreenTransitionScript.Clear();
						
						loopMainState = MAIN_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = SETTINGS_STATE;
						loopNewState = NONE;
					}
				}
			}
		} else if (loopMainState == GAME_HUB_STATE){
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				
				// All three coin labels show the same total, as a string built by concatenation.
				textCoinsAvailable01.text = string.Empty  + availableCoins;
				textCoinsAvailable02.text = string.Empty  + availableCoins;
				textCoinsAvailable03.text = string.Empty  + availableCoins;
				// lastAvailableCoins is taken at the same moment as the labels, so it matches what
				// is shown.
				lastAvailableCoins = availableCoins;

				// Saved data is fetched from the cloud every time the hub opens.
				RetrieveDataFromCloud();
				
				// The hub fades in with the same values as settings.
				gameHubScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	

				angleRot1 = 0;
				// The remove-ads button is reset to its rest scale before the pulse starts again.
				buttonRemoveAdsTransform.localScale = defaultRemoveAdsButtonScale;

				// A banner is shown, only while ads are active and the screen is not 4:3. Every
				// exit from the hub hides it under the same condition.
				if (!adsRemoved && deviceScreenAR != SCREEN_AR_4_3)
					StartCoroutine(ShowBannerAd(true, 0));
			
				// iOS and Windows show an interstitial every time the hub opens; Android shows one
				// at race loading instead.
				if (!adsRemoved){
					if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS){
						ShowAnInterstitialAd();
					}
				}

				if (!adsRemoved) {
					if (devicePlatform == PLATFORM_ANDROID){
						// On Android a rewarded video is cached on hub entry if none is cached, so
						// Free Coins can usually play at once.
						if (!ChartboostAndroid.hasCachedRewardedVideo("Default"))
							ChartboostAndroid.cacheRewardedVideo("Default");
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					}
				}

				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The remove-ads pulse: the scale grows and shrinks by up to 0.02 following
				// sin(6t), so one full cycle takes about 1.05 s.
				angleRot1 += timeStep;

				scaleValue = Mathf.Sin(angleRot1 * 6) * 0.02f;
				buttonRemoveAdsTransform.localScale = defaultRemoveAdsButtonScale + new Vector3(scaleValue, scaleValue, 0);

				// The static black background rises to 1 at 2 per second, as in settings.
				if (bgStaticBlackRenderer.color.a < 1.0f){
					tmpColor = bgStaticBlackRenderer.color;
					tmpColor.a += timeStep * 2;
					bgStaticBlackRenderer.color = tmpColor;
				}

				// UpdateCoinsEarned runs every frame the hub is in UPDATE; the shops call it too.
				UpdateCoinsEarned();
				
				// Back and Escape go to the main menu.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				} else if (touchButtonRace && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					// Race goes to player select.
					buttonRaceScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					loopSubState = EXIT_STATE;
					loopNewState = PLAYER_SELECT_STATE;
				} else if (touchButtonShop01 && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					// The shop goes to the item shop; isInGameShopping stays false on this path,
					// so the shop returns here.
					buttonShop01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					loopSubState = EXIT_STATE;
					loopNewState = SHOP_ITEMS_STATE;
				} else if (touchButtonFreeCoins && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					// Free Coins does not change state.
					buttonFreeCoinsScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						// A cached video is shown at once, and requestVideo is cleared. With no
						// cached video, a fetch starts and requestVideo stays true to show that a
						// video was asked for.
						if (ChartboostAndroid.hasCachedRewardedVideo("Default")){
							ChartboostAndroid.showRewardedVideo("Default");
							requestVideo = false;
						} else {
							ChartboostAndroid.cacheRewardedVideo("Default");
							requestVideo = true;
						}
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					}
				} else if (touchButtonRemoveAds && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					// Remove ads reacts only while ads are active, and uses a colour-change press
					// instead of scale-down.
					if (!adsRemoved){
						buttonRemoveAdsScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
				
						if (devicePlatform == PLATFORM_ANDROID){
							// The cost is turned into text once so it can be used in both alert
							// messages.
							string removeAdsCostText = string.Empty + REMOVE_ADS_COST;

							// Android shows an alert offering the removal when the player has
							// enough coins, or a message saying how many to earn when they do not.
							// The removal itself does not happen in this method.
							if (availableCoins >= REMOVE_ADS_COST)
								EtceteraAndroid.showAlert("Remove All Ads!", "You can now remove all Ads from the game for " + removeAdsCostText + " coins", "Remove Now!", "Cancel");
							else
								EtceteraAndroid.showAlert("Remove All Ads?", "Earn " + removeAdsCostText + " coins to remove all Ads from the game.", "Ok");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						} else if (devicePlatform == PLATFORM_EDITOR) {
							// In the editor the removal is unlocked at once when there are enough
							// coins. The second argument to UnlockItem is passed as true here and
							// in the shop.
							if (availableCoins >= REMOVE_ADS_COST)
								UnlockItem(REMOVE_ADS_REQUEST, true);
						}
					}
				} else if (touchButtonShare && gameHubScreenTransitionScript.state == ScreenTransition.NONE){
					// Share: the coin reward depends only on the day check below, not on whether
					// the share call runs, so on platforms without a share call the coins are
					// still given.
					buttonShareScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					bool needCheckShareReward = false;
					string txtString = string.Empty;
					// Only the day of the month is compared with the saved "lastDay". The reward
					// therefore comes on the first share of any day whose day number differs from
					// the last rewarded one. Example: last reward on the 5th, next share on the
					// 6th gives coins; a second share on the 6th does not.
					int dayCheck = System.DateTime.Now.Day;
			
					// "lastDay" is updated before the share call, so one share per new day number
					// earns the reward even if it is cancelled.
					if (dayCheck != PlayerPrefs.GetInt("lastDay", 0)){
			   			PlayerPrefs.SetInt("lastDay", dayCheck);
						txtString = "Share and earn coins every day!";
						needCheckShareReward = true;
			    	} else
						txtString = "Share with friends:";
					
					// The share call is made on Android only; its text includes a Google Play
					// store link.
					if (devicePlatform == PLATFORM_ANDROID)
						AndroidShareThisFacade.ShareThis(txtString, "Try this great game now!", "Play Rocket Racer " + "https://play.google.com/store/apps/details?id=com.CyroLin.RocketRacer");

					// 200 coins are added and PlayerPrefs.Save is called at once, so the reward is
					// written even if the app is closed right after.
					if (needCheckShareReward){
						availableCoins += 200;
						PlayerPrefs.SetInt("availableCoins", availableCoins);
				        PlayerPrefs.Save();
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// Each hub exit waits for its own button to be RELEASED, then runs the fade-out;
				// the three branches differ only in which button and which target.
				if (loopNewState == MAIN_STATE && buttonBack02Script.state == ButtonStandardHandler.RELEASED){
					if (gameHubScreenTransitionScript.state == ScreenTransition.NONE){
						gameHubScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (gameHubScreenTransitionScript.state == ScreenTransition.DONE){
						gameHubScreenTransitionScript.Clear();
					
						// The banner is hidden under the same condition used to show it on entry.
						if (!adsRemoved && deviceScreenAR != SCREEN_AR_4_3)
							StartCoroutine(ShowBannerAd(false, 0));

						loopMainState = MAIN_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = GAME_HUB_STATE;
						loopNewState = NONE;
					}
				} else if (loopNewState == PLAYER_SELECT_STATE && buttonRaceScript.state == ButtonStandardHandler.RELEASED){
					// Leaving for player select.
					if (gameHubScreenTransitionScript.state == ScreenTransition.NONE){
						gameHubScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (gameHubScreenTransitionScript.state == ScreenTransition.DONE){
						gameHubScreenTransitionScript.Clear();
					
						if (!adsRemoved && deviceScreenAR != SCREEN_AR_4_3)
							StartCoroutine(ShowBannerAd(false, 0));

					   	loopMainState = PLAYER_SELECT_STATE;
					   	loopSubState = ENTER_STATE;
					   	loopPrevState = GAME_HUB_STATE;
					   	loopNewState = NONE;
				   	}	
				} else if (loopNewState == SHOP_ITEMS_STATE && buttonShop01Script.state == ButtonStandardHandler.RELEASED){
					// Leaving for the item shop.
					if (gameHubScreenTransitionScript.state == ScreenTransition.NONE){
						gameHubScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (gameHubScreenTransitionScript.state == ScreenTransition.DONE){
						gameHubScreenTransitionScript.Clear();
					
						if (!adsRemoved && deviceScreenAR != SCREEN_AR_4_3)
							StartCoroutine(ShowBannerAd(false, 0));

						loopMainState = SHOP_ITEMS_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = GAME_HUB_STATE;
						loopNewState = NONE;
					}
				}
			}
		} else if (loopMainState == PLAYER_SELECT_STATE){
			// Player select ENTER: activate the UI and draw the racer currently stored in
			// StageHandler.selectedPlayer.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				UpdatePlayerUI();
				
				playerSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	
				
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The heading jitters around 0.24 on y while idle.
				if (playerSelectScreenTransitionScript.state == NONE){
					touchPoint = UnityEngine.Random.insideUnitCircle * 0.002f;
					textChoosePlayer.GetComponent<Transform>().localPosition = new Vector3(touchPoint.x, 0.24f + touchPoint.y, 0);
				}
				
				// Back or Escape returns to the game hub.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack03Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = GAME_HUB_STATE;
				} else if ((touchButtonNext || touchButtonPlayerSelect) && playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Next and a tap on the racer portrait both lead here, and both buttons play
					// their press animation. The exit waits on Next only.
					buttonNext01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					buttonPlayerSelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					// The first racer is always available and moves straight on to world select
					// with its voice line.
					if (StageHandler.selectedPlayer == RacerHandler.FOX_ROCK){
						AudioManager.PlaySoundFX(AudioManager.VOICE_SELECT_FOX);
						loopSubState = EXIT_STATE;
						loopNewState = WORLD_SELECT_STATE;
					} else if (StageHandler.selectedPlayer == RacerHandler.SHEENA_PUNK){
						// While the second racer is locked, the screen stays on UPDATE. Android
						// shows an offer or an "earn more" alert depending on whether the coins
						// cover UNLOCK_PLAYER_02_SHEENA_COST; the editor unlocks at once when
						// affordable.
						if (!player02SheenaUnlocked){
							if (devicePlatform == PLATFORM_ANDROID){
								if (availableCoins >= UNLOCK_PLAYER_02_SHEENA_COST)
									EtceteraAndroid.showAlert("Unlock Racer!", "You can now unlock Sheena Ramone for " + UNLOCK_PLAYER_02_SHEENA_COST + " coins.", "Unlock Now!", "Cancel");
								else
									EtceteraAndroid.showAlert("Unlock Racer?", "Earn " + UNLOCK_PLAYER_02_SHEENA_COST + " coins to unlock Sheena Ramone.", "Ok");
							} else if (devicePlatform == PLATFORM_IOS){
							} else if (devicePlatform == PLATFORM_WINDOWS){
							} else if (devicePlatform == PLATFORM_EDITOR){
								if (availableCoins >= UNLOCK_PLAYER_02_SHEENA_COST)
									UnlockItem(UNLOCK_PLAYER_02_SHEENA_REQUEST, true);
							}
						} else {
							// Once unlocked, the second racer plays its own voice line and
							// continues to world select.
							AudioManager.PlaySoundFX(AudioManager.VOICE_SELECT_SHEENA);
							loopSubState = EXIT_STATE;
							loopNewState = WORLD_SELECT_STATE;
						}
					}
				} else {
					// With exactly two racers, the left and right arrows both toggle between them;
					// only the pressed arrow's animation differs.
					if (touchButtonPlayerArrowLeft && playerSelectScreenTransitionScript.state == ScreenTransition.NONE) {
						buttonPlayerArrowLeftScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);

						// Switching to the second racer: the name label, portrait sprite index 1
						// and StageHandler.selectedPlayer are set together, so the UI and the
						// selection match.
						if (StageHandler.selectedPlayer == RacerHandler.FOX_ROCK){
							textPlayerName.text = "Sheena Ramone";
							buttonPlayerSelectRenderer.sprite = playersSpriteList[1];
							StageHandler.selectedPlayer = RacerHandler.SHEENA_PUNK;

							// Each stat bar uses four renderers, and the first n are turned on.
							// This racer shows speed 2, acceleration 3 and grip 4 out of 4.
							buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[2].gameObject.SetActive(false);
							buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);

							buttonPlayerAccRenderer[0].gameObject.SetActive(true);
							buttonPlayerAccRenderer[1].gameObject.SetActive(true);
							buttonPlayerAccRenderer[2].gameObject.SetActive(true);
							buttonPlayerAccRenderer[3].gameObject.SetActive(false);

							// Grip: all four segments on.
							buttonPlayerGripRenderer[0].gameObject.SetActive(true);
							buttonPlayerGripRenderer[1].gameObject.SetActive(true);
							buttonPlayerGripRenderer[2].gameObject.SetActive(true);
							buttonPlayerGripRenderer[3].gameObject.SetActive(true);
						} else if (StageHandler.selectedPlayer == RacerHandler.SHEENA_PUNK){
							textPlayerName.text = "Fox Rock";
							buttonPlayerSelectRenderer.sprite = playersSpriteList[0];
							StageHandler.selectedPlayer = RacerHandler.FOX_ROCK;

							// Switching to the first racer (portrait index 0) shows speed 3,
							// acceleration 3 and grip 3.
							buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[2].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);

							buttonPlayerAccRenderer[0].gameObject.SetActive(true);
							buttonPlayerAccRenderer[1].gameObject.SetActive(true);
							buttonPlayerAccRenderer[2].gameObject.SetActive(true);
							buttonPlayerAccRenderer[3].gameObject.SetActive(false);

							buttonPlayerGripRenderer[0].gameObject.SetActive(true);
							buttonPlayerGripRenderer[1].gameObject.SetActive(true);
							buttonPlayerGripRenderer[2].gameObject.SetActive(true);
							buttonPlayerGripRenderer[3].gameObject.SetActive(false);
						}
					} else if (touchButtonPlayerArrowRight && playerSelectScreenTransitionScript.state == ScreenTransition.NONE) {
						// The right arrow toggles the same way. Here any value other than the
						// first racer, including an unexpected one, becomes the first racer.
						buttonPlayerArrowRightScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
						
						// Same layout as the left-arrow switch to the second racer: speed 2,
						// acceleration 3, grip 4.
						if (StageHandler.selectedPlayer == RacerHandler.FOX_ROCK){
							textPlayerName.text = "Sheena Ramone";
							buttonPlayerSelectRenderer.sprite = playersSpriteList[1];
							StageHandler.selectedPlayer = RacerHandler.SHEENA_PUNK;

							buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[2].gameObject.SetActive(false);
							buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);

							buttonPlayerAccRenderer[0].gameObject.SetActive(true);
							buttonPlayerAccRenderer[1].gameObject.SetActive(true);
							buttonPlayerAccRenderer[2].gameObject.SetActive(true);
							buttonPlayerAccRenderer[3].gameObject.SetActive(false);

							buttonPlayerGripRenderer[0].gameObject.SetActive(true);
							buttonPlayerGripRenderer[1].gameObject.SetActive(true);
							buttonPlayerGripRenderer[2].gameObject.SetActive(true);
							buttonPlayerGripRenderer[3].gameObject.SetActive(true);
						} else {
							// Same layout as the left-arrow switch to the first racer: speed 3,
							// acceleration 3, grip 3.
							textPlayerName.text = "Fox Rock";
							buttonPlayerSelectRenderer.sprite = playersSpriteList[0];
							StageHandler.selectedPlayer = RacerHandler.FOX_ROCK;

							buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[2].gameObject.SetActive(true);
							buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);

							buttonPlayerAccRenderer[0].gameObject.SetActive(true);
							buttonPlayerAccRenderer[1].gameObject.SetActive(true);
							buttonPlayerAccRenderer[2].gameObject.SetActive(true);
							buttonPlayerAccRenderer[3].gameObject.SetActive(false);

							buttonPlayerGripRenderer[0].gameObject.SetActive(true);
							buttonPlayerGripRenderer[1].gameObject.SetActive(true);
							buttonPlayerGripRenderer[2].gameObject.SetActive(true);
							buttonPlayerGripRenderer[3].gameObject.SetActive(false);
						}
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit back to the hub waits for Back to finish its animation.
				if (loopNewState == GAME_HUB_STATE && buttonBack03Script.state == ButtonStandardHandler.RELEASED){
					if (playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
						playerSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (playerSelectScreenTransitionScript.state == ScreenTransition.DONE){
						playerSelectScreenTransitionScript.Clear();
						
						loopMainState = GAME_HUB_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = PLAYER_SELECT_STATE;
						loopNewState = NONE;
					}
				} else if (loopNewState == WORLD_SELECT_STATE && buttonNext01Script.state == ButtonStandardHandler.RELEASED){
					if (playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
						playerSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (playerSelectScreenTransitionScript.state == ScreenTransition.DONE){
				   		playerSelectScreenTransitionScript.Clear();
						
						loopMainState = WORLD_SELECT_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = PLAYER_SELECT_STATE;
						loopNewState = NONE;
					}	
				}
			}
		} else if (loopMainState == WORLD_SELECT_STATE){
			// World select ENTER mirrors player select: UpdateWorldUI draws the cup stored in
			// StageHandler.raceCup.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				UpdateWorldUI();
				worldSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	
				
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The heading jitters around 0.24 on y while idle.
				if (worldSelectScreenTransitionScript.state == NONE){
					touchPoint = UnityEngine.Random.insideUnitCircle * 0.002f;
					textChooseWorld.GetComponent<Transform>().localPosition = new Vector3(touchPoint.x, 0.24f + touchPoint.y, 0);
				}
				
				// Back or Escape returns to player select.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && worldSelectScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack04Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = PLAYER_SELECT_STATE;
				} else if ((touchButtonNext && worldSelectScreenTransitionScript.state == ScreenTransition.NONE)){
					// Next also animates the cup portrait so the two look pressed together; the
					// exit waits on Next only.
					buttonNext02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					buttonWorldSelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = STAGE_SELECT_STATE;
				} else if (touchButtonWorldSelect && playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// A tap on the cup portrait also animates Next, because the exit below checks
					// only Next's state.
					buttonWorldSelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					buttonNext02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = STAGE_SELECT_STATE;
				} else if (touchButtonWorldArrowLeft && playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// The left arrow cycles BEACH → CITY → MOUNTAIN → BEACH. Any other cup value
					// becomes MOUNTAIN.
					buttonWorldArrowLeftScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);

					if (StageHandler.raceCup == StageHandler.BEACH_CUP)
						StageHandler.raceCup = StageHandler.CITY_CUP;
					else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
						StageHandler.raceCup = StageHandler.BEACH_CUP;
					else
						StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;

					// The world UI is redrawn at once so the portrait matches the new cup.
					UpdateWorldUI();
				} else if (touchButtonWorldArrowRight && playerSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// The right arrow cycles the other way: BEACH → MOUNTAIN → CITY → BEACH. Any
					// other value becomes BEACH.
					buttonWorldArrowRightScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
					
					if (StageHandler.raceCup == StageHandler.BEACH_CUP)
						StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;
					else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
						StageHandler.raceCup = StageHandler.CITY_CUP;
					else
						StageHandler.raceCup = StageHandler.BEACH_CUP;

					UpdateWorldUI();
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit back to player select waits on the Back button.
				if (loopNewState == PLAYER_SELECT_STATE && buttonBack04Script.state == ButtonStandardHandler.RELEASED){
					if (worldSelectScreenTransitionScript.state == ScreenTransition.NONE){
						worldSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (worldSelectScreenTransitionScript.state == ScreenTransition.DONE){
						worldSelectScreenTransitionScript.Clear();
						
						loopMainState = PLAYER_SELECT_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = WORLD_SELECT_STATE;
						loopNewState = NONE;
					}	
				} else if (loopNewState == STAGE_SELECT_STATE && buttonNext02Script.state == ButtonStandardHandler.RELEASED){ 
					// The exit forward to stage select uses the usual fade.
					if (worldSelectScreenTransitionScript.state == ScreenTransition.NONE){
						worldSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (worldSelectScreenTransitionScript.state == ScreenTransition.DONE){
						worldSelectScreenTransitionScript.Clear();
						
						loopMainState = STAGE_SELECT_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = WORLD_SELECT_STATE;
						loopNewState = NONE;
					}	
				}
			}
		} else if (loopMainState == STAGE_SELECT_STATE){
			// Stage select ENTER draws the stage slots for the chosen cup and sets up gamepad
			// focus before fading in.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				UpdateStageUI();
				InitUIForGamepad();
				
				stageSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	
				
				// stateTimer restarts here and is only advanced in this screen's EXIT, so on the
				// way to a race it measures time spent on the loading screen.
				stateTimer = 0;
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){		
				// The heading jitters around 0.24 on y while idle.
				if (stageSelectScreenTransitionScript.state == NONE){
					touchPoint = UnityEngine.Random.insideUnitCircle * 0.002f;
					textChooseStage.GetComponent<Transform>().localPosition = new Vector3(touchPoint.x, 0.24f + touchPoint.y, 0);
				}

				// axisVerV is reused here as a scratch value: cos(8t) swings the "gamepad
				// connected" label's alpha between -1 and 1, so it shows for about half of each
				// 0.785 s cycle.
				axisVerV = Mathf.Cos(Time.time * 8);
				tmpColor = textGamePadConnected.GetComponent<Renderer>().material.color;
				tmpColor.a = axisVerV;
				textGamePadConnected.GetComponent<Renderer>().material.color = tmpColor;

				// Back or Escape returns to world select.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack05Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = WORLD_SELECT_STATE;
				} else if (touchButtonNext && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Next starts the race with whatever stage was last selected.
					buttonNext03Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = PLAY_STATE;
				} else if (touchButtonStage01Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 1 is unlocked when its stagesStatus entry is 0 or more. The array holds
					// nine entries per cup: index = cup offset (0, 9 or 18) + slot − 1. Example:
					// MOUNTAIN slot 1 → index 9.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[0] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[9] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[18] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// First tap on an unselected slot: mark it, clear the other eight, show
						// Next and set the stage id. A second tap on the same slot starts the
						// race.
						if (buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage01SelectScript.isSelected){
								// Next is shown once a stage is chosen, so the race can also be
								// started from Next.
								buttonNext03Renderer.gameObject.SetActive(true);

								// Only the tapped slot plays a colour change; the other eight are
								// cleared, so at most one slot is marked at a time.
								buttonStage01SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
								buttonStage02SelectScript.Clear(true);
								buttonStage03SelectScript.Clear(true);
								buttonStage04SelectScript.Clear(true);
								buttonStage05SelectScript.Clear(true);
								buttonStage06SelectScript.Clear(true);
								buttonStage07SelectScript.Clear(true);
								buttonStage08SelectScript.Clear(true);
								buttonStage09SelectScript.Clear(true);

								// Picking a stage from the list always sets normal mode.
								StageHandler.stageMode = StageHandler.NORMAL_MODE;
								
								// Stage ids run 1 to 27 across the three cups: slot 1 is 1, 10 or
								// 19 for BEACH, MOUNTAIN or CITY. With any other cup value the id
								// is left as it was.
								if (StageHandler.raceCup == StageHandler.BEACH_CUP)
									StageHandler.stageId = StageHandler.STAGE_ID_01;
								else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
									StageHandler.stageId = StageHandler.STAGE_ID_10;
								else if (StageHandler.raceCup == StageHandler.CITY_CUP)
									StageHandler.stageId = StageHandler.STAGE_ID_19;

								// Focus is set up again after the selection changes, now that Next
								// is visible.
								InitUIForGamepad ();
						} else if (buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage01SelectScript.isSelected){
								// Second tap on the marked slot: a scale-down press, then the exit
								// to the race.
								buttonStage01SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage02Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 2 repeats the slot 1 steps with status indices 1, 10 and 19.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[1] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[10] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[19] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 2 is marked here, the others cleared, and ids 2, 11 or 20 are used.
						if (buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage02SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 2's stage id depends on the cup: 2, 11 or 20.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_02;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_11;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_20;

							InitUIForGamepad ();
						} else if (buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage02SelectScript.isSelected){
								// A second tap on slot 2 starts the race.
								buttonStage02SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}	
				} else if (touchButtonStage03Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 3 uses status indices 2, 11 and 20.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[2] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[11] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[20] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 3 is marked, the other eight cleared, and Next shown.
						if (buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage03SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 3's stage id: 3, 12 or 21.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_03;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_12;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_21;

							InitUIForGamepad ();
						} else if (buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage03SelectScript.isSelected){
								buttonStage03SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage04Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 4 uses status indices 3, 12 and 21.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[3] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[12] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[21] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 4 is marked and the rest cleared.
						if (buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage04SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 4's stage id: 4, 13 or 22.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_04;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_13;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_22;

							InitUIForGamepad ();
						} else if (buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage04SelectScript.isSelected){
								buttonStage04SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage05Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 5 uses status indices 4, 13 and 22.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[4] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[13] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[22] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 5 is marked and the rest cleared.
						if (buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage05SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 5's stage id: 5, 14 or 23.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_05;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_14;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_23;

							InitUIForGamepad ();
						} else if (buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage05SelectScript.isSelected){
								buttonStage05SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage06Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 6 uses status indices 5, 14 and 23.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[5] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[14] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[23] >= 0)
							needStageOkToPlay = true;
					}
					
					if (needStageOkToPlay){
						// Slot 6 is marked and the rest cleared.
						if (buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage06SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 6's stage id: 6, 15 or 24.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_06;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_15;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_24;

							InitUIForGamepad ();
						} else if (buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage06SelectScript.isSelected){
								buttonStage06SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage07Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 7 uses status indices 6, 15 and 24.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[6] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[15] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[24] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 7 is marked and the rest cleared.
						if (buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage07SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 7's stage id: 7, 16 or 25.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_07;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_16;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_25;

							InitUIForGamepad ();
						} else if (buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage07SelectScript.isSelected){
								buttonStage07SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage08Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 8 uses status indices 7, 16 and 25.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[7] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[16] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[25] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 8 is marked and the rest cleared.
						if (buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage08SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
							buttonStage09SelectScript.Clear(true);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 8's stage id: 8, 17 or 26.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_08;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_17;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_26;

							InitUIForGamepad ();
						} else if (buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage08SelectScript.isSelected){
								buttonStage08SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				} else if (touchButtonStage09Select && stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
					// Slot 9 uses status indices 8, 17 and 26, the last entry of each cup.
					needStageOkToPlay = false;
					if (StageHandler.raceCup == StageHandler.BEACH_CUP){
						if (stagesStatus[8] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP){
						if (stagesStatus[17] >= 0)
							needStageOkToPlay = true;
					} else if (StageHandler.raceCup == StageHandler.CITY_CUP){
						if (stagesStatus[26] >= 0)
							needStageOkToPlay = true;
					}
				
					if (needStageOkToPlay){
						// Slot 9 is marked and the rest cleared.
						if (buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED && !buttonStage09SelectScript.isSelected){
							buttonNext03Renderer.gameObject.SetActive(true);

							buttonStage01SelectScript.Clear(true);
							buttonStage02SelectScript.Clear(true);
							buttonStage03SelectScript.Clear(true);
							buttonStage04SelectScript.Clear(true);
							buttonStage05SelectScript.Clear(true);
							buttonStage06SelectScript.Clear(true);
							buttonStage07SelectScript.Clear(true);
							buttonStage08SelectScript.Clear(true);
							buttonStage09SelectScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);

							StageHandler.stageMode = StageHandler.NORMAL_MODE;
							
							// Slot 9's stage id: 9, 18 or 27.
							if (StageHandler.raceCup == StageHandler.BEACH_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_09;
							else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_18;
							else if (StageHandler.raceCup == StageHandler.CITY_CUP)
								StageHandler.stageId = StageHandler.STAGE_ID_27;

							InitUIForGamepad ();
						} else if (buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED && buttonStage09SelectScript.isSelected){
								buttonStage09SelectScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = PLAY_STATE;
						}
					}
				}	
			} else if (loopSubState == EXIT_STATE){
				// The exit back to world select uses a fade-out with 0.1 as its third value, like
				// the exit to the race.
				if (loopNewState == WORLD_SELECT_STATE && buttonBack05Script.state == ButtonStandardHandler.RELEASED){
					if (stageSelectScreenTransitionScript.state == ScreenTransition.NONE){
						stageSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.1f);
					} else if (stageSelectScreenTransitionScript.state == ScreenTransition.DONE){
						stageSelectScreenTransitionScript.Clear();
						
						loopMainState = WORLD_SELECT_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = STAGE_SELECT_STATE;
						loopNewState = NONE;
					}	
				} else if (loopNewState == PLAY_STATE && buttonNext03Script.state == ButtonStandardHandler.RELEASED &&
				           buttonStage01SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage02SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage03SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage04SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage05SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage06SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage07SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage08SelectScript.state == ButtonStandardHandler.RELEASED &&
				           buttonStage09SelectScript.state == ButtonStandardHandler.RELEASED){ 
					// Going to a race needs Next and all nine slots to be RELEASED, because any of
					// them may be mid-animation. This block runs while the black overlay is still
					// nearly clear. The fade below adds 2 × timeStep at once (about 0.033 at 60
					// fps), so it normally runs only once.
					if (bgFadeToBlackRenderer.color.a <= 0.01f){
						AudioManager.StopMusic();
						// The stage is set up before the loading text appears, and before the menu
						// assets are unloaded further down.
						stageScript.SetStage();
					
						textLoading.gameObject.SetActive(true);
						textLoading.GetComponent<Renderer>().enabled = true;
					
						// The fade-out is started only if the transition is idle, so it is not
						// restarted partway through.
						if (stageSelectScreenTransitionScript.state == ScreenTransition.NONE)
							stageSelectScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.1f);
						if (!adsRemoved) StartCoroutine(ShowBannerAd(true, 0));
					}
				
					// stateTimer counts time since this exit began. After 0.25 s the loading UI is
					// filled in once, the first frame its object is inactive.
					stateTimer += timeStep;
					if (stateTimer >= 0.25f){
						if (!eInGameLoadingTransform.gameObject.activeSelf)
							UpdateInLoadingUI();
					}
					
					// The screen fades to black at 2 alpha per second, about 0.5 s from clear.
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = tmpColor.a + (timeStep * 2.0f);
					bgFadeToBlackRenderer.color = tmpColor;

					// The background renderers are turned off while the screen is fully black.
					// They are turned back on after the asset swap.
					if (bgFadeToBlackRenderer.color.a >= 1.0f){
						bgStaticRenderer.gameObject.SetActive(false);
						bgStaticBlackRenderer.gameObject.SetActive(false);
						bgFadeToBlackRenderer.gameObject.SetActive(false);
						
						if (stageSelectScreenTransitionScript.state == ScreenTransition.DONE){
							// The load always lasts at least 3 s from the start of this exit. Each
							// frame before that, only the fade and the loading UI advance.
							if (stateTimer >= 3.0f){
								// On Android, an interstitial is shown during the load while ads
								// are active.
								if (!adsRemoved && devicePlatform == PLATFORM_ANDROID) 
									ShowAnInterstitialAd();
								if (devicePlatform == PLATFORM_ANDROID)
									SocialGaming.CheckConnectionToGooglePlus();

								stageSelectScreenTransitionScript.Clear();

								// The static background is made clear and the fade overlay fully
								// black, so the race's ENTER can fade in from black.
								tmpColor = bgStaticBlackRenderer.color;
								tmpColor.a = 0;
								bgStaticBlackRenderer.color = tmpColor;
								
								tmpColor = bgFadeToBlackRenderer.color;
								tmpColor.a = 1;
								bgFadeToBlackRenderer.color = tmpColor;

								// Menu assets are unloaded before in-game assets are loaded, with
								// CleanUp between, so both sets are never loaded at once.
								UnloadMenuAssets();
								CleanUp();
								LoadInGameAssets();
								
								// The background objects are turned back on only after the swap,
								// so they are never drawn during it.
								bgStaticRenderer.gameObject.SetActive(true);
								bgStaticBlackRenderer.gameObject.SetActive(true);
								bgFadeToBlackRenderer.gameObject.SetActive(true);

								// The next frame runs the race's ENTER step. loopPrevState =
								// STAGE_SELECT_STATE is what makes ENTER start the race music.
								loopMainState = PLAY_STATE;
								loopSubState = ENTER_STATE;
								loopPrevState = STAGE_SELECT_STATE;
								loopNewState = NONE;	
							}
						}
					}
				} 
			}
		} else if (loopMainState == SHOP_ITEMS_STATE){	
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				// The shop UI is filled in from the current levels before it fades in.
				UpdateShopUI();
				
				shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);
				
				// The shared animation clock is reset for the Buy Coins pulse.
				angleRot1 = 0;
				buttonRemoveAdsTransform.localScale = defaultBuyCoinsButtonScale;

				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){		
				angleRot1 += timeStep;

				// Buy Coins pulses by ±0.02 following sin(6t), like the hub's remove-ads button.
				scaleValue = Mathf.Sin(angleRot1 * 6) * 0.02f;
				buttonBuyCoinsTransform.localScale = defaultBuyCoinsButtonScale + new Vector3(scaleValue, scaleValue, 0);

				UpdateCoinsEarned();
				
				// Back or Escape leaves the shop. The destination depends on how it was opened:
				// the game hub normally, or game over when opened from a finished race
				// (isInGameShopping).
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack06Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;

					if (!isInGameShopping)
						loopNewState = GAME_HUB_STATE;
					else
						loopNewState = GAMEOVER_STATE;
				} else if (touchButtonItemPurchase01 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// An upgrade is offered only below MAX_POW_LEVEL; at the cap the tap is
					// ignored with no animation. The price is COINS_LVL_UP_COST × coinsLevel, so
					// level 3 costs three times the base.
					if (coinsLevel < MAX_POW_LEVEL){
						buttonItemPurchase01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						// With enough coins, UnlockItem runs at once on every platform. Otherwise
						// only Android shows an "earn more" alert with the same price.
						if (availableCoins >= COINS_LVL_UP_COST * coinsLevel)
							UnlockItem(COINS_LVL_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (COINS_LVL_UP_COST * coinsLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase02 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 2 uses starsLevel and STARS_FREQ_UP_COST in the same cap-and-multiply
					// rule.
					if (starsLevel < MAX_POW_LEVEL){	
						buttonItemPurchase02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= STARS_FREQ_UP_COST * starsLevel)
							UnlockItem(STARS_FREQ_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (STARS_FREQ_UP_COST * starsLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase03 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 3 uses missleLevel and MISSLE_GREEN_UP_COST.
					if (missleLevel < MAX_POW_LEVEL){
						buttonItemPurchase03Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= MISSLE_GREEN_UP_COST * missleLevel)
							UnlockItem(MISSLE_GREEN_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (MISSLE_GREEN_UP_COST * missleLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase04 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 4 uses multiMissleLevel and MULTIMISSLE_RED_UP_COST.
					if (multiMissleLevel < MAX_POW_LEVEL){
						buttonItemPurchase04Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= MULTIMISSLE_RED_UP_COST * multiMissleLevel)
							UnlockItem(MULTIMISSLE_RED_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (MULTIMISSLE_RED_UP_COST * multiMissleLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase05 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 5 uses seekerMissleLevel and SEEKERMISSLE_YELLOW_UP_COST.
					if (seekerMissleLevel < MAX_POW_LEVEL){
						buttonItemPurchase05Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= SEEKERMISSLE_YELLOW_UP_COST * seekerMissleLevel)
							UnlockItem(SEEKERMISSLE_YELLOW_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (SEEKERMISSLE_YELLOW_UP_COST * seekerMissleLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase06 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 6 uses superMissleLevel and SUPERMISSLE_PURPLE_UP_COST.
					if (superMissleLevel < MAX_POW_LEVEL){
						buttonItemPurchase06Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= SUPERMISSLE_PURPLE_UP_COST * superMissleLevel)
							UnlockItem(SUPERMISSLE_PURPLE_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (SUPERMISSLE_PURPLE_UP_COST * superMissleLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase07 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 7 uses invincibilityLevel and INVINCIBILITY_UP_COST.
					if (invincibilityLevel < MAX_POW_LEVEL){
						buttonItemPurchase07Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= INVINCIBILITY_UP_COST * invincibilityLevel)
							UnlockItem(INVINCIBILITY_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (INVINCIBILITY_UP_COST * invincibilityLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase08 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 8 uses hyperBarrierLevel and HYPERBARRIER_UP_COST.
					if (hyperBarrierLevel < MAX_POW_LEVEL){
						buttonItemPurchase08Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= HYPERBARRIER_UP_COST * hyperBarrierLevel)
							UnlockItem(HYPERBARRIER_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (HYPERBARRIER_UP_COST * hyperBarrierLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase09 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 9 uses highJumpLevel and HIGHJUMP_UP_COST.
					if (highJumpLevel < MAX_POW_LEVEL){
						buttonItemPurchase09Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= HIGHJUMP_UP_COST * highJumpLevel)
							UnlockItem(HIGHJUMP_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (HIGHJUMP_UP_COST * highJumpLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase10 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 10 uses timeSlowLevel and TIMESLOW_UP_COST.
					if (timeSlowLevel < MAX_POW_LEVEL){
						buttonItemPurchase10Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= TIMESLOW_UP_COST * timeSlowLevel)
							UnlockItem(TIMESLOW_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (TIMESLOW_UP_COST * timeSlowLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonItemPurchase11 && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Item 11 uses magnetLevel and MAGNET_UP_COST.
					if (magnetLevel < MAX_POW_LEVEL){
						buttonItemPurchase11Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
						if (availableCoins >= MAGNET_UP_COST * magnetLevel)
							UnlockItem(MAGNET_UP_REQUEST, true);
						else if (devicePlatform == PLATFORM_ANDROID){
							EtceteraAndroid.showAlert("Need more Coins?", "Earn " + (MAGNET_UP_COST * magnetLevel) + " coins to upgrade.", "Ok", "Get Coins!");
						} else if (devicePlatform == PLATFORM_IOS) {
						} else if (devicePlatform == PLATFORM_WINDOWS) {
						}
					}
				} else if (touchButtonBuyCoins && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// Buy Coins moves on to the coin shop through this screen's exit.
					buttonBuyCoinsScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = SHOP_COINS_STATE;
				} else if (touchButtonShopExtender && shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
					// The page switch flips which of the two item pages is active. It does not
					// change state.
					buttonShopExtenderScript.Init(ButtonStandardHandler.COLOR_CHANGE, AudioManager.UI_BUTTON_PRESSED);

					// The pages are found through the parents of item 1's and item 7's renderers,
					// so those buttons must stay direct children of their pages.
					Transform shopPage01 = buttonItemPurchase01Renderer.GetComponent<Transform>().parent;
					Transform shopPage02 = buttonItemPurchase07Renderer.GetComponent<Transform>().parent;
					Transform tmpTextOut = textShopExtender.GetComponent<Transform>();

					// Page one is showing, so switch to page two: the arrow turns to −270 and the
					// label, turned −90, reads "Page 01", naming the page now hidden.
					if (shopPage01.gameObject.activeSelf){
						buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, -270);
						tmpTextOut.localEulerAngles = new Vector3(0, 0, -90);
						tmpTextOut.localPosition = new Vector3(-0.09f, 0, 0);
						textShopExtender.text = "Page 01";

						shopPage01.gameObject.SetActive(false);
						shopPage02.gameObject.SetActive(true);
					} else {
						// Page two is showing, so switch back: the arrow turns to 270 and the
						// label reads "Page 02". The gamepad code uses this text to pick the
						// page-one grid.
						buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, 270);
						tmpTextOut.localEulerAngles = new Vector3(0, 0, 90);
						tmpTextOut.localPosition = new Vector3(-0.08f, 0, 0);
						textShopExtender.text = "Page 02";

						shopPage01.gameObject.SetActive(true);
						shopPage02.gameObject.SetActive(false);
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// Back goes to the hub or to game over, waiting first on Back's animation and then
				// on the fade-out.
				if ((loopNewState == GAME_HUB_STATE || loopNewState == GAMEOVER_STATE) && buttonBack06Script.state == ButtonStandardHandler.RELEASED){
					if (shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
						shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (shopItemsScreenTransitionScript.state == ScreenTransition.DONE){
						shopItemsScreenTransitionScript.Clear();
						
						// The page-switch arrow is set to ±90 for the page left visible. The
						// switch itself sets ±270, so this gives the arrow its rest angle when the
						// shop is left.
						if (buttonItemPurchase01Renderer.GetComponent<Transform>().parent.gameObject.activeSelf)
							buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, -90);
						else
							buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, 90);
						
						// isInGameShopping decides where the shop returns. The game-over ENTER
						// step clears the flag again.
						if (!isInGameShopping)
							loopMainState = GAME_HUB_STATE;
						else
							loopMainState = GAMEOVER_STATE;

						loopSubState = ENTER_STATE;
						loopPrevState = SHOP_ITEMS_STATE;
						loopNewState = NONE;
					}
				} else if (loopNewState == SHOP_COINS_STATE && buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED){
					// The exit to the coin shop resets the arrow the same way. isInGameShopping is
					// kept, so the return path still knows where to go.
					if (shopItemsScreenTransitionScript.state == ScreenTransition.NONE){
						shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (shopItemsScreenTransitionScript.state == ScreenTransition.DONE){
						shopItemsScreenTransitionScript.Clear();

						if (buttonItemPurchase01Renderer.GetComponent<Transform>().parent.gameObject.activeSelf)
							buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, -90);
						else
							buttonShopExtenderScript.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, 90);

						loopMainState = SHOP_COINS_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = SHOP_ITEMS_STATE;
						loopNewState = NONE;
					}	
				}
			}
		} else if (loopMainState == SHOP_COINS_STATE){	
			// The coin shop ENTER only activates the UI and fades in.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				shopCoinsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);
			
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){		
				// Coin labels are updated each frame here as well, so editor grants show at once.
				UpdateCoinsEarned();
				
				// Back or Escape returns to the item shop.
				if ((touchButtonBack || Input.GetKeyDown(KeyCode.Escape)) && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonBack07Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = SHOP_ITEMS_STATE;
				} else if (touchButtonCoinsPurchase01 && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					// Android buys through GoogleIAB when billing is supported, otherwise it shows
					// an alert. The editor adds coins directly; iOS and Windows do nothing.
					buttonCoinsPurchase01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

					if (devicePlatform == PLATFORM_ANDROID){
						if (isInAppBillingSupported)
							GoogleIAB.purchaseProduct(PURCHASE_ID_01);
						else
							EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok" );
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						// Editor-only grant for pack 1: 5000 coins, added in memory and not saved
						// here.
						availableCoins += 5000;
					}
				} else if (touchButtonCoinsPurchase02 && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonCoinsPurchase02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						if (isInAppBillingSupported)
							GoogleIAB.purchaseProduct(PURCHASE_ID_02);
						else
							EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok" );
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						// Editor grant for pack 2: 15000 coins.
						availableCoins += 15000;
					}
				} else if (touchButtonCoinsPurchase03 && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonCoinsPurchase03Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						if (isInAppBillingSupported)
							GoogleIAB.purchaseProduct(PURCHASE_ID_03);
						else
							EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok" );
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						// Editor grant for pack 3: 50000 coins.
						availableCoins += 50000;
					}
				} else if (touchButtonCoinsPurchase04 && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonCoinsPurchase04Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						if (isInAppBillingSupported)
							GoogleIAB.purchaseProduct(PURCHASE_ID_04);
						else
							EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok" );
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						// Editor grant for pack 4: 100000 coins.
						availableCoins += 100000;
					}
				} else if (touchButtonCoinsPurchase05 && shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
					buttonCoinsPurchase05Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					
					if (devicePlatform == PLATFORM_ANDROID){
						if (isInAppBillingSupported)
							GoogleIAB.purchaseProduct(PURCHASE_ID_05);
						else
							EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok" );
					} else if (devicePlatform == PLATFORM_IOS) {
					} else if (devicePlatform == PLATFORM_WINDOWS) {
					} else if (devicePlatform == PLATFORM_EDITOR) {
						// Editor grant for pack 5: 250000 coins.
						availableCoins += 250000;
					}
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit back to the item shop waits on Back and then the fade-out.
				if (loopNewState == SHOP_ITEMS_STATE && buttonBack07Script.state == ButtonStandardHandler.RELEASED){
					if (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE){
						shopCoinsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (shopCoinsScreenTransitionScript.state == ScreenTransition.DONE){
						shopCoinsScreenTransitionScript.Clear();
						
						loopMainState = SHOP_ITEMS_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = SHOP_COINS_STATE;
						loopNewState = NONE;
					}	
				}
			}
		} else if (loopMainState == PLAY_STATE){
			// The race's ENTER step depends on StageHandler.stageState. NONE means a fresh start;
			// UPDATING means a return from pause or a retry. With any other value ENTER runs again
			// next frame until one of these appears.
			if (loopSubState == ENTER_STATE) {
				if (StageHandler.stageState == StageHandler.NONE) {
					ActivateUI();
					// stageScript.Init runs as a coroutine, so the stage passes through its own
					// states over later frames. UPDATE handles INITIALIZING and WAITING for that
					// reason.
					StartCoroutine(stageScript.Init());
					// needInGameFadeIn makes UPDATE fade the black overlay out before any other
					// race logic runs.
					needInGameFadeIn = true;
					textLoading.gameObject.SetActive(false);
					textLoading.GetComponent<Renderer>().enabled = false;
					
					// The loading panel is hidden now that the race scene is taking over.
					eInGameLoadingTransform.gameObject.SetActive(false);
					
					textNewTimeRecord.gameObject.SetActive(false);
					
					// Per-race flags are reset so nothing carries over from an earlier race.
					needOutOfRace = false;
					needNewTimeRecordFx = false;
					needNewCoinsRewards = 0;
					
					needWpnItemButton = false;
					
					angleRot1 = 0;
					
					// The HUD starts with the track length and the last place, for example "6/6"
					// if TOTAL_RACERS is 6.
					textRaceDistance.text = string.Empty + StageHandler.maxTrackLength + "m";
					textRacePosition.text = string.Empty + RacerHandler.TOTAL_RACERS + "/" + RacerHandler.TOTAL_RACERS;
					textItemName.text = string.Empty;
				
					// Missions are looked up at the start of each fresh race.
					SearchForMissions();

					// The race music starts only when coming from stage select. A retry or next
					// stage starts the music in game over's exit instead.
					if (loopPrevState == STAGE_SELECT_STATE)
						AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);

					// The screen is kept awake during a race; each race exit sets it back to the
					// system setting.
					if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS)
						Screen.sleepTimeout = SleepTimeout.NeverSleep;

					if (!adsRemoved) {
						// An interstitial is pre-cached at race start while ads are active.
						PreCacheInterstitialAd();
					}

					// ShowBannerAd is called with false and a 15 s delay.
					if (!adsRemoved) StartCoroutine(ShowBannerAd(false, 15.0f));

					loopSubState = UPDATE_STATE;
				} else if (StageHandler.stageState == StageHandler.UPDATING) {
					// A resumed or restarted race reuses the running stage: the UI and HUD are
					// reset but stageScript.Init is not called again.
					ActivateUI();
					needInGameFadeIn = true;
					textLoading.gameObject.SetActive(false);
					textLoading.GetComponent<Renderer>().enabled = false;
					eInGameLoadingTransform.gameObject.SetActive(false);
					textNewTimeRecord.gameObject.SetActive(false);
					
					textRaceDistance.text = string.Empty + StageHandler.maxTrackLength + "m";
					textRacePosition.text = string.Empty + RacerHandler.TOTAL_RACERS + "/" + RacerHandler.TOTAL_RACERS;
					textItemName.text = string.Empty;
					
					// After a retry or next stage the player is rebuilt by a coroutine.
					if (loopPrevState == GAMEOVER_STATE)
						StartCoroutine(stageScript.CreatePlayer());
					
					// Music paused by the pause screen starts again here.
					if (loopPrevState == PAUSE_STATE)
						AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
					
					if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS)
						Screen.sleepTimeout = SleepTimeout.NeverSleep;

					// A resumed race uses a 5 s delay for the banner call instead of 15.
					if (!adsRemoved) StartCoroutine(ShowBannerAd(false, 5.0f));

					loopSubState = UPDATE_STATE;
				}
			} else if (loopSubState == UPDATE_STATE && (StageHandler.stageState == StageHandler.INITIALIZING || StageHandler.stageState == StageHandler.WAITING || StageHandler.stageState == StageHandler.UPDATING)){		
				// UPDATE runs only while the stage is INITIALIZING, WAITING or UPDATING. The
				// fade-in comes first in the else-if chain, so game over, pause, help and HUD
				// updates all wait until the overlay is clear. It fades at 1 alpha per second.
				if (needInGameFadeIn){
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = tmpColor.a - timeStep;
					bgFadeToBlackRenderer.color = tmpColor;
					
					if (bgFadeToBlackRenderer.color.a <= 0){
						needInGameFadeIn = false;
						// The overlay renderer is turned off once clear, and its alpha is set to
						// exactly 0.
						bgFadeToBlackRenderer.enabled = false;
						
						tmpColor = bgFadeToBlackRenderer.color;
						tmpColor.a = 0;
						bgFadeToBlackRenderer.color = tmpColor;
					}
				} else if (needGameOverState && StageHandler.stageState == StageHandler.UPDATING && currentHowToPlayState == NONE){
					// Game over was requested by the race. It is handled only while the stage is
					// UPDATING and no help overlay is open. gameInPause is set and any pending
					// pause is cancelled.
					gameInPause = true;
					
					if (needGamePauseState) 
						needGamePauseState = false;

					loopSubState = EXIT_STATE;

					// A completed mission sends the player to the missions screen instead of
					// straight to game over.
					if (!CheckForCompletedMission())
						loopNewState = GAMEOVER_STATE;
					else
						loopNewState = MISSIONS_STATE;
					
					// The stage data is saved after the next screen is chosen, in the same frame.
					stageScript.SaveData();
				} else if ((touchButtonPause || needGamePauseState || Input.GetKeyDown(KeyCode.Escape)) && currentHowToPlayState == NONE && !needHowToPlayPause && StageHandler.raceCondition != StageHandler.RACE_FINISH && !needOutOfRace){
					// A pause request can come from the button, from needGamePauseState, or from
					// Escape. It is blocked during help, at the finish and when out of the race.
					// The request is dropped if the race has not reached the point where pausing
					// is allowed.
					if (StageHandler.stageState == StageHandler.UPDATING && StageHandler.raceStartedOkForPause){
						buttonPauseScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);

						// gameInPause and needGamePauseState are both set, and the music paused,
						// before the switch to the pause screen.
						gameInPause = true;

						if (!needGamePauseState) 
							needGamePauseState = true;
						
						AudioManager.PauseMusic();

						loopSubState = EXIT_STATE;
						loopNewState = PAUSE_STATE;
					} else {
						// A pause asked for too early is cancelled, not kept for later.
						if (needGamePauseState) 
							needGamePauseState = false;
					}
				} else {
					// Closing help: wait until Resume's press animation ends, then ask
					// howToManagerScript.Clear. If it returns true, the HUD is restored; if false,
					// only the help state is cleared.
					if (currentHowToPlayState == HOW_TO_OFF){
						if (buttonResume02Script.state == ButtonStandardHandler.RELEASED) {
							if (howToManagerScript.Clear()){
								gameInPause = false;
								currentHowToPlayState = NONE;

								buttonResume02Renderer.gameObject.SetActive(false);
								buttonPauseRenderer.gameObject.SetActive(true);
										  
								// The accelerate hint comes back only without a gamepad, matching
								// how it is hidden when help opens.
								if (!isGamepadConnected)
									eAccelerateRenderer.gameObject.SetActive(true);
								textRaceDistance.gameObject.SetActive(true);
								textRacePosition.gameObject.SetActive(true);
										  
								// The coin display is shown again when help closes.
								ScoreHandler.ShowCoins();
										  
								bgFadeToBlackRenderer.enabled = false;
										  
								tmpColor = bgFadeToBlackRenderer.color;
								tmpColor.a = 0;
								bgFadeToBlackRenderer.color = tmpColor;
							} else 
								currentHowToPlayState = NONE;
						}
					} else if (touchButtonResume){
						// Tapping Resume starts its press and sets HOW_TO_OFF. The close above
						// then waits for the press to end.
						buttonResume02Script.Init(0);
						currentHowToPlayState = HOW_TO_OFF;
					} else if (needHowToPlayPause){
						// Opening help pauses the race, hides the HUD and pause button, shows
						// Resume, and dims the scene to half black before starting the help
						// manager.
						gameInPause = true;
						needHowToPlayPause = false;
						currentHowToPlayState = HOW_TO_ON;

						buttonResume02Renderer.gameObject.SetActive(true);
						buttonPauseRenderer.gameObject.SetActive(false);
						eAccelerateRenderer.gameObject.SetActive(false);
						textRaceDistance.gameObject.SetActive(false);
						textRacePosition.gameObject.SetActive(false);
						ScoreHandler.HideUI();

						bgFadeToBlackRenderer.enabled = true;

						tmpColor = bgFadeToBlackRenderer.color;
						tmpColor.a = 0.5f;
						bgFadeToBlackRenderer.color = tmpColor;
								  
						howToManagerScript.Init();
					}
					
					// The distance label is rebuilt only when the value changes; the last value is
					// stored back in StageHandler for the next check.
					if (StageHandler.playerDistTraveled != StageHandler.playerLastDistTraveled){
						textRaceDistance.text = string.Empty + StageHandler.playerDistTraveled + "m";
						StageHandler.playerLastDistTraveled = StageHandler.playerDistTraveled;
					}

					// The position label works the same way, for example "2/6".
					if (StageHandler.playerRacePos != StageHandler.playerLastRacePos){
						textRacePosition.text = string.Empty + StageHandler.playerRacePos + "/" + RacerHandler.TOTAL_RACERS;
						StageHandler.playerLastRacePos = StageHandler.playerRacePos;
					}
					
					// A pending item button is shown only while none is showing and help is
					// disabled (enableHowToPlay is SET_TO_OFF). The label and icon come from the
					// first available item in this order: missiles 1 to 4, invincibility, barrier,
					// jump, time slow, magnet.
					if (needWpnItemButton && !showingWpnItemButton && enableHowToPlay == SET_TO_OFF){
						needWpnItemButton = false;
						showingWpnItemButton = true;
						
						buttonActionItemRenderer.gameObject.SetActive(true);
						textItemName.gameObject.SetActive(true);
						
						// The sprite index follows that same order, 0 to 8 in itemsSpriteList.
						if (PlayerHandler.missleType1Available){
							textItemName.text = "Missle";
							buttonActionItemRenderer.sprite = itemsSpriteList[0];
						} else if (PlayerHandler.missleType2Available){
							textItemName.text = "Multi Missles";
							buttonActionItemRenderer.sprite = itemsSpriteList[1];
						} else if (PlayerHandler.missleType3Available){
							textItemName.text = "Seeker Missle";
							buttonActionItemRenderer.sprite = itemsSpriteList[2];
						} else if (PlayerHandler.missleType4Available){
							textItemName.text = "Super Missle";
							buttonActionItemRenderer.sprite = itemsSpriteList[3];
						} else if (PlayerHandler.invincibilityAvailable){
							textItemName.text = "Invincibility";
							buttonActionItemRenderer.sprite = itemsSpriteList[4];
						} else if (PlayerHandler.hyperBarrierAvailable){
							textItemName.text = "Hyper Barrier";
							buttonActionItemRenderer.sprite = itemsSpriteList[5];
						} else if (PlayerHandler.highJumpAvailable){
							textItemName.text = "High Jump";
							buttonActionItemRenderer.sprite = itemsSpriteList[6];
						} else if (PlayerHandler.timeSlowAvailable){
							textItemName.text = "Time Slow";
							buttonActionItemRenderer.sprite = itemsSpriteList[7];
						} else if (PlayerHandler.magnetAvailable){
							textItemName.text = "Magnet";
							buttonActionItemRenderer.sprite = itemsSpriteList[8];
						}
						
						buttonActionItemScript.Init();
					} else if (touchActionItem || Input.GetMouseButtonDown(1)) {
						// Using an item (button, gamepad or right mouse) uses the first available
						// item in this order: magnet, invincibility, barrier, jump, time slow,
						// then missiles 1 to 4. The item is moved from available to enabled and
						// its sound is played.
						if (PlayerHandler.magnetAvailable){
							PlayerHandler.magnetAvailable = false;
							PlayerHandler.magnetEnabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_MAGNET);
						} else if (PlayerHandler.invincibilityAvailable){
							PlayerHandler.invincibilityAvailable = false;
							PlayerHandler.invincibilityEnabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_INVINCIBILITY);
						} else if (PlayerHandler.hyperBarrierAvailable){
							PlayerHandler.hyperBarrierAvailable = false;
							PlayerHandler.hyperBarrierEnabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_HYPERBARRIER);
						} else if (PlayerHandler.highJumpAvailable){
							PlayerHandler.highJumpAvailable = false;
							PlayerHandler.highJumpEnabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_HIGHJUMP);
						} else if (PlayerHandler.timeSlowAvailable){
							PlayerHandler.timeSlowAvailable = false;
							PlayerHandler.timeSlowEnabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_TIMESLOW);
						} else if (PlayerHandler.missleType1Available){
							PlayerHandler.missleType1Available = false;
							PlayerHandler.missleType1Enabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_WEAPON_MISSLE);
						} else if (PlayerHandler.missleType2Available){
							PlayerHandler.missleType2Available = false;
							PlayerHandler.missleType2Enabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_WEAPON_MISSLE);
						} else if (PlayerHandler.missleType3Available){
							PlayerHandler.missleType3Available = false;
							PlayerHandler.missleType3Enabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_WEAPON_MISSLE);
						} else if (PlayerHandler.missleType4Available){
							PlayerHandler.missleType4Available = false;
							PlayerHandler.missleType4Enabled = true;
							AudioManager.PlaySoundFX(AudioManager.BONUS_WEAPON_MISSLE);
						}
						
						// After use, the button and label are hidden and a special press sound
						// plays.
						showingWpnItemButton = false;
						buttonActionItemRenderer.gameObject.SetActive(false);
						textItemName.gameObject.SetActive(false);
						
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_SP_PRESSED);
					}
					
					//Quitamos el seleccionador de la barra en caso de fin de carrera.
					if (StageHandler.raceCondition == StageHandler.RACE_FINISH || needOutOfRace){
						// At the finish or when out of the race, any showing item button is
						// removed and the pending request is dropped.
						if (showingWpnItemButton){
							needWpnItemButton = false;
							showingWpnItemButton = false;
							buttonActionItemRenderer.gameObject.SetActive(false);
							textItemName.gameObject.SetActive(false);
						}
					}
					
					// After the finish, the new-record text follows needNewTimeRecordFx and is
					// switched only when it differs, so SetActive is not called every frame.
					if (StageHandler.raceCondition == StageHandler.RACE_FINISH){
						if (!needNewTimeRecordFx && textNewTimeRecord.gameObject.activeSelf)
							textNewTimeRecord.gameObject.SetActive(false);
						else if (needNewTimeRecordFx && !textNewTimeRecord.gameObject.activeSelf)
							textNewTimeRecord.gameObject.SetActive(true);
					}
					
					// Before and near the start, the boost hint pulses while nothing is pressed.
					// Its alpha is 2·cos(4t), which swings from −2 to 2, so it shows for half of
					// each 1.57 s cycle and is hidden once the player presses.
					if (StageHandler.raceCondition == StageHandler.RACE_START || StageHandler.raceCondition == StageHandler.RACE_CLOSE) {
						if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || (devicePlatform == PLATFORM_WINDOWS && Input.touchSupported)) {
							// On touch devices no finger on screen counts as "nothing pressed".
							if (Input.touchCount == 0) {
								angleRot1 += timeStep;
								axisHorV = Mathf.Cos(angleRot1 * 4) * 2;
								tmpColor = textBoostRenderer.material.color;
								tmpColor.a = axisHorV;
								textBoostRenderer.material.color = tmpColor;
							} else {
								// A finger on screen hides the hint at once; alpha is written only
								// when it is still above 0.
								if (textBoostRenderer.material.color.a > 0) {
									tmpColor = textBoostRenderer.material.color;
									tmpColor.a = 0;
									textBoostRenderer.material.color = tmpColor;
								}
							}
						} else if ((devicePlatform == PLATFORM_WINDOWS && !Input.touchSupported) || devicePlatform == PLATFORM_EDITOR) {
							// Without touch, holding the left mouse button counts as pressing.
							if (!Input.GetMouseButton(0)) {
								angleRot1 += timeStep;
								axisHorV = Mathf.Cos(angleRot1 * 4) * 2;
								tmpColor = textBoostRenderer.material.color;
								tmpColor.a = axisHorV;
								textBoostRenderer.material.color = tmpColor;
							} else {
								if (textBoostRenderer.material.color.a > 0) {
									tmpColor = textBoostRenderer.material.color;
									tmpColor.a = 0;
									textBoostRenderer.material.color = tmpColor;
								}
							}
						}
					} else {
						// In every other race condition the hint is held at full alpha.
						if (!(textBoostRenderer.material.color.a >= 1.0f)) {
							tmpColor = textBoostRenderer.material.color;
							tmpColor.a = 1;
							textBoostRenderer.material.color = tmpColor;
						}
					}
				}
				
				// Social gaming is updated every UPDATE frame, whatever branch ran above.
				SocialGaming.UpdateSocialGaming();
			} else if (loopSubState == EXIT_STATE && buttonPauseScript.state == ButtonStandardHandler.RELEASED){
				// Leaving the race waits only for the pause button to be RELEASED, with no fade.
				// The help and HUD text flags are cleared so they do not return on the next
				// screen.
				currentHowToPlayState = NONE;
				needHowToPlayPause = false;

				needPlaytimeScoreText = false;
				needCurrentMissionText = false;
				
				// Pausing with an item button showing keeps it pending, so the item block re-shows
				// it after resume. Any other exit drops it.
				if (loopNewState == PAUSE_STATE && buttonActionItemRenderer.gameObject.activeSelf){
					needWpnItemButton = true;
					showingWpnItemButton = false;
				} else {
					needWpnItemButton = false;
					showingWpnItemButton = false;
				}
				
				// The device may sleep again after the race screen is left.
				if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS)
					Screen.sleepTimeout = SleepTimeout.SystemSetting;

				// ShowBannerAd is called with true and no delay on every race exit.
				if (!adsRemoved) StartCoroutine(ShowBannerAd(true, 0));

				// The main state is taken from loopNewState; any other value keeps PLAY_STATE and
				// restarts its ENTER.
				if (loopNewState == PAUSE_STATE)
					loopMainState = PAUSE_STATE;
				else if (loopNewState == GAMEOVER_STATE)
					loopMainState = GAMEOVER_STATE;
				else if (loopNewState == MISSIONS_STATE)
					loopMainState = MISSIONS_STATE;

				loopSubState = ENTER_STATE;
				loopPrevState = PLAY_STATE;
				loopNewState = NONE;
			}
		} else if (loopMainState == PAUSE_STATE){
			// Pause ENTER turns the overlay on, fades in the pause title and starts the screen's
			// fade-in.
			if (loopSubState == ENTER_STATE){
				ActivateUI();
				bgFadeToBlackRenderer.enabled = true;
				textPauseScript.Init(SimpleTextHandler.START_FADE_IN);
				
				pauseScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);	
				
				angleRot1 = 0;
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The overlay rises to half black at 2 per second, about 0.25 s, and stays there.
				if (bgFadeToBlackRenderer.color.a < 0.5f){
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a += timeStep * 2;
					bgFadeToBlackRenderer.color = tmpColor;
				}
				
				// When the title's fade-in is DONE it is cleared and the pause sound plays. While
				// the title is idle it pulses by ±0.05 scale following sin(6t).
				if (textPauseScript.state == SimpleTextHandler.DONE){
					textPauseScript.Clear();
					AudioManager.PlaySoundFX(AudioManager.UI_PAUSE);
				} else if (textPauseScript.state == NONE){
					angleRot1 += timeStep;
				
					scaleValue = Mathf.Sin(angleRot1 * 6) * 0.05f;
					textPause.GetComponent<Transform>().localScale = new Vector3(1, 1, 1) + new Vector3(scaleValue, scaleValue, 0);
				}
				
				// Resume and Menu respond only when both the screen transition and the title are
				// idle. Escape also resumes.
				if ((touchButtonResume || Input.GetKeyDown(KeyCode.Escape)) && pauseScreenTransitionScript.state == ScreenTransition.NONE && textPauseScript.state == SimpleTextHandler.NONE){
					buttonResume01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textPauseScript.Init(SimpleTextHandler.START_FADE_OUT);
					
					loopSubState = EXIT_STATE;
					loopNewState = PLAY_STATE;
				} else if (touchButtonMenu && pauseScreenTransitionScript.state == ScreenTransition.NONE && textPauseScript.state == SimpleTextHandler.NONE){
					// Menu fades the title out and clears the stage, with true passed to Clear.
					buttonMenu01Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textPauseScript.Init(SimpleTextHandler.START_FADE_OUT);
					
					stageScript.Clear(true);

					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
			} else if (loopSubState == EXIT_STATE) {
				// Resuming: after Resume's animation and the fade-out, the overlay is cleared, the
				// scene is cleaned, and the race ENTER runs again with stageState UPDATING.
				if (loopNewState == PLAY_STATE && buttonResume01Script.state == ButtonStandardHandler.RELEASED){
					if (pauseScreenTransitionScript.state == ScreenTransition.NONE) {
						pauseScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (pauseScreenTransitionScript.state == ScreenTransition.DONE){
						pauseScreenTransitionScript.Clear();

						// gameInPause and needGamePauseState are both cleared so the race does not
						// pause again at once.
						gameInPause = false;
						needGamePauseState = false;
						bgFadeToBlackRenderer.enabled = false;
						
						tmpColor = bgFadeToBlackRenderer.color;
						tmpColor.a = 0;
						bgFadeToBlackRenderer.color = tmpColor;
						
						// CleanUpScene and CleanUp run before the switch back to the race.
						stageScript.CleanUpScene();
						CleanUp();
						
						loopMainState = PLAY_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = PAUSE_STATE;
						loopNewState = NONE;
					}
				} else if (loopNewState == MAIN_STATE && buttonMenu01Script.state == ButtonStandardHandler.RELEASED){
					// Going to the menu: the first frame shows the loading text and starts the
					// fade-out. The loading text's active state keeps this from running again.
					if (!textLoading.gameObject.activeSelf){
						textLoading.gameObject.SetActive(true);
						textLoading.GetComponent<Renderer>().enabled = true;
						
						if (pauseScreenTransitionScript.state == ScreenTransition.NONE)
							pauseScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					}
					
					// The overlay rises from half black at 1 per second, so the swap happens about
					// 0.5 s later.
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = tmpColor.a + timeStep;
					bgFadeToBlackRenderer.color = tmpColor;

					if (bgFadeToBlackRenderer.color.a >= 1.0f){
						// Assets are swapped only once the screen is black and the transition is
						// DONE: the stage is released, in-game assets unloaded, then menu assets
						// loaded.
						if (pauseScreenTransitionScript.state == ScreenTransition.DONE){
							pauseScreenTransitionScript.Clear();
							
							gameInPause = false;
							needGamePauseState = false;
							
							tmpColor = bgFadeToBlackRenderer.color;
							tmpColor.a = 1;
							bgFadeToBlackRenderer.color = tmpColor;
						
							stageScript.ClearFinal();
							UnloadInGameAssets();
							CleanUp();
							LoadMenuAssets();
							
							// The overlay is left at alpha 1, so the main menu's ENTER runs its
							// from-black setup, restarting music and sleep (loopPrevState is
							// PAUSE_STATE).
							loopMainState = MAIN_STATE;
							loopSubState = ENTER_STATE;
							loopPrevState = PAUSE_STATE;
							loopNewState = NONE;
						}
					}
				}
			}
		} else if (loopMainState == GAMEOVER_STATE){
			// Game-over ENTER fills the whole results screen in one frame and starts its
			// animations.
			if (loopSubState == ENTER_STATE) {
				ActivateUI();

				// Combo stats are flushed before the result values below are read.
				ScoreHandler.FlushComboStats();

				// Gamepad focus is set up for the results buttons.
				InitUIForGamepad();

				// iOS and Windows show an interstitial each time the results open; Android shows
				// one on leaving.
				if (!adsRemoved && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS)) {
					ShowAnInterstitialAd();
				}
				
				// Coming back from the shop: the in-game shopping flag is cleared here, and the
				// banner call is made with true.
				if (isInGameShopping){
					isInGameShopping = false;

					if (!adsRemoved)
						StartCoroutine(ShowBannerAd(true, 0));
				}
				
				// The two shop screens are put back under the main screen's grandparent with its
				// pose. This undoes the move made when the shop was opened from game over, so the
				// hub's shop appears in its usual place.
				Transform shopItemsScreen;
				Transform shopCoinsScreen;
				Transform mainScreen;
				shopItemsScreen = shopItemsScreenTransitionScript.GetComponent<Transform>();
				shopCoinsScreen = shopCoinsScreenTransitionScript.GetComponent<Transform>();
				mainScreen = mainScreenTransitionScript.GetComponent<Transform>();
				
				// position and rotation are world values, so the screens match the main screen
				// exactly whatever their new parent is.
				shopItemsScreen.parent = mainScreen.parent.parent;
				shopItemsScreen.position = mainScreen.position;
				shopItemsScreen.rotation = mainScreen.rotation;
				shopItemsScreen.localScale = mainScreen.localScale;
				
				shopCoinsScreen.parent = mainScreen.parent.parent;
				shopCoinsScreen.position = mainScreen.position;
				shopCoinsScreen.rotation = mainScreen.rotation;
				shopCoinsScreen.localScale = mainScreen.localScale;
				
				// The cup name label; any other cup value leaves the label unchanged.
				if (StageHandler.raceCup == StageHandler.BEACH_CUP)
					textStatCupName.text = "Beach";
				else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
					textStatCupName.text = "Mountain";
				else if (StageHandler.raceCup == StageHandler.CITY_CUP)
					textStatCupName.text = "City";
				
				// The track number inside its cup is the stage id minus 0, 9 or 18, with a fixed
				// "0" in front. Example: stage 12 in MOUNTAIN gives "Track 03".
				if (StageHandler.raceCup == StageHandler.BEACH_CUP)
					textStatTrackId.text = "Track 0" + StageHandler.stageId;
				else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
					textStatTrackId.text = "Track 0" + (StageHandler.stageId - 9);
				else if (StageHandler.raceCup == StageHandler.CITY_CUP)
					textStatTrackId.text = "Track 0" + (StageHandler.stageId - 18);
				
				// UpdateTimeUI fills in the time; the position label below uses 1st, 2nd and 3rd,
				// then the number plus "th", for example 4 → "4th".
				UpdateTimeUI();

				//Rewards
				if (StageHandler.playerRacePos == 1)
					textStatPlayerPosition.text = "1st";
				else if (StageHandler.playerRacePos == 2)
					textStatPlayerPosition.text = "2nd";
				else if (StageHandler.playerRacePos == 3)
					textStatPlayerPosition.text = "3rd";
				else
					textStatPlayerPosition.text = string.Empty + StageHandler.playerRacePos + "th";
				
				// Each coin counts as one coin in the results.
				textStatCoinsCollected.text = "+" + ScoreHandler.coinsCollectedCount + " Coins";
				// Each star is shown as 50 coins, so 3 stars read "+150 Coins".
				textStatStarsCollected.text = "+" + (ScoreHandler.starsCollectedCount * 50) + " Coins";
				
				// The time label uses the second material when this race set a new record.
				if (!needNewTimeRecordFx)
					textStatTrackTime.GetComponent<Renderer>().material = textInfoIngame01Mat;
				else
					textStatTrackTime.GetComponent<Renderer>().material = textInfoIngame02Mat;
				
				// Between zero and three reward lines are shown, according to needNewCoinsRewards;
				// other values leave them as they were.
				if (needNewCoinsRewards == 3){
					textCoinsReward01.gameObject.SetActive(true);
					textCoinsReward02.gameObject.SetActive(true);
					textCoinsReward03.gameObject.SetActive(true);
				} else if (needNewCoinsRewards == 2){
					textCoinsReward01.gameObject.SetActive(true);
					textCoinsReward02.gameObject.SetActive(true);
					textCoinsReward03.gameObject.SetActive(false);
				} else if (needNewCoinsRewards == 1){
					textCoinsReward01.gameObject.SetActive(true);
					textCoinsReward02.gameObject.SetActive(false);
					textCoinsReward03.gameObject.SetActive(false);
				} else if (needNewCoinsRewards == 0){
					textCoinsReward01.gameObject.SetActive(false);
					textCoinsReward02.gameObject.SetActive(false);
					textCoinsReward03.gameObject.SetActive(false);
				}
				
				// stagesStatus[stageId − 1] holds this stage's star count, 0 to 3. Stage ids run
				// from 1, so stage 10 reads index 9, the same index stage select uses for MOUNTAIN
				// slot 1. Earned stars are white and animated; the rest are dimmed to 0.3 grey.
				if (stagesStatus[StageHandler.stageId - 1] == 3){
					eStarsRewardRenderer[0].color = Color.white;
					eStarsRewardRenderer[1].color = Color.white;
					eStarsRewardRenderer[2].color = Color.white;
					
					starsRewardScript[0].Init();
					starsRewardScript[1].Init();
					starsRewardScript[2].Init();
				} else if (stagesStatus[StageHandler.stageId - 1] == 2){
					eStarsRewardRenderer[0].color = Color.white;
					eStarsRewardRenderer[1].color = Color.white;
					// Two stars: the third is dimmed and only two star animations start.
					eStarsRewardRenderer[2].color = new Color(0.3f, 0.3f, 0.3f);
					
					starsRewardScript[0].Init();
					starsRewardScript[1].Init();
				} else if (stagesStatus[StageHandler.stageId - 1] == 1){
					eStarsRewardRenderer[0].color = Color.white;
					eStarsRewardRenderer[1].color = new Color(0.3f, 0.3f, 0.3f);
					eStarsRewardRenderer[2].color = new Color(0.3f, 0.3f, 0.3f);
					
					starsRewardScript[0].Init();
				} else {
					eStarsRewardRenderer[0].color = new Color(0.3f, 0.3f, 0.3f);
					eStarsRewardRenderer[1].color = new Color(0.3f, 0.3f, 0.3f);
					eStarsRewardRenderer[2].color = new Color(0.3f, 0.3f, 0.3f);
				}
				
				// The coin-count animation starts only when coins were collected; otherwise it is
				// cleared.
				if (ScoreHandler.coinsCollectedCount > 0)
					textStatCoinsCollectedScript.Init();
				else
					textStatCoinsCollectedScript.Clear();
				
				// The same for stars.
				if (ScoreHandler.starsCollectedCount > 0)
					textStatStarsCollectedScript.Init();
				else
					textStatStarsCollectedScript.Clear();
				
				// The overlay is turned on so the scene dims under the results.
				bgFadeToBlackRenderer.enabled = true;
				textGameOverScript.Init(SimpleTextHandler.START_FADE_IN);
				
				// The results screen fades in with the same values as the other sub-menus.
				gameoverScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 4.0f, 0.7f);
				
				angleRot1 = 0;
				// stateTimer is reset here and advanced only in the exit toward a new race, where
				// it enforces the minimum load time.
				stateTimer = 0;
				loopSubState = UPDATE_STATE;
			} else if (loopSubState == UPDATE_STATE){
				// The overlay dims to half black at 2 per second.
				if (bgFadeToBlackRenderer.color.a < 0.5f){
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a += timeStep * 2;
					bgFadeToBlackRenderer.color = tmpColor;
				}
				
				// Once the game-over title's fade-in is DONE, CleanUp runs and the title is
				// cleared. While idle it pulses by ±0.05 scale.
				if (textGameOverScript.state == SimpleTextHandler.DONE){
					CleanUp();
					textGameOverScript.Clear();
				} else if (textGameOverScript.state == NONE){
					angleRot1 += timeStep;
					
					scaleValue = Mathf.Sin(angleRot1 * 6) * 0.05f;
					textGameOver.GetComponent<Transform>().localScale = new Vector3(1, 1, 1) + new Vector3(scaleValue, scaleValue, 0);
				}
				
				// A new record makes the time label pulse, but only while its text script's state
				// is 2. The added scale is |cos(2t)| × 0.3, so the size moves between 1.5 and 1.8.
				if (needNewTimeRecordFx && textStatTrackTimeScript.state == 2){
					scaleValue = Mathf.Cos(angleRot1 * 2) * 0.3f;
					if (scaleValue < 0)
						scaleValue = -scaleValue;
						
					textStatTrackTime.GetComponent<Transform>().localScale = new Vector3(1.5f, 1.5f, 1.5f) + new Vector3(scaleValue, scaleValue, 0);
				}
				
				// All results buttons wait for both the screen transition and the title to be
				// idle.
				if (touchButtonRetry && gameoverScreenTransitionScript.state == ScreenTransition.NONE && textGameOverScript.state == SimpleTextHandler.NONE){
					buttonRetryScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textGameOverScript.Init(SimpleTextHandler.START_FADE_OUT);
									   
					// Retry clears the stage with false, unlike Menu, so the same stage is
					// replayed.
					stageScript.Clear(false);
					
					loopSubState = EXIT_STATE;
					loopNewState = PLAY_STATE;
				} else if (touchButtonNextStage && gameoverScreenTransitionScript.state == ScreenTransition.NONE && textGameOverScript.state == SimpleTextHandler.NONE){
					// Next stage plays the next stage id in the list.
					buttonNextStageScript.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textGameOverScript.Init(SimpleTextHandler.START_FADE_OUT);
									   
					stageScript.Clear(false);
					
					bool needChangeMusic = false;
					// After stage 9 or 18, the last of a cup, the music changes for the next cup.
					if (StageHandler.stageId == StageHandler.STAGE_ID_09 || StageHandler.stageId == StageHandler.STAGE_ID_18)
						needChangeMusic = true;

					// The id goes up by one, then the cup is worked out from its range. Example: 9
					// → 10 gives MOUNTAIN. From 27 the id becomes 28, which is in no range, so the
					// cup is left unchanged.
					StageHandler.stageId++;
					
					if (StageHandler.stageId >= StageHandler.STAGE_ID_01 && StageHandler.stageId <= StageHandler.STAGE_ID_09)
						StageHandler.raceCup = StageHandler.BEACH_CUP;
					else if (StageHandler.stageId >= StageHandler.STAGE_ID_10 && StageHandler.stageId <= StageHandler.STAGE_ID_18)
						StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;
					else if (StageHandler.stageId >= StageHandler.STAGE_ID_19 && StageHandler.stageId <= StageHandler.STAGE_ID_27)
						StageHandler.raceCup = StageHandler.CITY_CUP;
					
					if (needChangeMusic){
						AudioManager.StopMusic();

						AudioManager.ChangeMusic();
					}
					
					// Next stage takes the same exit as Retry.
					loopSubState = EXIT_STATE;
					loopNewState = PLAY_STATE;
				} else if ((touchButtonMenu || Input.GetKeyDown(KeyCode.Escape)) && gameoverScreenTransitionScript.state == ScreenTransition.NONE && textGameOverScript.state == SimpleTextHandler.NONE){
					// Menu or Escape clears the stage with true and returns to the main menu.
					buttonMenu02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textGameOverScript.Init(SimpleTextHandler.START_FADE_OUT);
					
					stageScript.Clear(true);
    				
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				} else if (touchButtonShop02 && gameoverScreenTransitionScript.state == ScreenTransition.NONE && textGameOverScript.state == SimpleTextHandler.NONE){
					// The shop from results opens the item shop in the race scene.
					buttonShop02Script.Init(ButtonStandardHandler.SCALE_DOWN, AudioManager.UI_BUTTON_PRESSED);
					textGameOverScript.Init(SimpleTextHandler.START_FADE_OUT);

					loopSubState = EXIT_STATE;
					loopNewState = SHOP_ITEMS_STATE;
				}
			} else if (loopSubState == EXIT_STATE){
				// The exit toward a race waits for both Retry and Next stage to be RELEASED, since
				// either may have been pressed. The first frame sets the stage, shows the loading
				// text and starts the fade-out.
				if (loopNewState == PLAY_STATE && buttonRetryScript.state == ButtonStandardHandler.RELEASED && buttonNextStageScript.state == ButtonStandardHandler.RELEASED){ 
					if (!textLoading.gameObject.activeSelf){
						stageScript.SetStage();
						textLoading.gameObject.SetActive(true);
						textLoading.GetComponent<Renderer>().enabled = true;

						if (gameoverScreenTransitionScript.state == ScreenTransition.NONE)
							gameoverScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					}

					// After 0.25 s the loading panel is filled in once, as in stage select's exit.
					stateTimer += timeStep;
					if (stateTimer >= 0.25f){
						if (!eInGameLoadingTransform.gameObject.activeSelf)
							UpdateInLoadingUI();
					}

					// The overlay rises from half black at 1 per second.
					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = tmpColor.a + timeStep;
					bgFadeToBlackRenderer.color = tmpColor;
				
					if (bgFadeToBlackRenderer.color.a >= 1.0f){
						if (gameoverScreenTransitionScript.state == ScreenTransition.DONE){
							// As with stage select, the load lasts at least 3 s after game over's
							// ENTER before the race restarts.
							if (stateTimer >= 3.0f){
								// Android shows an interstitial here while ads are active.
								if (!adsRemoved && devicePlatform == PLATFORM_ANDROID) ShowAnInterstitialAd();

								gameoverScreenTransitionScript.Clear();
								
								// Both flags are cleared so the next race neither pauses nor ends
								// at once.
								gameInPause = false;
								needGameOverState = false;
							
								tmpColor = bgFadeToBlackRenderer.color;
								tmpColor.a = 1;
								bgFadeToBlackRenderer.color = tmpColor;
							
								// The race music starts here, since the race's ENTER plays it only
								// when coming from stage select.
								AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
								
								// Only the stage is released; in-game assets stay loaded, because
								// the next screen is another race.
								stageScript.ClearFinal();
								CleanUp();
								
								// The race's ENTER runs next, with loopPrevState GAMEOVER_STATE so
								// the player is rebuilt if the stage is UPDATING.
								loopMainState = PLAY_STATE;
								loopSubState = ENTER_STATE;
								loopPrevState = GAMEOVER_STATE;
								loopNewState = NONE;
							}
						}
					}
				} else if (loopNewState == MAIN_STATE && buttonMenu02Script.state == ButtonStandardHandler.RELEASED){
					// Leaving for the menu: loading text and fade-out start once, then the overlay
					// rises at 1 per second. There is no minimum load time on this path.
					if (!textLoading.gameObject.activeSelf){
						textLoading.gameObject.SetActive(true);
						textLoading.GetComponent<Renderer>().enabled = true;

						if (gameoverScreenTransitionScript.state == ScreenTransition.NONE)
							gameoverScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					}

					tmpColor = bgFadeToBlackRenderer.color;
					tmpColor.a = tmpColor.a + timeStep;
					bgFadeToBlackRenderer.color = tmpColor;
				
					if (bgFadeToBlackRenderer.color.a >= 1.0f){
						if (gameoverScreenTransitionScript.state == ScreenTransition.DONE){
							// An Android interstitial is shown before the asset swap.
							if (!adsRemoved && devicePlatform == PLATFORM_ANDROID) ShowAnInterstitialAd();

							gameoverScreenTransitionScript.Clear();
							
							gameInPause = false;
							needGameOverState = false;
							
							tmpColor = bgFadeToBlackRenderer.color;
							tmpColor.a = 1;
							bgFadeToBlackRenderer.color = tmpColor;
						
							// The stage is released, in-game assets unloaded, then menu assets
							// loaded, in the same order as the pause screen's menu exit.
							stageScript.ClearFinal();
							UnloadInGameAssets();
							CleanUp();
							LoadMenuAssets();
							
							// The overlay is left at alpha 1, so the main menu runs its from-black
							// setup.
							loopMainState = MAIN_STATE;
							loopSubState = ENTER_STATE;
							loopPrevState = GAMEOVER_STATE;
							loopNewState = NONE;
						}
					}
				} else if (loopNewState == SHOP_ITEMS_STATE && buttonShop02Script.state == ButtonStandardHandler.RELEASED){
					// Opening the shop from results waits on the shop button and the fade-out.
					if (gameoverScreenTransitionScript.state == ScreenTransition.NONE){
						gameoverScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 6.0f, 0.0f);
					} else if (gameoverScreenTransitionScript.state == ScreenTransition.DONE){
						gameoverScreenTransitionScript.Clear();

						// This flag makes the shop return to game over instead of the hub.
						isInGameShopping = true;

						// The shop screens are moved under the results screen's grandparent and
						// given its world pose, so they appear where the results were. The
						// game-over ENTER moves them back under the main screen.
						Transform gameoverScreen = gameoverScreenTransitionScript.GetComponent<Transform>();
						Transform shopItemsScreen;
						Transform shopCoinsScreen;
						shopItemsScreen = shopItemsScreenTransitionScript.GetComponent<Transform>();
						shopCoinsScreen = shopCoinsScreenTransitionScript.GetComponent<Transform>();

						shopItemsScreen.parent = gameoverScreen.parent.parent;
						shopItemsScreen.position = gameoverScreen.position;
						shopItemsScreen.rotation = gameoverScreen.rotation;
						shopItemsScreen.localScale = gameoverScreen.localScale;
						
						shopCoinsScreen.parent = gameoverScreen.parent.parent;
						shopCoinsScreen.position = gameoverScreen.position;
						shopCoinsScreen.rotation = gameoverScreen.rotation;
						shopCoinsScreen.localScale = gameoverScreen.localScale;

						// ShowBannerAd is called with false while the shop is open.
						if (!adsRemoved) StartCoroutine(ShowBannerAd(false, 0));

						// The item shop's ENTER runs next, and its Back leads to game over.
						loopMainState = SHOP_ITEMS_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = GAMEOVER_STATE;
						loopNewState = NONE;
					}
				}
			}
		}
	}
}
