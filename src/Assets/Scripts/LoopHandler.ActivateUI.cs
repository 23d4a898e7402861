/*
 * Shows the screen for the state in loopMainState and hides the one for loopPrevState. For each
 * entered state it enables that screen's root and turns buttons on or off by platform, purchase
 * flags or settings. Most states then pick a starting cell (indexUI_I row, indexUI_J column) in
 * that screen's UI matrix, reparent the gamepad selector onto that cell, and give it the sprite
 * and scale that match the cell's tag. Entering runs first and leaving second, so if both states
 * name the same screen, the second chain leaves it hidden.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	
	/// <summary>
	/// Reads loopMainState, loopPrevState, devicePlatform, isGamepadConnected and the settings and
	/// purchase fields. It leaves indexUI_I and indexUI_J pointing at the cell that now holds the
	/// selector, and those same two fields index the matrix used to pick the selector's parent.
	/// </summary>
	private void ActivateUI (){
		// Splash and missions set up no selector, so indexUI_I, indexUI_J and the selector keep
		// whatever the previous screen gave them.
		if(loopMainState == SPLASH_STATE){
			splashScreenTransform.gameObject.SetActive (true);
			bgFadeToBlackRenderer.gameObject.SetActive (true);
		}
		else if(loopMainState == MAIN_STATE){
			(mainScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (true);
			// Both static backgrounds are enabled here, and entering PLAY_STATE turns them off
			// again.
			bgStaticRenderer.gameObject.SetActive (true);
			bgStaticBlackRenderer.gameObject.SetActive (true);
			// The social gaming button is hidden only on Windows and shown on every other platform
			// value.
			if(devicePlatform != PLATFORM_WINDOWS) buttonSocialGamingRenderer.gameObject.SetActive (true);
			else buttonSocialGamingRenderer.gameObject.SetActive (false);
			// Quit is offered on Android, Windows and the editor; on any other platform, such as
			// iOS, it is hidden.
			if(devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_WINDOWS || devicePlatform == PLATFORM_EDITOR) buttonQuitRenderer.gameObject.SetActive (true);
			else buttonQuitRenderer.gameObject.SetActive (false);
			// On Windows the selector starts one row lower, at cell [1,4], instead of [0,4].
			if(devicePlatform != PLATFORM_WINDOWS){
				indexUI_I = 0; //Y Pos - Row
				indexUI_J = 4; //X Pos - Column
			}
			else{
				indexUI_I = 1; //Y Pos - Row
				indexUI_J = 4; //X Pos - Column
			}
			// The selector is only forced visible when a gamepad is connected; without one it
			// keeps its current active state, because nothing here hides it.
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			// Assigning Transform.parent keeps the world position, so the local position and
			// rotation are zeroed next to snap the selector onto the button's centre.
			selectorUITransform.parent = mainScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			// If the tag does not match, neither sprite nor scale is changed, and the selector
			// keeps the look it had on the previous screen.
			if(mainScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround2")) selectorUIRenderer.sprite = selectorRectRoundedSprite;
			if(mainScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround2")){
				// Rounded buttons of this second tag stretch the selector slightly taller (1.05 on
				// y) and lift it by 0.009 so it frames the button.
				selectorUITransform.localScale = new Vector3(1.0f, 1.05f, 1.0f);
				selectorUITransform.localPosition = new Vector3(0.0f, 0.009f, 0.0f);
			}
		}
		else if(loopMainState == SETTINGS_STATE){
			settingsScreenTransitionScript.gameObject.SetActive (true);
			// Each "Off" renderer is shown exactly when its setting is not SET_TO_ON, so the three
			// lines mirror the stored flags on every entry.
			if(enableHowToPlay == SET_TO_ON) buttonHowToOffRenderer.gameObject.SetActive (false);
			else buttonHowToOffRenderer.gameObject.SetActive (true);
			if(enableMusic == SET_TO_ON) buttonMusicOffRenderer.gameObject.SetActive (false);
			else buttonMusicOffRenderer.gameObject.SetActive (true);
			if(enableSound == SET_TO_ON) buttonSoundOffRenderer.gameObject.SetActive (false);
			else buttonSoundOffRenderer.gameObject.SetActive (true);
			// Settings always starts at row 0, column 4, whatever the platform.
			indexUI_I = 0; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = settingsScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			// Circle buttons get the circle sprite and a uniform 1.075 scale, so the ring sits a
			// little outside the button.
			if(settingsScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUIRenderer.sprite = selectorCircleSprite;
			if(settingsScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
		}
		else if(loopMainState == GAME_HUB_STATE){
			gameHubScreenTransitionScript.gameObject.SetActive (true);
			// Remove Ads stays visible as long as adsRemoved is false.
			if(adsRemoved == false) buttonRemoveAdsRenderer.gameObject.SetActive (true);
			else buttonRemoveAdsRenderer.gameObject.SetActive (false);
			// Buying coins is hidden on Windows only.
			if(devicePlatform != PLATFORM_WINDOWS) buttonBuyCoinsRenderer.gameObject.SetActive (true);
			else buttonBuyCoinsRenderer.gameObject.SetActive (false);
			// Share is hidden on both iOS and Windows.
			if(devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS) buttonShareRenderer.gameObject.SetActive (true);
			else buttonShareRenderer.gameObject.SetActive (false);
			indexUI_I = 1; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = gameHubScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(gameHubScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUIRenderer.sprite = selectorRectRoundedSprite;
			// Rounded rectangle buttons scale the selector to 4.5 by 5 by 5.
			if(gameHubScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUITransform.localScale = new Vector3(4.5f, 5.0f, 5.0f);
		}
		else if(loopMainState == PLAYER_SELECT_STATE){
			playerSelectScreenTransitionScript.gameObject.SetActive (true);
			// Player select and world select both start at row 2, column 4.
			indexUI_I = 2; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = playerSelectScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(playerSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUIRenderer.sprite = selectorCircleSprite;
			if(playerSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
		}
		else if(loopMainState == WORLD_SELECT_STATE){
			worldSelectScreenTransitionScript.gameObject.SetActive (true);
			indexUI_I = 2; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = worldSelectScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(worldSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUIRenderer.sprite = selectorCircleSprite;
			if(worldSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
		}
		else if(loopMainState == STAGE_SELECT_STATE){
			stageSelectScreenTransitionScript.gameObject.SetActive (true);
			// Next is hidden when no stage is chosen; nothing in this method turns it back on when
			// a stage is set.
			if(StageHandler.stageId == StageHandler.NONE) buttonNext03Renderer.gameObject.SetActive (false);
			indexUI_I = 1; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = stageSelectScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(stageSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_square")) selectorUIRenderer.sprite = selectorSquareSprite;
			if(stageSelectScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_square")) selectorUITransform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		}
		else if(loopMainState == SHOP_ITEMS_STATE){
			shopItemsScreenTransitionScript.gameObject.SetActive (true);
			indexUI_I = 1; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			// When the page text reads "Page 02" the selector goes onto the shopItems01 matrix;
			// any other text sends it to shopItems02.
			if(textShopExtender.text == "Page 02") selectorUITransform.parent = shopItems01ScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			else selectorUITransform.parent = shopItems02ScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			// The tag check reads the shopItems01 matrix whichever page the selector was parented
			// to.
			if(shopItems01ScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUIRenderer.sprite = selectorRectRoundedSprite;
			if(shopItems01ScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUITransform.localScale = new Vector3(4.5f, 5.0f, 5.0f);
		}
		else if(loopMainState == SHOP_COINS_STATE){
			shopCoinsScreenTransitionScript.gameObject.SetActive (true);
			// The fifth coin purchase button is hidden on every entry to the coin shop.
			buttonCoinsPurchase05Renderer.gameObject.SetActive (false);
			indexUI_I = 1; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = shopCoinsScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(shopCoinsScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUIRenderer.sprite = selectorRectRoundedSprite;
			if(shopCoinsScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUITransform.localScale = new Vector3(4.5f, 5.0f, 5.0f);
		}
		else if(loopMainState == PLAY_STATE){
			// Entering play hides both static backgrounds plus the item action button and its name
			// text.
			playScreenTransform.gameObject.SetActive (true);
			bgStaticRenderer.gameObject.SetActive (false);
			bgStaticBlackRenderer.gameObject.SetActive (false);
			buttonActionItemRenderer.gameObject.SetActive (false);
			textItemName.gameObject.SetActive (false);
			indexUI_I = 0; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = playScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(playScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUIRenderer.sprite = selectorCircleSprite;
			if(playScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
		}
		else if(loopMainState == PAUSE_STATE){
			(pauseScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (true);
			indexUI_I = 1; //Y Pos - Row
			indexUI_J = 4; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = pauseScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			if(pauseScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUIRenderer.sprite = selectorCircleSprite;
			if(pauseScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_circle")) selectorUITransform.localScale = new Vector3(1.075f, 1.075f, 1.075f);
		}
		else if(loopMainState == GAMEOVER_STATE){
			(gameoverScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (true);
			// GetComponentsInChildren with true returns inactive descendants and the root itself,
			// so every object not in the name list below is hidden. A kept child still won't show
			// if one of its parents was hidden.
			if(needOutOfRace){
				Transform[] children1 = gameoverScreenTransitionScript.GetComponent<Transform>().GetComponentsInChildren<Transform>(true);
				foreach(Transform objChild01 in children1){
					if(objChild01.gameObject.name != "GameOver_Interface" &&
						objChild01.gameObject.name != "Button_Shop_02" &&
						objChild01.gameObject.name != "Collected" &&
						objChild01.gameObject.name != "Img_Frame" &&
						objChild01.gameObject.name != "Img_Coin" &&
						objChild01.gameObject.name != "Img_Star" &&
						objChild01.gameObject.name != "Text_Coins_Collected_01" &&
						objChild01.gameObject.name != "Text_Coins_Collected_02" &&
						objChild01.gameObject.name != "Text_Stat_Coins_Count" &&
						objChild01.gameObject.name != "Text_Stat_Stars_Count") objChild01.gameObject.SetActive (false);
				}
				// Retry, menu and the title are re-enabled after the sweep, and the title text is
				// changed.
				buttonRetryRenderer.gameObject.SetActive (true);
				buttonMenu02Renderer.gameObject.SetActive (true);
				textGameOver.gameObject.SetActive (true);
				textGameOver.text = "Out of Race!";
				// Moves the collected-coins group to x = -0.2, keeping its y and z, and enlarges
				// its first child to 1.8.
				textStatCoinsCollected.GetComponent<Transform>().parent.localPosition = new Vector3(-0.2f, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.y, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.z);
				textStatCoinsCollected.GetComponent<Transform>().parent.GetChild(0).localScale = new Vector3(1.8f, 1.8f, 1.8f);
			}
			// Next Stage shows only outside out of race, below STAGE_ID_27, with a status of 0 or
			// more. Example: a stage whose entry in stagesStatus is 0 shows Next at x 0.13 and
			// moves Retry to x 0.0. The && order means stagesStatus is indexed only when the stage
			// id is below STAGE_ID_27.
			if(needOutOfRace == false && StageHandler.stageId < StageHandler.STAGE_ID_27 && stagesStatus[StageHandler.stageId] >= 0){
				buttonNextStageRenderer.gameObject.SetActive (true);
				buttonNextStageRenderer.GetComponent<Transform>().localPosition = new Vector3(0.13f, buttonNextStageRenderer.GetComponent<Transform>().localPosition.y, buttonNextStageRenderer.GetComponent<Transform>().localPosition.z);
				buttonRetryRenderer.GetComponent<Transform>().localPosition = new Vector3(0.0f, buttonRetryRenderer.GetComponent<Transform>().localPosition.y, buttonRetryRenderer.GetComponent<Transform>().localPosition.z);
				textStatCoinsCollected.GetComponent<Transform>().parent.localPosition = new Vector3(0.0f, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.y, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.z);
				textStatCoinsCollected.GetComponent<Transform>().parent.GetChild(0).localScale = new Vector3(1.55f, 1.55f, 1.55f);
			}
			else{
				// Without Next Stage, Retry takes its x = 0.13 slot.
				buttonNextStageRenderer.gameObject.SetActive (false);
				buttonRetryRenderer.GetComponent<Transform>().localPosition = new Vector3(0.13f, buttonRetryRenderer.GetComponent<Transform>().localPosition.y, buttonRetryRenderer.GetComponent<Transform>().localPosition.z);
				// These resets are skipped when out of race, so the -0.2 offset and 1.8 scale set
				// above stay in place.
				if(needOutOfRace == false) textStatCoinsCollected.GetComponent<Transform>().parent.localPosition = new Vector3(0.0f, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.y, textStatCoinsCollected.GetComponent<Transform>().parent.localPosition.z);
				if(needOutOfRace == false) textStatCoinsCollected.GetComponent<Transform>().parent.GetChild(0).localScale = new Vector3(1.55f, 1.55f, 1.55f);
			}
			// Game over is the only screen that starts in column 3, at cell [0,3].
			indexUI_I = 0; //Y Pos - Row
			indexUI_J = 3; //X Pos - Column
			if(isGamepadConnected && selectorUITransform.gameObject.activeSelf == false) selectorUITransform.gameObject.SetActive (true);
			selectorUITransform.parent = gameoverScreenMatrixUI[indexUI_I, indexUI_J].GetComponent<Transform>();
			selectorUITransform.localPosition = Vector3.zero;
			selectorUITransform.localEulerAngles = Vector3.zero;
			// Rounded rectangle buttons use the same 4.5 by 5 by 5 scale as the hub and shop
			// screens.
			if(gameoverScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUIRenderer.sprite = selectorRectRoundedSprite;
			if(gameoverScreenMatrixUI[indexUI_I, indexUI_J].gameObject.CompareTag("ui_butt_rectround")) selectorUITransform.localScale = new Vector3(4.5f, 5.0f, 5.0f);
		}
		else if(loopMainState == MISSIONS_STATE){
			(missionsScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (true);
		}
		// Only the screen that was just left is disabled; its matching branch above does the
		// enabling on the next entry.
		if(loopPrevState == SPLASH_STATE) splashScreenTransform.gameObject.SetActive (false);
		else if(loopPrevState == MAIN_STATE) (mainScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (false);
		else if(loopPrevState == SETTINGS_STATE) settingsScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == GAME_HUB_STATE) gameHubScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == PLAYER_SELECT_STATE) playerSelectScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == WORLD_SELECT_STATE) worldSelectScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == STAGE_SELECT_STATE) stageSelectScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == SHOP_ITEMS_STATE) shopItemsScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == SHOP_COINS_STATE) shopCoinsScreenTransitionScript.gameObject.SetActive (false);
		else if(loopPrevState == PLAY_STATE) playScreenTransform.gameObject.SetActive (false);
		else if(loopPrevState == PAUSE_STATE) (pauseScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (false);
		else if(loopPrevState == GAMEOVER_STATE){
			(gameoverScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (false);
			// Leaving game over re-enables every child except the one named GameOver_Interface.
			// This undoes the out-of-race sweep and the hidden Next Stage button, so the next
			// entry starts from a full screen.
			Transform[] children1 = gameoverScreenTransitionScript.GetComponent<Transform>().GetComponentsInChildren<Transform>(true);
			foreach(Transform objChild01 in children1){
				if(objChild01.gameObject.name != "GameOver_Interface") objChild01.gameObject.SetActive (true);
			}
			// The title moves back to y = 0.24, keeping its x and z, and its text goes back to
			// "Results", undoing the out-of-race text set above.
			textGameOver.GetComponent<Transform>().localPosition = new Vector3(textGameOver.GetComponent<Transform>().localPosition.x, 0.24f, textGameOver.GetComponent<Transform>().localPosition.z);
			textGameOver.text = "Results";
		}
		else if(loopPrevState == MISSIONS_STATE) (missionsScreenTransitionScript.GetComponent<Transform>().parent).gameObject.SetActive (false);
	}
}
