/*
 * Applies shop upgrades and unlocks, and handles alert-button, in-app billing and ad callbacks.
 * UnlockItem picks a branch by item id and charges coins scaled by the current level. It then
 * raises that level, saves it to PlayerPrefs, refreshes the shop UI and on Android shows a
 * level-up alert. Alert button labels route back into UnlockItem, data clearing, quitting or a
 * move to the coins shop. Billing goes from the inventory query to consuming purchased products,
 * and only a successful consume calls CompletePurchase. Coin balances are written back to
 * PlayerPrefs after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Each upgrade branch runs only while its level is below MAX_POW_LEVEL. An id that matches
    /// nothing, or an upgrade already at the cap, changes no level but still re-saves
    /// availableCoins. The price uses the level before the increment: at coinsLevel 3 with
    /// spendCoins true, COINS_LVL_UP_COST * 3 is deducted and the level becomes 4. The cost is
    /// never compared with availableCoins here, so any affordability check belongs to the caller.
    /// With spendCoins false the level still rises and nothing is deducted.
    /// </summary>
    public virtual void UnlockItem(int itemId, bool spendCoins)
    {
        // Only the level-up branches set this. Remove-ads and racer unlocks leave it empty, and
        // empty means no alert is shown below.
        string alertMsg = string.Empty;

        if (itemId == COINS_LVL_UP_REQUEST && coinsLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= COINS_LVL_UP_COST * coinsLevel;

            // The increment comes after the deduction so the charge uses the pre-upgrade level, as
            // in every branch.
            coinsLevel++;

            // Each level is stored under a key spelled like its field, and saved at once so the
            // new level persists even if the coin save at the end is never reached.
            PlayerPrefs.SetInt("coinsLevel", coinsLevel);
            PlayerPrefs.Save();

            // The refresh runs after the increment so the shop shows the new level and its next
            // price.
            UpdateShopUI();

            // The message reflects the level after the increment, and its label is one lower:
            // reaching stored level 2 reports "Level 1", and stored level 6 reports "Level 5".
            if (coinsLevel == 2)
                alertMsg = "Level 1:\nRed coins unlocked!\nRed coin: +2 coins";
            else if (coinsLevel == 3)
                alertMsg = "Level 2:\nGreen coins unlocked!\nGreen coin: +3 coins";
            else if (coinsLevel == 4)
                alertMsg = "Level 3:\nBlue coins unlocked!\nBlue coin: +4 coins";
            else if (coinsLevel == 5)
                alertMsg = "Level 4:\nPurple coins unlocked!\nPurple coin: +5 coins";
            else if (coinsLevel == 6)
                alertMsg = "Level 5:\nSpecial coins rate increased!!";
        }
        else if (itemId == STARS_FREQ_UP_REQUEST && starsLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= STARS_FREQ_UP_COST * starsLevel;

            // The price uses starsLevel before this increment, e.g. level 2 costs
            // STARS_FREQ_UP_COST * 2.
            starsLevel++;

            PlayerPrefs.SetInt("starsLevel", starsLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            // Every star level shows the same "+50 coins" line; only the level label changes.
            if (starsLevel == 2)
                alertMsg = "Level 1:\nStars rate incresed!\nStar: +50 coins";
            else if (starsLevel == 3)
                alertMsg = "Level 2:\nStars rate incresed!\nStar: +50 coins";
            else if (starsLevel == 4)
                alertMsg = "Level 3:\nStars rate incresed!\nStar: +50 coins";
            else if (starsLevel == 5)
                alertMsg = "Level 4:\nStars rate incresed!\nStar: +50 coins";
            else if (starsLevel == 6)
                alertMsg = "Level 5:\nStars rate incresed!\nStar: +50 coins";
        }
        else if (itemId == MISSLE_GREEN_UP_REQUEST && missleLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= MISSLE_GREEN_UP_COST * missleLevel;

            // Same charge-then-increment order as the other upgrades.
            missleLevel++;

            PlayerPrefs.SetInt("missleLevel", missleLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (missleLevel == 2)
                alertMsg = "Level 1:\nOpponents stunned for 1.5 sec";
            else if (missleLevel == 3)
                alertMsg = "Level 2:\nOpponents stunned for 2.0 sec";
            else if (missleLevel == 4)
                alertMsg = "Level 3:\nOpponents stunned for 2.5 sec";
            else if (missleLevel == 5)
                alertMsg = "Level 4:\nOpponents stunned for 3.0 sec";
            else if (missleLevel == 6)
                alertMsg = "Level 5:\nOpponents stunned for 3.5 sec";
        }
        else if (itemId == MULTIMISSLE_RED_UP_REQUEST && multiMissleLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= MULTIMISSLE_RED_UP_COST * multiMissleLevel;

            multiMissleLevel++;

            PlayerPrefs.SetInt("multiMissleLevel", multiMissleLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            // Stun time and missile count both climb with the level; the texts are only display
            // and set no gameplay values here.
            if (multiMissleLevel == 2)
                alertMsg = "Level 1:\nOpponents stunned for 1.0 sec\nMissles count 3";
            else if (multiMissleLevel == 3)
                alertMsg = "Level 2:\nOpponents stunned for 1.5 sec\nMissles count 3";
            else if (multiMissleLevel == 4)
                alertMsg = "Level 3:\nOpponents stunned for 1.5 sec\nMissles count 4";
            else if (multiMissleLevel == 5)
                alertMsg = "Level 4:\nOpponents stunned for 2.0 sec\nMissles count 4";
            else if (multiMissleLevel == 6)
                alertMsg = "Level 5:\nOpponents stunned for 2.5 sec\nMissles count 5";

        }
        else if (itemId == SEEKERMISSLE_YELLOW_UP_REQUEST && seekerMissleLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= SEEKERMISSLE_YELLOW_UP_COST * seekerMissleLevel;

            // Same charge-then-increment order as the other upgrades.
            seekerMissleLevel++;

            PlayerPrefs.SetInt("seekerMissleLevel", seekerMissleLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (seekerMissleLevel == 2)
                alertMsg = "Level 1:\nOpponents stunned for 1.5 sec\nMissle range 100m";
            else if (seekerMissleLevel == 3)
                alertMsg = "Level 2:\nOpponents stunned for 1.5 sec\nMissle range 200m";
            else if (seekerMissleLevel == 4)
                alertMsg = "Level 3:\nOpponents stunned for 2.0 sec\nMissle range 200m";
            else if (seekerMissleLevel == 5)
                alertMsg = "Level 4:\nOpponents stunned for 2.0 sec\nMissle range 300m";
            else if (seekerMissleLevel == 6)
                alertMsg = "Level 5:\nOpponents stunned for 2.5 sec\nMissle range 300m";

        }
        else if (itemId == SUPERMISSLE_PURPLE_UP_REQUEST && superMissleLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= SUPERMISSLE_PURPLE_UP_COST * superMissleLevel;

            // Same charge-then-increment order as the other upgrades.
            superMissleLevel++;

            PlayerPrefs.SetInt("superMissleLevel", superMissleLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (superMissleLevel == 2)
                alertMsg = "Level 1:\nOpponents stunned for 1.0 sec\nMissle targets 3 opponents!";
            else if (superMissleLevel == 3)
                alertMsg = "Level 2:\nOpponents stunned for 1.5 sec\nMissle targets 3 opponents!";
            else if (superMissleLevel == 4)
                alertMsg = "Level 3:\nOpponents stunned for 1.5 sec\nMissle targets 4 opponents!";
            else if (superMissleLevel == 5)
                alertMsg = "Level 4:\nOpponents stunned for 2.0 sec\nMissle targets 4 opponents!";
            else if (superMissleLevel == 6)
                alertMsg = "Level 5:\nOpponents stunned for 2.5 sec\nMissle targets 4 opponents!";

        }
        else if (itemId == INVINCIBILITY_UP_REQUEST && invincibilityLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= INVINCIBILITY_UP_COST * invincibilityLevel;

            // Same charge-then-increment order as the other upgrades.
            invincibilityLevel++;

            PlayerPrefs.SetInt("invincibilityLevel", invincibilityLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (invincibilityLevel == 2)
                alertMsg = "Level 1:\nLasts for 1.0 sec";
            else if (invincibilityLevel == 3)
                alertMsg = "Level 2:\nLasts for 1.5 sec";
            else if (invincibilityLevel == 4)
                alertMsg = "Level 3:\nLasts for 2.0 sec";
            else if (invincibilityLevel == 5)
                alertMsg = "Level 4:\nLasts for 2.5 sec";
            else if (invincibilityLevel == 6)
                alertMsg = "Level 5:\nLasts for 3.0 sec";
        }
        else if (itemId == HYPERBARRIER_UP_REQUEST && hyperBarrierLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= HYPERBARRIER_UP_COST * hyperBarrierLevel;

            // Same charge-then-increment order as the other upgrades.
            hyperBarrierLevel++;

            PlayerPrefs.SetInt("hyperBarrierLevel", hyperBarrierLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (hyperBarrierLevel == 2)
                alertMsg = "Level 1:\nLasts for 3.5 sec";
            else if (hyperBarrierLevel == 3)
                alertMsg = "Level 2:\nLasts for 4.0 sec";
            else if (hyperBarrierLevel == 4)
                alertMsg = "Level 3:\nLasts for 4.5 sec";
            else if (hyperBarrierLevel == 5)
                alertMsg = "Level 4:\nLasts for 5.0 sec";
            else if (hyperBarrierLevel == 6)
                alertMsg = "Level 5:\nLasts for 5.5 sec";
        }
        else if (itemId == HIGHJUMP_UP_REQUEST && highJumpLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= HIGHJUMP_UP_COST * highJumpLevel;

            // Same charge-then-increment order as the other upgrades.
            highJumpLevel++;

            PlayerPrefs.SetInt("highJumpLevel", highJumpLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (highJumpLevel == 2)
                alertMsg = "Level 1:\nLasts for 0.5 sec";
            else if (highJumpLevel == 3)
                alertMsg = "Level 2:\nLasts for 0.75 sec";
            else if (highJumpLevel == 4)
                alertMsg = "Level 3:\nLasts for 1.0 sec";
            else if (highJumpLevel == 5)
                alertMsg = "Level 4:\nLasts for 1.25 sec";
            else if (highJumpLevel == 6)
                alertMsg = "Level 5:\nLasts for 1.5 sec";
        }
       else if (itemId == TIMESLOW_UP_REQUEST && timeSlowLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= TIMESLOW_UP_COST * timeSlowLevel;

            // Same charge-then-increment order as the other upgrades.
            timeSlowLevel++;

            PlayerPrefs.SetInt("timeSlowLevel", timeSlowLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (timeSlowLevel == 2)
                alertMsg = "Level 1:\nLasts for 1.5 sec";
            else if (timeSlowLevel == 3)
                alertMsg = "Level 2:\nLasts for 2.0 sec";
            else if (timeSlowLevel == 4)
                alertMsg = "Level 3:\nLasts for 2.5 sec";
            else if (timeSlowLevel == 5)
                alertMsg = "Level 4:\nLasts for 3.0 sec";
            else if (timeSlowLevel == 6)
                alertMsg = "Level 5:\nLasts for 3.5 sec";
        }
  else if (itemId == MAGNET_UP_REQUEST && magnetLevel < MAX_POW_LEVEL)
        {
            // set score data
            if (spendCoins)
                availableCoins -= MAGNET_UP_COST * magnetLevel;

            // Same charge-then-increment order as the other upgrades.
            magnetLevel++;

            PlayerPrefs.SetInt("magnetLevel", magnetLevel);
            PlayerPrefs.Save();

            UpdateShopUI();

            if (magnetLevel == 2)
                alertMsg = "Level 1:\nLasts for 6.0 sec";
            else if (magnetLevel == 3)
                alertMsg = "Level 2:\nLasts for 7.0 sec";
            else if (magnetLevel == 4)
                alertMsg = "Level 3:\nLasts for 8.0 sec";
            else if (magnetLevel == 5)
                alertMsg = "Level 4:\nLasts for 9.0 sec";
            else if (magnetLevel == 6)
                alertMsg = "Level 5:\nLasts for 10.0 sec";
        }
        else if (itemId == REMOVE_ADS_REQUEST)
        {
            // A flat cost that does not scale with any level, and no level field guards this
            // branch.
            if (spendCoins)
                availableCoins -= REMOVE_ADS_COST;

            RemoveAds();
        }
        else if (itemId == UNLOCK_PLAYER_02_SHEENA_REQUEST)
        {
            if (spendCoins)
                availableCoins -= UNLOCK_PLAYER_02_SHEENA_COST;

            // The racer to unlock is picked by the RacerHandler.SHEENA_PUNK constant.
            UnlockRacer(RacerHandler.SHEENA_PUNK);
        }

        if (alertMsg != string.Empty)
        {
            // The alert is shown only on PLATFORM_ANDROID; on any other platform the message is
            // built and dropped.
            if (devicePlatform == PLATFORM_ANDROID)
                EtceteraAndroid.showAlert("Level Up!", alertMsg, "Ok");
        }

        // sync available coins
        PlayerPrefs.SetInt("availableCoins", availableCoins);
        // This save runs on every call, even for unmatched ids, and it is the only place the
        // deducted balance is stored.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Dispatches on the exact text of the pressed button, so the labels used when alerts are
    /// raised must match these strings. "Ok" and any other label fall through and do nothing.
    /// </summary>
    private void AlertButtonClickedEvent(string positiveButton)
    {
        if (positiveButton == "Quit")
            Application.Quit();
        else if (positiveButton == "Retry")
        {
            AntiPiracyCheck();
            // After AntiPiracyCheck runs again, timer1 is set back to zero.
            timer1 = 0;
        }
        else if (positiveButton == "Clear")
            ClearUserData();
        else if (positiveButton == "Remove Now!")
        {
            // Passing true deducts REMOVE_ADS_COST from availableCoins before the unlock sound
            // plays.
            UnlockItem(REMOVE_ADS_REQUEST, true);
            AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
        }
        else if (positiveButton == "Unlock Now!")
        {
            // Passing true deducts UNLOCK_PLAYER_02_SHEENA_COST before the racer is unlocked.
            UnlockItem(UNLOCK_PLAYER_02_SHEENA_REQUEST, true);
            AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
        }
        else if (positiveButton == "Get Coins!")         // show shop coins page
        {
            // Prepares the coins button with 0 and starts a START_FADE_OUT screen transition with
            // 2.5f.
            buttonBuyCoinsScript.Init(0);
            shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 2.5f, 0);

            // Sets the sub-state to EXIT_STATE and records SHOP_COINS_STATE as the next main
            // state, so the loop leaves the item shop for the coins page.
            loopSubState = EXIT_STATE;
            loopNewState = SHOP_COINS_STATE;
        }
    }

    private void BillingSupportedEvent()
    {
        // Billing support is recorded before any query. The inventory query covers the five
        // PURCHASE_ID constants, and its result arrives in QueryInventorySucceededEvent.
        isInAppBillingSupported = true;

        // fetch product info
        GoogleIAB.queryInventory(new string[] { PURCHASE_ID_01, PURCHASE_ID_02, PURCHASE_ID_03, PURCHASE_ID_04, PURCHASE_ID_05 });
    }

    private void QueryInventorySucceededEvent(List<GooglePurchase> productList, List<GoogleSkuInfo> skuList)
    {
        // Each product still in the Purchased state is consumed. Items are granted only by
        // CompletePurchase after a successful consume, so this delivers purchases left unconsumed
        // earlier. skuList is not read.
        foreach (GooglePurchase productPurchase in productList)
        {
            if (productPurchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
            {
                GoogleIAB.consumeProduct(productPurchase.productId);
            }
        }
    }

    private void PurchaseSucceededEvent(GooglePurchase transaction)
    {
        // The alert and sound come right away, but coins or items are applied only in
        // ConsumePurchaseSucceededEvent once this consume succeeds.
        GoogleIAB.consumeProduct(transaction.productId);

        EtceteraAndroid.showAlert("Purchase Done", "Your recent purchased item has been received!", "Ok");
        AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
    }

    private void PurchaseFailedEvent(string error, int response)
    {
        // The error text and response code are ignored; the player sees the same message for every
        // failure.
        EtceteraAndroid.showAlert("Purchase Failed", "Your recent purchase has failed! Please try later.", "Ok");
    }

    public virtual void ConsumePurchaseSucceededEvent(GooglePurchase transaction)
    {
        // Every successful consume, whether after a new purchase or from the inventory query, is
        // completed by product id.
        CompletePurchase(transaction.productId);
    }

    /// <summary>
    /// A failed consume calls nothing, so CompletePurchase does not run for that product.
    /// </summary>
    public virtual void ConsumePurchaseFailedEvent(string error)
    {
    }

    // Chartboost
    private void DidCacheInterstitialEvent(string location)
    { }

    /// <summary>
    /// Empty handlers leave interstitial cache results without effect.
    /// </summary>
    private void DidFailToCacheInterstitialEvent(string location, string error)
    { }

    private void DidCacheMoreAppsEvent(string location)
    {
        // A finished cache shows nothing unless a more-apps request is pending.
        if (!requestMoreGames)
            return;

        // The flag is cleared first, so a later cache event cannot show the page a second time for
        // one request.
        requestMoreGames = false;

        // The page is shown only in MAIN_STATE; in any other state the pending request is dropped.
        if (loopMainState == MAIN_STATE)
            ChartboostAndroid.showMoreApps(location);

        // Caching again right away keeps content ready for the next request.
        ChartboostAndroid.cacheMoreApps(location);
    }

    private void DidFailToCacheMoreAppsEvent(string location, string error)
    {
        // When a pending request fails to cache in MAIN_STATE, a store search opens instead. The
        // flag is cleared whatever the state.
        if (requestMoreGames && loopMainState == MAIN_STATE)
            AndroidStoreFacade.OpenAndroidStore("market://search?q=pub:\"CyroLin Games\"");

        requestMoreGames = false;
    }

    private void DidCompleteRewardedVideoEvent(int rewardAmount)
    {
        // The balance is reloaded from PlayerPrefs before the reward is added, so the stored value
        // wins over the in-memory field. For example, a stored 120 plus a reward of 30 saves 150.
        availableCoins = PlayerPrefs.GetInt("availableCoins");
        availableCoins += rewardAmount;

        PlayerPrefs.SetInt("availableCoins", availableCoins);
        PlayerPrefs.Save();
    }

    private void DidFailToLoadRewardedVideoEvent(string location, string error)
    {
        // The alert appears only when requestVideo is set, and the flag is cleared so one failed
        // request shows one alert.
        if (requestVideo)
        {
            requestVideo = false;
            EtceteraAndroid.showAlert("Video Unavailable", "Please try again in a few minutes.", "Ok");
        }
    }

    /// <summary>
    /// Ad received and failed callbacks are left empty.
    /// </summary>
    private void InterstitialReceivedAdEvent()
    {
    }

    private void InterstitialFailedToReceiveAdEvent(string error)
    {
    }

    /// <summary>
    /// Empty; it does nothing when called.
    /// </summary>
    public virtual void Main()
    { }
}
