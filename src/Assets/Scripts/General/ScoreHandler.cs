/*
 * Holds the race's coin and star counters as statics. Update keeps the coin TextMesh captured in
 * Awake showing the coin count, rewriting it only when the count differs from the one last shown.
 */
using UnityEngine;

[System.Serializable]
public class ScoreHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static int coinsCollectedCount;
	[System.NonSerialized]
	public static int starsCollectedCount;

	[System.NonSerialized]
	private static TextMesh textCoins;
	[System.NonSerialized]
	private static int shownCoinsCount = -1;

	// Editor members
	public TextMesh textCoinsCount;

	public void Awake()
	{
		textCoins = textCoinsCount;
		shownCoinsCount = -1;
	}

	public static void ComputeScore(int score, bool flag, Vector3 pos)
	{
	}

	// Called before the counters change: the text is refreshed in Update
	public static void ShowCoins()
	{
		if (textCoins != null) textCoins.gameObject.SetActive(true);
		// -1 matches no count, so the next Update rewrites the text.
		shownCoinsCount = -1;
	}

	public static void HideUI()
	{
		if (textCoins != null) textCoins.gameObject.SetActive(false);
	}

	public static void FlushComboStats()
	{
	}

	public void Update()
	{
		if (textCoins != null && shownCoinsCount != coinsCollectedCount)
		{
			shownCoinsCount = coinsCollectedCount;
			textCoins.text = string.Empty + shownCoinsCount;
		}
	}
}
