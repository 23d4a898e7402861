/*
 * Holds LoopHandler's shared static constants and game state: integer codes for platforms, screen
 * states, sub-states, quality levels and requests, screen-ratio values, and the live loop state,
 * settings, upgrade levels and stage and mission progress. Every field is static, so all code
 * reads and writes one shared copy, and none is readonly.
 */
using System;
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	
	/// <summary>
	/// The six platform codes are distinct values from 1 to 6.
	/// </summary>
	[NonSerialized]
	public static int PLATFORM_ANDROID = 1;
	[NonSerialized]
	public static int PLATFORM_WINDOWS = 2;
	[NonSerialized]
	public static int PLATFORM_N3DS = 3;
	[NonSerialized]
	public static int PLATFORM_PS4 = 4;
	[NonSerialized]
	public static int PLATFORM_XBONE = 5;
	[NonSerialized]
	public static int PLATFORM_EDITOR = 6;
	
	/// <summary>
	/// These are width-over-height ratios cut to two decimals, not rounded. For example, 16/9 is
	/// 1.777… but is stored as 1.77, so an exactly computed ratio comes out slightly above the
	/// constant.
	/// </summary>
	[NonSerialized]
	public static float SCREEN_AR_3_2 = 1.5f;
	[NonSerialized]
	public static float SCREEN_AR_4_3 = 1.33f;
	[NonSerialized]
	public static float SCREEN_AR_5_3 = 1.66f;
	[NonSerialized]
	public static float SCREEN_AR_5_3_B = 1.7f;
	[NonSerialized]
	public static float SCREEN_AR_16_9 = 1.77f;
	[NonSerialized]
	public static float SCREEN_AR_16_10 = 1.6f;
	[NonSerialized]
	public static float SCREEN_AR_9_5 = 1.8f;
	
	/// <summary>
	/// Main screen states are numbered 1 to 12.
	/// </summary>
	[NonSerialized]
	public static int MAIN_STATE = 1;
	[NonSerialized]
	public static int SETTINGS_STATE = 2;
	[NonSerialized]
	public static int GAME_HUB_STATE = 3;
	[NonSerialized]
	public static int PLAYER_SELECT_STATE = 4;
	[NonSerialized]
	public static int WORLD_SELECT_STATE = 5;
	[NonSerialized]
	public static int STAGE_SELECT_STATE = 6;
	[NonSerialized]
	public static int SHOP_ITEMS_STATE = 7;
	[NonSerialized]
	public static int SHOP_COINS_STATE = 8;
	[NonSerialized]
	public static int PLAY_STATE = 9;
	[NonSerialized]
	public static int PAUSE_STATE = 10;
	[NonSerialized]
	public static int GAMEOVER_STATE = 11;
	[NonSerialized]
	public static int MISSIONS_STATE = 12;
	
	/// <summary>
	/// Sub-state codes reuse 1 and 2, the same numbers as MAIN_STATE and SETTINGS_STATE, so a value
	/// is only meaningful with the variable holding it.
	/// </summary>
	[NonSerialized]
	public static int UPDATE_STATE = 1;
	[NonSerialized]
	public static int EXIT_STATE = 2;
	
	[NonSerialized]
	public static int CHARTBOOST = 1;
	
	/// <summary>
	/// NONE is -1, below every positive code here, so it never clashes with a real state.
	/// </summary>
	[NonSerialized]
	public static int NONE = -1;
	[NonSerialized]
	public static int HOW_TO_OFF = 1;
	[NonSerialized]
	public static int HOW_TO_PLAY_COUNT = 7;
	[NonSerialized]
	public static int SET_TO_ON = 1;
	/// <summary>
	/// Quality levels rise from 1 to 3, yet gameGfxQuality starts at LOW_QUALITY.
	/// </summary>
	[NonSerialized]
	public static int MID_QUALITY = 1;
	[NonSerialized]
	public static int HIGH_QUALITY = 2;
	[NonSerialized]
	public static int BEST_QUALITY = 3;

	/// <summary>
	/// The loop starts at SPLASH_STATE with sub-state ENTER_STATE. The previous and next states
	/// begin as NONE.
	/// </summary>
	[NonSerialized]
	public static int loopMainState = LoopHandler.SPLASH_STATE;
	[NonSerialized]
	public static int loopSubState = LoopHandler.ENTER_STATE;
	[NonSerialized]
	public static int loopPrevState = LoopHandler.NONE;
	[NonSerialized]
	public static int loopNewState = LoopHandler.NONE;

	[NonSerialized]
	public static int currentHowToPlayState = LoopHandler.NONE;
	/// <summary>
	/// Settings are stored as ints, not bools, and start at SET_TO_ON (1).
	/// </summary>
	[NonSerialized]
	public static int enableHowToPlay = LoopHandler.SET_TO_ON;
	[NonSerialized]
	public static int enableMusic = LoopHandler.SET_TO_ON;
	[NonSerialized]
	public static int enableSound = LoopHandler.SET_TO_ON;

	[NonSerialized]
	public static int gameGfxQuality = LoopHandler.LOW_QUALITY;
	/// <summary>
	/// Private request ids 1 to 12 are readable only inside LoopHandler.
	/// </summary>
	[NonSerialized]
	private static int UNLOCK_PLAYER_02_SHEENA_REQUEST = 1;
	[NonSerialized]
	private static int COINS_LVL_UP_REQUEST = 2;
	[NonSerialized]
	private static int STARS_FREQ_UP_REQUEST = 3;
	[NonSerialized]
	private static int MISSLE_GREEN_UP_REQUEST = 4;
	[NonSerialized]
	private static int MULTIMISSLE_RED_UP_REQUEST = 5;
	[NonSerialized]
	private static int SEEKERMISSLE_YELLOW_UP_REQUEST = 6;
	[NonSerialized]
	private static int SUPERMISSLE_PURPLE_UP_REQUEST = 7;
	[NonSerialized]
	private static int INVINCIBILITY_UP_REQUEST = 8;
	[NonSerialized]
	private static int HYPERBARRIER_UP_REQUEST = 9;
	[NonSerialized]
	private static int HIGHJUMP_UP_REQUEST = 10;
	[NonSerialized]
	private static int TIMESLOW_UP_REQUEST = 11;
	[NonSerialized]
	private static int MAGNET_UP_REQUEST = 12;
	
	/// <summary>
	/// Every upgrade level starts at 1, not 0.
	/// </summary>
	[NonSerialized]
	public static int coinsLevel = 1;
	[NonSerialized]
	public static int starsLevel = 1;
	[NonSerialized]
	public static int missleLevel = 1;
	[NonSerialized]
	public static int multiMissleLevel = 1;
	[NonSerialized]
	public static int seekerMissleLevel = 1;
	[NonSerialized]
	public static int superMissleLevel = 1;
	[NonSerialized]
	public static int invincibilityLevel = 1;
	[NonSerialized]
	public static int hyperBarrierLevel = 1;
	[NonSerialized]
	public static int highJumpLevel = 1;
	[NonSerialized]
	public static int timeSlowLevel = 1;
	[NonSerialized]
	public static int magnetLevel = 1;
	
	/// <summary>
	/// Both stage arrays have 27 entries, so stage indices run 0 to 26, and every entry starts at
	/// zero.
	/// </summary>
	[NonSerialized]
	public static int[] stagesStatus = new int[27];
	[NonSerialized]
	public static float[] stagesTimes = new float[27];
	/// <summary>
	/// The 40 mission entries use indices 0 to 39, each starting at 0.
	/// </summary>
	[NonSerialized]
	public static int[] missionsGlobalStatus = new int[40];
}
