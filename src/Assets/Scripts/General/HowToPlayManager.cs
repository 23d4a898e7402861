/*
 * Shows one-time tips during a race. Update checks that a race is running, tips are on and nothing
 * else is pending. It then picks the lowest-index tip whose trigger has fired and whose entry in
 * LoopHandler.howToTextsNeededList is 0, stores it in howToIndex and raises needHowToPlayPause.
 * Init, run afterwards, shows that text, marks the entry 1 and points the arrow at the matching
 * HUD element. Clear marks it 2 and turns tips off once no entry is 0, writing each change to
 * PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class HowToPlayManager : MonoBehaviour
{
	private static string[] HOW_TO_TEXTS = {
		"Touch and hold to speed up!",
		"Tilt or use the arrow keys to steer!",
		"Collect coins to buy upgrades in the Shop!",
		"Touch the pause button to take a break.",
		"Boxes give items: use them with the item button!",
		"This is the distance left to the finish line.",
		"This is your position in the race."
	};

	private int howToIndex;

	// Editor members
	public Transform howToPlayUITransform;
	public TextMesh textHowTo;
	public ArrowHandler arrowScript;
	public LoopHandler loopScript;

	public void Update()
	{
		int[] list = LoopHandler.howToTextsNeededList;
		if (list == null || LoopHandler.loopMainState != LoopHandler.PLAY_STATE || LoopHandler.enableHowToPlay != LoopHandler.SET_TO_ON) return;
		if (LoopHandler.currentHowToPlayState != LoopHandler.NONE || LoopHandler.gameInPause || LoopHandler.needHowToPlayPause || LoopHandler.needGameOverState) return;
		if (StageHandler.stageState != StageHandler.UPDATING || (StageHandler.raceCondition != StageHandler.RACE_START && StageHandler.raceCondition != StageHandler.RACE_CLOSE)) return;
		int traveled = StageHandler.maxTrackLength - StageHandler.playerDistTraveled;
		// Index order matches HOW_TO_TEXTS and the targets in Init. Distance covered is the track
		// length minus the remaining distance, so tip 3 fires after 200 units.
		bool[] due = { true, traveled >= 100, ScoreHandler.coinsCollectedCount > 0, traveled >= 200, LoopHandler.needWpnItemButton, traveled >= 400, traveled >= 600 };
		for (int i = 0; i < due.Length; i++)
		{
			if (due[i] && list[i] == 0)
			{
				howToIndex = i;
				LoopHandler.needHowToPlayPause = true;
				return;
			}
		}
	}

	public void Init()
	{
		howToPlayUITransform.gameObject.SetActive(true);
		textHowTo.text = HOW_TO_TEXTS[howToIndex];
		LoopHandler.howToTextsNeededList[howToIndex] = 1;
		PlayerPrefs.SetInt("howTo" + howToIndex + "-show", 1);
		Component target = null;
		if (loopScript != null)
			target = new Component[] { loopScript.eAccelerateRenderer, null, loopScript.textCoinsCount, loopScript.buttonPauseRenderer, loopScript.buttonActionItemRenderer, loopScript.textRaceDistance, loopScript.textRacePosition }[howToIndex];
		if (target != null)
		{
			arrowScript.pointingTransform = target.transform;
			arrowScript.gameObject.SetActive(true);
			arrowScript.Init();
		}
	}

	public bool Clear()
	{
		arrowScript.Clear();
		arrowScript.gameObject.SetActive(false);
		howToPlayUITransform.gameObject.SetActive(false);
		LoopHandler.howToTextsNeededList[howToIndex] = 2;
		PlayerPrefs.SetInt("howTo" + howToIndex + "-show", 2);
		// IndexOf gives -1 when no tip is left at 0, that is, none still to show.
		if (System.Array.IndexOf(LoopHandler.howToTextsNeededList, 0) < 0)
		{
			LoopHandler.enableHowToPlay = LoopHandler.SET_TO_OFF;
			PlayerPrefs.SetInt("howToOn", LoopHandler.enableHowToPlay);
		}
		PlayerPrefs.Save();
		return true;
	}

	public void LoadInGameAssets()
	{
	}

	public void UnloadInGameAssets()
	{
	}

	public void UnloadUnusedGameAssets()
	{
	}
}
