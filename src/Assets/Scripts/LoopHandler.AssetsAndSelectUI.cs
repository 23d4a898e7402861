/*
 * Handles application pause and quit, loads and unloads menu and in-game assets, and fills the
 * gamepad navigation grids and the player, world and stage selection visuals for LoopHandler. A
 * pause only raises a request flag, while quitting and each load or unload pair hand the work to
 * AudioManager and howToManagerScript. UnloadUnusedGameAssets drops the social-button sprites the
 * current platform never shows, then frees memory through CleanUp. InitUIForGamepad reads
 * devicePlatform, adsRemoved, StageHandler.stageId and stagesStatus, so its grids reflect those
 * values at the moment it is called. The three Update methods read stagesStatus, whose 27 entries
 * are drawn as locked at -1 and as that many lit stars from 0 to 3.
 */
using System;

using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// A pause becomes only a request here: needGamePauseState is set, and the main loop is left to
    /// act on it. A resume (pause false) never clears the flag in this method.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
        if (loopMainState == PLAY_STATE && loopSubState == UPDATE_STATE)
        {
            // Each guard stops a second request from stacking: a pending game over takes
            // precedence over pause, and a game that is already paused or already has a pause
            // pending is left alone.
            if (pause && !needGameOverState && !needGamePauseState && !gameInPause)
                needGamePauseState = true;
        }

        if (devicePlatform == PLATFORM_WINDOWS)
        {
        }
    }

    /// <summary>
    /// The asset unloads at the end run on every platform, whichever platform branch is taken
    /// first.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        if (devicePlatform == PLATFORM_ANDROID)
        {
        }
        else if (devicePlatform == PLATFORM_IOS)
        {
        }
        else if (devicePlatform == PLATFORM_WINDOWS)
        {
        }

        // Menu assets are released before in-game ones. Both calls go through AudioManager, and
        // the second also goes through howToManagerScript.
        UnloadMenuAssets();
        UnloadInGameAssets();
    }

    /// <summary>
    /// Clears the sprite references of the social buttons the platform never shows, so CleanUp's
    /// Resources.UnloadUnusedAssets can release those textures once nothing else holds them.
    /// Android keeps only the two gplay sprites, iOS keeps only gameCenterSprite, and Windows keeps
    /// none. Any other platform, such as the editor, keeps all three. LoadMenuAssets reads these
    /// same fields, so its platform choice must stay in step with this one, or it would assign a
    /// null sprite.
    /// </summary>
    private void UnloadUnusedGameAssets()
    {
        if (devicePlatform == PLATFORM_ANDROID)
            gameCenterSprite = null;
        else if (devicePlatform == PLATFORM_IOS)
        {
            gplaySignInSprite = null;
            gplayControllerSprite = null;
        }
        else if (devicePlatform == PLATFORM_WINDOWS)
        {
            gplaySignInSprite = null;
            gplayControllerSprite = null;
            gameCenterSprite = null;
        }

        // The helpers drop their own unneeded references first, so that CleanUp, which runs last,
        // can free those assets in the same pass.
        SocialGaming.UnloadUnusedGameAssets();
        howToManagerScript.UnloadUnusedGameAssets();
        CleanUp();
    }

    /// <summary>
    /// Picks the social button sprite for the platform: Android and the editor get
    /// gplaySignInSprite, iOS gets gameCenterSprite, and Windows leaves the renderer as it is.
    /// </summary>
    private void LoadMenuAssets()
    {
        if (devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_EDITOR)
            buttonSocialGamingRenderer.sprite = gplaySignInSprite;
        else if (devicePlatform == PLATFORM_IOS)
            buttonSocialGamingRenderer.sprite = gameCenterSprite;
        else if (devicePlatform == PLATFORM_WINDOWS)
        {
        }

        AudioManager.LoadMenuAssets();
    }

    private void UnloadMenuAssets()
    {
        AudioManager.UnloadMenuAssets();
    }

    /// <summary>
    /// Loading and unloading mirror each other and touch AudioManager and howToManagerScript in the
    /// same order.
    /// </summary>
    private void LoadInGameAssets()
    {
        AudioManager.LoadInGameAssets();
        howToManagerScript.LoadInGameAssets();
    }

    private void UnloadInGameAssets()
    {
        AudioManager.UnloadInGameAssets();
        howToManagerScript.UnloadInGameAssets();
    }

    /// <summary>
    /// Static, so it can run without an instance. Resources.UnloadUnusedAssets frees assets that
    /// nothing in the scene or in scripts still references, and GC.Collect then forces a full
    /// managed collection, which can stall a frame if it is called during play.
    /// </summary>
    public static void CleanUp()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Fills each screen's navigation grid with the button scripts a gamepad cursor can land on. In
    /// every grid the second index starts at 3 or 4. A button is written into several neighbouring
    /// cells when it should be reachable from any of them; for example, the back button covers
    /// shopItems01 [0,4] through [0,8]. Cells skipped by a platform check keep whatever they held
    /// before. The ads cells and the stage-dependent cells are set to null explicitly, so calling
    /// this again after adsRemoved or StageHandler.stageId changes takes those buttons out of
    /// navigation.
    /// </summary>
    public virtual void InitUIForGamepad()
    {
        // On Windows the cells [0,4] and [0,5] are not written, and on iOS [3,4] and [3,5] are
        // not, so those platforms lose the start and social column or the start and quit column.
        if (devicePlatform != PLATFORM_WINDOWS) mainScreenMatrixUI[0, 4] = buttonStartScript;
        mainScreenMatrixUI[1, 4] = buttonStartScript;
        mainScreenMatrixUI[2, 4] = buttonStartScript;
        if (devicePlatform != PLATFORM_IOS) mainScreenMatrixUI[3, 4] = buttonStartScript;

        if (devicePlatform != PLATFORM_WINDOWS) mainScreenMatrixUI[0, 5] = buttonSocialGamingScript;
        mainScreenMatrixUI[1, 5] = buttonMoreGamesScript;
        mainScreenMatrixUI[2, 5] = buttonSettingsScript;
        if (devicePlatform != PLATFORM_IOS) mainScreenMatrixUI[3, 5] = buttonQuitScript;

        settingsScreenMatrixUI[0, 4] = buttonBack01Script;
        settingsScreenMatrixUI[1, 4] = buttonMusicOnScript;
        settingsScreenMatrixUI[2, 4] = buttonSoundOnScript;
        settingsScreenMatrixUI[3, 4] = buttonHowToOnScript;
        settingsScreenMatrixUI[1, 3] = buttonClearDataScript;
        settingsScreenMatrixUI[2, 3] = buttonClearDataScript;
        settingsScreenMatrixUI[3, 3] = buttonClearDataScript;

        gameHubScreenMatrixUI[0, 4] = buttonBack02Script;
        gameHubScreenMatrixUI[0, 5] = buttonBack02Script;
        gameHubScreenMatrixUI[0, 6] = buttonBack02Script;

        gameHubScreenMatrixUI[1, 4] = buttonRaceScript;
        gameHubScreenMatrixUI[1, 5] = buttonShop01Script;
        gameHubScreenMatrixUI[1, 6] = buttonFreeCoinsScript;

        // Outside iOS and Windows, the share button fills the diagonal [2,4], [3,5], [4,6]. On iOS
        // and Windows those same three cells go to the remove-ads button in the blocks below.
        if (devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[2, 4] = buttonShareScript;
        if (devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[3, 5] = buttonShareScript;
        if (devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[4, 6] = buttonShareScript;

        // Each of the three blocks picks one cell for remove-ads out of the same four cases.
        // Example: adsRemoved false on Android gives [2,7], [3,7] and [4,7], while adsRemoved true
        // on iOS sets [2,4], [3,5] and [4,6] to null, which leaves that diagonal empty.
        if (adsRemoved == false && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[2, 7] = buttonRemoveAdsScript;
        else if (adsRemoved == false && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[2, 4] = buttonRemoveAdsScript;
        else if (adsRemoved == true && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[2, 4] = null;
        else if (adsRemoved == true && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[2, 7] = null;

        if (adsRemoved == false && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[3, 7] = buttonRemoveAdsScript;
        else if (adsRemoved == false && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[3, 5] = buttonRemoveAdsScript;
        else if (adsRemoved == true && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[3, 5] = null;
        else if (adsRemoved == true && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[3, 7] = null;

        if (adsRemoved == false && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[4, 7] = buttonRemoveAdsScript;
        else if (adsRemoved == false && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[4, 6] = buttonRemoveAdsScript;
        else if (adsRemoved == true && (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_WINDOWS))
            gameHubScreenMatrixUI[4, 6] = null;
        else if (adsRemoved == true && devicePlatform != PLATFORM_IOS && devicePlatform != PLATFORM_WINDOWS)
            gameHubScreenMatrixUI[4, 7] = null;

        shopItems01ScreenMatrixUI[0, 4] = buttonBack06Script;
        shopItems01ScreenMatrixUI[0, 5] = buttonBack06Script;
        shopItems01ScreenMatrixUI[0, 6] = buttonBack06Script;
        shopItems01ScreenMatrixUI[0, 7] = buttonBack06Script;
        shopItems01ScreenMatrixUI[0, 8] = buttonBack06Script;
        shopItems01ScreenMatrixUI[1, 4] = buttonItemPurchase01Script;
        shopItems01ScreenMatrixUI[1, 5] = buttonItemPurchase03Script;
        shopItems01ScreenMatrixUI[1, 6] = buttonItemPurchase05Script;
        shopItems01ScreenMatrixUI[2, 4] = buttonItemPurchase02Script;
        shopItems01ScreenMatrixUI[2, 5] = buttonItemPurchase04Script;
        shopItems01ScreenMatrixUI[2, 6] = buttonItemPurchase06Script;

        // On Windows the buy-coins column [3,4] to [3,8] of the first item shop is left unfilled.
        if (devicePlatform != PLATFORM_WINDOWS) shopItems01ScreenMatrixUI[3, 4] = buttonBuyCoinsScript;
        if (devicePlatform != PLATFORM_WINDOWS) shopItems01ScreenMatrixUI[3, 5] = buttonBuyCoinsScript;
        if (devicePlatform != PLATFORM_WINDOWS) shopItems01ScreenMatrixUI[3, 6] = buttonBuyCoinsScript;
        if (devicePlatform != PLATFORM_WINDOWS) shopItems01ScreenMatrixUI[3, 7] = buttonBuyCoinsScript;
        if (devicePlatform != PLATFORM_WINDOWS) shopItems01ScreenMatrixUI[3, 8] = buttonBuyCoinsScript;

        // The shop extender can be reached from two cells, [1,7] and [2,8].
        shopItems01ScreenMatrixUI[1, 7] = buttonShopExtenderScript;
        shopItems01ScreenMatrixUI[2, 8] = buttonShopExtenderScript;

        shopItems02ScreenMatrixUI[0, 4] = buttonBack06Script;
        shopItems02ScreenMatrixUI[0, 5] = buttonBack06Script;
        shopItems02ScreenMatrixUI[0, 6] = buttonBack06Script;
        shopItems02ScreenMatrixUI[0, 7] = buttonBack06Script;
        shopItems02ScreenMatrixUI[0, 8] = buttonBack06Script;
        shopItems02ScreenMatrixUI[1, 4] = buttonItemPurchase07Script;
        shopItems02ScreenMatrixUI[1, 5] = buttonItemPurchase09Script;
        shopItems02ScreenMatrixUI[1, 6] = buttonItemPurchase11Script;
        shopItems02ScreenMatrixUI[2, 4] = buttonItemPurchase08Script;
        shopItems02ScreenMatrixUI[2, 5] = buttonItemPurchase10Script;
        // Unlike the first item shop, this grid fills the buy-coins column on every platform, and
        // it has no purchase button at [2,6].
        shopItems02ScreenMatrixUI[3, 4] = buttonBuyCoinsScript;
        shopItems02ScreenMatrixUI[3, 5] = buttonBuyCoinsScript;
        shopItems02ScreenMatrixUI[3, 6] = buttonBuyCoinsScript;
        shopItems02ScreenMatrixUI[3, 7] = buttonBuyCoinsScript;
        shopItems02ScreenMatrixUI[3, 8] = buttonBuyCoinsScript;
        shopItems02ScreenMatrixUI[1, 7] = buttonShopExtenderScript;
        shopItems02ScreenMatrixUI[2, 8] = buttonShopExtenderScript;

        shopCoinsScreenMatrixUI[0, 4] = buttonBack07Script;
        shopCoinsScreenMatrixUI[0, 5] = buttonBack07Script;
        shopCoinsScreenMatrixUI[0, 6] = buttonBack07Script;
        shopCoinsScreenMatrixUI[0, 7] = buttonBack07Script;
        shopCoinsScreenMatrixUI[0, 8] = buttonBack07Script;
        shopCoinsScreenMatrixUI[1, 4] = buttonCoinsPurchase01Script;
        shopCoinsScreenMatrixUI[1, 5] = buttonCoinsPurchase02Script;
        shopCoinsScreenMatrixUI[1, 6] = buttonCoinsPurchase03Script;
        shopCoinsScreenMatrixUI[1, 7] = buttonCoinsPurchase04Script;
        shopCoinsScreenMatrixUI[1, 8] = buttonCoinsPurchase05Script;

        // The player and world selection screens share one layout: back at [0,4], next at [2,4],
        // and left arrow, select and right arrow across [0,3], [1,3] and [2,3].
        playerSelectScreenMatrixUI[0, 4] = buttonBack03Script;
        playerSelectScreenMatrixUI[2, 4] = buttonNext01Script;
        playerSelectScreenMatrixUI[0, 3] = buttonPlayerArrowLeftScript;
        playerSelectScreenMatrixUI[1, 3] = buttonPlayerSelectScript;
        playerSelectScreenMatrixUI[2, 3] = buttonPlayerArrowRightScript;

        worldSelectScreenMatrixUI[0, 4] = buttonBack04Script;
        worldSelectScreenMatrixUI[2, 4] = buttonNext02Script;
        worldSelectScreenMatrixUI[0, 3] = buttonWorldArrowLeftScript;
        worldSelectScreenMatrixUI[1, 3] = buttonWorldSelectScript;
        worldSelectScreenMatrixUI[2, 3] = buttonWorldArrowRightScript;

        stageSelectScreenMatrixUI[0, 4] = buttonBack05Script;
        stageSelectScreenMatrixUI[0, 5] = buttonBack05Script;
        stageSelectScreenMatrixUI[0, 6] = buttonBack05Script;

        // The next-button cells [4,4] to [4,6] are filled only while a stage is selected. When
        // stageId equals StageHandler.NONE they are nulled, so the cursor cannot reach them.
        if (StageHandler.stageId != StageHandler.NONE) stageSelectScreenMatrixUI[4, 4] = buttonNext03Script;
        else stageSelectScreenMatrixUI[4, 4] = null;
        if (StageHandler.stageId != StageHandler.NONE) stageSelectScreenMatrixUI[4, 5] = buttonNext03Script;
        else stageSelectScreenMatrixUI[4, 5] = null;
        if (StageHandler.stageId != StageHandler.NONE) stageSelectScreenMatrixUI[4, 6] = buttonNext03Script;
        else stageSelectScreenMatrixUI[4, 6] = null;

        stageSelectScreenMatrixUI[1, 4] = buttonStage01SelectScript;
        stageSelectScreenMatrixUI[2, 4] = buttonStage02SelectScript;
        stageSelectScreenMatrixUI[3, 4] = buttonStage03SelectScript;
        stageSelectScreenMatrixUI[1, 5] = buttonStage04SelectScript;
        stageSelectScreenMatrixUI[2, 5] = buttonStage05SelectScript;
        stageSelectScreenMatrixUI[3, 5] = buttonStage06SelectScript;
        stageSelectScreenMatrixUI[1, 6] = buttonStage07SelectScript;
        stageSelectScreenMatrixUI[2, 6] = buttonStage08SelectScript;
        stageSelectScreenMatrixUI[3, 6] = buttonStage09SelectScript;

        // The play grid holds only the resume button at [0,4], and the pause grid places menu and
        // resume side by side at [0,4] and [1,4].
        playScreenMatrixUI[0, 4] = buttonResume02Script;
        pauseScreenMatrixUI[0, 4] = buttonMenu01Script;
        pauseScreenMatrixUI[1, 4] = buttonResume01Script;
        gameoverScreenMatrixUI[0, 4] = buttonMenu02Script;
        gameoverScreenMatrixUI[1, 4] = buttonRetryScript;

        // The next-stage cell is filled only when stageId lies from 0 up to just below
        // StageHandler.STAGE_ID_27 and stagesStatus at that index is 0 or more. Because &&
        // evaluates left to right, stagesStatus is never read for an out-of-range id.
        if (StageHandler.stageId >= 0 && StageHandler.stageId < StageHandler.STAGE_ID_27 &&
            stagesStatus[StageHandler.stageId] >= 0) gameoverScreenMatrixUI[2, 4] = buttonNextStageScript;
        else gameoverScreenMatrixUI[2, 4] = null;
        // On the game-over screen the shop button spans [0,3] to [2,3], so it can be reached from
        // under any of the three buttons.
        gameoverScreenMatrixUI[0, 3] = buttonShop02Script;
        gameoverScreenMatrixUI[1, 3] = buttonShop02Script;
        gameoverScreenMatrixUI[2, 3] = buttonShop02Script;
    }

    //***** PLAYER UI *************************************************
    private void UpdatePlayerUI()
    {
        // Turns on the first n of the four indicator renderers for each stat and turns off the
        // rest: FOX_ROCK shows 3 speed, 3 acceleration and 3 grip, and SHEENA_PUNK shows 2, 3 and
        // 4. Any other selectedPlayer leaves all twelve renderers unchanged. Each array needs at
        // least four entries.
        if (StageHandler.selectedPlayer == RacerHandler.FOX_ROCK)
        {
            buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
            buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
            buttonPlayerSpeedRenderer[2].gameObject.SetActive(true);
            buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);
            buttonPlayerAccRenderer[0].gameObject.SetActive(true);
            buttonPlayerAccRenderer[1].gameObject.SetActive(true);
            buttonPlayerAccRenderer[2].gameObject.SetActive(true);
            buttonPlayerAccRenderer[3].gameObject.SetActive(false);
            buttonPlayerGripRenderer[0].gameObject.SetActive(true);
            buttonPlayerGripRenderer[1].gameObject.SetActive(true);
            buttonPlayerGripRenderer[2].gameObject.SetActive(true);
            buttonPlayerGripRenderer[3].gameObject.SetActive(false);
        }
        else if (StageHandler.selectedPlayer == RacerHandler.SHEENA_PUNK)
        {
            buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
            buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
            buttonPlayerSpeedRenderer[2].gameObject.SetActive(false);
            buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);
            buttonPlayerAccRenderer[0].gameObject.SetActive(true);
            buttonPlayerAccRenderer[1].gameObject.SetActive(true);
            buttonPlayerAccRenderer[2].gameObject.SetActive(true);
            buttonPlayerAccRenderer[3].gameObject.SetActive(false);
            buttonPlayerGripRenderer[0].gameObject.SetActive(true);
            buttonPlayerGripRenderer[1].gameObject.SetActive(true);
            buttonPlayerGripRenderer[2].gameObject.SetActive(true);
            buttonPlayerGripRenderer[3].gameObject.SetActive(true);
        }
    }

    //***** WORLD UI **************************************************
    private void UpdateWorldUI()
    {
        // Counts stars for the current cup only. Each cup owns a block of nine entries in
        // stagesStatus: Beach 0 to 8, Mountain 9 to 17 and City 18 to 26. Only positive values are
        // summed, so -1 and 0 add nothing. worldsSpriteList needs at least three entries, indexed
        // 0, 1 and 2 in cup order.
        var totalStars = 0;
        var i = 0;
        if (StageHandler.raceCup == StageHandler.BEACH_CUP)
        {
            textWorldName.text = "Beach Cup";
            buttonWorldSelectRenderer.sprite = worldsSpriteList[0];
            StageHandler.raceCup = StageHandler.BEACH_CUP;
            for (i = 0; i < 9; i++)
            {
                if (stagesStatus[i] > 0) totalStars += stagesStatus[i];
            }
        }
        else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
        {
            textWorldName.text = "Mountain Cup";
            buttonWorldSelectRenderer.sprite = worldsSpriteList[1];
            StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;
            for (i = 9; i < 18; i++)
            {
                if (stagesStatus[i] > 0) totalStars += stagesStatus[i];
            }
        }
        else if (StageHandler.raceCup == StageHandler.CITY_CUP)
        {
            textWorldName.text = "City Cup";
            buttonWorldSelectRenderer.sprite = worldsSpriteList[2];
            StageHandler.raceCup = StageHandler.CITY_CUP;
            for (i = 18; i < 27; i++)
            {
                if (stagesStatus[i] > 0) totalStars += stagesStatus[i];
            }
        }

        // With values up to 3 across nine stages, the total reaches at most 27. Example: statuses
        // 3, 2, 0 and then six -1 entries give 5, shown as "5/27". If raceCup matches no cup, this
        // label still becomes "0/27", while the name and sprite keep their previous values.
        textWorldStarCount.text = string.Empty + totalStars + "/27";
    }

    //***** STAGE UI **************************************************
    private void UpdateStageUI()
    {
        // Draws the nine stage buttons for the current cup, reusing the same nine renderer sets
        // for every cup. The loop index walks that cup's block of stagesStatus, and the index
        // minus the block start picks the button. For example, entry 11 in the Mountain block uses
        // button 03.
        var i = 0;
        SpriteRenderer stageButtonRenderer = null;
        SpriteRenderer[] stageStarsRenderers = null;
        if (StageHandler.raceCup == StageHandler.BEACH_CUP)
        {
            for (i = 0; i < 9; i++)
            {
                if (i == 0)
                {
                    stageButtonRenderer = buttonStage01SelectRenderer;
                    stageStarsRenderers = buttonStage01StarsRenderer;
                }
                else if (i == 1)
                {
                    stageButtonRenderer = buttonStage02SelectRenderer;
                    stageStarsRenderers = buttonStage02StarsRenderer;
                }
                else if (i == 2)
                {
                    stageButtonRenderer = buttonStage03SelectRenderer;
                    stageStarsRenderers = buttonStage03StarsRenderer;
                }
                else if (i == 3)
                {
                    stageButtonRenderer = buttonStage04SelectRenderer;
                    stageStarsRenderers = buttonStage04StarsRenderer;
                }
                else if (i == 4)
                {
                    stageButtonRenderer = buttonStage05SelectRenderer;
                    stageStarsRenderers = buttonStage05StarsRenderer;
                }
                else if (i == 5)
                {
                    stageButtonRenderer = buttonStage06SelectRenderer;
                    stageStarsRenderers = buttonStage06StarsRenderer;
                }
                else if (i == 6)
                {
                    stageButtonRenderer = buttonStage07SelectRenderer;
                    stageStarsRenderers = buttonStage07StarsRenderer;
                }
                else if (i == 7)
                {
                    stageButtonRenderer = buttonStage08SelectRenderer;
                    stageStarsRenderers = buttonStage08StarsRenderer;
                }
                else if (i == 8)
                {
                    stageButtonRenderer = buttonStage09SelectRenderer;
                    stageStarsRenderers = buttonStage09StarsRenderer;
                }

                // Status -1 gives the locked sprite and three dimmed stars. Statuses 0 to 3 give
                // the unlocked sprite, with that many stars white and the rest dimmed to 0.3 grey.
                // Example: status 2 lights stars 0 and 1 and dims star 2. A value outside -1 to 3
                // leaves the button as it was last drawn.
                if (stagesStatus[i] == -1)
                {
                    stageButtonRenderer.sprite = stageButtonLockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 0)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 1)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 2)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 3)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = Color.white;
                }
            }
        }
        else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
        {
            // Same drawing as the Beach block, shifted to stagesStatus entries 9 to 17.
            for (i = 9; i < 18; i++)
            {
                if (i == 9)
                {
                    stageButtonRenderer = buttonStage01SelectRenderer;
                    stageStarsRenderers = buttonStage01StarsRenderer;
                }
                else if (i == 10)
                {
                    stageButtonRenderer = buttonStage02SelectRenderer;
                    stageStarsRenderers = buttonStage02StarsRenderer;
                }
                else if (i == 11)
                {
                    stageButtonRenderer = buttonStage03SelectRenderer;
                    stageStarsRenderers = buttonStage03StarsRenderer;
                }
                else if (i == 12)
                {
                    stageButtonRenderer = buttonStage04SelectRenderer;
                    stageStarsRenderers = buttonStage04StarsRenderer;
                }
                else if (i == 13)
                {
                    stageButtonRenderer = buttonStage05SelectRenderer;
                    stageStarsRenderers = buttonStage05StarsRenderer;
                }
                else if (i == 14)
                {
                    stageButtonRenderer = buttonStage06SelectRenderer;
                    stageStarsRenderers = buttonStage06StarsRenderer;
                }
                else if (i == 15)
                {
                    stageButtonRenderer = buttonStage07SelectRenderer;
                    stageStarsRenderers = buttonStage07StarsRenderer;
                }
                else if (i == 16)
                {
                    stageButtonRenderer = buttonStage08SelectRenderer;
                    stageStarsRenderers = buttonStage08StarsRenderer;
                }
                else if (i == 17)
                {
                    stageButtonRenderer = buttonStage09SelectRenderer;
                    stageStarsRenderers = buttonStage09StarsRenderer;
                }

                if (stagesStatus[i] == -1)
                {
                    stageButtonRenderer.sprite = stageButtonLockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 0)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 1)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 2)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 3)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = Color.white;
                }
            }
        }
        else if (StageHandler.raceCup == StageHandler.CITY_CUP)
        {
            // Same drawing again, for entries 18 to 26.
            for (i = 18; i < 27; i++)
            {
                if (i == 18)
                {
                    stageButtonRenderer = buttonStage01SelectRenderer;
                    stageStarsRenderers = buttonStage01StarsRenderer;
                }
                else if (i == 19)
                {
                    stageButtonRenderer = buttonStage02SelectRenderer;
                    stageStarsRenderers = buttonStage02StarsRenderer;
                }
                else if (i == 20)
                {
                    stageButtonRenderer = buttonStage03SelectRenderer;
                    stageStarsRenderers = buttonStage03StarsRenderer;
                }
                else if (i == 21)
                {
                    stageButtonRenderer = buttonStage04SelectRenderer;
                    stageStarsRenderers = buttonStage04StarsRenderer;
                }
                else if (i == 22)
                {
                    stageButtonRenderer = buttonStage05SelectRenderer;
                    stageStarsRenderers = buttonStage05StarsRenderer;
                }
                else if (i == 23)
                {
                    stageButtonRenderer = buttonStage06SelectRenderer;
                    stageStarsRenderers = buttonStage06StarsRenderer;
                }
                else if (i == 24)
                {
                    stageButtonRenderer = buttonStage07SelectRenderer;
                    stageStarsRenderers = buttonStage07StarsRenderer;
                }
                else if (i == 25)
                {
                    stageButtonRenderer = buttonStage08SelectRenderer;
                    stageStarsRenderers = buttonStage08StarsRenderer;
                }
                else if (i == 26)
                {
                    stageButtonRenderer = buttonStage09SelectRenderer;
                    stageStarsRenderers = buttonStage09StarsRenderer;
                }

                if (stagesStatus[i] == -1)
                {
                    stageButtonRenderer.sprite = stageButtonLockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 0)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 1)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = new Color(0.3f, 0.3f, 0.3f);
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 2)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = new Color(0.3f, 0.3f, 0.3f);
                }
                else if (stagesStatus[i] == 3)
                {
                    stageButtonRenderer.sprite = stageButtonUnlockedSprite;
                    stageStarsRenderers[0].color = Color.white;
                    stageStarsRenderers[1].color = Color.white;
                    stageStarsRenderers[2].color = Color.white;
                }
            }
        }

        // The selection is reset every time this screen is drawn, even when raceCup matched no
        // cup. The check below therefore always passes: it hides the next button and calls
        // Clear(true) on all nine stage buttons.
        StageHandler.stageId = NONE;
        
        if (StageHandler.stageId == NONE)
        {
            buttonNext03Renderer.gameObject.SetActive(false);
            buttonStage01SelectScript.Clear(true);
            buttonStage02SelectScript.Clear(true);
            buttonStage03SelectScript.Clear(true);
            buttonStage04SelectScript.Clear(true);
            buttonStage05SelectScript.Clear(true);
            buttonStage06SelectScript.Clear(true);
            buttonStage07SelectScript.Clear(true);
            buttonStage08SelectScript.Clear(true);
            buttonStage09SelectScript.Clear(true);
        }
    }
}
