// StageHandler: the race manager (stage set-up, racers, countdown, race loop, results and their saving).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sentinel shared by stageId, stageState and raceCondition meaning "not set". ClearFinal puts
/// raceCondition back to it, and a full clear does the same for stageState.
/// </summary>
[System.Serializable]
public class StageHandler : MonoBehaviour
{
	[System.NonSerialized] public static int NONE = -1;

	[System.NonSerialized] public static int STAGE_ID_01 = 1, STAGE_ID_02 = 2, STAGE_ID_03 = 3, STAGE_ID_04 = 4, STAGE_ID_05 = 5, STAGE_ID_06 = 6, STAGE_ID_07 = 7, STAGE_ID_08 = 8, STAGE_ID_09 = 9,
		STAGE_ID_10 = 10, STAGE_ID_11 = 11, STAGE_ID_12 = 12, STAGE_ID_13 = 13, STAGE_ID_14 = 14, STAGE_ID_15 = 15, STAGE_ID_16 = 16, STAGE_ID_17 = 17, STAGE_ID_18 = 18,
		STAGE_ID_19 = 19, STAGE_ID_20 = 20, STAGE_ID_21 = 21, STAGE_ID_22 = 22, STAGE_ID_23 = 23, STAGE_ID_24 = 24, STAGE_ID_25 = 25, STAGE_ID_26 = 26, STAGE_ID_27 = 27;
	/// <summary>
	/// Must be one of the ids 1 to 27 before SetStage, FixedUpdate or SaveData run. Each of these
	/// subtracts 1 to index LoopHandler.stagesStatus and stagesTimes, so NONE would give index -2.
	/// </summary>
	[System.NonSerialized] public static int stageId = NONE;

	/// <summary>
	/// Indices into cupEnvironments. CreatePlayer activates only cupEnvironments[raceCup].
	/// </summary>
	[System.NonSerialized] public static int BEACH_CUP = 0, MOUNTAIN_CUP = 1, CITY_CUP = 2;
	[System.NonSerialized] public static int raceCup = BEACH_CUP;
	[System.NonSerialized] public static int selectedPlayer = RacerHandler.FOX_ROCK;
	[System.NonSerialized] public static int NORMAL_MODE = 0;
	[System.NonSerialized] public static int stageMode = NORMAL_MODE;

	/// <summary>
	/// Init moves stageState through INITIALIZING, WAITING and UPDATING, and FixedUpdate does
	/// nothing before UPDATING.
	/// </summary>
	[System.NonSerialized] public static int INITIALIZING = 0, WAITING = 1, UPDATING = 2;
	[System.NonSerialized] public static int stageState = NONE;
	/// <summary>
	/// FixedUpdate sets RACE_START when the countdown reaches its second message, and RACE_FINISH
	/// on the first frame after the player has finished. It skips all race logic while
	/// raceCondition is NONE.
	/// </summary>
	[System.NonSerialized] public static int RACE_START = 0, RACE_CLOSE = 1, RACE_FINISH = 2;
	[System.NonSerialized] public static int raceCondition = NONE;
	/// <summary>
	/// True from RACE_START until Clear or ClearFinal.
	/// </summary>
	[System.NonSerialized] public static bool raceStartedOkForPause;
	[System.NonSerialized] public static bool debugMode;
	[System.NonSerialized] public static bool enableFakeShadows = true;

	[System.NonSerialized] public static int maxTrackLength;
	/// <summary>
	/// playerDistTraveled holds the distance still to go, not the distance covered. FixedUpdate
	/// stores maxTrackLength minus the player's distTraveled, floored at 0, and CreatePlayer starts
	/// it at the full track length with the player in last place.
	/// </summary>
	[System.NonSerialized] public static int playerRacePos, playerLastRacePos, playerDistTraveled, playerLastDistTraveled;
	[System.NonSerialized] public static Transform playerObjectTransform;
	[System.NonSerialized] public static Transform cameraUITransform;
	[System.NonSerialized] public static Vector3 CAM_MENU_POS = Vector3.zero, CAM_MENU_ROT = Vector3.zero;

	// Physics layers (user layers) and tags
	[System.NonSerialized] public static int PLAYER = 8, OPPONENT = 9, OBSTACLE = 10, BIGFACE = 11, GUARD_RAIL = 12, RAMP = 13, FINISH_BOX = 14,
		BONUS_COIN = 15, BONUS_STAR = 16, BONUS_BOX = 17, PLAYER_SHOOT = 18, INVINCIBILITY_FIELD = 19, AVOID_GEN = 20;
	[System.NonSerialized] public static string COIN_01 = "coin_01", COIN_02 = "coin_02", COIN_03 = "coin_03", COIN_04 = "coin_04", COIN_05 = "coin_05",
		ENV_BASIC = "env_basic", PARTICLE_FX = "particle_fx", LIGHT_FX = "light_fx";

	[System.NonSerialized] public static int GEN_DIR_UP = 0, GEN_DIR_DOWN = 1, GEN_DIR_LEFT = 2, GEN_DIR_RIGHT = 3;
	[System.NonSerialized] public static int currentGenDir = GEN_DIR_UP;
	/// <summary>
	/// Left lanes have positive x because racers spawn turned 180 degrees about Y and race toward
	/// negative z, where the finish box is placed.
	/// </summary>
	[System.NonSerialized] public static Vector3 LANE_LEFT_POS = new Vector3(5.8f, 0, 0), LANE_MID_LEFT_POS = new Vector3(3.2f, 0, 0), LANE_MIDDLE_POS = Vector3.zero,
		LANE_MID_RIGHT_POS = new Vector3(-3.2f, 0, 0), LANE_RIGHT_POS = new Vector3(-5.8f, 0, 0);

	[System.NonSerialized] public static int ENV_DAY = 0, ENV_SUNSET = 1, ENV_NIGHT = 2;
	[System.NonSerialized] public static int envTime = ENV_DAY;
	/// <summary>
	/// Coins that SaveData adds for each star newly earned on a stage.
	/// </summary>
	[System.NonSerialized] public static int COINS_REWARD = 100;

	public LevelsConfigurator levelsConfigurator;
	public ElementsGenerator elementsGenerator;
	public Transform genPoint;
	public Simple2TextHandler countdownText;
	public Transform cameraUI;
	public Transform finishBox;
	public Transform playerFoxPrefab;
	public Transform playerSheenaPrefab;
	public Transform opponentFoxPrefab;
	public Transform opponentSheenaPrefab;
	public Transform[] droidPrefabs;
	public Transform[] cupEnvironments;

	/// <summary>
	/// Parent of every racer AddRacer spawns, so ClearFinal can remove them all in one call.
	/// </summary>
	private Transform racersRoot;
	private RacerHandler[] racers;
	private RacerHandler playerRacer;
	private BlockHandler[] blocks;
	/// <summary>
	/// Racers in the order they finished. FixedUpdate no longer recomputes their
	/// currentPositionInRace.
	/// </summary>
	private List<RacerHandler> finishers = new List<RacerHandler>();
	/// <summary>
	/// Set by Clear and read by a later ClearFinal to decide whether the stage is torn down as well
	/// as the race.
	/// </summary>
	private bool needFullClear;
	private bool countdownRunning;
	private float raceTime;
	private float finishTimer;
	/// <summary>
	/// Child count of the elements generator before the race, so ClearFinal destroys only the
	/// children added after it.
	/// </summary>
	private int genChildren;

	public void Awake()
	{
		cameraUITransform = cameraUI;
		racersRoot = new GameObject("Racers").transform;
		foreach (Transform t in cupEnvironments) t.gameObject.SetActive(false);
	}

	/// <summary>
	/// Must run before Init, because CreatePlayer reads maxTrackLength and envTime. Lighting
	/// repeats every nine stages in runs of three: stage 14 gives (13 % 9) / 3 = 1, sunset, and
	/// stages 1 to 3, 10 to 12 and 19 to 21 are day.
	/// </summary>
	public void SetStage()
	{
		levelsConfigurator.Init();
		levelsConfigurator.SetLevel(stageId);
		maxTrackLength = LevelsConfigurator.TRACK_LENGTH;
		int group = (stageId - 1) % 9 / 3;
		envTime = group == 0 ? ENV_DAY : (group == 1 ? ENV_SUNSET : ENV_NIGHT);
	}

	/// <summary>
	/// Waits one frame in INITIALIZING, then runs CreatePlayer to its end before switching to
	/// UPDATING. This way FixedUpdate never sees an unfilled racer array.
	/// </summary>
	public IEnumerator Init()
	{
		stageState = INITIALIZING;
		yield return null;
		stageState = WAITING;
		yield return StartCoroutine(CreatePlayer());
		stageState = UPDATING;
	}

	/// <summary>
	/// Resets every per-race counter and flag first, so a repeated run starts from the same values
	/// as the first.
	/// </summary>
	public IEnumerator CreatePlayer()
	{
		raceCondition = NONE;
		raceStartedOkForPause = false;
		raceTime = finishTimer = 0;
		finishers.Clear();
		ScoreHandler.coinsCollectedCount = 0;
		ScoreHandler.starsCollectedCount = 0;
		LoopHandler.needOutOfRace = false;
		LoopHandler.needNewTimeRecordFx = false;
		LoopHandler.needNewCoinsRewards = 0;
		playerRacePos = playerLastRacePos = RacerHandler.TOTAL_RACERS;
		playerDistTraveled = playerLastDistTraveled = maxTrackLength;

		for (int i = 0; i < cupEnvironments.Length; i++) cupEnvironments[i].gameObject.SetActive(i == raceCup);
		// The true argument also collects blocks under inactive children.
		blocks = cupEnvironments[raceCup].GetComponentsInChildren<BlockHandler>(true);
		foreach (BlockHandler b in blocks)
		{
			b.Init();
			b.EnableWaterFx();
			// Light sources and their effects are on for sunset and night, off for day.
			b.EnableLightSources(envTime != ENV_DAY);
			b.EnableLightsFx(envTime != ENV_DAY);
		}
		finishBox.position = new Vector3(finishBox.position.x, finishBox.position.y, -maxTrackLength);

		// Grid: opponents 1-3 in the front row, 4-6 behind, the player last
		racers = new RacerHandler[RacerHandler.TOTAL_RACERS];
		bool fox = selectedPlayer == RacerHandler.FOX_ROCK;
		racers[6] = playerRacer = AddRacer(fox ? playerFoxPrefab : playerSheenaPrefab, LANE_MIDDLE_POS.x, 0, 7);
		playerObjectTransform = playerRacer.transform;
		float[] lanes = { LANE_MID_LEFT_POS.x, LANE_MIDDLE_POS.x, LANE_MID_RIGHT_POS.x };
		for (int i = 0; i < 6; i++)
			racers[i] = AddRacer(i == 0 ? (fox ? opponentSheenaPrefab : opponentFoxPrefab) : droidPrefabs[i - 1], lanes[i % 3], i < 3 ? -16 : -8, i + 1);
		foreach (BlockHandler b in blocks) b.playerTransform = playerObjectTransform;

		// Counted before elementsGenerator.Init so that ClearFinal can spare the generator's own
		// children.
		genChildren = elementsGenerator.transform.childCount;
		elementsGenerator.Init();
		elementsGenerator.SetGenPoint(genPoint);
		// One frame passes before the accelerometer is calibrated and the countdown starts.
		yield return null;

		PlayerHandler.CalibrateAccelerometer();
		countdownText.Init(Simple2TextHandler.TYPE_NOTIFY_02, 1.0f, "Ready", "GO!");
		countdownRunning = true;
	}

	/// <summary>
	/// Spawns the prefab at height 2 facing negative z under racersRoot, clears it and sets its
	/// starting position before activating it.
	/// </summary>
	private RacerHandler AddRacer(Transform prefab, float x, float z, int pos)
	{
		Transform t = (Transform)Instantiate(prefab, new Vector3(x, 2, z), Quaternion.Euler(0, 180, 0));
		t.parent = racersRoot;
		RacerHandler r = t.GetComponent<RacerHandler>();
		r.Clear();
		r.currentPositionInRace = pos;
		t.gameObject.SetActive(true);
		return r;
	}

	public void FixedUpdate()
	{
		// Nothing runs until Init reaches UPDATING, while the racers are missing, or while the
		// game is paused.
		if (stageState != UPDATING || playerRacer == null || LoopHandler.gameInPause) return;
		float dt = Time.deltaTime;

		if (countdownRunning)
		{
			int s = countdownText.state;
			// The race starts once the countdown state reaches MSG02_FADE_WAIT, which relies on
			// the states being ordered numerically. At DONE the text is removed.
			if (raceCondition == NONE && s >= Simple2TextHandler.MSG02_FADE_WAIT)
			{
				raceCondition = RACE_START;
				raceStartedOkForPause = true;
			}
			if (s == Simple2TextHandler.DONE)
			{
				countdownText.Clear();
				countdownRunning = false;
			}
		}
		if (raceCondition == NONE) return;

		// Positions: finished racers keep theirs, the others follow by distance
		foreach (RacerHandler r in racers) r.RecalculateDistanceTraveled();
		GameUtility.BubbleSortForDist(racers);
		// Non-finishers are numbered from finishers.Count + 1 in the order the sort leaves them;
		// with two finishers, the other five get positions 3 to 7.
		int p = finishers.Count;
		foreach (RacerHandler r in racers) if (!finishers.Contains(r)) r.currentPositionInRace = ++p;
		// Runs after the numbering, so a racer that finishes this frame keeps the position it was
		// just given.
		foreach (RacerHandler r in racers) if (r.raceFinished && !finishers.Contains(r)) finishers.Add(r);
		playerRacePos = playerRacer.currentPositionInRace;
		int d = maxTrackLength - (int)playerRacer.distTraveled;
		playerDistTraveled = d > 0 ? d : 0;

		// raceTime counts only while the player races. The first frame after the player finishes
		// marks RACE_FINISH and compares the time with the stage's stored best; later frames count
		// finishTimer up to WAIT_GAMEOVER_TTL and then request the game-over state once.
		if (!playerRacer.raceFinished) raceTime += dt;
		else if (raceCondition != RACE_FINISH)
		{
			raceCondition = RACE_FINISH;
			AudioManager.PlaySoundFX(AudioManager.VOICE_05_FINISH);
			if (!LoopHandler.needOutOfRace && raceTime < LoopHandler.stagesTimes[stageId - 1]) LoopHandler.needNewTimeRecordFx = true;
		}
		else if (finishTimer < PlayerHandler.WAIT_GAMEOVER_TTL)
		{
			finishTimer += dt;
			if (finishTimer >= PlayerHandler.WAIT_GAMEOVER_TTL) LoopHandler.needGameOverState = true;
		}
	}

	/// <summary>
	/// Only records the kind of clear and stops the countdown; ClearFinal does the teardown.
	/// SaveData reads playerRacer, so it must come before ClearFinal.
	/// </summary>
	public void Clear(bool full)
	{
		needFullClear = full;
		raceStartedOkForPause = false;
		if (countdownRunning)
		{
			countdownText.Clear();
			countdownRunning = false;
		}
	}

	/// <summary>
	/// Needs the blocks from an earlier CreatePlayer. A full clear also removes the level, hides
	/// the cups, sets stageState to NONE and returns the UI camera to the menu pose.
	/// </summary>
	public void ClearFinal()
	{
		elementsGenerator.Clear();
		DestroyChildren(elementsGenerator.transform, genChildren);
		DestroyChildren(racersRoot, 0);
		racers = null;
		playerRacer = null;
		playerObjectTransform = null;
		foreach (BlockHandler b in blocks) b.playerTransform = null;
		raceCondition = NONE;
		raceStartedOkForPause = false;
		if (!needFullClear) return;

		levelsConfigurator.Clear();
		foreach (Transform t in cupEnvironments) t.gameObject.SetActive(false);
		stageState = NONE;
		cameraUITransform.position = CAM_MENU_POS;
		cameraUITransform.eulerAngles = CAM_MENU_ROT;
	}

	/// <summary>
	/// Walks from the last child down to index from, leaving the first from children; with from 3
	/// and ten children, indices 9 to 3 are destroyed.
	/// </summary>
	private void DestroyChildren(Transform t, int from)
	{
		for (int i = t.childCount - 1; i >= from; i--) Destroy(t.GetChild(i).gameObject);
	}

	public void CleanUpScene()
	{
	}

	public void SaveData()
	{
		int i = stageId - 1;
		// Every coin counts one and every star STAR_SCORE, whether or not the race was finished.
		LoopHandler.availableCoins += ScoreHandler.coinsCollectedCount + ScoreHandler.starsCollectedCount * BonusHandler.STAR_SCORE;
		if (playerRacer.raceFinished && !LoopHandler.needOutOfRace)
		{
			// First place gives 3 stars, second 2, third 1, and lower places 0.
			int stars = playerRacePos <= 3 ? 4 - playerRacePos : 0;
			// Only an improvement pays: a stage at 1 star won in first place adds 2 to
			// needNewCoinsRewards and 200 coins.
			if (stars > LoopHandler.stagesStatus[i])
			{
				LoopHandler.needNewCoinsRewards = stars - LoopHandler.stagesStatus[i];
				LoopHandler.availableCoins += LoopHandler.needNewCoinsRewards * COINS_REWARD;
				LoopHandler.stagesStatus[i] = stars;
			}
			if (raceTime < LoopHandler.stagesTimes[i]) LoopHandler.stagesTimes[i] = raceTime;
			// Keys use the 1-based stage id while the arrays use stageId - 1.
			PlayerPrefs.SetInt("stagesStatus-" + stageId, LoopHandler.stagesStatus[i]);
			PlayerPrefs.SetFloat("stagesTimes-" + stageId, LoopHandler.stagesTimes[i]);
			// stagesStatus[stageId] is the next stage's entry. When it is negative and a star was
			// earned, it becomes 0 and is saved under the next id; stage 27 has no next entry.
			if (stageId < STAGE_ID_27 && stars > 0 && LoopHandler.stagesStatus[stageId] < 0)
			{
				LoopHandler.stagesStatus[stageId] = 0;
				PlayerPrefs.SetInt("stagesStatus-" + (stageId + 1), 0);
			}
		}
		PlayerPrefs.SetInt("availableCoins", LoopHandler.availableCoins);
		PlayerPrefs.Save();
	}
}
