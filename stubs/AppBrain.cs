// Stands in for the AppBrain SDK (AppBrainSdk): no ad network here; it records Init and the interstitial requests.
namespace AppBrainSdk
{
	public static class AppBrain
	{
		public static bool initialized;
		static AdService ads = new AdService();

		public static void Init() { initialized = true; }
		public static AdService GetAds() { return ads; }
	}

	public class AdService
	{
		public int interstitialRequests;

		public void ShowInterstitial(bool showAlways) { interstitialRequests++; }
	}
}
