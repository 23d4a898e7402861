// Stands in for the Prime31 Android plugins (Chartboost, Google In-App Billing, Etcetera, AdMob): no ad is ever cached or shown,
// the store supports billing but nothing is paid, alerts are only recorded. Answers arrive later through the *Manager events, as the Java
// side's UnitySendMessage does; test-facing calls: GoogleIAB.CompletePurchase, ChartboostAndroid.CompleteRewardedVideo, EtceteraAndroid.PressAlertButton.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31
{
	// The plugins' message receiver, as Prime31's manager object: kept across levels, it delivers the queued answers on its Update, after the
	// calling script's code. Handlers of objects gone with a restart (Engine.Reset destroys them) no longer hear, nor do answers posted before it.
	public class PluginMessages : MonoBehaviour
	{
		static PluginMessages instance;
		static List<KeyValuePair<Delegate, object[]>> queue = new List<KeyValuePair<Delegate, object[]>>();

		public static void Post(Delegate handlers, params object[] args)
		{
			if (instance == null) {
				queue.Clear();
				instance = new GameObject("prime31").AddComponent<PluginMessages>();
				DontDestroyOnLoad(instance.gameObject);
			}
			if (handlers != null)
				queue.Add(new KeyValuePair<Delegate, object[]>(handlers, args));
		}

		public void Update()
		{
			KeyValuePair<Delegate, object[]>[] answers = queue.ToArray();
			queue.Clear();
			foreach (KeyValuePair<Delegate, object[]> answer in answers)
				foreach (Delegate handler in answer.Key.GetInvocationList())
					if (!(handler.Target is UnityEngine.Object target) || target != null)
						handler.Method.Invoke(handler.Target, BindingFlags.DoNotWrapExceptions, null, answer.Value, null);
		}
	}

	public static class ChartboostAndroidManager
	{
		public static Action<string> didCacheInterstitialEvent;
		public static Action<string, string> didFailToCacheInterstitialEvent;
		public static Action<string> didCacheMoreAppsEvent;
		public static Action<string, string> didFailToCacheMoreAppsEvent;
		public static Action<int> didCompleteRewardedVideoEvent;
		public static Action<string, string> didFailToLoadRewardedVideoEvent;
	}

	public static class ChartboostAndroid
	{
		public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) { }
		public static void setImpressionsUseActivities(bool useActivities) { }
		public static bool hasCachedInterstitial(string location) { return false; }
		public static void cacheInterstitial(string location) { PluginMessages.Post(ChartboostAndroidManager.didFailToCacheInterstitialEvent, location, "No ad available"); }
		public static void showInterstitial(string location) { }
		public static bool hasCachedMoreApps(string location) { return false; }
		public static void cacheMoreApps(string location) { PluginMessages.Post(ChartboostAndroidManager.didFailToCacheMoreAppsEvent, location, "No ad available"); }
		public static void showMoreApps(string location) { }
		public static bool hasCachedRewardedVideo(string location) { return false; }
		public static void cacheRewardedVideo(string location) { PluginMessages.Post(ChartboostAndroidManager.didFailToLoadRewardedVideoEvent, location, "No ad available"); }
		public static void showRewardedVideo(string location) { }

		// Test-facing: the player watched a rewarded video to its end.
		public static void CompleteRewardedVideo(int rewardAmount) { PluginMessages.Post(ChartboostAndroidManager.didCompleteRewardedVideoEvent, rewardAmount); }
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo { }

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		// Purchases the store holds for the player and not yet consumed (the store's side: kept across restarts).
		public static List<GooglePurchase> owned = new List<GooglePurchase>();

		/// <summary>
		/// Here the key is ignored and billing is always reported as supported, while the real
		/// plugin can answer with billingNotSupportedEvent instead.
		/// </summary>
		public static void init(string publicKey) { PluginMessages.Post(GoogleIABManager.billingSupportedEvent); }

		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> purchases = owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
			// The sku details list always comes back empty here, while the real query fills it for
			// the skus asked.
			PluginMessages.Post(GoogleIABManager.queryInventorySucceededEvent, purchases, new List<GoogleSkuInfo>());
		}

		// Nobody pays here: the purchase flow ends as cancelled by the user (response 1, BILLING_RESPONSE_RESULT_USER_CANCELED).
		public static void purchaseProduct(string productId) { PluginMessages.Post(GoogleIABManager.purchaseFailedEvent, "User canceled the purchase of " + productId, 1); }

		public static void consumeProduct(string productId)
		{
			GooglePurchase purchase = owned.Find(p => p.productId == productId);
			if (purchase == null) {
				PluginMessages.Post(GoogleIABManager.consumePurchaseFailedEvent, "Item not owned: " + productId);
				return;
			}
			owned.Remove(purchase);
			PluginMessages.Post(GoogleIABManager.consumePurchaseSucceededEvent, purchase);
		}

		// Test-facing: the player paid for productId.
		public static void CompletePurchase(string productId)
		{
			GooglePurchase purchase = new GooglePurchase { productId = productId, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
			owned.Add(purchase);
			PluginMessages.Post(GoogleIABManager.purchaseSucceededEvent, purchase);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static Action<string> alertButtonClickedEvent;
	}

	public static class EtceteraAndroid
	{
		// The alert on screen (null buttons: none is).
		public static string alertTitle, alertMessage;
		public static string[] alertButtons;

		public static void showAlert(string title, string message, string positiveButton) { showAlert(title, message, positiveButton, null); }

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			alertTitle = title;
			alertMessage = message;
			alertButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
		}

		/// <summary>
		/// Never prompts here, while the real call shows a rating dialog once its launch and hour
		/// thresholds are met.
		/// </summary>
		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore) { }
		public static void resetAskForReview() { }

		// Test-facing: the player presses the button labelled text on the alert; the alert closes.
		public static void PressAlertButton(string text)
		{
			if (alertButtons == null || Array.IndexOf(alertButtons, text) < 0)
				throw new InvalidOperationException("No alert button \"" + text + "\" on screen");
			alertButtons = null;
			PluginMessages.Post(EtceteraAndroidManager.alertButtonClickedEvent, text);
		}
	}

	public static class AdMobAndroidManager
	{
		public static Action interstitialReceivedAdEvent;
		public static Action<string> interstitialFailedToReceiveAdEvent;
	}

	public static class AdMobAndroid
	{
		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { }
		public static void hideBanner(bool shouldHide) { }
		public static void destroyBanner() { }
		public static bool isInterstitalReady() { return false; }
		public static void requestInterstital(string adUnitId) { PluginMessages.Post(AdMobAndroidManager.interstitialFailedToReceiveAdEvent, "No fill"); }
		public static void displayInterstital() { }
	}
}

// The AdMob plugin's ad kinds and placements sit outside the namespace (LoopHandler.2.cs:367 names them without Prime31).
public enum AdMobAndroidAd { Banner, IABLeaderboard }

public enum AdMobAdPlacement { BottomCenter }
