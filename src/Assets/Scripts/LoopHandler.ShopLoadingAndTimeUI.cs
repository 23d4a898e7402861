/*
 * Refreshes LoopHandler's menu screens from game state: the shop's coin total, upgrade costs and
 * level pips, the loading panel for the chosen stage, the best-time label, and a popup when coins
 * have gone up. UpdateShopUI and UpdateCoinsEarned share availableCoins and lastAvailableCoins, so
 * the popup only reports coins gained since the last refresh. The loading and time views read
 * stagesStatus and stagesTimes at StageHandler.stageId-1, so stage ids are treated as 1-based.
 * Both set their labels before calling Init on a helper script, so that script sees the new
 * values.
 */
using UnityEngine;
 
public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Rebuilds every shop label and pip from the current upgrade levels; it reads state and
	/// changes no level or coin value.
	/// </summary>
	void UpdateShopUI()
	{
		int i = 0;
		textCoinsAvailable01.text = string.Empty + availableCoins;
		textCoinsAvailable02.text = string.Empty + availableCoins;
		textCoinsAvailable03.text = string.Empty + availableCoins;
		
		// Syncing here means UpdateCoinsEarned only sees a difference when coins change after this
		// refresh, so coins already on screen never trigger its reward alert.
		lastAvailableCoins = availableCoins;
		
		// While an upgrade is below MAX_POW_LEVEL its price grows with its level (cost constant
		// times current level), so level 3 costs three times the base; at the cap the label shows
		// "max" instead.
		if(coinsLevel < MAX_POW_LEVEL)
			textItem01Cost.text = string.Empty + (COINS_LVL_UP_COST * coinsLevel);
		else
			textItem01Cost.text = "max";
			
		// Pip i is lit only when i+1 < level, so level 1 lights none and level 3 lights pips 0 and
		// 1; the same rule repeats for each of the eleven upgrades below.
		for(i=0; i<eItem01LevelsRendererList.Length; i++)
		{
			if( i+1 < coinsLevel )
				eItem01LevelsRendererList[i].enabled = true;
			else
				eItem01LevelsRendererList[i].enabled = false;
		}
		
		if(starsLevel < MAX_POW_LEVEL)
			textItem02Cost.text = string.Empty + (STARS_FREQ_UP_COST * starsLevel);
		else
			textItem02Cost.text = "max";
			
		for(i=0; i<eItem02LevelsRendererList.Length; i++)
		{
			if( i+1 < starsLevel )
				eItem02LevelsRendererList[i].enabled = true;
			else
				eItem02LevelsRendererList[i].enabled = false;
		}
		
		if(missleLevel < MAX_POW_LEVEL)
			textItem03Cost.text = string.Empty + (MISSLE_GREEN_UP_COST * missleLevel);
		else
			textItem03Cost.text = "max";
			
		for(i=0; i<eItem03LevelsRendererList.Length; i++)
		{
			if( i+1 < missleLevel )
				eItem03LevelsRendererList[i].enabled = true;
			else
				eItem03LevelsRendererList[i].enabled = false;
		}
		
		if(multiMissleLevel < MAX_POW_LEVEL)
			textItem04Cost.text = string.Empty + (MULTIMISSLE_RED_UP_COST * multiMissleLevel);
		else
			textItem04Cost.text = "max";
			
		for(i=0; i<eItem04LevelsRendererList.Length; i++)
		{
			if( i+1 < multiMissleLevel )
				eItem04LevelsRendererList[i].enabled = true;
			else
				eItem04LevelsRendererList[i].enabled = false;
		}
		
		if(seekerMissleLevel < MAX_POW_LEVEL)
			textItem05Cost.text = string.Empty + (SEEKERMISSLE_YELLOW_UP_COST * seekerMissleLevel);
		else
			textItem05Cost.text = "max";
			
		for(i=0; i<eItem05LevelsRendererList.Length; i++)
		{
			if( i+1 < seekerMissleLevel )
				eItem05LevelsRendererList[i].enabled = true;
			else
				eItem05LevelsRendererList[i].enabled = false;
		}
		
		if(superMissleLevel < MAX_POW_LEVEL)
			textItem06Cost.text = string.Empty + (SUPERMISSLE_PURPLE_UP_COST * superMissleLevel);
		else
			textItem06Cost.text = "max";
			
		for(i=0; i<eItem06LevelsRendererList.Length; i++)
		{
			if( i+1 < superMissleLevel )
				eItem06LevelsRendererList[i].enabled = true;
			else
				eItem06LevelsRendererList[i].enabled = false;
		}
		
		
		if(invincibilityLevel < MAX_POW_LEVEL)
			textItem07Cost.text = string.Empty + (INVINCIBILITY_UP_COST * invincibilityLevel);
		else
			textItem07Cost.text = "max";
			
		for(i=0; i<eItem07LevelsRendererList.Length; i++)
		{
			if( i+1 < invincibilityLevel )
				eItem07LevelsRendererList[i].enabled = true;
			else
				eItem07LevelsRendererList[i].enabled = false;
		}
		
		

		if(hyperBarrierLevel < MAX_POW_LEVEL)
			textItem08Cost.text = string.Empty + (HYPERBARRIER_UP_COST * hyperBarrierLevel);
		else
			textItem08Cost.text = "max";
			
		for(i=0; i<eItem08LevelsRendererList.Length; i++)
		{
			if( i+1 < hyperBarrierLevel )
				eItem08LevelsRendererList[i].enabled = true;
			else
				eItem08LevelsRendererList[i].enabled = false;
		}
		
		if(highJumpLevel < MAX_POW_LEVEL)
			textItem09Cost.text = string.Empty + (HIGHJUMP_UP_COST * highJumpLevel);
		else
			textItem09Cost.text = "max";
			
		for(i=0; i<eItem09LevelsRendererList.Length; i++)
		{
			if( i+1 < highJumpLevel )
				eItem09LevelsRendererList[i].enabled = true;
			else
				eItem09LevelsRendererList[i].enabled = false;
		}
		
		if(timeSlowLevel < MAX_POW_LEVEL)
			textItem10Cost.text = string.Empty + (TIMESLOW_UP_COST * timeSlowLevel);
		else
			textItem10Cost.text = "max";
			
		for(i=0; i<eItem10LevelsRendererList.Length; i++)
		{
			if( i+1 < timeSlowLevel )
				eItem10LevelsRendererList[i].enabled = true;
			else
				eItem10LevelsRendererList[i].enabled = false;
		}
		
		if(magnetLevel < MAX_POW_LEVEL)
			textItem11Cost.text = string.Empty + (MAGNET_UP_COST * magnetLevel);
		else
			textItem11Cost.text = "max";
			
		for(i=0; i<eItem11LevelsRendererList.Length; i++)
		{
			if( i+1 < magnetLevel )
				eItem11LevelsRendererList[i].enabled = true;
			else
				eItem11LevelsRendererList[i].enabled = false;
		}
		
		// Coin levels 1 to 4 pick sprite index level-1 and any level of 5 or more keeps index 4; a
		// level of 0 or less leaves the current sprite unchanged.
		if(coinsLevel == 1)
			eItemsRendererList[0].sprite = coinsSpriteList[0];
		else if(coinsLevel == 2)
			eItemsRendererList[0].sprite = coinsSpriteList[1];
		else if(coinsLevel == 3)
			eItemsRendererList[0].sprite = coinsSpriteList[2];
		else if(coinsLevel == 4)
			eItemsRendererList[0].sprite = coinsSpriteList[3];
		else if(coinsLevel >= 5)
			eItemsRendererList[0].sprite = coinsSpriteList[4];
		
	}
	
	/// <summary>
	/// Fills the loading panel for StageHandler's current cup and stage, then hands off to
	/// loadingWorldScript.
	/// </summary>
	void UpdateInLoadingUI()
	{
		
		
		// The panel is activated before its contents are set, so it is visible even if a later
		// branch matches nothing.
		eInGameLoadingTransform.gameObject.SetActive(true);	
		
		//set right cup
		if(StageHandler.raceCup == StageHandler.BEACH_CUP)
		{
			textLoadingCupName.text = "Beach Cup";
			eLoadingWorldRenderer.sprite = worldsSpriteList[0];
		}
		else if(StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
		{
			textLoadingCupName.text = "Mountain Cup";
			eLoadingWorldRenderer.sprite = worldsSpriteList[1];
		}
		else if(StageHandler.raceCup == StageHandler.CITY_CUP)
		{
			textLoadingCupName.text = "City Cup";
			eLoadingWorldRenderer.sprite = worldsSpriteList[2];
		}
		
		//Day	
		if(StageHandler.stageId == StageHandler.STAGE_ID_01 ||
			StageHandler.stageId == StageHandler.STAGE_ID_02 ||
			StageHandler.stageId == StageHandler.STAGE_ID_03 ||
			StageHandler.stageId == StageHandler.STAGE_ID_10 ||
			StageHandler.stageId == StageHandler.STAGE_ID_11 ||
			StageHandler.stageId == StageHandler.STAGE_ID_12 ||
			StageHandler.stageId == StageHandler.STAGE_ID_19 ||
			StageHandler.stageId == StageHandler.STAGE_ID_20 ||
			StageHandler.stageId == StageHandler.STAGE_ID_21 )
		{
			// Day stages hide the tint overlay entirely rather than making it transparent.
			eLoadingWorldEnvColor.gameObject.SetActive(false);
		}
		//Night
		else if(StageHandler.stageId == StageHandler.STAGE_ID_04 ||
			StageHandler.stageId == StageHandler.STAGE_ID_05 ||
			StageHandler.stageId == StageHandler.STAGE_ID_06 ||
			StageHandler.stageId == StageHandler.STAGE_ID_13 ||
			StageHandler.stageId == StageHandler.STAGE_ID_14 ||
			StageHandler.stageId == StageHandler.STAGE_ID_15 ||
			StageHandler.stageId == StageHandler.STAGE_ID_22 ||
			StageHandler.stageId == StageHandler.STAGE_ID_23 ||
			StageHandler.stageId == StageHandler.STAGE_ID_24 )
		{
			eLoadingWorldEnvColor.gameObject.SetActive(true);
			// Night tints the world picture red at a quarter opacity.
			eLoadingWorldEnvColor.color = new Color(1, 0, 0, 0.25f);
		}
		//Snow
		else if(StageHandler.stageId == StageHandler.STAGE_ID_07 ||
			StageHandler.stageId == StageHandler.STAGE_ID_08 ||
			StageHandler.stageId == StageHandler.STAGE_ID_09 ||
			StageHandler.stageId == StageHandler.STAGE_ID_16 ||
			StageHandler.stageId == StageHandler.STAGE_ID_17 ||
			StageHandler.stageId == StageHandler.STAGE_ID_18 ||
			StageHandler.stageId == StageHandler.STAGE_ID_25 ||
			StageHandler.stageId == StageHandler.STAGE_ID_26 ||
			StageHandler.stageId == StageHandler.STAGE_ID_27 )
		{
			eLoadingWorldEnvColor.gameObject.SetActive(true);
			// Snow tints it blue at slightly higher opacity.
			eLoadingWorldEnvColor.color = new Color(0, 0, 1, 0.29f);
		}
		
		
		
		//stars status
		if(stagesStatus[ StageHandler.stageId-1 ] == 0)
		{
			eLoadingStarsRendererList[0].color = new Color(0.3f, 0.3f, 0.3f);
			eLoadingStarsRendererList[1].color = new Color(0.3f, 0.3f, 0.3f);
			eLoadingStarsRendererList[2].color = new Color(0.3f, 0.3f, 0.3f);
		}
		else if(stagesStatus[ StageHandler.stageId-1 ] == 1)
		{
			eLoadingStarsRendererList[0].color = Color.white;
			eLoadingStarsRendererList[1].color = new Color(0.3f, 0.3f, 0.3f);
			eLoadingStarsRendererList[2].color = new Color(0.3f, 0.3f, 0.3f);
		}
		else if(stagesStatus[ StageHandler.stageId-1 ] == 2)
		{
			eLoadingStarsRendererList[0].color = Color.white;
			eLoadingStarsRendererList[1].color = Color.white;
			eLoadingStarsRendererList[2].color = new Color(0.3f, 0.3f, 0.3f);
		}
		else if(stagesStatus[ StageHandler.stageId-1 ] == 3)
		{
			eLoadingStarsRendererList[0].color = Color.white;
			eLoadingStarsRendererList[1].color = Color.white;
			eLoadingStarsRendererList[2].color = Color.white;
		}
		
		
		
		// Track numbers restart in each cup: Mountain subtracts 9 and City subtracts 18, so stage
		// id 12 in the Mountain Cup shows "Track 03". The fixed "0" prefix assumes a single-digit
		// result.
		if(StageHandler.raceCup == StageHandler.BEACH_CUP)
			textLoadingTrackName.text = "Track 0"+StageHandler.stageId;
		else if(StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
			textLoadingTrackName.text = "Track 0"+(StageHandler.stageId-9);
		else if(StageHandler.raceCup == StageHandler.CITY_CUP)
			textLoadingTrackName.text = "Track 0"+(StageHandler.stageId-18);
		
		
		textLoadingTrackLength.text = "Length: "+StageHandler.maxTrackLength+"m";
		
		// A stored time of 10000 or more counts as no recorded run and shows dashes.
		if(stagesTimes[StageHandler.stageId-1] >= 10000)
			textLoadingTrackTime.text = "Best Time: --:--:--";
		else
		{
			// The time splits into whole minutes and leftover whole seconds, and the fraction is
			// scaled by 100. For example 75.437 gives 1, 15 and 43, shown as "01:15:43".
			int minutes = (int)(stagesTimes[StageHandler.stageId-1] / 60);
			int seconds = (int)(stagesTimes[StageHandler.stageId-1] - (minutes*60));
			float par = stagesTimes[StageHandler.stageId-1]-Mathf.Floor(stagesTimes[StageHandler.stageId-1]);
			int tenths = (int)(par*100);
			string strMinutes = null;
			string strSeconds = null;
			string strTenths = null;
			
			// Each field is padded to two digits; minutes of 100 or more simply print with three.
			if (minutes < 10) strMinutes = "0" + minutes;
			else strMinutes = "" + minutes;
			
			if (seconds < 10) strSeconds = "0" + seconds;
			else strSeconds = "" + seconds;
			 
			if (tenths < 10) strTenths = "0" + tenths;
			else strTenths = "" + tenths; 
            
			textLoadingTrackTime.text = "Best Time: "+strMinutes+":"+strSeconds+":"+strTenths;
		}
		
		// Racer panels appear only on the stage-select screen, one for each of the two racers; in
		// any other state both are hidden. A selected player matching neither racer leaves both
		// panels as they were.
		if(loopMainState == STAGE_SELECT_STATE)
		{
			if(StageHandler.selectedPlayer == RacerHandler.FOX_ROCK )
			{
				selectedPlayer01UITransform.gameObject.SetActive(true);	
				selectedPlayer02UITransform.gameObject.SetActive(false);	
			}
			else if(StageHandler.selectedPlayer == RacerHandler.SHEENA_PUNK )
			{
				selectedPlayer01UITransform.gameObject.SetActive(false);	
				selectedPlayer02UITransform.gameObject.SetActive(true);	
			}
			
		}
		else
		{
			selectedPlayer01UITransform.gameObject.SetActive(false);	
			selectedPlayer02UITransform.gameObject.SetActive(false);
		}
		
		// Init runs last so the loading world script starts after all labels, sprites and colours
		// above are set.
		loadingWorldScript.Init();
	}
	
	/// <summary>
	/// Formats the same best time as the loading panel, for the stats label, without the "Best
	/// Time" prefix.
	/// </summary>
	void UpdateTimeUI()
	{
		// The 10000 threshold and the minutes, seconds and hundredths split match
		// UpdateInLoadingUI, so both screens show one time the same way.
		if(stagesTimes[StageHandler.stageId-1] >= 10000)
			textStatTrackTime.text = "--:--:--";
		else
		{
			int minutes = (int)(stagesTimes[StageHandler.stageId-1] / 60);
			int seconds = (int)(stagesTimes[StageHandler.stageId-1] - (minutes*60));
			float par = stagesTimes[StageHandler.stageId-1]-Mathf.Floor(stagesTimes[StageHandler.stageId-1]);
			int tenths = (int)(par*100);
			string strMinutes = null;
			string strSeconds = null;
			string strTenths = null;
			
			if (minutes < 10) strMinutes = "0" + minutes;
			else strMinutes = "" + minutes;
			
			if (seconds < 10) strSeconds = "0" + seconds;
			else strSeconds = "" + seconds;
			 
			if (tenths < 10) strTenths = "0" + tenths;
			else strTenths = "" + tenths; 
            
			textStatTrackTime.text = string.Empty + strMinutes+":"+strSeconds+":"+strTenths;
		}
		// Called after the text is written so the helper script works with the new time string.
		textStatTrackTimeScript.Init();
	}
	
	void SearchForMissions()
	{
		// Clears the flag only; no mission lookup happens here.
		needCurrentMissionText = false;
	}
	
	bool CheckForCompletedMission()
	{
		// Returns false on every call, so callers never see a completed mission.
		return false;
		
	}
	
	/// <summary>
	/// Both guards must pass before any platform branch is reached: the device must have some
	/// network reachability, and the "SyncDataFromCloud-Done" preference must read 0.
	/// PlayerPrefs.GetInt also returns 0 when the key was never saved.
	/// </summary>
	void RetrieveDataFromCloud()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(PlayerPrefs.GetInt("SyncDataFromCloud-Done") == 0)
			{
			
				if( devicePlatform == PLATFORM_ANDROID )
				{
					
				}
				else{
					if( devicePlatform == PLATFORM_IOS )
					{
						
					}
					else{
						if( devicePlatform == PLATFORM_WINDOWS )
						{
						}
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Compares the live coin count with the value last shown and acts only on a difference.
	/// </summary>
	void UpdateCoinsEarned()
	{
		if(availableCoins != lastAvailableCoins)
		{
			
			// Only increases raise an alert; a drop, such as after spending in the shop, just
			// updates the labels below.
			if(availableCoins > lastAvailableCoins)
			{
				
				// On Android a native alert reports the gain. With lastAvailableCoins 100 and
				// availableCoins 150, it reads "You earned 50 Coins!!".
				if( devicePlatform == PLATFORM_ANDROID )
					Prime31.EtceteraAndroid.showAlert( "New Reward:","You earned "+(availableCoins - lastAvailableCoins)+" Coins!!"  , "Ok" );
				else{
					if( devicePlatform == PLATFORM_IOS )
					{
					}
					else{
						if( devicePlatform == PLATFORM_WINDOWS )
						{
						}
					}
				}
			}
			
			// The three coin labels are refreshed for any change, up or down, to keep them equal
			// to availableCoins.
			textCoinsAvailable01.text = string.Empty + availableCoins;
			textCoinsAvailable02.text = string.Empty + availableCoins;
			textCoinsAvailable03.text = string.Empty + availableCoins;
			// Recording the shown value stops the same gain from being reported again on the next
			// call.
			lastAvailableCoins = availableCoins;
		}
		
	}
	
	
}
