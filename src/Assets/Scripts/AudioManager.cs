/*
 * Plays the game's music and sound effects through two AudioSources that a scene component hands
 * over in Awake, after which the playback methods are static and callable from anywhere. Callers
 * load clips for a scene with LoadMenuAssets or LoadInGameAssets and drop them with the matching
 * Unload method. PlayMusic, ResumeMusic, PauseMusic and StopMusic only set fadeState and sometimes
 * currentMusic. Update then ramps the music volume each frame and swaps, plays, pauses or stops
 * the clip once the ramp ends. PlaySoundFX maps an integer id to a loaded clip and fires it as a
 * one-shot, spacing out a few repeating sounds with timers that Update advances.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Music ids: MENU_MUSIC is 0 by default and INGAME_MUSIC is 1. These numbers overlap the
	/// sound-effect ids and fade states below, so each integer only means something to the method
	/// that takes it.
	/// </summary>
	[NonSerialized]
	public static int MENU_MUSIC;

	[NonSerialized]
	public static int INGAME_MUSIC = 1;

	/// <summary>
	/// Sound-effect ids for PlaySoundFX run from 0 (UI_BUTTON_PRESSED, left at its default) through
	/// 34. Each value selects one branch there and one clip field below.
	/// </summary>
	[NonSerialized]
	public static int UI_BUTTON_PRESSED;

	[NonSerialized]
	public static int UI_BUTTON_SP_PRESSED = 1;

	[NonSerialized]
	public static int UI_PAUSE = 2;

	[NonSerialized]
	public static int UI_SHOW_TITLE = 3;

	[NonSerialized]
	public static int UI_TOUCH_TO_START = 4;

	[NonSerialized]
	public static int UI_CLEAR_DATA = 5;

	[NonSerialized]
	public static int UI_MISSION_COMPLETE = 6;

	[NonSerialized]
	public static int BONUS_BASIC_COIN = 7;

	[NonSerialized]
	public static int BONUS_BASIC_STAR = 8;

	[NonSerialized]
	public static int BONUS_BASIC_BOX = 9;

	[NonSerialized]
	public static int BONUS_ITEM_MAGNET = 10;

	[NonSerialized]
	public static int BONUS_ITEM_HIGHJUMP = 11;

	[NonSerialized]
	public static int BONUS_ITEM_TIMESLOW = 12;

	[NonSerialized]
	public static int BONUS_ITEM_HYPERBARRIER = 13;

	[NonSerialized]
	public static int BONUS_ITEM_INVINCIBILITY = 14;

	[NonSerialized]
	public static int BONUS_WEAPON_MISSLE = 15;

	[NonSerialized]
	public static int OBSTACLE_DESTROY = 16;

	[NonSerialized]
	public static int OBSTACLE_EXPLODE = 17;

	[NonSerialized]
	public static int PLAYER_HIT_GUARDRAIL = 18;

	[NonSerialized]
	public static int PLAYER_HIT_OPPONENT = 19;

	[NonSerialized]
	public static int PLAYER_HIT_BIGFACE = 20;

	[NonSerialized]
	public static int VOICE_01_THREE = 21;

	[NonSerialized]
	public static int VOICE_02_TWO = 22;

	[NonSerialized]
	public static int VOICE_03_ONE = 23;

	[NonSerialized]
	public static int VOICE_04_GO = 24;

	[NonSerialized]
	public static int VOICE_05_FINISH = 25;

	[NonSerialized]
	public static int VOICE_SELECT_FOX = 26;

	[NonSerialized]
	public static int VOICE_SELECT_SHEENA = 27;

	[NonSerialized]
	public static int VOICE_OPPONENT_HIT_ROBOT = 28;

	[NonSerialized]
	public static int VOICE_OPPONENT_HIT_FOX = 29;

	[NonSerialized]
	public static int VOICE_OPPONENT_HIT_SHEENA = 30;

	[NonSerialized]
	public static int RACE_STAR_OBTAINED = 31;

	[NonSerialized]
	public static int RACE_COINS_COLLECTED = 32;

	[NonSerialized]
	public static int UNLOCK_FEATURE = 33;

	[NonSerialized]
	public static int ROCKET_BOOST = 34;

	/// <summary>
	/// Shared "no value" marker for fadeState and currentMusic.
	/// </summary>
	[NonSerialized]
	public static int NONE = -1;

	/// <summary>
	/// Fade states read by Update; MUSIC_FADE_IN is 0 by default. They are compared only with
	/// fadeState, never with music or sound ids.
	/// </summary>
	[NonSerialized]
	public static int MUSIC_FADE_IN;

	[NonSerialized]
	public static int MUSIC_FADE_OUT_THEN_PLAY = 1;

	[NonSerialized]
	public static int MUSIC_FADE_OUT_THEN_PAUSE = 2;

	[NonSerialized]
	public static int MUSIC_FADE_OUT_THEN_STOP = 3;

	/// <summary>
	/// The active music ramp. NONE means Update leaves the volume alone, and while the game is
	/// paused a NONE state makes Update skip the frame entirely.
	/// </summary>
	[NonSerialized]
	public static int fadeState = AudioManager.NONE;

	/// <summary>
	/// Which clip Update puts on the music source when a fade-out ends; NONE keeps whatever clip is
	/// already there.
	/// </summary>
	[NonSerialized]
	private static int currentMusic = AudioManager.NONE;

	/// <summary>
	/// Copied from the component's ASMusic in Awake. The static methods dereference it, so they
	/// need an awakened AudioManager first.
	/// </summary>
	[NonSerialized] private static AudioSource aSourceMusic = default(AudioSource);

	[NonSerialized] private static AudioSource aSourceSounds = default(AudioSource);

	/// <summary>
	/// Ceiling for fade-ins, taken from the music source's volume at Awake, so the inspector
	/// setting becomes the full volume.
	/// </summary>
	[NonSerialized]
	private static float defaultMusicVolume = 1f;

	/// <summary>
	/// Seconds since each throttled sound last played. Update adds the capped frame time,
	/// PlaySoundFX resets one to 0 when its sound fires, and both Load methods reset all of them to
	/// 0.
	/// </summary>
	[NonSerialized]
	private static float obstacleExplodeTimer = 0f;

	[NonSerialized]
	private static float playerHitGuardRailTimer = 0f;

	[NonSerialized]
	private static float playerHitOpponentTimer = 0f;

	[NonSerialized]
	private static float voiceOpponentHitRobotTimer = 0f;

	[NonSerialized]
	private static float voiceOpponentHitFoxTimer = 0f;

	[NonSerialized]
	private static float voiceOpponentHitSheenaTimer = 0f;

	[NonSerialized]
	private static float rocketBoostTimer = 0f;

	/// <summary>
	/// Clips stay in these static fields between a Load call and the matching Unload call; a null
	/// field means the clip is not loaded.
	/// </summary>
	[NonSerialized] private static AudioClip menuMusicClip = default(AudioClip);

	[NonSerialized] private static AudioClip inGameMusicClip = default(AudioClip);

	[NonSerialized] private static AudioClip uiButtonPressedSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiButtonSpPressedSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiPauseSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiShowTitleSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiTouchToStartSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiClearDataSFX = default(AudioClip);

	[NonSerialized] private static AudioClip uiMissionCompleteSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusBasicCoinSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusBasicStarSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusBasicBoxSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusItemMagnetSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusItemHighJumpSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusItemTimeSlowSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusItemHyperBarrierSFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusItemInvincibilitySFX = default(AudioClip);

	[NonSerialized] private static AudioClip bonusWeaponMissleSFX = default(AudioClip);

	[NonSerialized] private static AudioClip playerHitGuardRailSFX = default(AudioClip);

	[NonSerialized] private static AudioClip playerHitOpponentSFX = default(AudioClip);

	[NonSerialized] private static AudioClip playerHitBigfaceSFX = default(AudioClip);

	[NonSerialized] private static AudioClip obstacleDestroySFX = default(AudioClip);

	[NonSerialized] private static AudioClip obstacleExplodeSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voice01ThreeSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voice02TwoSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voice03OneSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voice04GoSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voice05FinishSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voiceSelectFoxSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voiceSelectSheenaSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voiceOpponentHitRobotSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voiceOpponentHitFoxSFX = default(AudioClip);

	[NonSerialized] private static AudioClip voiceOpponentHitSheenaSFX = default(AudioClip);

	[NonSerialized] private static AudioClip raceStarObtainedSFX = default(AudioClip);

	[NonSerialized] private static AudioClip raceCoinsCollectedSFX = default(AudioClip);

	[NonSerialized] private static AudioClip unlockFeatureSFX = default(AudioClip);

	[NonSerialized] private static AudioClip rocketBoostSFX = default(AudioClip);

	/// <summary>
	/// Assigned in the inspector and published to the static fields in Awake.
	/// </summary>
	public AudioSource ASMusic;

	public AudioSource ASSounds;

	public virtual void Awake()
	{
		// Resetting the fade and music state means a new scene starts with no ramp running. If
		// several instances wake, the last one's sources and volume are the ones used.
		AudioManager.fadeState = AudioManager.NONE;
		AudioManager.currentMusic = AudioManager.NONE;
		AudioManager.aSourceMusic = this.ASMusic;
		AudioManager.aSourceSounds = this.ASSounds;
		AudioManager.defaultMusicVolume = AudioManager.aSourceMusic.volume;
	}

	/// <summary>
	/// Loads the clips used on menus and resets the throttle timers. The menu track is picked at
	/// random only when none is loaded, so the choice survives repeated calls until
	/// UnloadMenuAssets clears it.
	/// </summary>
	public static void LoadMenuAssets()
	{
		if (AudioManager.menuMusicClip == null)
		{
			// Random.Range with ints excludes the max, so roll is 1..100. A roll of 1-33 picks the
			// first track, 34-66 the second and 67-100 the third; for example, a roll of 50 gives
			// riding_along_full_loop. The last test always holds.
			float roll = (float) UnityEngine.Random.Range(1, 101);
			if (roll <= 33f)
				AudioManager.menuMusicClip = (AudioClip) Resources.Load("Audio/away_we_go_full_loop");
			else if (roll <= 66f)
				AudioManager.menuMusicClip = (AudioClip) Resources.Load("Audio/riding_along_full_loop");
			else if (roll <= 100f)
				AudioManager.menuMusicClip = (AudioClip) Resources.Load("Audio/run_the_course_60_loop");
		}
		// uiButtonPressedSFX is loaded here but UnloadMenuAssets does not clear it, so it stays
		// available in game scenes after the other menu clips are dropped.
		AudioManager.uiButtonPressedSFX = (AudioClip) Resources.Load("Audio/SFX/ui_button_pressed");
		AudioManager.voiceSelectFoxSFX = (AudioClip) Resources.Load("Audio/SFX/player_select_fox");
		AudioManager.voiceSelectSheenaSFX = (AudioClip) Resources.Load("Audio/SFX/player_select_sheena");
		AudioManager.uiShowTitleSFX = (AudioClip) Resources.Load("Audio/SFX/ui_show_title");
		AudioManager.uiTouchToStartSFX = (AudioClip) Resources.Load("Audio/SFX/ui_touch_to_start");
		AudioManager.uiClearDataSFX = (AudioClip) Resources.Load("Audio/SFX/ui_clear_data");
		AudioManager.unlockFeatureSFX = (AudioClip) Resources.Load("Audio/SFX/unlock_feature");
		// Because the timers are zeroed, each throttled sound waits out its window after loading.
		// For example, a guardrail hit plays only once 0.25 s of unpaused frame time has elapsed.
		AudioManager.obstacleExplodeTimer = 0f;
		AudioManager.playerHitGuardRailTimer = 0f;
		AudioManager.playerHitOpponentTimer = 0f;
		AudioManager.voiceOpponentHitRobotTimer = 0f;
		AudioManager.voiceOpponentHitFoxTimer = 0f;
		AudioManager.voiceOpponentHitSheenaTimer = 0f;
		AudioManager.rocketBoostTimer = 0f;
	}

	/// <summary>
	/// Loads the race clips and resets the throttle timers. The race track follows
	/// StageHandler.raceCup but is loaded only when none is held, so a cup change needs ChangeMusic
	/// or UnloadInGameAssets first. A cup that matches none of the three leaves the field as it
	/// was.
	/// </summary>
	public static void LoadInGameAssets()
	{
		if (AudioManager.inGameMusicClip == null)
			if (StageHandler.raceCup == StageHandler.BEACH_CUP)
				AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/away_we_go_full_loop");
			else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
				AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/riding_along_full_loop");
			else if (StageHandler.raceCup == StageHandler.CITY_CUP)
				AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/run_the_course_60_loop");
		AudioManager.uiButtonSpPressedSFX = (AudioClip) Resources.Load("Audio/SFX/ui_button_special_pressed");
		AudioManager.uiPauseSFX = (AudioClip) Resources.Load("Audio/SFX/ui_pause");
		AudioManager.uiMissionCompleteSFX = (AudioClip) Resources.Load("Audio/SFX/ui_mission_complete");
		AudioManager.bonusBasicCoinSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_basic_coin");
		AudioManager.bonusBasicStarSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_basic_star");
		AudioManager.bonusBasicBoxSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_basic_box");
		AudioManager.bonusItemMagnetSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_item_magnet");
		AudioManager.bonusItemHighJumpSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_item_highjump");
		AudioManager.bonusItemTimeSlowSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_item_timeslow");
		AudioManager.bonusItemHyperBarrierSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_item_hyperbarrier");
		AudioManager.bonusItemInvincibilitySFX = (AudioClip) Resources.Load("Audio/SFX/bonus_item_invincibility");
		AudioManager.bonusWeaponMissleSFX = (AudioClip) Resources.Load("Audio/SFX/bonus_weapon_missle");
		AudioManager.playerHitGuardRailSFX = (AudioClip) Resources.Load("Audio/SFX/player_hit_guardrail");
		AudioManager.playerHitOpponentSFX = (AudioClip) Resources.Load("Audio/SFX/player_hit_opponent");
		AudioManager.playerHitBigfaceSFX = (AudioClip) Resources.Load("Audio/SFX/player_hit_bigface");
		AudioManager.obstacleDestroySFX = (AudioClip) Resources.Load("Audio/SFX/obstacle_destroy");
		AudioManager.obstacleExplodeSFX = (AudioClip) Resources.Load("Audio/SFX/obstacle_explode");
		AudioManager.voice01ThreeSFX = (AudioClip) Resources.Load("Audio/SFX/Voice 001_Three");
		AudioManager.voice02TwoSFX = (AudioClip) Resources.Load("Audio/SFX/Voice 002_Two");
		AudioManager.voice03OneSFX = (AudioClip) Resources.Load("Audio/SFX/Voice 003_One");
		AudioManager.voice04GoSFX = (AudioClip) Resources.Load("Audio/SFX/Voice 004_Go");
		AudioManager.voice05FinishSFX = (AudioClip) Resources.Load("Audio/SFX/Voice 005_Finish");
		AudioManager.voiceOpponentHitRobotSFX = (AudioClip) Resources.Load("Audio/SFX/opponent_hit_robot");
		AudioManager.voiceOpponentHitFoxSFX = (AudioClip) Resources.Load("Audio/SFX/opponent_hit_fox");
		AudioManager.voiceOpponentHitSheenaSFX = (AudioClip) Resources.Load("Audio/SFX/opponent_hit_sheena");
		AudioManager.raceStarObtainedSFX = (AudioClip) Resources.Load("Audio/SFX/race_star_obtained");
		AudioManager.raceCoinsCollectedSFX = (AudioClip) Resources.Load("Audio/SFX/race_coins_collected");
		// unlockFeatureSFX is also loaded by LoadMenuAssets and cleared by both Unload methods, so
		// it is present only until either Unload method runs.
		AudioManager.unlockFeatureSFX = (AudioClip) Resources.Load("Audio/SFX/unlock_feature");
		AudioManager.rocketBoostSFX = (AudioClip) Resources.Load("Audio/SFX/rocket_boost");
		AudioManager.obstacleExplodeTimer = 0f;
		AudioManager.playerHitGuardRailTimer = 0f;
		AudioManager.playerHitOpponentTimer = 0f;
		AudioManager.voiceOpponentHitRobotTimer = 0f;
		AudioManager.voiceOpponentHitFoxTimer = 0f;
		AudioManager.voiceOpponentHitSheenaTimer = 0f;
		AudioManager.rocketBoostTimer = 0f;
	}

	/// <summary>
	/// Drops the menu clip references, so the next LoadMenuAssets reloads them and rolls a new menu
	/// track. Clearing unlockFeatureSFX here also removes it for an in-game scene loaded earlier.
	/// </summary>
	public static void UnloadMenuAssets()
	{
		AudioManager.menuMusicClip = null;
		AudioManager.voiceSelectFoxSFX = null;
		AudioManager.voiceSelectSheenaSFX = null;
		AudioManager.uiShowTitleSFX = null;
		AudioManager.uiTouchToStartSFX = null;
		AudioManager.uiClearDataSFX = null;
		AudioManager.unlockFeatureSFX = null;
	}

	/// <summary>
	/// Drops the race clip references. Clearing inGameMusicClip lets the next LoadInGameAssets pick
	/// the track for the current cup.
	/// </summary>
	public static void UnloadInGameAssets()
	{
		AudioManager.inGameMusicClip = null;
		AudioManager.uiButtonSpPressedSFX = null;
		AudioManager.uiPauseSFX = null;
		AudioManager.uiMissionCompleteSFX = null;
		AudioManager.bonusBasicCoinSFX = null;
		AudioManager.bonusBasicStarSFX = null;
		AudioManager.bonusBasicBoxSFX = null;
		AudioManager.bonusItemMagnetSFX = null;
		AudioManager.bonusItemHighJumpSFX = null;
		AudioManager.bonusItemTimeSlowSFX = null;
		AudioManager.bonusItemHyperBarrierSFX = null;
		AudioManager.bonusItemInvincibilitySFX = null;
		AudioManager.bonusWeaponMissleSFX = null;
		AudioManager.playerHitGuardRailSFX = null;
		AudioManager.playerHitOpponentSFX = null;
		AudioManager.playerHitBigfaceSFX = null;
		AudioManager.obstacleDestroySFX = null;
		AudioManager.obstacleExplodeSFX = null;
		AudioManager.voice01ThreeSFX = null;
		AudioManager.voice02TwoSFX = null;
		AudioManager.voice03OneSFX = null;
		AudioManager.voice04GoSFX = null;
		AudioManager.voice05FinishSFX = null;
		AudioManager.voiceOpponentHitRobotSFX = null;
		AudioManager.voiceOpponentHitFoxSFX = null;
		AudioManager.voiceOpponentHitSheenaSFX = null;
		AudioManager.raceStarObtainedSFX = null;
		AudioManager.raceCoinsCollectedSFX = null;
		AudioManager.unlockFeatureSFX = null;
		AudioManager.rocketBoostSFX = null;
	}

	/// <summary>
	/// Runs the music ramp for the active fadeState, then advances the sound throttle timers. Only
	/// one ramp branch runs per frame, and each fade-out ends either by handing over to
	/// MUSIC_FADE_IN or by returning to NONE.
	/// </summary>
	public virtual void Update()
	{
		// When the game is paused and no ramp is running, the frame is skipped, so the throttle
		// timers freeze. A ramp started during the pause, such as one from PauseMusic, still runs
		// to its end.
		if (LoopHandler.gameInPause && AudioManager.fadeState == AudioManager.NONE)
			return;
		float deltaTime = Time.deltaTime;
		// Frame time is capped at 0.0625 s. A long hitch therefore moves the volume by at most
		// 0.125 (fade at 2/s) or 0.25 (fade at 4/s) in one step, and moves the timers by at most
		// 0.0625 s.
		deltaTime = (deltaTime > 0.0625f) ? 0.0625f : deltaTime;
		if (AudioManager.fadeState == AudioManager.MUSIC_FADE_OUT_THEN_PLAY)
		{
			// Fades out at 2 volume units per second: from 1.0 this takes 0.5 s. The state then
			// flips to fade-in, which takes about another 0.5 s to return to full volume.
			AudioManager.aSourceMusic.volume -= deltaTime * 2;
			if (AudioManager.aSourceMusic.volume <= 0f)
			{
				AudioManager.aSourceMusic.volume = 0f;
				AudioManager.fadeState = AudioManager.MUSIC_FADE_IN;
				// If currentMusic is set, the clip is swapped while the source is silent. NONE
				// keeps the current clip, which gives a dip-and-return on the same track.
				if (AudioManager.currentMusic != AudioManager.NONE)
					if (AudioManager.currentMusic == AudioManager.MENU_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
					else if (AudioManager.currentMusic == AudioManager.INGAME_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
				// Starts playback only if music is enabled and the source is idle, so a track that
				// is already playing is not restarted here.
				if (LoopHandler.enableMusic == LoopHandler.SET_TO_ON && !AudioManager.aSourceMusic.isPlaying)
					AudioManager.aSourceMusic.Play();
			}
		}
		else if (AudioManager.fadeState == AudioManager.MUSIC_FADE_OUT_THEN_PAUSE)
		{
			// Pause and stop fade twice as fast, at 4 per second, so from 1.0 silence comes after
			// 0.25 s and the state returns to NONE.
			AudioManager.aSourceMusic.volume -= deltaTime * 4;
			if (AudioManager.aSourceMusic.volume <= 0f)
			{
				AudioManager.aSourceMusic.volume = 0f;
				AudioManager.fadeState = AudioManager.NONE;
				if (AudioManager.currentMusic != AudioManager.NONE)
					if (AudioManager.currentMusic == AudioManager.MENU_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
					else if (AudioManager.currentMusic == AudioManager.INGAME_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
				if (AudioManager.aSourceMusic.isPlaying)
					AudioManager.aSourceMusic.Pause();
			}
		}
		else if (AudioManager.fadeState == AudioManager.MUSIC_FADE_OUT_THEN_STOP)
		{
			AudioManager.aSourceMusic.volume -= deltaTime * 4;
			if (AudioManager.aSourceMusic.volume <= 0f)
			{
				AudioManager.aSourceMusic.volume = 0f;
				AudioManager.fadeState = AudioManager.NONE;
				if (AudioManager.currentMusic != AudioManager.NONE)
					if (AudioManager.currentMusic == AudioManager.MENU_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
					else if (AudioManager.currentMusic == AudioManager.INGAME_MUSIC)
						AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
				// Differs from the pause branch only in calling Stop instead of Pause.
				if (AudioManager.aSourceMusic.isPlaying)
					AudioManager.aSourceMusic.Stop();
			}
		}
		else if (AudioManager.fadeState == AudioManager.MUSIC_FADE_IN)
		{
			// Ramps up at 2 per second to defaultMusicVolume, then clamps and ends the ramp. For
			// example, 0.8 is reached from silence in 0.4 s.
			AudioManager.aSourceMusic.volume += deltaTime * 2;
			if (AudioManager.aSourceMusic.volume >= AudioManager.defaultMusicVolume)
			{
				AudioManager.aSourceMusic.volume = AudioManager.defaultMusicVolume;
				AudioManager.fadeState = AudioManager.NONE;
				// Covers a source that is idle when the fade-in ends, for example when music was
				// enabled during the ramp.
				if (LoopHandler.enableMusic == LoopHandler.SET_TO_ON && !AudioManager.aSourceMusic.isPlaying)
					AudioManager.aSourceMusic.Play();
			}
		}
		// Timers advance only on frames that pass the pause check above, and they use the capped
		// frame time.
		AudioManager.obstacleExplodeTimer += deltaTime;
		AudioManager.playerHitGuardRailTimer += deltaTime;
		AudioManager.playerHitOpponentTimer += deltaTime;
		AudioManager.voiceOpponentHitRobotTimer += deltaTime;
		AudioManager.voiceOpponentHitFoxTimer += deltaTime;
		AudioManager.voiceOpponentHitSheenaTimer += deltaTime;
		AudioManager.rocketBoostTimer += deltaTime;
	}

	/// <summary>
	/// Reloads inGameMusicClip for the current StageHandler.raceCup without the null check used in
	/// LoadInGameAssets. It only changes the field. The new clip reaches the source through a later
	/// PlayMusic(INGAME_MUSIC), which sees a different clip and fades over to it.
	/// </summary>
	public static void ChangeMusic()
	{
		if (StageHandler.raceCup == StageHandler.BEACH_CUP)
			AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/away_we_go_full_loop");
		else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
			AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/riding_along_full_loop");
		else if (StageHandler.raceCup == StageHandler.CITY_CUP)
			AudioManager.inGameMusicClip = (AudioClip) Resources.Load("Audio/run_the_course_60_loop");
	}

	/// <summary>
	/// Requests a track by starting a fade-out-then-play. If the source already holds the requested
	/// clip, currentMusic becomes NONE, so Update keeps the clip and only dips and restores the
	/// volume. Otherwise currentMusic names the track and Update swaps it in while the source is
	/// silent. Ids other than MENU_MUSIC and INGAME_MUSIC do nothing.
	/// </summary>
	public static void PlayMusic(int music)
	{
		if (music == AudioManager.MENU_MUSIC)
		{
			// Compares object references. When menuMusicClip is not loaded and the source has no
			// clip, both are null and this counts as the same clip.
			if (AudioManager.aSourceMusic.clip != AudioManager.menuMusicClip)
			{
				AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PLAY;
				AudioManager.currentMusic = music;
			}
			else
			{
				AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PLAY;
				AudioManager.currentMusic = AudioManager.NONE;
			}
		}
		else if (music == AudioManager.INGAME_MUSIC)
			if (AudioManager.aSourceMusic.clip != AudioManager.inGameMusicClip)
			{
				AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PLAY;
				AudioManager.currentMusic = music;
			}
			else if (!LoopHandler.gameInPause)
			{
				// Reached only when the race track is already on the source and the game is not
				// paused; while paused, this call changes nothing.
				AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PLAY;
				AudioManager.currentMusic = AudioManager.NONE;
			}
	}

	/// <summary>
	/// Fades out and back in, swapping in the clip named by currentMusic. currentMusic keeps its
	/// value from the last PlayMusic call that set it.
	/// </summary>
	public static void ResumeMusic()
	{
		AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PLAY;
	}

	/// <summary>
	/// After the ramp the music stays paused at volume 0. A later ResumeMusic or PlayMusic brings
	/// it back through the fade-in.
	/// </summary>
	public static void PauseMusic()
	{
		AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_PAUSE;
	}

	public static void StopMusic()
	{
		AudioManager.fadeState = AudioManager.MUSIC_FADE_OUT_THEN_STOP;
	}

	/// <summary>
	/// Plays one clip on the effects source with PlayOneShot, so overlapping sounds mix instead of
	/// cutting each other off. Ids with no branch, and throttled sounds inside their window,
	/// produce nothing.
	/// </summary>
	public static void PlaySoundFX(int sfx)
	{
		// Only SET_TO_OFF silences effects; any other enableSound value lets them play.
		if (LoopHandler.enableSound == LoopHandler.SET_TO_OFF)
			return;
		if (sfx == AudioManager.UI_BUTTON_PRESSED)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiButtonPressedSFX);
		else if (sfx == AudioManager.UI_BUTTON_SP_PRESSED)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiButtonSpPressedSFX);
		else if (sfx == AudioManager.UI_PAUSE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiPauseSFX);
		else if (sfx == AudioManager.UI_SHOW_TITLE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiShowTitleSFX);
		else if (sfx == AudioManager.UI_TOUCH_TO_START)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiTouchToStartSFX);
		else if (sfx == AudioManager.UI_CLEAR_DATA)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiClearDataSFX);
		else if (sfx == AudioManager.UI_MISSION_COMPLETE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiMissionCompleteSFX);
		else if (sfx == AudioManager.BONUS_BASIC_COIN)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusBasicCoinSFX);
		else if (sfx == AudioManager.BONUS_BASIC_STAR)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusBasicStarSFX);
		else if (sfx == AudioManager.BONUS_BASIC_BOX)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusBasicBoxSFX);
		else if (sfx == AudioManager.BONUS_ITEM_MAGNET)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusItemMagnetSFX);
		else if (sfx == AudioManager.BONUS_ITEM_HIGHJUMP)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusItemHighJumpSFX);
		else if (sfx == AudioManager.BONUS_ITEM_TIMESLOW)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusItemTimeSlowSFX);
		else if (sfx == AudioManager.BONUS_ITEM_HYPERBARRIER)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusItemHyperBarrierSFX);
		else if (sfx == AudioManager.BONUS_ITEM_INVINCIBILITY)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusItemInvincibilitySFX);
		else if (sfx == AudioManager.BONUS_WEAPON_MISSLE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.bonusWeaponMissleSFX);
		else if (sfx == AudioManager.PLAYER_HIT_GUARDRAIL && !(AudioManager.playerHitGuardRailTimer < 0.25f))
		{
			// A guardrail hit plays at most once per 0.25 s. A second call 0.1 s after the first
			// fails the timer test and falls through the remaining branches without a match, so it
			// is dropped rather than queued.
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.playerHitGuardRailSFX);
			AudioManager.playerHitGuardRailTimer = 0f;
		}
		else if (sfx == AudioManager.PLAYER_HIT_OPPONENT && !(AudioManager.playerHitOpponentTimer < 0.25f))
		{
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.playerHitOpponentSFX);
			AudioManager.playerHitOpponentTimer = 0f;
		}
		else if (sfx == AudioManager.PLAYER_HIT_BIGFACE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.playerHitBigfaceSFX);
		else if (sfx == AudioManager.OBSTACLE_DESTROY)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.obstacleDestroySFX);
		else if (sfx == AudioManager.OBSTACLE_EXPLODE && !(AudioManager.obstacleExplodeTimer < 0.5f))
		{
			// Explosions are spaced at least 0.5 s apart; the rocket boost below uses the same
			// window.
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.obstacleExplodeSFX);
			AudioManager.obstacleExplodeTimer = 0f;
		}
		else if (sfx == AudioManager.VOICE_01_THREE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voice01ThreeSFX);
		else if (sfx == AudioManager.VOICE_02_TWO)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voice02TwoSFX);
		else if (sfx == AudioManager.VOICE_03_ONE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voice03OneSFX);
		else if (sfx == AudioManager.VOICE_04_GO)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voice04GoSFX);
		else if (sfx == AudioManager.VOICE_05_FINISH)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voice05FinishSFX);
		else if (sfx == AudioManager.VOICE_SELECT_FOX)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voiceSelectFoxSFX);
		else if (sfx == AudioManager.VOICE_SELECT_SHEENA)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voiceSelectSheenaSFX);
		else if (sfx == AudioManager.VOICE_OPPONENT_HIT_ROBOT && !(AudioManager.voiceOpponentHitRobotTimer < 1f))
		{
			// Each opponent-hit voice has its own 1 s window. Hits on different opponents can
			// therefore play together, while repeats of one voice are spaced out.
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voiceOpponentHitRobotSFX);
			AudioManager.voiceOpponentHitRobotTimer = 0f;
		}
		else if (sfx == AudioManager.VOICE_OPPONENT_HIT_FOX && !(AudioManager.voiceOpponentHitFoxTimer < 1f))
		{
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voiceOpponentHitFoxSFX);
			AudioManager.voiceOpponentHitFoxTimer = 0f;
		}
		else if (sfx == AudioManager.VOICE_OPPONENT_HIT_SHEENA && !(AudioManager.voiceOpponentHitSheenaTimer < 1f))
		{
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.voiceOpponentHitSheenaSFX);
			AudioManager.voiceOpponentHitSheenaTimer = 0f;
		}
		else if (sfx == AudioManager.RACE_STAR_OBTAINED)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.raceStarObtainedSFX);
		else if (sfx == AudioManager.RACE_COINS_COLLECTED)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.raceCoinsCollectedSFX);
		else if (sfx == AudioManager.UNLOCK_FEATURE)
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.unlockFeatureSFX);
		else if (sfx == AudioManager.ROCKET_BOOST && !(AudioManager.rocketBoostTimer < 0.5f))
		{
			// The timer resets only when the sound fires, so a steady stream of calls plays the
			// boost every 0.5 s rather than only once.
			AudioManager.aSourceSounds.PlayOneShot(AudioManager.rocketBoostSFX);
			AudioManager.rocketBoostTimer = 0f;
		}
	}
}
