// Stands in for the phone's services behind native plugins: sign-in and leaderboards (SocialGaming: Google Play Games / Game Center),
// the Play store (AndroidStoreFacade) and the share sheet (AndroidShareThisFacade). Nobody signs in here; the other calls are recorded.
public static class SocialGaming
{
	[System.NonSerialized] public static int NONE = -1;
	[System.NonSerialized] public static int PLAY_GAMES = 1;
	[System.NonSerialized] public static int GAME_CENTER = 2;

	public static int session = NONE;
	public static int showLeaderboardsCount;

	public static void InitGameSession(int service) { session = service; }
	public static void CheckConnectionToGooglePlus() { }
	public static bool IsPlayerAuthenticated() { return false; }
	public static void ShowLeaderboards() { showLeaderboardsCount++; }
	public static void UpdateSocialGaming() { }
	public static void ClearSocialGamingData() { }
	public static void UnloadUnusedGameAssets() { }
}

public static class AndroidStoreFacade
{
	public static string lastUrl;

	public static void OpenAndroidStore(string url) { lastUrl = url; }
}

public static class AndroidShareThisFacade
{
	public static string chooserTitle, subject, text;

	public static void ShareThis(string chooserTitle, string subject, string text)
	{
		AndroidShareThisFacade.chooserTitle = chooserTitle;
		AndroidShareThisFacade.subject = subject;
		AndroidShareThisFacade.text = text;
	}
}
