/*
 * Spawns pooled track pieces ahead of a generation point as the game runs: obstacles, big faces,
 * ramps, stars, bonus boxes and coin trails. Init instantiates fixed-size pools of each prefab
 * under this object, then holds the component off for a second through LevelUp; SetGenPoint must
 * supply the point before Update does anything. Each frame Update measures how far the point has
 * moved along the generation axis since each kind was last placed. When spacing,
 * LevelsConfigurator rolls and a GameUtility.SphereCast clearance test allow, it places a free
 * pooled element. Categories run in a fixed order and share lastGeneratedElementPos, so each
 * placement pushes back the next category's spacing check.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 168
#pragma warning disable 219

public class ElementsGenerator : MonoBehaviour {
    
    /// <summary>
    /// Gap along the generation axis, measured from lastCoinsGenerationPos, that must open after a
    /// finished coin run before another run may start.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_COINS_GEN_DIST = 125.0f;
    
    /// <summary>
    /// Base step for stars; Update turns it into 250 * (7 - LoopHandler.starsLevel), so level 1
    /// needs 1500 units since the last star and level 6 needs 250.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_STARS_GEN_DIST = 250.0f;
    
    /// <summary>
    /// Minimum travel since the last bonus box, or since the element that lastBoxPos was snapped to
    /// after a failed roll.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_BOX_GEN_DIST = 150.0f;
    
    /// <summary>
    /// Longest coin run, compared with the straight-line distance from firstCoinPos to lastCoinPos;
    /// once exceeded, the run state is reset.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_COINS_GEN_LENGHT = 100.0f;
    
    /// <summary>
    /// Minimum gap from the newest element of any kind before an obstacle, big face, ramp, star or
    /// box may be placed; coins skip it while the newest element is itself a coin.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_DIST_BTW_ELEMENTS = 4.0f;
    
    /// <summary>
    /// Spacing between consecutive coins in a run; static and mutable, and each reset path in this
    /// class sets it back to 4.
    /// </summary>
    [System.NonSerialized]
    public static float DEFAULT_DIST_BTW_COINS = 4.0f;

    /// <summary>
    /// Vertical offset added to each prefab's own y when an element is placed; static so other code
    /// can shift spawn height, and Clear sets it back to 0.
    /// </summary>
    [System.NonSerialized]
    public static float currentYGenPos;

    /// <summary>
    /// Marks "nothing placed yet". Distances are taken on one axis only, so against this point the
    /// first checks measure the generation point's own z (or x): a point at z -200 gives 200.
    /// </summary>
    [System.NonSerialized]
    public static Vector3 DEFAULT_POINT = new Vector3(0.0f, 1000.0f, 0.0f);
    
    /// <summary>
    /// Lane indices; RIGHT_LANE is 1 and MIDDLE_LANE is 2, so the values do not run left to right.
    /// </summary>
    [System.NonSerialized]
    public static int NO_LANE = -1;
    
    [System.NonSerialized]
    public static int LEFT_LANE = 0;
    
    [System.NonSerialized]
    public static int RIGHT_LANE = 1;
    
    [System.NonSerialized]
    public static int MIDDLE_LANE = 2;
    
    /// <summary>
    /// COIN_TYPE is 0, the default of lastGeneratedElementType, so before any placement and after
    /// Clear the coin check treats the newest element as a coin and skips the general spacing rule.
    /// </summary>
    [System.NonSerialized]
    public static int COIN_TYPE = 0;

    [System.NonSerialized]
    public static int STAR_TYPE = 1;
    
    [System.NonSerialized]
    public static int BOX_TYPE = 2;
    
    [System.NonSerialized]
    public static int OBSTACLE_TYPE = 3;
    
    /// <summary>
    /// Coin modes: CENTER, LEFT and RIGHT use the middle, mid-left and mid-right lane x; CENTER_LX
    /// and CENTER_RX use half of the mid-left or mid-right x. Update switches among these five
    /// after every six coins.
    /// </summary>
    [System.NonSerialized]
    public static int COINS_MODE_LEFT = 1;
    
    [System.NonSerialized]
    public static int COINS_MODE_RIGHT = 2;
    
    [System.NonSerialized]
    public static int COINS_MODE_WAVE_CT = 3;
    
    [System.NonSerialized]
    public static int COINS_MODE_WAVE_LX = 4;
    
    [System.NonSerialized]
    public static int COINS_MODE_WAVE_RX = 5;
    
    [System.NonSerialized]
    public static int COINS_MODE_CENTER_LX = 6;
    
    [System.NonSerialized]
    public static int COINS_MODE_CENTER_RX = 7;
    
    [System.NonSerialized]
    public static int COINS_MODE_CENTER = 0;
    
    /// <summary>
    /// Static switch read by Update; while false, Update resets the coin run each frame. Init sets
    /// it true and Clear sets it false.
    /// </summary>
    [System.NonSerialized]
    public static bool generationEnabled = true;
    
    /// <summary>
    /// Position of the most recent placement of any kind; distFromLast, which gates every category,
    /// is measured from it.
    /// </summary>
    Vector3 lastGeneratedElementPos = DEFAULT_POINT;
    
    int lastGeneratedElementType;
    
    /// <summary>
    /// Per-category last placement. When a roll picks nothing, it is set to
    /// lastGeneratedElementPos, so the next try waits a full category distance from the newest
    /// element instead of rolling every frame.
    /// </summary>
    Vector3 lastObstaclePos = DEFAULT_POINT;
    
    Vector3 lastBigFacePos = DEFAULT_POINT;
    
    Vector3 lastRampPos = DEFAULT_POINT;
    
    bool waveModeStarted;
    
    /// <summary>
    /// True while a coin run is in progress; the first frame of a run sets both lastCoinPos and
    /// firstCoinPos to the generation point.
    /// </summary>
    bool startCoinsGen;
    
    /// <summary>
    /// Loop flag for the coin while-loop; cleared when the next coin would be too close to the
    /// generation point or its spot is blocked.
    /// </summary>
    bool coinsGenContinous = true;
    
    int coinsGenMode = COINS_MODE_CENTER;
    
    /// <summary>
    /// Coins placed in the current mode; once it exceeds 5, the mode is re-rolled and the count
    /// restarts.
    /// </summary>
    int coinsGenCount;
    
    /// <summary>
    /// Start of the current coin run; its distance to lastCoinPos is the run length checked against
    /// DEFAULT_COINS_GEN_LENGHT.
    /// </summary>
    Vector3 firstCoinPos = DEFAULT_POINT;
    
    Vector3 lastCoinPos = DEFAULT_POINT;
    
    Vector3 lastStarPos = DEFAULT_POINT;
    
    Vector3 lastBoxPos = DEFAULT_POINT;
    
    /// <summary>
    /// Where the last coin run ended; the next run starts only once the generation point is
    /// DEFAULT_COINS_GEN_DIST past it.
    /// </summary>
    Vector3 lastCoinsGenerationPos = DEFAULT_POINT;
    
    float sinAcc;
    
    /// <summary>
    /// Accumulates frame time, clamped per frame in Update; Clear zeroes it.
    /// </summary>
    float coinTimer;
    
    /// <summary>
    /// Point that elements are placed at and distances are measured from; Update does nothing while
    /// it is null, so SetGenPoint must be called after Clear for generation to resume.
    /// </summary>
    Transform genPointTransform;
    
    Transform objectTransform;
    
    Transform camTransform;
    
    /// <summary>
    /// Object pools holding the handler found on each instance; an entry is reused only while its
    /// isFree is true, and sizes are fixed in Init.
    /// </summary>
    ElementHandler[] bigFaceList;
    
    ElementHandler[] rampList;
    
    ElementHandler[] palmList;
    
    ElementHandler[] palmSeaList;
    
    ElementHandler[] pineList;
    
    ElementHandler[] rock01List;
    
    ElementHandler[] rock01SeaList;
    
    ElementHandler[] rock02List;
    
    ElementHandler[] pillar01List;
    
    ElementHandler[] pillar02List;
    
    /// <summary>
    /// One pool per coin prefab; LoopHandler.coinsLevel decides how often the higher-numbered ones
    /// are drawn.
    /// </summary>
    BonusHandler[] bonusCoin01List;
    
    BonusHandler[] bonusCoin02List;
    
    BonusHandler[] bonusCoin03List;
    
    BonusHandler[] bonusCoin04List;
    
    BonusHandler[] bonusCoin05List;
    
    /// <summary>
    /// Holds a single star, so no second star can be placed while that one is not free.
    /// </summary>
    BonusHandler[] bonusStarList;
    
    BonusHandler[] bonusBoxList;
    
    /// <summary>
    /// Prefabs whose own position gives each copy's spawn height (plus currentYGenPos) and whose
    /// rotation every pooled copy keeps.
    /// </summary>
    public Transform bigFacePrefab;
    
    public Transform rampPrefab;
    
    public Transform palmPrefab;
    
    public Transform palmSeaPrefab;
    
    public Transform pinePrefab;

    public Transform rock01Prefab;

    public Transform rock01SeaPrefab;

    public Transform rock02Prefab;

    public Transform pillar01Prefab;

    public Transform pillar02Prefab;

    public Transform bonusCoin01Prefab;

    public Transform bonusCoin02Prefab;

    public Transform bonusCoin03Prefab;

    public Transform bonusCoin04Prefab;

    public Transform bonusCoin05Prefab;

    public Transform bonusStarPrefab;

    public Transform bonusBoxPrefab;
    
    public void Awake() {
        // Caches this object's transform as the parent of every pooled instance; Camera.main is
        // dereferenced here, so a main camera must exist at Awake.
        objectTransform = GetComponent<Transform>();
        camTransform = Camera.main.GetComponent<Transform>();
    }
    
    public void WarmUp() {
    }
    
    /// <summary>
    /// Sets the point Update measures from and places at; passing null stops placement.
    /// </summary>
    public void SetGenPoint( Transform gpTransform ) {
        genPointTransform = gpTransform;
    }
    
	/// <summary>
	/// Builds the pools and re-enables the component. Each loop instantiates a prefab, parents it
	/// under this object and stores the first matching handler found on it or its children. The
	/// method ends by starting LevelUp, which keeps Update from running for one second.
	/// </summary>
	public void Init() {
        this.enabled = true;
        generationEnabled = true;
        // Pool sizes cap how many of each kind can be active at once. When every entry is busy, a
        // placement attempt is skipped, although coins still advance their spacing.
        bigFaceList = new ElementHandler[5];
        rampList = new ElementHandler[5];
        palmList = new ElementHandler[10];
        palmSeaList = new ElementHandler[10];
        pineList = new ElementHandler[10];
        rock01List = new ElementHandler[10];
        rock01SeaList = new ElementHandler[10];
        rock02List = new ElementHandler[10];
        pillar01List = new ElementHandler[10];
        pillar02List = new ElementHandler[10];
        bonusCoin01List = new BonusHandler[30];
        bonusCoin02List = new BonusHandler[25];
        bonusCoin03List = new BonusHandler[20];
        bonusCoin04List = new BonusHandler[15];
        bonusCoin05List = new BonusHandler[10];
        bonusStarList = new BonusHandler[1];
        bonusBoxList = new BonusHandler[12];
        int i = 0;
        Transform element = null;
        for (i = 0; i < rampList.Length; i++) {
            element = ( (Transform)(Instantiate(rampPrefab, rampPrefab.position, rampPrefab.rotation)) );
            element.parent = objectTransform;
            rampList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < bigFaceList.Length; i++) {
            element = ( (Transform)(Instantiate(bigFacePrefab, bigFacePrefab.position, bigFacePrefab.rotation)) );
            element.parent = objectTransform;
            bigFaceList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < palmList.Length; i++) {
            element = ( (Transform)(Instantiate(palmPrefab, palmPrefab.position, palmPrefab.rotation)) );
            element.parent = objectTransform;
            palmList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < palmSeaList.Length; i++) {
            element = ( (Transform)(Instantiate(palmSeaPrefab, palmPrefab.position, palmSeaPrefab.rotation)) );
            element.parent = objectTransform;
            palmSeaList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < pineList.Length; i++) {
            element = ( (Transform)(Instantiate(pinePrefab, pinePrefab.position, pinePrefab.rotation)) );
            element.parent = objectTransform;
            pineList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < rock01List.Length; i++) {
            element = ( (Transform)(Instantiate(rock01Prefab, rock01Prefab.position, rock01Prefab.rotation)) );
            element.parent = objectTransform;
            rock01List[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < rock01SeaList.Length; i++) {
            element = ( (Transform)(Instantiate(rock01SeaPrefab, rock01Prefab.position, rock01SeaPrefab.rotation)) );
            element.parent = objectTransform;
            rock01SeaList[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < rock02List.Length; i++) {
            element = ( (Transform)(Instantiate(rock02Prefab, rock02Prefab.position, rock02Prefab.rotation)) );
            element.parent = objectTransform;
            rock02List[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < pillar01List.Length; i++) {
            element = ( (Transform)(Instantiate(pillar01Prefab, pillar01Prefab.position, pillar01Prefab.rotation)) );
            element.parent = objectTransform;
            pillar01List[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < pillar02List.Length; i++) {
            element = ( (Transform)(Instantiate(pillar02Prefab, pillar02Prefab.position, pillar02Prefab.rotation)) );
            element.parent = objectTransform;
            pillar02List[i] = ( (ElementHandler)(element.GetComponentInChildren(typeof(ElementHandler))) );
        }
        for (i = 0; i < bonusCoin01List.Length; i++) {
            element = ( (Transform)(Instantiate(bonusCoin01Prefab, bonusCoin01Prefab.position, bonusCoin01Prefab.rotation)) );
            element.parent = objectTransform;
            bonusCoin01List[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusCoin02List.Length; i++) {
            element = ( (Transform)(Instantiate(bonusCoin02Prefab, bonusCoin02Prefab.position, bonusCoin02Prefab.rotation)) );
            element.parent = objectTransform;
            bonusCoin02List[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusCoin03List.Length; i++) {
            element = ( (Transform)(Instantiate(bonusCoin03Prefab, bonusCoin03Prefab.position, bonusCoin03Prefab.rotation)) );
            element.parent = objectTransform;
            bonusCoin03List[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusCoin04List.Length; i++) {
            element = ( (Transform)(Instantiate(bonusCoin04Prefab, bonusCoin04Prefab.position, bonusCoin04Prefab.rotation)) );
            element.parent = objectTransform;
            bonusCoin04List[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusCoin05List.Length; i++) {
            element = ( (Transform)(Instantiate(bonusCoin05Prefab, bonusCoin05Prefab.position, bonusCoin05Prefab.rotation)) );
            element.parent = objectTransform;
            bonusCoin05List[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusStarList.Length; i++) {
            element = ( (Transform)(Instantiate(bonusStarPrefab, bonusStarPrefab.position, bonusStarPrefab.rotation)) );
            element.parent = objectTransform;
            bonusStarList[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        for (i = 0; i < bonusBoxList.Length; i++) {
            element = ( (Transform)(Instantiate(bonusBoxPrefab, bonusBoxPrefab.position, bonusBoxPrefab.rotation)) );
            element.parent = objectTransform;
            bonusBoxList[i] = ( (BonusHandler)(element.GetComponentInChildren(typeof(BonusHandler))) );
        }
        StartCoroutine( LevelUp(1) );
	}
    
    /// <summary>
    /// Disables the component so Update stops, waits one second of scaled game time, then
    /// re-enables it. A Clear during the wait is overridden here, but genPointTransform stays null,
    /// so Update still returns early.
    /// </summary>
    public virtual IEnumerator LevelUp( int currentLevel ) {
        this.enabled = false;
        yield return new WaitForSeconds(1.0f);
        this.enabled = true;
    }
    
    /// <summary>
    /// Runs the placement pipeline once per frame in a fixed order: obstacles, big faces, ramps,
    /// stars, boxes, coins. Between categories, distFromLast is recomputed only if the previous
    /// category placed something, so later categories are always spaced from the newest element.
    /// </summary>
    public void Update() {
        if (LoopHandler.gameInPause || !generationEnabled || PlayerHandler.subState != PlayerHandler.NONE || genPointTransform == null) {
            // The coin run is reset only during a player sub-state or when generation is disabled;
            // a pause or missing point leaves it intact, so the run resumes afterwards.
            if (PlayerHandler.subState != PlayerHandler.NONE || !generationEnabled) {
                sinAcc = 0;
                coinsGenCount = 0;
                startCoinsGen = false;
                coinsGenContinous = true;
                coinsGenMode = COINS_MODE_CENTER;
                DEFAULT_DIST_BTW_COINS = 4.0f;
            }
        } else {
            float time = Time.deltaTime;
            // Caps one frame's contribution at 0.0625 s, so a 0.5 s hitch adds only 0.0625 to
            // coinTimer.
            if (time > 0.0625f) {
                time = 0.0625f;
            }
            int palmProb;
            int pineProb;
            int rock01Prob;
            int rock02Prob;
            int pillar01Prob;
            int pillar02Prob;
            bool useSea;
            int prob;
            int range;
            bool enable;
            Vector3 thePos = Vector3.zero;
            Vector3 theBoxExtents = Vector3.zero;
            Vector3 theRayDir = Vector3.zero;
            float theLenght = 0.0f;
            int layerMask = 0;
            ElementHandler eh = null;
            ElementHandler[] prefabList = null;
            Transform prefabTransf = null;
            BonusHandler bh = null;
            BonusHandler[] bonusPrefabList = null;
            float distFromLast = 0.0f;
            // Starts true so distFromLast is computed before the obstacle check; afterwards each
            // block sets it only on a successful placement.
            bool isValidPoint = true;
            coinTimer += time;
            float obstacleDist = 0.0f;
            float bigFaceDist = 0.0f;
            float rampDist = 0.0f;
            // Distances use only the generation axis: z for up/down, x for left/right. Copying the
            // last position but taking the point's axis value makes Distance equal the absolute
            // axis gap; for example, a last obstacle at z 100 and a point at z 160 give 60.
            if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) {
                obstacleDist = Vector3.Distance(new Vector3(lastObstaclePos.x, lastObstaclePos.y, genPointTransform.position.z), lastObstaclePos);
                bigFaceDist = Vector3.Distance(new Vector3(lastBigFacePos.x, lastBigFacePos.y, genPointTransform.position.z), lastBigFacePos);
                rampDist = Vector3.Distance(new Vector3(lastRampPos.x, lastRampPos.y, genPointTransform.position.z), lastRampPos);
            } else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) {
                obstacleDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastObstaclePos.y, lastObstaclePos.z), lastObstaclePos);
                bigFaceDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastBigFacePos.y, lastBigFacePos.z), lastBigFacePos);
                rampDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastRampPos.y, lastRampPos.z), lastRampPos);
            }
            if (isValidPoint) {
                isValidPoint = false;
                // Axis gap between the generation point and the newest element of any kind.
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            // Both the configured obstacle distance and the shared element gap must be met.
            if (obstacleDist >= LevelsConfigurator.OBSTACLES_GEN_DIST && distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                // OBSTACLE_COUNT attempts per qualifying frame at the same generation point; the
                // SphereCast test keeps them apart, and distFromLast is not recomputed inside the
                // loop.
                for (int i = 0; i < LevelsConfigurator.OBSTACLE_COUNT; i++) {
                    // Draws 0 to 100 against cumulative bands. With palm 20 and pine 10, values 1
                    // to 20 pick a palm and 21 to 30 a pine; 0 or anything above the summed
                    // probabilities picks nothing.
                    range = Random.Range(0, 101);
                    palmProb = LevelsConfigurator.OBSTACLE_PALM_PROB;
                    pineProb = palmProb + LevelsConfigurator.OBSTACLE_PINE_PROB;
                    rock01Prob = pineProb + LevelsConfigurator.OBSTACLE_ROCK01_PROB;
                    rock02Prob = rock01Prob + LevelsConfigurator.OBSTACLE_ROCK02_PROB;
                    pillar01Prob = rock02Prob + LevelsConfigurator.OBSTACLE_PILLAR01_PROB;
                    pillar02Prob = pillar01Prob + LevelsConfigurator.OBSTACLE_PILLAR02_PROB;
                    useSea = false;
                    // On these stages palms and the first rock use their sea variants; the other
                    // kinds are the same on every stage.
                    if (StageHandler.stageId == StageHandler.STAGE_ID_01 || StageHandler.stageId == StageHandler.STAGE_ID_02 || StageHandler.stageId == StageHandler.STAGE_ID_04 || StageHandler.stageId == StageHandler.STAGE_ID_05 || StageHandler.stageId == StageHandler.STAGE_ID_07 || StageHandler.stageId == StageHandler.STAGE_ID_08) useSea = true;
                    if (range > 0 && range <= palmProb && !useSea) {
                        prefabList = palmList;
                        prefabTransf = palmPrefab;
                    } else if (range > 0 && range <= palmProb && useSea != false) {
                        prefabList = palmSeaList;
                        prefabTransf = palmSeaPrefab;
                    } else if (range > palmProb && range <= pineProb) {
                        prefabList = pineList;
                        prefabTransf = pinePrefab;
                    } else if (range > pineProb && range <= rock01Prob && !useSea) {
                        prefabList = rock01List;
                        prefabTransf = rock01Prefab;
                    } else if (range > pineProb && range <= rock01Prob && useSea != false) {
                        prefabList = rock01SeaList;
                        prefabTransf = rock01SeaPrefab;
                    } else if (range > rock01Prob && range <= rock02Prob) {
                        prefabList = rock02List;
                        prefabTransf = rock02Prefab;
                    } else if (range > rock02Prob && range <= pillar01Prob) {
                        prefabList = pillar01List;
                        prefabTransf = pillar01Prefab;
                    } else if (range > pillar01Prob && range <= pillar02Prob) {
                        prefabList = pillar02List;
                        prefabTransf = pillar02Prefab;
                    } else {
                        prefabList = null;
                    }
                    if (prefabList != null) {
                        // Lane roll from 1 to 100: 1 to 24 mid-right, 25 to 48 mid-left, 49 to 72
                        // middle, 73 to 86 left, 87 to 100 right, which is 24/24/24/14/14 percent.
                        // Each pick adds an integer z jitter from -3 to 1.
                        range = Random.Range(1, 101);
                        if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                            theBoxExtents = new Vector3(0.0f, 0.0f, 7.0f);
                            if (range <= 24) {
                                thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 48) {
                                thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 72) {
                                thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 86) {
                                thePos = new Vector3(StageHandler.LANE_LEFT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 100) {
                                thePos = new Vector3(StageHandler.LANE_RIGHT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            }
                        }
                        layerMask = 0;
                        theLenght = 0.0f;
                        enable = true;
                        theRayDir = Vector3.zero;
                        // All three obstacle groups use the same test length of 6.
                        if (prefabList == palmList || prefabList == palmSeaList || prefabList == pineList) {
                            theLenght = 6.0f;
                        } else if (prefabList == rock01List || prefabList == rock01SeaList || prefabList == rock02List) {
                            theLenght = 6.0f;
                        } else if (prefabList == pillar01List || prefabList == pillar02List) {
                            theLenght = 6.0f;
                        }
                        // Any collider on these layers in the tested space cancels the attempt,
                        // including earlier coins, stars and boxes.
                        layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_COIN | 1 << StageHandler.BONUS_STAR | 1 << StageHandler.BONUS_BOX;
                        // The test starts 7 units back in z and passes 14 as size and 6 as length,
                        // forward. A hit leaves lastObstaclePos unchanged, so the next frame tries
                        // again.
                        if (GameUtility.SphereCast(thePos - theBoxExtents - theRayDir, theBoxExtents.z * 2, theLenght, Vector3.forward, layerMask)) enable = false;
                        if (enable) {
                            // The first free pooled element is used; if none is free, nothing is
                            // placed and lastObstaclePos stays put.
                            for (int j = 0; j < prefabList.Length; j++) {
                                eh = prefabList[j];
                                if (eh.isFree) {
                                    eh.InitElement(thePos);
                                    // Updating the shared last position as well ties later
                                    // categories' spacing to this obstacle.
                                    lastObstaclePos = thePos;
                                    isValidPoint = true;
                                    lastGeneratedElementType = OBSTACLE_TYPE;
                                    lastGeneratedElementPos = lastObstaclePos;
                                    break;
                                }
                            }
                        }
                    } else {
                        // A roll that picked nothing moves lastObstaclePos to the newest element,
                        // so the next roll waits a full OBSTACLES_GEN_DIST from it.
                        lastObstaclePos = lastGeneratedElementPos;
                    }
                }
            }
            // Recomputed only if an obstacle was placed this frame.
            if (isValidPoint) {
                isValidPoint = false;
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            // Big faces follow the obstacle pattern with one band: 1 to BIGFACE_PROB picks the
            // pool, and anything else, including 0, picks nothing.
            if (bigFaceDist >= LevelsConfigurator.BIGFACES_GEN_DIST && distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                for (int i = 0; i < LevelsConfigurator.BIGFACE_COUNT; i++) {
                    range = Random.Range(0, 101);
                    prob = LevelsConfigurator.BIGFACE_PROB;
                    if (range > 0 && range <= prob) {
                        prefabList = bigFaceList;
                        prefabTransf = bigFacePrefab;
                    } else {
                        prefabList = null;
                    }
                    if (prefabList != null) {
                        // Lane roll: 1 to 33 mid-right, 34 to 66 mid-left, 67 to 100 middle; the
                        // outer lanes are not used.
                        range = Random.Range(1, 101);
                        if (prefabList == bigFaceList && StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                            // Extents of 10 start the test 10 units back and pass 20 as size, a
                            // longer clear stretch than obstacles need.
                            theBoxExtents = new Vector3(0.0f, 0.0f, 10.0f);
                            if (range <= 33) {
                                thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 66) {
                                thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 100) {
                                thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            }
                        }
                        layerMask = 0;
                        theLenght = 0.0f;
                        enable = true;
                        theRayDir = Vector3.zero;
                        if (prefabList == bigFaceList) {
                            theLenght = 6.0f;
                        }
                        layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_COIN | 1 << StageHandler.BONUS_STAR | 1 << StageHandler.BONUS_BOX;
                        if (GameUtility.SphereCast(thePos - theBoxExtents - theRayDir, theBoxExtents.z * 2, theLenght, Vector3.forward, layerMask)) enable = false;
                        if (enable) {
                            for (int j = 0; j < prefabList.Length; j++) {
                                eh = prefabList[j];
                                if (eh.isFree) {
                                    eh.InitElement(thePos);
                                    lastBigFacePos = thePos;
                                    isValidPoint = true;
                                    // Big faces count as OBSTACLE_TYPE; in the coin check, any
                                    // non-coin type requires the full element gap.
                                    lastGeneratedElementType = OBSTACLE_TYPE;
                                    lastGeneratedElementPos = lastBigFacePos;
                                    break;
                                }
                            }
                        }
                    } else {
                        // A failed roll snaps lastBigFacePos to the newest element, as with
                        // obstacles.
                        lastBigFacePos = lastGeneratedElementPos;
                    }
                }
            }
            if (isValidPoint) {
                isValidPoint = false;
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            // Ramps use the same pattern with RAMPS_GEN_DIST, RAMP_COUNT and RAMP_PROB.
            if (rampDist >= LevelsConfigurator.RAMPS_GEN_DIST && distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                for (int i = 0; i < LevelsConfigurator.RAMP_COUNT; i++) {
                    range = Random.Range(0, 101);
                    prob = LevelsConfigurator.RAMP_PROB;
                    if (range > 0 && range <= prob) {
                        prefabList = rampList;
                        prefabTransf = rampPrefab;
                    } else {
                        prefabList = null;
                    }
                    if (prefabList != null) {
                        range = Random.Range(1, 101);
                        if (prefabList == rampList && StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                            // Extents of 22 start the test 22 units back and pass 44 as size, so a
                            // ramp needs the longest clear stretch of all kinds.
                            theBoxExtents = new Vector3(0.0f, 0.0f, 22.0f);
                            if (range <= 33) {
                                thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 66) {
                                thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            } else if (range <= 100) {
                                thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, prefabTransf.position.y + currentYGenPos, genPointTransform.position.z + Random.Range(-3, 2));
                            }
                        }
                        layerMask = 0;
                        theLenght = 0.0f;
                        enable = true;
                        theRayDir = Vector3.zero;
                        if (prefabList == rampList) {
                            theLenght = 6.0f;
                        }
                        layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_COIN | 1 << StageHandler.BONUS_STAR | 1 << StageHandler.BONUS_BOX;
                        if (GameUtility.SphereCast(thePos - theBoxExtents - theRayDir, theBoxExtents.z * 2, theLenght, Vector3.forward, layerMask)) enable = false;
                        if (enable) {
                            for (int j = 0; j < prefabList.Length; j++) {
                                eh = prefabList[j];
                                if (eh.isFree) {
                                    eh.InitElement(thePos);
                                    lastRampPos = thePos;
                                    isValidPoint = true;
                                    lastGeneratedElementType = OBSTACLE_TYPE;
                                    lastGeneratedElementPos = lastRampPos;
                                    break;
                                }
                            }
                        }
                    } else {
                        lastRampPos = lastGeneratedElementPos;
                    }
                }
            }
            // Bonus gaps are measured like the obstacle ones, except coinsLenght, which is a full
            // 3D distance from the run's first coin to its last.
            float coinsDist = 0.0f;
            float coinsLenght = 0.0f;
            float inCoinsDist = 0.0f;
            float starsDist = 0.0f;
            float boxsDist = 0.0f;
            if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) {
                coinsDist = Vector3.Distance(new Vector3(lastCoinsGenerationPos.x, lastCoinsGenerationPos.y, genPointTransform.position.z), lastCoinsGenerationPos);
                coinsLenght = Vector3.Distance(lastCoinPos, firstCoinPos);
                inCoinsDist = Vector3.Distance(new Vector3(lastCoinPos.x, lastCoinPos.y, genPointTransform.position.z), lastCoinPos);
                starsDist = Vector3.Distance(new Vector3(lastStarPos.x, lastStarPos.y, genPointTransform.position.z), lastStarPos);
                boxsDist = Vector3.Distance(new Vector3(lastBoxPos.x, lastBoxPos.y, genPointTransform.position.z), lastBoxPos);
            } else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) {
                coinsDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastCoinsGenerationPos.y, lastCoinsGenerationPos.z), lastCoinsGenerationPos);
                coinsLenght = Vector3.Distance(lastCoinPos, firstCoinPos);
                inCoinsDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastCoinPos.y, lastCoinPos.z), lastCoinPos);
                starsDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastStarPos.y, lastStarPos.z), lastStarPos);
                boxsDist = Vector3.Distance(new Vector3(genPointTransform.position.x, lastBoxPos.y, lastBoxPos.z), lastBoxPos);
            }
            if (isValidPoint) {
                isValidPoint = false;
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            // The threshold equals 250 * (7 - starsLevel): level 1 needs 1500 units since the last
            // star, level 6 needs 250, and level 7 or higher makes it zero or less.
            if (starsDist >= DEFAULT_STARS_GEN_DIST + (DEFAULT_STARS_GEN_DIST * 6 - LoopHandler.starsLevel * DEFAULT_STARS_GEN_DIST) && distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                // A draw from 0 to 100 below BONUS_STAR_PROB places a star; a value of 30 lets 0
                // to 29 pass.
                if (Random.Range(0, 101) < LevelsConfigurator.BONUS_STAR_PROB) {
                    // Lane roll: 1 to 33 mid-right, 34 to 66 middle, 67 to 100 mid-left, with no z
                    // jitter.
                    range = Random.Range(1, 101);
                    if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                        theBoxExtents = new Vector3(0.0f, 0.0f, 0.0f);
                        // Zero extents go to InitElement, while the ray's z of 4 becomes the
                        // SphereCast size, tested for 1.5 units from the item position itself.
                        theRayDir = new Vector3(0.0f, 0.0f, 4.0f);
                        if (range <= 33) {
                            thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                        } else if (range <= 66) {
                            thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                        } else if (range <= 100) {
                            thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                        }
                    }
                    layerMask = 0;
                    theLenght = 1.5f;
                    enable = true;
                    // BONUS_STAR is left out, so an existing star does not block this test; the
                    // single-entry pool's isFree check limits stars instead.
                    layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_COIN | 1 << StageHandler.BONUS_BOX;
                    if (GameUtility.SphereCast(thePos, theRayDir.z, theLenght, Vector3.forward, layerMask)) enable = false;
                    if (enable) {
                        for (int j = 0; j < bonusStarList.Length; j++) {
                            bh = bonusStarList[j];
                            if (bh.isFree) {
                                bh.InitElement(thePos, theBoxExtents);
                                lastStarPos = thePos;
                                isValidPoint = true;
                                lastGeneratedElementType = STAR_TYPE;
                                lastGeneratedElementPos = lastStarPos;
                                break;
                            }
                        }
                    }
                } else {
                    // A failed star roll moves lastStarPos to the newest element, so the next roll
                    // waits the full star distance from it.
                    lastStarPos = lastGeneratedElementPos;
                }
            }
            if (isValidPoint) {
                isValidPoint = false;
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            // Boxes use a fixed distance and try BONUS_BOX_COUNT times per qualifying frame, each
            // attempt with its own BONUS_BOX_PROB roll.
            if (boxsDist >= DEFAULT_BOX_GEN_DIST && distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                for (int i = 0; i < LevelsConfigurator.BONUS_BOX_COUNT; i++) {
                    if (Random.Range(0, 101) < LevelsConfigurator.BONUS_BOX_PROB) {
                        range = Random.Range(1, 101);
                        if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                            theBoxExtents = new Vector3(0.0f, 0.0f, 0.0f);
                            theRayDir = new Vector3(0.0f, 0.0f, 4.0f);
                            if (range <= 33) {
                                thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, bonusBoxPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                            } else if (range <= 66) {
                                thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, bonusBoxPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                            } else if (range <= 100) {
                                thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, bonusBoxPrefab.position.y + currentYGenPos, genPointTransform.position.z);
                            }
                        }
                        layerMask = 0;
                        theLenght = 1.5f;
                        enable = true;
                        // Unlike the star mask, this one includes BONUS_BOX, so boxes cannot be
                        // placed over each other.
                        layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_COIN | 1 << StageHandler.BONUS_STAR | 1 << StageHandler.BONUS_BOX;
                        if (GameUtility.SphereCast(thePos, theRayDir.z, theLenght, Vector3.forward, layerMask)) enable = false;
                        if (enable) {
                            for (int j = 0; j < bonusBoxList.Length; j++) {
                                bh = bonusBoxList[j];
                                if (bh.isFree) {
                                    bh.InitElement(thePos, theBoxExtents);
                                    lastBoxPos = thePos;
                                    isValidPoint = true;
                                    lastGeneratedElementType = BOX_TYPE;
                                    lastGeneratedElementPos = lastBoxPos;
                                    break;
                                }
                            }
                        }
                    } else {
                        // A failed box roll snaps lastBoxPos to the newest element, like the other
                        // categories.
                        lastBoxPos = lastGeneratedElementPos;
                    }
                }
            }
            if (isValidPoint) {
                isValidPoint = false;
                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP || StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) distFromLast = Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos); else if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT || StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) distFromLast = Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
            }
            int tempRandNum;
            // A coin run can begin once the point is DEFAULT_COINS_GEN_DIST past the end of the
            // last run, and it keeps going while its length stays within DEFAULT_COINS_GEN_LENGHT.
            if (coinsDist >= DEFAULT_COINS_GEN_DIST) {
                if (coinsLenght <= DEFAULT_COINS_GEN_LENGHT) {
                    // The general element gap is waived while the newest element is a coin, so a
                    // run can add coins every frame.
                    if (lastGeneratedElementType == COIN_TYPE || distFromLast >= DEFAULT_DIST_BTW_ELEMENTS) {
                        coinsGenContinous = true;
                        if (!startCoinsGen) {
                            startCoinsGen = true;
                            // A new run starts at the generation point, which also becomes the
                            // run's start for the length check.
                            lastCoinPos = genPointTransform.position;
                            firstCoinPos = lastCoinPos;
                        }
                        // If the last coin lies 40 or more units above the point in z, the trail
                        // restarts from the point instead of continuing from that coin.
                        if (lastCoinPos.z >= genPointTransform.position.z + 40.0f) {
                            lastCoinPos = genPointTransform.position;
                        }
                        // Fills the gap between lastCoinPos and the point with coins one step
                        // apart. For GEN_DIR_UP, with the last coin at z 100 and the point at z
                        // 90: 100 < 94 fails, so a coin goes at 96; 96 < 94 fails, so a coin goes
                        // at 92; 92 < 94 stops the loop.
                        while (coinsGenContinous) {
                            // Per-direction exit: stop once the last coin is within one coin step
                            // of the point on its axis.
                            if (coinsGenMode != COINS_MODE_WAVE_CT && coinsGenMode != COINS_MODE_WAVE_LX && coinsGenMode != COINS_MODE_WAVE_RX) {
                                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) if (lastCoinPos.z < genPointTransform.position.z + DEFAULT_DIST_BTW_COINS) {
                                    coinsGenContinous = false;
                                    break;
                                }
                                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_DOWN) if (lastCoinPos.z > genPointTransform.position.z - DEFAULT_DIST_BTW_COINS) {
                                    coinsGenContinous = false;
                                    break;
                                }
                                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_LEFT) if (lastCoinPos.x > genPointTransform.position.x - DEFAULT_DIST_BTW_COINS) {
                                    coinsGenContinous = false;
                                    break;
                                }
                                if (StageHandler.currentGenDir == StageHandler.GEN_DIR_RIGHT) if (lastCoinPos.x < genPointTransform.position.x + DEFAULT_DIST_BTW_COINS) {
                                    coinsGenContinous = false;
                                    break;
                                }
                            }
                            // After six coins in CENTER, LEFT or RIGHT, the mode is re-rolled.
                            // From CENTER: 33% stay, 33% CENTER_LX, 34% CENTER_RX. From LEFT or
                            // RIGHT: 50/50 between staying and the matching side mode. The
                            // continue re-runs the exit checks before any coin is placed.
                            if (coinsGenMode == COINS_MODE_CENTER || coinsGenMode == COINS_MODE_LEFT || coinsGenMode == COINS_MODE_RIGHT) {
                                if (coinsGenCount > 5) {
                                    sinAcc = 0;
                                    coinsGenCount = 0;
                                    waveModeStarted = false;
                                    tempRandNum = Random.Range(1, 101);
                                    if (coinsGenMode == COINS_MODE_CENTER) {
                                        if (tempRandNum <= 33) coinsGenMode = COINS_MODE_CENTER; else if (tempRandNum <= 66) coinsGenMode = COINS_MODE_CENTER_LX; else if (tempRandNum <= 100) coinsGenMode = COINS_MODE_CENTER_RX;
                                    } else if (coinsGenMode == COINS_MODE_LEFT) {
                                        if (tempRandNum <= 50) coinsGenMode = COINS_MODE_CENTER_LX; else if (tempRandNum <= 100) coinsGenMode = COINS_MODE_LEFT;
                                    } else if (coinsGenMode == COINS_MODE_RIGHT) if (tempRandNum <= 50) coinsGenMode = COINS_MODE_CENTER_RX; else if (tempRandNum <= 100) coinsGenMode = COINS_MODE_RIGHT;
                                    continue;
                                }
                            }
                            // After six coins in CENTER_LX or CENTER_RX: 33% CENTER, 33% stay, 34%
                            // the matching LEFT or RIGHT. There is no continue, so this pass still
                            // places a coin in the new mode.
                            if (coinsGenMode == COINS_MODE_CENTER_LX || coinsGenMode == COINS_MODE_CENTER_RX) {
                                if (coinsGenCount > 5) {
                                    sinAcc = 0;
                                    coinsGenCount = 0;
                                    waveModeStarted = false;
                                    tempRandNum = Random.Range(1, 101);
                                    if (coinsGenMode == COINS_MODE_CENTER_LX) {
                                        if (tempRandNum <= 33) coinsGenMode = COINS_MODE_CENTER; else if (tempRandNum <= 66) coinsGenMode = COINS_MODE_CENTER_LX; else if (tempRandNum <= 100) coinsGenMode = COINS_MODE_LEFT;
                                    } else if (coinsGenMode == COINS_MODE_CENTER_RX) if (tempRandNum <= 33) coinsGenMode = COINS_MODE_CENTER; else if (tempRandNum <= 66) coinsGenMode = COINS_MODE_CENTER_RX; else if (tempRandNum <= 100) coinsGenMode = COINS_MODE_RIGHT;
                                }
                            }
                            DEFAULT_DIST_BTW_COINS = 4.0f;
                            theLenght = 1.5f;
                            // Only GEN_DIR_UP assigns a lane x for coins.
                            if (StageHandler.currentGenDir == StageHandler.GEN_DIR_UP) {
                                theBoxExtents = new Vector3(0.0f, 0.0f, 0.0f);
                                theRayDir = new Vector3(0.0f, 0.0f, 2.0f);
                                if (coinsGenMode == COINS_MODE_CENTER) {
                                    thePos = new Vector3(StageHandler.LANE_MIDDLE_POS.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
                                } else if (coinsGenMode == COINS_MODE_LEFT) {
                                    thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
                                } else if (coinsGenMode == COINS_MODE_RIGHT) {
                                    thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
                                } else if (coinsGenMode == COINS_MODE_CENTER_LX) {
                                    thePos = new Vector3(StageHandler.LANE_MID_LEFT_POS.x * 0.5f, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
                                } else if (coinsGenMode == COINS_MODE_CENTER_RX) {
                                    thePos = new Vector3(StageHandler.LANE_MID_RIGHT_POS.x * 0.5f, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
                                }
                                // Each coin goes one step below the previous one in z, unless the
                                // point is exactly one step away, in which case the coin sits at
                                // the point's z. With the last coin at z 100 and the point at z
                                // 90, the coin goes to 96.
                                if (Mathf.Abs(genPointTransform.position.z - lastCoinPos.z) != DEFAULT_DIST_BTW_COINS) thePos.z = lastCoinPos.z - DEFAULT_DIST_BTW_COINS;
                            }
                            layerMask = 0;
                            enable = true;
                            // Coin layers are left out so a trail does not block itself; any
                            // obstacle, big face, ramp, star or box ends the trail.
                            layerMask = 1 << StageHandler.AVOID_GEN | 1 << StageHandler.OBSTACLE | 1 << StageHandler.BIGFACE | 1 << StageHandler.RAMP | 1 << StageHandler.BONUS_STAR | 1 << StageHandler.BONUS_BOX;
                            if (GameUtility.SphereCast(thePos, Mathf.Abs(theRayDir.z), theLenght, Vector3.forward, layerMask)) enable = false;
                            waveModeStarted = false;
                            tempRandNum = Random.Range(1, 101);
                            // Picks the coin pool from a 1 to 100 draw by coinsLevel. Level 1
                            // always uses coin01. Level 2 is 90/10 for coin01/02. Level 3 is
                            // 75/15/10 up to coin03. Level 4 is 70/15/10/5 up to coin04. Level 5
                            // is 50/20/15/10/5. Level 6 is 40/30/15/10/5.
                            if (LoopHandler.coinsLevel == 1) bonusPrefabList = bonusCoin01List; else if (LoopHandler.coinsLevel == 2) if (tempRandNum <= 90) bonusPrefabList = bonusCoin01List; else bonusPrefabList = bonusCoin02List; else if (LoopHandler.coinsLevel == 3) if (tempRandNum <= 75) bonusPrefabList = bonusCoin01List; else if (tempRandNum <= 90) bonusPrefabList = bonusCoin02List; else bonusPrefabList = bonusCoin03List; else if (LoopHandler.coinsLevel == 4) if (tempRandNum <= 70) bonusPrefabList = bonusCoin01List; else if (tempRandNum <= 85) bonusPrefabList = bonusCoin02List; else if (tempRandNum <= 95) bonusPrefabList = bonusCoin03List; else bonusPrefabList = bonusCoin04List; else if (LoopHandler.coinsLevel == 5) if (tempRandNum <= 50) bonusPrefabList = bonusCoin01List; else if (tempRandNum <= 70) bonusPrefabList = bonusCoin02List; else if (tempRandNum <= 85) bonusPrefabList = bonusCoin03List; else if (tempRandNum <= 95) bonusPrefabList = bonusCoin04List; else bonusPrefabList = bonusCoin05List; else if (LoopHandler.coinsLevel == 6) if (tempRandNum <= 40) bonusPrefabList = bonusCoin01List; else if (tempRandNum <= 70) bonusPrefabList = bonusCoin02List; else if (tempRandNum <= 85) bonusPrefabList = bonusCoin03List; else if (tempRandNum <= 95) bonusPrefabList = bonusCoin04List; else bonusPrefabList = bonusCoin05List;
                            if (enable) {
                                bool foundElement = false;
                                // Uses the first free coin in the chosen pool and advances the
                                // trail to it.
                                foreach (BonusHandler b_h in bonusPrefabList) {
                                    bh = b_h;
                                    if (bh.isFree) {
                                        bh.InitElement(thePos, theBoxExtents);
                                        lastCoinPos = thePos;
                                        coinsGenCount++;
                                        foundElement = true;
                                        isValidPoint = true;
                                        lastGeneratedElementType = COIN_TYPE;
                                        lastGeneratedElementPos = lastCoinPos;
                                        break;
                                    }
                                }
                                // If every coin in the chosen pool is busy, the trail still
                                // advances and counts a coin, leaving a gap, and this frame's coin
                                // loop ends.
                                if (!foundElement) {
                                    lastCoinPos = thePos;
                                    coinsGenCount++;
                                    isValidPoint = true;
                                    lastGeneratedElementType = COIN_TYPE;
                                    lastGeneratedElementPos = lastCoinPos;
                                    break;
                                }
                            } else {
                                // A blocked spot moves the trail to the newest element and ends
                                // the loop, so the next frame resumes from there.
                                lastCoinPos = lastGeneratedElementPos;
                                coinsGenContinous = false;
                            }
                        }
                    }
                } else {
                    // The run has grown past DEFAULT_COINS_GEN_LENGHT. Its end is recorded so the
                    // next run waits DEFAULT_COINS_GEN_DIST, and making firstCoinPos equal
                    // lastCoinPos zeroes the run length.
                    sinAcc = 0;
                    coinsGenCount = 0;
                    startCoinsGen = false;
                    coinsGenContinous = true;
                    coinsGenMode = COINS_MODE_CENTER;
                    lastCoinsGenerationPos = lastCoinPos;
                    firstCoinPos = lastCoinPos;
                    DEFAULT_DIST_BTW_COINS = 4.0f;
                }
            }
        }
    }
    
    /// <summary>
    /// Stops the component and returns each field to its starting value, including the statics
    /// generationEnabled, currentYGenPos and DEFAULT_DIST_BTW_COINS. The pools become null, so Init
    /// and then SetGenPoint must run before generation resumes.
    /// </summary>
    public void Clear() {
        this.enabled = false;
        genPointTransform = null;
        generationEnabled = false;
        currentYGenPos = 0;
        // 0 equals COIN_TYPE, so the next coin check skips the general gap.
        lastGeneratedElementType = 0;
        lastGeneratedElementPos = DEFAULT_POINT;
        lastObstaclePos = DEFAULT_POINT;
        lastBigFacePos = DEFAULT_POINT;
        lastRampPos = DEFAULT_POINT;
        waveModeStarted = false;
        startCoinsGen = false;
        coinsGenContinous = true;
        coinsGenMode = COINS_MODE_CENTER;
        coinsGenCount = 0;
        firstCoinPos = DEFAULT_POINT;
        lastCoinPos = DEFAULT_POINT;
        lastStarPos = DEFAULT_POINT;
        lastBoxPos = DEFAULT_POINT;
        lastCoinsGenerationPos = DEFAULT_POINT;
        sinAcc = 0.0f;
        coinTimer = 0.0f;
        DEFAULT_DIST_BTW_COINS = 4.0f;
        bigFaceList = null;
        rampList = null;
        palmList = null;
        palmSeaList = null;
        pineList = null;
        rock01List = null;
        rock01SeaList = null;
        rock02List = null;
        pillar01List = null;
        pillar02List = null;
        bonusCoin01List = null;
        bonusCoin02List = null;
        bonusCoin03List = null;
        bonusCoin04List = null;
        bonusCoin05List = null;
        bonusStarList = null;
        bonusBoxList = null;
    }
    
    public void Main() {
    }
}
