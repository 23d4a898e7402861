/*
 * Holds the shared state and scene references for a partial MonoBehaviour whose Start method reads
 * devicePlatform to choose per-platform setup. Static fields carry game-wide codes, flags, screen
 * values and coin counts that any class can read or set without a LoopHandler reference, and they
 * stay alive across scene loads until reset. Public instance fields are serialized by Unity and
 * wired to scene objects in the Inspector. Private colliders, button scripts, effects and timers
 * are not serialized, so they start at their C# defaults and must be assigned at runtime before
 * use. The constructor fills in prices, identifier strings and the fixed-size arrays that Unity
 * cannot fill from saved data.
 */
using System;
using UnityEngine;

[Serializable]
public partial class LoopHandler : MonoBehaviour {
	/// <summary>
	/// One of the platform codes that Start compares devicePlatform against. Each code must differ
	/// from the others, because the if/else chain runs only the first branch that matches. For
	/// example, if the Android and iOS codes were both 0, an iOS device would take the Android
	/// branch.
	/// </summary>
	[NonSerialized]
	public static int PLATFORM_IOS;

	/// <summary>
	/// Unity never stores static fields in a component's saved data, so these codes and flags live
	/// only in memory. The NonSerialized attribute makes that explicit; no saved value from the
	/// scene can ever overwrite them.
	/// </summary>
	[NonSerialized]
	public static int SPLASH_STATE;

	[NonSerialized]
	public static int ENTER_STATE;

	[NonSerialized]
	public static int HOW_TO_ON;

	[NonSerialized]
	public static int SET_TO_OFF;

	[NonSerialized]
	public static int LOW_QUALITY;

	[NonSerialized]
	public static float xWidth;

	[NonSerialized]
	public static float yHeight;

	/// <summary>
	/// Chooses which branch of Start runs. A value that matches none of the platform codes falls
	/// through every branch, and Start then does nothing.
	/// </summary>
	[NonSerialized]
	public static int devicePlatform;

	[NonSerialized]
	public static float deviceScreenAR;

	[NonSerialized]
	public static bool gameInPause;

	/// <summary>
	/// The need-flags are requests that any class can raise through the static field alone. Because
	/// they are static, a flag left set stays set through a scene reload until code clears it.
	/// </summary>
	[NonSerialized]
	public static bool needGamePauseState;

	[NonSerialized]
	public static bool needGameOverState;

	[NonSerialized]
	public static bool needOutOfRace;

	[NonSerialized]
	public static bool needHowToPlayPause;

	[NonSerialized]
	public static bool needPlaytimeScoreText;

	[NonSerialized]
	public static bool needCurrentMissionText;

	[NonSerialized]
	public static bool needNewTimeRecordFx;

	/// <summary>
	/// Unlike the nearby need-flags this is an int, so it can carry an amount and not only a yes/no
	/// request.
	/// </summary>
	[NonSerialized]
	public static int needNewCoinsRewards;

	[NonSerialized]
	public static bool needWpnItemButton;

	[NonSerialized]
	public static bool showingWpnItemButton;

	[NonSerialized]
	public static bool isInGameShopping;

	/// <summary>
	/// The constructor does not allocate this array, so it holds null until something assigns it.
	/// Indexing it before then throws a NullReferenceException.
	/// </summary>
	[NonSerialized]
	public static int[] howToTextsNeededList;

	[NonSerialized]
	public static Vector2 scaleFactors;

	/// <summary>
	/// Private instance fields are not serialized: they are private and have no SerializeField.
	/// Each starts at its C# default of 0, false, null or a zero vector, unless the constructor
	/// below sets it.
	/// </summary>
	private float timer1;

	private float timer2;

	private float stateTimer;

	private float angleRot1;

	private float scaleValue;

	private int needFxState;

	private Vector3 defaultTitleScale;

	private Vector3 defaultRemoveAdsButtonScale;

	private Vector3 defaultBuyCoinsButtonScale;

	private bool needInGameFadeIn;

	private String[] buttonLabels;

	private String[] button2Labels;

	private String IOS_APP_ID;

	private bool isAppLicensed;

	private bool isInAppBillingSupported;

	[NonSerialized]
	public static bool isTablet;

	private bool isBannerCreated;

	[NonSerialized]
	public static bool adsRemoved;

	[NonSerialized]
	public static int STANDARD;

	private bool requestMoreGames;

	private bool requestVideo;

	private float interstitialTimer;

	private float INTERSTITIAL_TTL;

	/// <summary>
	/// One of the Android identifiers that the constructor assigns, along with the Chartboost
	/// Android id and signature and the interstitial id.
	/// </summary>
	private String ADMOB_BANNER_ID_ANDROID;

	private String ADMOB_INTERSTITIAL_ID_ANDROID;

	/// <summary>
	/// The constructor does not assign this identifier, so it stays null until other code sets it.
	/// The same holds for the other iOS strings, for IOS_APP_ID and for the Windows identifier.
	/// </summary>
	private String ADMOB_BANNER_ID_IOS;

	private String ADMOB_INTERSTITIAL_ID_IOS;

	private String CHARTBOOST_APP_ID_ANDROID;

	private String CHARTBOOST_APP_SIGN_ANDROID;

	private String CHARTBOOST_APP_ID_IOS;

	private String CHARTBOOST_APP_SIGN_IOS;

	private String VUNGLE_APP_ID_WINDOWS;

	/// <summary>
	/// A single coin balance shared by every class through the static field, not a per-instance
	/// value.
	/// </summary>
	[NonSerialized]
	public static int availableCoins;

	[NonSerialized]
	public static int lastAvailableCoins;

	private int purchasedCoinsAmount;

	private bool needFetchingCoins;

	/// <summary>
	/// Five purchase identifiers, numbered 01 to 05 like the five buttonCoinsPurchase renderers,
	/// colliders and scripts. Each receives its string in the constructor.
	/// </summary>
	private String PURCHASE_ID_01;

	private String PURCHASE_ID_02;

	private String PURCHASE_ID_03;

	private String PURCHASE_ID_04;

	private String PURCHASE_ID_05;

	/// <summary>
	/// Set to 5000 in the constructor, the same amount as the player-two unlock.
	/// </summary>
	private int REMOVE_ADS_COST;

	private int UNLOCK_PLAYER_02_SHEENA_COST;

	/// <summary>
	/// One of eleven upgrade prices. The count matches the eleven buttonItemPurchase fields and the
	/// eleven textItemNNCost meshes. The constructor sets every one of them to 1000.
	/// </summary>
	private int COINS_LVL_UP_COST;

	private int STARS_FREQ_UP_COST;

	private int MISSLE_GREEN_UP_COST;

	private int MULTIMISSLE_RED_UP_COST;

	private int SEEKERMISSLE_YELLOW_UP_COST;

	private int SUPERMISSLE_PURPLE_UP_COST;

	private int INVINCIBILITY_UP_COST;

	private int HYPERBARRIER_UP_COST;

	private int HIGHJUMP_UP_COST;

	private int TIMESLOW_UP_COST;

	private int MAGNET_UP_COST;

	/// <summary>
	/// Set to 6 by the constructor.
	/// </summary>
	private int MAX_POW_LEVEL;

	/// <summary>
	/// Unity may run a MonoBehaviour constructor more than once, for example in the editor, and not
	/// always on the main thread. For that reason it sets only plain values and allocates arrays,
	/// and calls no Unity API. Unity then loads serialized fields over these values, but it leaves
	/// private fields and two-dimensional arrays untouched, so what is set here stays in place.
	/// </summary>
	public LoopHandler() {
		MAX_POW_LEVEL = 6;
		// Chained assignment runs from right to left. 1000 goes into SEEKERMISSLE_YELLOW_UP_COST
		// first, and the result passes leftward, so all five costs become 1000. The next line does
		// the same for the other six, giving eleven costs of 1000 in total.
		COINS_LVL_UP_COST = STARS_FREQ_UP_COST = MISSLE_GREEN_UP_COST = MULTIMISSLE_RED_UP_COST = SEEKERMISSLE_YELLOW_UP_COST = 1000;
		SUPERMISSLE_PURPLE_UP_COST = INVINCIBILITY_UP_COST = HYPERBARRIER_UP_COST = HIGHJUMP_UP_COST = TIMESLOW_UP_COST = MAGNET_UP_COST = 1000;
		// Both of these costs become 5000, five times the 1000 charged for any single upgrade.
		REMOVE_ADS_COST = UNLOCK_PLAYER_02_SHEENA_COST = 5000;
		PURCHASE_ID_01 = "YOUR_PURCHASE_ID_01";
		PURCHASE_ID_02 = "YOUR_PURCHASE_ID_02";
		PURCHASE_ID_03 = "YOUR_PURCHASE_ID_03";
		PURCHASE_ID_04 = "YOUR_PURCHASE_ID_04";
		PURCHASE_ID_05 = "YOUR_PURCHASE_ID_05";
		CHARTBOOST_APP_ID_ANDROID = "YOUR_CHARTBOOST_APP_ID_ANDROID";
		CHARTBOOST_APP_SIGN_ANDROID = "YOUR_CHARTBOOST_APP_SIGN_ANDROID";
		ADMOB_BANNER_ID_ANDROID = "YOUR_ADMOB_BANNER_ID_ANDROID";
		ADMOB_INTERSTITIAL_ID_ANDROID = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
		// Three slots, indices 0 to 2, each null until a BounceEffect is stored in it. Reading a
		// slot before that and calling into it throws a NullReferenceException.
		starsRewardScript = new BounceEffect[3];
		// Each grid has 100 slots, indices 0 to 9 in both dimensions, and every slot starts null.
		// Unity does not serialize two-dimensional arrays, so even though these grids are public,
		// the Inspector cannot fill them. Their contents exist only once code assigns them at
		// runtime.
		mainScreenMatrixUI = new ButtonStandardHandler[10, 10];
		settingsScreenMatrixUI = new ButtonStandardHandler[10, 10];
		gameHubScreenMatrixUI = new ButtonStandardHandler[10, 10];
		shopItems01ScreenMatrixUI = new ButtonStandardHandler[10, 10];
		shopItems02ScreenMatrixUI = new ButtonStandardHandler[10, 10];
		shopCoinsScreenMatrixUI = new ButtonStandardHandler[10, 10];
		playerSelectScreenMatrixUI = new ButtonStandardHandler[10, 10];
		worldSelectScreenMatrixUI = new ButtonStandardHandler[10, 10];
		stageSelectScreenMatrixUI = new ButtonStandardHandler[10, 10];
		playScreenMatrixUI = new ButtonStandardHandler[10, 10];
		pauseScreenMatrixUI = new ButtonStandardHandler[10, 10];
		gameoverScreenMatrixUI = new ButtonStandardHandler[10, 10];
	}

	[NonSerialized]
	private static int REMOVE_ADS_REQUEST;

	[NonSerialized]
	public static bool player02SheenaUnlocked;

	/// <summary>
	/// A public instance array without NonSerialized, so Unity serializes it. Its length and values
	/// come from the saved component data, not from this code.
	/// </summary>
	public int[] killSkeletonsTypeMissions;

	[NonSerialized]
	public static bool isGamepadConnected;

	private bool needAnalogNeutral;

	private int indexUI_I;

	private int indexUI_J;

	/// <summary>
	/// Public scene references like this one are serialized and set in the Inspector. If one is
	/// left empty there, it holds null at runtime.
	/// </summary>
	public Transform selectorUITransform;

	public SpriteRenderer selectorUIRenderer;

	/// <summary>
	/// Public, yet skipped by Unity serialization because it is two-dimensional. It holds only the
	/// 10-by-10 allocation the constructor makes.
	/// </summary>
	public ButtonStandardHandler[,] mainScreenMatrixUI;

	public ButtonStandardHandler[,] settingsScreenMatrixUI;

	public ButtonStandardHandler[,] gameHubScreenMatrixUI;

	public ButtonStandardHandler[,] shopItems01ScreenMatrixUI;

	public ButtonStandardHandler[,] shopItems02ScreenMatrixUI;

	public ButtonStandardHandler[,] shopCoinsScreenMatrixUI;

	public ButtonStandardHandler[,] playerSelectScreenMatrixUI;

	public ButtonStandardHandler[,] worldSelectScreenMatrixUI;

	public ButtonStandardHandler[,] stageSelectScreenMatrixUI;

	public ButtonStandardHandler[,] playScreenMatrixUI;

	public ButtonStandardHandler[,] pauseScreenMatrixUI;

	public ButtonStandardHandler[,] gameoverScreenMatrixUI;

	public SpriteRenderer eGameTitleRenderer;

	public SpriteRenderer[] eItemsRendererList;

	/// <summary>
	/// One level-renderer list for each of the eleven items, numbered to match eItemsRendererList
	/// entries and the eleven upgrade costs. Their lengths come from the Inspector.
	/// </summary>
	public SpriteRenderer[] eItem01LevelsRendererList;

	public SpriteRenderer[] eItem02LevelsRendererList;

	public SpriteRenderer[] eItem03LevelsRendererList;

	public SpriteRenderer[] eItem04LevelsRendererList;

	public SpriteRenderer[] eItem05LevelsRendererList;

	public SpriteRenderer[] eItem06LevelsRendererList;

	public SpriteRenderer[] eItem07LevelsRendererList;

	public SpriteRenderer[] eItem08LevelsRendererList;

	public SpriteRenderer[] eItem09LevelsRendererList;

	public SpriteRenderer[] eItem10LevelsRendererList;

	public SpriteRenderer[] eItem11LevelsRendererList;

	public SpriteRenderer eLoadingWorldRenderer;

	public SpriteRenderer eLoadingWorldEnvColor;

	public SpriteRenderer[] eLoadingStarsRendererList;

	public SpriteRenderer[] eStarsRewardRenderer;

	public SpriteRenderer eAccelerateRenderer;

	public SpriteRenderer bgStaticRenderer;

	public SpriteRenderer bgStaticBlackRenderer;

	public SpriteRenderer bgFadeToBlackRenderer;

	/// <summary>
	/// This is a MeshRenderer, unlike the SpriteRenderer used by the other buttons.
	/// SpriteRenderer-only members such as sprite or color are not available on it, so code that
	/// treats buttons uniformly through those members cannot include this one.
	/// </summary>
	public MeshRenderer buttonStartRenderer;

	public SpriteRenderer buttonMoreGamesRenderer;

	public SpriteRenderer buttonSocialGamingRenderer;

	public SpriteRenderer buttonSettingsRenderer;

	public SpriteRenderer buttonQuitRenderer;

	public SpriteRenderer buttonClearDataRenderer;

	public SpriteRenderer buttonMenu01Renderer;

	public SpriteRenderer buttonMenu02Renderer;

	public SpriteRenderer buttonResume01Renderer;

	public SpriteRenderer buttonResume02Renderer;

	public SpriteRenderer buttonResume03Renderer;

	public SpriteRenderer buttonRetryRenderer;

	public SpriteRenderer buttonNextStageRenderer;

	public SpriteRenderer buttonPauseRenderer;

	public SpriteRenderer buttonBack01Renderer;

	public SpriteRenderer buttonBack02Renderer;

	public SpriteRenderer buttonBack03Renderer;

	public SpriteRenderer buttonBack04Renderer;

	public SpriteRenderer buttonBack05Renderer;

	public SpriteRenderer buttonBack06Renderer;

	public SpriteRenderer buttonBack07Renderer;

	public SpriteRenderer buttonNext01Renderer;

	public SpriteRenderer buttonNext02Renderer;

	public SpriteRenderer buttonNext03Renderer;

	public SpriteRenderer buttonRaceRenderer;

	public SpriteRenderer buttonShop01Renderer;

	public SpriteRenderer buttonShop02Renderer;

	public SpriteRenderer buttonFreeCoinsRenderer;

	public SpriteRenderer buttonRemoveAdsRenderer;

	public SpriteRenderer buttonShareRenderer;

	public SpriteRenderer buttonBuyCoinsRenderer;

	public SpriteRenderer buttonShopExtenderRenderer;

	public SpriteRenderer buttonItemPurchase01Renderer;

	public SpriteRenderer buttonItemPurchase02Renderer;

	public SpriteRenderer buttonItemPurchase03Renderer;

	public SpriteRenderer buttonItemPurchase04Renderer;

	public SpriteRenderer buttonItemPurchase05Renderer;

	public SpriteRenderer buttonItemPurchase06Renderer;

	public SpriteRenderer buttonItemPurchase07Renderer;

	public SpriteRenderer buttonItemPurchase08Renderer;

	public SpriteRenderer buttonItemPurchase09Renderer;

	public SpriteRenderer buttonItemPurchase10Renderer;

	public SpriteRenderer buttonItemPurchase11Renderer;

	public SpriteRenderer buttonCoinsPurchase01Renderer;

	public SpriteRenderer buttonCoinsPurchase02Renderer;

	public SpriteRenderer buttonCoinsPurchase03Renderer;

	public SpriteRenderer buttonCoinsPurchase04Renderer;

	public SpriteRenderer buttonCoinsPurchase05Renderer;

	public SpriteRenderer buttonPlayerSelectRenderer;

	public SpriteRenderer buttonPlayerArrowLeftRenderer;

	public SpriteRenderer buttonPlayerArrowRightRenderer;

	public SpriteRenderer[] buttonPlayerSpeedRenderer;

	public SpriteRenderer[] buttonPlayerAccRenderer;

	public SpriteRenderer[] buttonPlayerGripRenderer;

	public SpriteRenderer buttonWorldSelectRenderer;

	public SpriteRenderer buttonWorldArrowLeftRenderer;

	public SpriteRenderer buttonWorldArrowRightRenderer;

	public SpriteRenderer buttonStage01SelectRenderer;

	public SpriteRenderer buttonStage02SelectRenderer;

	public SpriteRenderer buttonStage03SelectRenderer;

	public SpriteRenderer buttonStage04SelectRenderer;

	public SpriteRenderer buttonStage05SelectRenderer;

	public SpriteRenderer buttonStage06SelectRenderer;

	public SpriteRenderer buttonStage07SelectRenderer;

	public SpriteRenderer buttonStage08SelectRenderer;

	public SpriteRenderer buttonStage09SelectRenderer;

	public SpriteRenderer[] buttonStage01StarsRenderer;

	public SpriteRenderer[] buttonStage02StarsRenderer;

	public SpriteRenderer[] buttonStage03StarsRenderer;

	public SpriteRenderer[] buttonStage04StarsRenderer;

	public SpriteRenderer[] buttonStage05StarsRenderer;

	public SpriteRenderer[] buttonStage06StarsRenderer;

	public SpriteRenderer[] buttonStage07StarsRenderer;

	public SpriteRenderer[] buttonStage08StarsRenderer;

	public SpriteRenderer[] buttonStage09StarsRenderer;

	public SpriteRenderer buttonActionItemRenderer;

	/// <summary>
	/// Declared as the base Renderer type, so only members common to every renderer, such as
	/// enabled or material, can be used through it without a cast.
	/// </summary>
	public Renderer textBoostRenderer;

	public SpriteRenderer buttonHowToOnRenderer;

	public SpriteRenderer buttonMusicOnRenderer;

	public SpriteRenderer buttonSoundOnRenderer;

	public SpriteRenderer buttonHowToOffRenderer;

	public SpriteRenderer buttonMusicOffRenderer;

	public SpriteRenderer buttonSoundOffRenderer;

	/// <summary>
	/// These private transforms are not serialized and start null. Code must assign them at runtime
	/// before it reads their scale or position.
	/// </summary>
	private Transform eGameTitleTransform;

	private Transform buttonRemoveAdsTransform;

	private Transform buttonBuyCoinsTransform;

	/// <summary>
	/// The two GPlus colliders are public and come from the scene. The collider fields that follow
	/// are private, so they start null.
	/// </summary>
	public Collider2D buttonGPlusCloseCollider;

	public Collider2D buttonGPlusSignInCollider;

	/// <summary>
	/// Private and unserialized, like the ButtonStandardHandler and BounceEffect fields further
	/// down. Each stays null until runtime code looks it up and stores it, so any use that comes
	/// earlier throws a NullReferenceException.
	/// </summary>
	private Collider2D buttonStartCollider;

	private Collider2D buttonMoreGamesCollider;

	private Collider2D buttonSocialGamingCollider;

	private Collider2D buttonSettingsCollider;

	private Collider2D buttonQuitCollider;

	private Collider2D buttonClearDataCollider;

	private Collider2D buttonHowToOnCollider;

	private Collider2D buttonMusicOnCollider;

	private Collider2D buttonSoundOnCollider;

	private Collider2D buttonBack01Collider;

	private Collider2D buttonBack02Collider;

	private Collider2D buttonBack03Collider;

	private Collider2D buttonBack04Collider;

	private Collider2D buttonBack05Collider;

	private Collider2D buttonBack06Collider;

	private Collider2D buttonBack07Collider;

	private Collider2D buttonNext01Collider;

	private Collider2D buttonNext02Collider;

	private Collider2D buttonNext03Collider;

	private Collider2D buttonMenu01Collider;

	private Collider2D buttonMenu02Collider;

	private Collider2D buttonResume01Collider;

	private Collider2D buttonResume02Collider;

	private Collider2D buttonResume03Collider;

	private Collider2D buttonRetryCollider;

	private Collider2D buttonNextStageCollider;

	private Collider2D buttonPauseCollider;

	private Collider2D buttonRaceCollider;

	private Collider2D buttonShop01Collider;

	private Collider2D buttonShop02Collider;

	private Collider2D buttonFreeCoinsCollider;

	private Collider2D buttonRemoveAdsCollider;

	private Collider2D buttonShareCollider;

	private Collider2D buttonBuyCoinsCollider;

	private Collider2D buttonShopExtenderCollider;

	private Collider2D buttonItemPurchase01Collider;

	private Collider2D buttonItemPurchase02Collider;

	private Collider2D buttonItemPurchase03Collider;

	private Collider2D buttonItemPurchase04Collider;

	private Collider2D buttonItemPurchase05Collider;

	private Collider2D buttonItemPurchase06Collider;

	private Collider2D buttonItemPurchase07Collider;

	private Collider2D buttonItemPurchase08Collider;

	private Collider2D buttonItemPurchase09Collider;

	private Collider2D buttonItemPurchase10Collider;

	private Collider2D buttonItemPurchase11Collider;

	private Collider2D buttonCoinsPurchase01Collider;

	private Collider2D buttonCoinsPurchase02Collider;

	private Collider2D buttonCoinsPurchase03Collider;

	private Collider2D buttonCoinsPurchase04Collider;

	private Collider2D buttonCoinsPurchase05Collider;

	private Collider2D buttonPlayerSelectCollider;

	private Collider2D buttonPlayerArrowLeftCollider;

	private Collider2D buttonPlayerArrowRightCollider;

	private Collider2D buttonWorldSelectCollider;

	private Collider2D buttonWorldArrowLeftCollider;

	private Collider2D buttonWorldArrowRightCollider;

	private Collider2D buttonStage01SelectCollider;

	private Collider2D buttonStage02SelectCollider;

	private Collider2D buttonStage03SelectCollider;

	private Collider2D buttonStage04SelectCollider;

	private Collider2D buttonStage05SelectCollider;

	private Collider2D buttonStage06SelectCollider;

	private Collider2D buttonStage07SelectCollider;

	private Collider2D buttonStage08SelectCollider;

	private Collider2D buttonStage09SelectCollider;

	private Collider2D buttonActionItemCollider;

	/// <summary>
	/// One of the few effect scripts exposed publicly, together with frameCurrentMissionScript, so
	/// it is set in the Inspector. The other BounceEffect fields are private and assigned in code.
	/// </summary>
	public LogoEffectHandler logoEffectScript;

	public BounceEffect frameCurrentMissionScript;

	private BounceEffect loadingWorldScript;

	/// <summary>
	/// The constructor allocates this array with three null slots. Its entries sit alongside the
	/// public eStarsRewardRenderer list, whose length is set in the Inspector.
	/// </summary>
	private BounceEffect[] starsRewardScript;

	private BounceEffect buttonActionItemScript;

	private BounceEffect textStatTrackTimeScript;

	private BounceEffect textStatStarsCollectedScript;

	private BounceEffect textStatCoinsCollectedScript;

	/// <summary>
	/// The private ButtonStandardHandler fields start null. The constructor allocates only the
	/// grids, not these individual references.
	/// </summary>
	private ButtonStandardHandler buttonStartScript;

	private ButtonStandardHandler buttonMoreGamesScript;

	private ButtonStandardHandler buttonSocialGamingScript;

	private ButtonStandardHandler buttonSettingsScript;

	private ButtonStandardHandler buttonQuitScript;

	private ButtonStandardHandler buttonClearDataScript;

	private ButtonStandardHandler buttonHowToOnScript;

	private ButtonStandardHandler buttonMusicOnScript;

	private ButtonStandardHandler buttonSoundOnScript;

	private ButtonStandardHandler buttonBack01Script;

	private ButtonStandardHandler buttonBack02Script;

	private ButtonStandardHandler buttonBack03Script;

	private ButtonStandardHandler buttonBack04Script;

	private ButtonStandardHandler buttonBack05Script;

	private ButtonStandardHandler buttonBack06Script;

	private ButtonStandardHandler buttonBack07Script;

	private ButtonStandardHandler buttonNext01Script;

	private ButtonStandardHandler buttonNext02Script;

	private ButtonStandardHandler buttonNext03Script;

	private ButtonStandardHandler buttonMenu01Script;

	private ButtonStandardHandler buttonMenu02Script;

	private ButtonStandardHandler buttonResume01Script;

	private ButtonStandardHandler buttonResume02Script;

	private ButtonStandardHandler buttonResume03Script;

	private ButtonStandardHandler buttonRetryScript;

	private ButtonStandardHandler buttonNextStageScript;

	private ButtonStandardHandler buttonPauseScript;

	private ButtonStandardHandler buttonRaceScript;

	private ButtonStandardHandler buttonShop01Script;

	private ButtonStandardHandler buttonShop02Script;

	private ButtonStandardHandler buttonFreeCoinsScript;

	private ButtonStandardHandler buttonRemoveAdsScript;

	private ButtonStandardHandler buttonShareScript;

	private ButtonStandardHandler buttonBuyCoinsScript;

	private ButtonStandardHandler buttonShopExtenderScript;

	private ButtonStandardHandler buttonItemPurchase01Script;

	private ButtonStandardHandler buttonItemPurchase02Script;

	private ButtonStandardHandler buttonItemPurchase03Script;

	private ButtonStandardHandler buttonItemPurchase04Script;

	private ButtonStandardHandler buttonItemPurchase05Script;

	private ButtonStandardHandler buttonItemPurchase06Script;

	private ButtonStandardHandler buttonItemPurchase07Script;

	private ButtonStandardHandler buttonItemPurchase08Script;

	private ButtonStandardHandler buttonItemPurchase09Script;

	private ButtonStandardHandler buttonItemPurchase10Script;

	private ButtonStandardHandler buttonItemPurchase11Script;

	private ButtonStandardHandler buttonCoinsPurchase01Script;

	private ButtonStandardHandler buttonCoinsPurchase02Script;

	private ButtonStandardHandler buttonCoinsPurchase03Script;

	private ButtonStandardHandler buttonCoinsPurchase04Script;

	private ButtonStandardHandler buttonCoinsPurchase05Script;

	private ButtonStandardHandler buttonPlayerSelectScript;

	private ButtonStandardHandler buttonPlayerArrowLeftScript;

	private ButtonStandardHandler buttonPlayerArrowRightScript;

	private ButtonStandardHandler buttonWorldSelectScript;

	private ButtonStandardHandler buttonWorldArrowLeftScript;

	private ButtonStandardHandler buttonWorldArrowRightScript;

	private ButtonStandardHandler buttonStage01SelectScript;

	private ButtonStandardHandler buttonStage02SelectScript;

	private ButtonStandardHandler buttonStage03SelectScript;

	private ButtonStandardHandler buttonStage04SelectScript;

	private ButtonStandardHandler buttonStage05SelectScript;

	private ButtonStandardHandler buttonStage06SelectScript;

	private ButtonStandardHandler buttonStage07SelectScript;

	private ButtonStandardHandler buttonStage08SelectScript;

	private ButtonStandardHandler buttonStage09SelectScript;

	/// <summary>
	/// The private text handler fields start null and, being private, are not set from the
	/// Inspector.
	/// </summary>
	private SimpleTextHandler textPauseScript;

	private SimpleTextHandler textGameOverScript;

	private SimpleTextHandler textMissionsScript;

	private SimpleTextHandler textPlaytimeMsgScript;

	private SimpleTextHandler textPlaytimeScoreScript;

	private SimpleTextHandler textEnemyCountScript;

	/// <summary>
	/// Typed as ScoreOnScreenHandler rather than SimpleTextHandler, so members of SimpleTextHandler
	/// cannot be used through this field.
	/// </summary>
	private ScoreOnScreenHandler textEnemyScoreScript;

	/// <summary>
	/// Public TextMesh references set in the Inspector. Writing to their text property changes what
	/// is shown on screen.
	/// </summary>
	public TextMesh textLoading;

	public TextMesh textGamePadConnected;

	public TextMesh textCoinsAvailable01;

	public TextMesh textCoinsAvailable02;

	public TextMesh textCoinsAvailable03;

	public TextMesh textGameVersion;

	public TextMesh textSpecialThanks;

	/// <summary>
	/// Eleven cost texts, numbered like the eleven buttonItemPurchase fields and the eleven upgrade
	/// costs that the constructor sets.
	/// </summary>
	public TextMesh textItem01Cost;

	public TextMesh textItem02Cost;

	public TextMesh textItem03Cost;

	public TextMesh textItem04Cost;

	public TextMesh textItem05Cost;

	public TextMesh textItem06Cost;

	public TextMesh textItem07Cost;

	public TextMesh textItem08Cost;

	public TextMesh textItem09Cost;

	public TextMesh textItem10Cost;

	public TextMesh textItem11Cost;

	public TextMesh textShopExtender;

	public TextMesh textChoosePlayer;

	public TextMesh textChooseWorld;

	public TextMesh textChooseStage;

	public TextMesh textPlayerName;

	public TextMesh textWorldName;

	public TextMesh textWorldStarCount;

	public TextMesh textPause;

	public TextMesh textGameOver;

	public TextMesh textMissions;

	public TextMesh textStatCupName;

	public TextMesh textStatTrackId;

	public TextMesh textStatTrackTime;

	public TextMesh textStatPlayerPosition;

	public TextMesh textStatStarsCollected;

	public TextMesh textStatCoinsCollected;

	public TextMesh textRaceDistance;

	public TextMesh textRacePosition;

	public TextMesh textPlaytimeMsg;

	public TextMesh textPlaytimeScore;

	public TextMesh textItemName;

	public TextMesh textCoinsCount;

	public TextMesh textEnemyCount;

	public TextMesh textEnemyScore;

	public TextMesh textNewTimeRecord;

	public TextMesh textLoadingCupName;

	public TextMesh textLoadingTrackName;

	public TextMesh textLoadingTrackLength;

	public TextMesh textLoadingTrackTime;

	public TextMesh textCoinsReward01;

	public TextMesh textCoinsReward02;

	public TextMesh textCoinsReward03;

	public TextMesh textCurrentMission;

	public TextMesh textCurrentMission02;

	public TextMesh textMissionInfoMsg;

	public TextMesh textMissionRewardMsg;

	public TextMesh textMissionCoinsCount;

	public Sprite gplayControllerSprite;

	public Sprite gplaySignInSprite;

	public Sprite gameCenterSprite;

	/// <summary>
	/// Sprite lists whose length and order come from the Inspector. An index past the length throws
	/// an IndexOutOfRangeException.
	/// </summary>
	public Sprite[] coinsSpriteList;

	public Sprite[] itemsSpriteList;

	public Sprite[] playersSpriteList;

	public Sprite[] worldsSpriteList;

	public Sprite stageButtonUnlockedSprite;

	public Sprite stageButtonLockedSprite;

	public Sprite selectorSquareSprite;

	public Sprite selectorCircleSprite;

	public Sprite selectorRectSprite;

	public Sprite selectorRectRoundedSprite;

	public Sprite selectorArrowSprite;

	public Material textInfoIngame01Mat;

	public Material textInfoIngame02Mat;

	/// <summary>
	/// Like the other screen references below, this is public and set in the scene. A null entry
	/// fails only when code first uses it.
	/// </summary>
	public Transform splashScreenTransform;

	public ScreenTransition mainScreenTransitionScript;

	public ScreenTransition settingsScreenTransitionScript;

	public ScreenTransition gameHubScreenTransitionScript;

	public ScreenTransition playerSelectScreenTransitionScript;

	public ScreenTransition worldSelectScreenTransitionScript;

	public ScreenTransition stageSelectScreenTransitionScript;

	public ScreenTransition shopItemsScreenTransitionScript;

	public ScreenTransition shopCoinsScreenTransitionScript;

	public Transform playScreenTransform;

	public ScreenTransition pauseScreenTransitionScript;

	public ScreenTransition gameoverScreenTransitionScript;

	public ScreenTransition missionsScreenTransitionScript;

	public StageHandler stageScript;

	public HowToPlayManager howToManagerScript;

	public Transform eInGameLoadingTransform;

	public Transform selectedPlayer01UITransform;

	public Transform selectedPlayer02UITransform;

	private Transform objectTransform;

	private Transform cameraUITransform;

	private Camera cameraUI;

	/// <summary>
	/// The foreground renderer and its Transform are separate public references. Both must point at
	/// the same object in the Inspector for changes made through one to line up with the other.
	/// </summary>
	public SpriteRenderer energyBarBackgroundRenderer;

	public SpriteRenderer energyBarForegroundRenderer;

	public Transform energyBarForegroundTransform;
}
