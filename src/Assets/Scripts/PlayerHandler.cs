/*
 * Runs the player's racer once per physics step. It reads tilt, keyboard, mouse, touch or gamepad
 * input to slide the racer sideways. It moves a forward speed factor toward a cap that boost
 * input, power-ups and collisions raise or lower, then advances the racer along z and pulls the
 * camera after it. Collisions are found twice: by casting a ray along the path from the previous
 * to the current position, and by trigger callbacks. Both handle obstacles, opponents, bonuses and
 * a deadly element; only the ray pass handles ramps. Power-ups live in public static
 * Available/Enabled flags that this class consumes, times and clears. Start must run first, and
 * `state` moves from BORN to LIVE to DEAD.
 */
using UnityEngine;

[System.Serializable]
public class PlayerHandler : MonoBehaviour 
{
	/// <summary>
	/// Codes for the static `state`: BORN is set by Start, LIVE while racing and DEAD after the
	/// deadly hit; NONE also serves as the `subState` and `causeOfDeath` sentinel.
	/// </summary>
	public static int NONE			= -1;
	public static int LIVE			= 1;
	public static int DEAD			= 2;
	
	public static int BORN			= 0;
	
	public static int PLAYER_FOX	= 1;
	public static int PLAYER_SHEENA	= 2;
		
	public static float PLAYER_BASE_Y	= 0.0f;
	
	/// <summary>
	/// After steering in the tilt and keyboard paths, x is clamped to ±5.8.
	/// </summary>
	public static float PLAYER_LATERAL_LIMIT		= 5.8f;
	public static float LANE_HALF_WIDTH				= 3.2f;
	/// <summary>
	/// 3.2 * 0.7 = 2.24, the x offset of the side camera points.
	/// </summary>
	public static float LANE_HALF_WIDTH_CAMERA		= LANE_HALF_WIDTH * 0.7f;
	/// <summary>
	/// Keyboard and gamepad roll targets are -20 times the axis value (full left, -1, gives +20
	/// degrees); tilt roll is -acc.x * 60 with no easing.
	/// </summary>
	public static float MAX_Z_ROT					= 20.0f;
	public static float MAX_Z_ROT_ACC				= 60.0f;
	/// <summary>
	/// currentSpeed = 30 * zAccelerationFactor, and engine pitch and volume are currentSpeed / 30,
	/// so both equal the factor; a factor of 1.5 gives 45 units per second and pitch 1.5.
	/// </summary>
	public static float Z_SPEED						= 30.0f;
	/// <summary>
	/// Gap in z the camera keeps behind the racer once it has caught up; CAMERA_BASE_Y is added to
	/// the racer's y for camera height.
	/// </summary>
	public static float CAMERA_DIST_FROM_PLAYER		= 5.0f;
	public static float CAMERA_BASE_Y				= 3.0f;
	/// <summary>
	/// The bonus particle timer restarts on every coin or star, so emission stops 0.5 s after the
	/// last pickup.
	/// </summary>
	public static float FX_BONUS_TTL				= 0.5f;
	/// <summary>
	/// Seconds in DEAD, after the shield and magnet visuals are gone, before the game-over flag is
	/// raised.
	/// </summary>
	public static float WAIT_GAMEOVER_TTL			= 2.0f;
	
	/// <summary>
	/// Shots are pre-instantiated in Start; type 2 has the largest pool because one activation
	/// fires up to five of them.
	/// </summary>
	public static int MISSLE_TYPE_1_SHOOTS_POOL_SIZE	= 3;
	public static int MISSLE_TYPE_2_SHOOTS_POOL_SIZE	= 20;
	public static int MISSLE_TYPE_3_SHOOTS_POOL_SIZE	= 3;
	public static int MISSLE_TYPE_4_SHOOTS_POOL_SIZE	= 3;
	
	public static bool isDirChanged;
	public static bool executeMoveLeftAction;
	public static bool executeMoveRightAction;
	
	public static Vector3 currentCrossPos		= Vector3.zero;
	
	/// <summary>
	/// Static, so every instance shares them; steering only runs while `subState` is NONE, and
	/// nothing here changes it after Start.
	/// </summary>
	public static int state						= NONE;
	public static int subState					= NONE;
	/// <summary>
	/// Forward speed multiplier that the cap and floor below steer. yAccelerationFactor is the
	/// vertical velocity term during ramp falls, clamped to [-2, 0.5], and y changes by it times 7
	/// per second.
	/// </summary>
	public static float zAccelerationFactor		= 0.0f;
	public static float yAccelerationFactor		= 0.5f;
	public static float cameraAcc				= 1.0f;
	/// <summary>
	/// Rate per second at which the factor rises toward the cap; while invincible it rises ten
	/// times faster.
	/// </summary>
	private float acceleration					= 0.6f;						
	/// <summary>
	/// Lateral speed scale: x moves by input * grip per second, times 0.8 for keyboard and 0.4 for
	/// gamepad.
	/// </summary>
	private float grip;
	/// <summary>
	/// Per-racer speed tiers set in Start: minAcc is the slowdown floor, baseAcc the cruise cap,
	/// midAcc the boost cap, and maxAcc both the invincibility cap and the hard clamp on the
	/// factor.
	/// </summary>
	private float minAcc;
	private float baseAcc;
	private float midAcc;
	private float maxAcc;
	/// <summary>
	/// Linear drop per second when the factor is above the cap; during obstacle slowdown it is also
	/// multiplied by the factor.
	/// </summary>
	public static float deceleration			= 2.0f;
	/// <summary>
	/// The live cap and floor. Input and power-ups move the cap; collisions move the floor.
	/// </summary>
	public static float currentMaxAcc;
	public static float currentMinAcc;
	public static float currentSpeed			= 0.0f;
	public static int causeOfDeath				= NONE;
	/// <summary>
	/// While true, the factor decays toward currentMinAcc instead of rising. It clears when the
	/// floor is reached, or on invincibility, a high jump start or a ramp entry.
	/// </summary>
	private bool onObstacle						= false;
	/// <summary>
	/// Set when a ramp is hit from the side; lateral input is ignored until OnTriggerExit leaves
	/// the ramp.
	/// </summary>
	private bool onCollision					= false;
	
	/// <summary>
	/// enterRamp holds while the racer is inside a ramp trigger and climbing; onRamp keeps the fall
	/// phase running until y is back to 2.
	/// </summary>
	private bool onRamp							= false;
	private bool enterRamp						= false;
	/// <summary>
	/// Ramp ends in z, taken as the ramp centre ±4.5. The racer travels toward -z, so minZRamp
	/// (centre + 4.5) is the entry and maxZRamp is the exit.
	/// </summary>
	private float maxZRamp;
	private float minZRamp;
	
	/// <summary>
	/// Timers count seconds up to their TTLs, which Start picks from upgrade levels. Hyper barrier,
	/// high jump and time slow TTLs stay 0 for levels outside 1..6, so those effects end on their
	/// first timed step.
	/// </summary>
	public static float magnetTimer				= 0.0f;
	private float magnetTTL						= 5.0f;
	private float invincibilityTimer			= 0.0f;
	private float invincibilityTTL				= 3.0f;
	private float fxBonusParticlesTimer			= 0.0f;
	private float hyperBarrierTimer				= 0.0f;
	private float hyperBarrierTTL				= 0.0f;
	private float highJumpTimer					= 0.0f;
	private float highJumpTTL					= 0.0f;
	private float timeSlowTimer					= 0.0f;
	private float timeSlowTTL					= 0.0f;
	private float highJumpParticlesTimer		= 0.0f;
	
	private int currentFingerId					= -1;
    private Vector2 startTouchPos				= Vector2.zero;
    private Vector2 endTouchPos					= Vector2.zero;
	
	/// <summary>
	/// Time accumulators. yRotAcc drives the hover bob and only advances off ramps and high jumps;
	/// yRotAcc2 drives the constant body wobble.
	/// </summary>
	private float yRotAcc						= 0.0f;
	private float yRotAcc2						= 0.0f;
	/// <summary>
	/// playerRotCounter is the roll angle, eased toward its target at 100 degrees per second.
	/// playerZRotCounter is the jump pitch, written to the x Euler angle and kept in [-30, 0].
	/// </summary>
	private float playerRotCounter				= 0.0f;
	private float playerZRotCounter				= 0.0f;
	private float gameOverTimer					= 0.0f;
	
	/// <summary>
	/// Start rebuilds these; only the shared z of cameraCenterPoint is read, to place the camera at
	/// startup.
	/// </summary>
	private static Vector3 cameraCenterPoint			= new Vector3(0, 0, CAMERA_DIST_FROM_PLAYER);
	private static Vector3 cameraRightPoint			= new Vector3(-LANE_HALF_WIDTH_CAMERA ,	0	, CAMERA_DIST_FROM_PLAYER);
	private static Vector3 cameraLeftPoint				= new Vector3(LANE_HALF_WIDTH_CAMERA ,	0	, CAMERA_DIST_FROM_PLAYER);
			
	/// <summary>
	/// Available means an item is held from a bonus box, and a box only rolls a new one when all
	/// nine are false. Enabled means the effect or shot is active or pending this step.
	/// </summary>
	public static bool magnetAvailable			= false;
	public static bool invincibilityAvailable	= false;
	public static bool hyperBarrierAvailable	= false;
	public static bool highJumpAvailable		= false;
	public static bool timeSlowAvailable		= false;
	public static bool missleType1Available		= false;
	public static bool missleType2Available		= false;
	public static bool missleType3Available		= false;
	public static bool missleType4Available		= false;
	
	public static bool magnetEnabled			= false;
	public static bool invincibilityEnabled		= false;
	public static bool hyperBarrierEnabled		= false;
	public static bool highJumpEnabled			= false;
	public static bool timeSlowEnabled			= false;
	/// <summary>
	/// Makes the ramp jump sound play once per ramp; OnTriggerExit re-arms it.
	/// </summary>
	private bool rampSFXEnabled					= false;

	public static bool missleType1Enabled		= false;
	public static bool missleType2Enabled		= false;
	public static bool missleType3Enabled		= false;
	public static bool missleType4Enabled		= false;

	private ShootHandler[] missleType1ShootsPool	= new ShootHandler[MISSLE_TYPE_1_SHOOTS_POOL_SIZE];
	private ShootHandler[] missleType2ShootsPool	= new ShootHandler[MISSLE_TYPE_2_SHOOTS_POOL_SIZE];
	private ShootHandler[] missleType3ShootsPool	= new ShootHandler[MISSLE_TYPE_3_SHOOTS_POOL_SIZE];
	private ShootHandler[] missleType4ShootsPool	= new ShootHandler[MISSLE_TYPE_4_SHOOTS_POOL_SIZE];
	
	/// <summary>
	/// Position at the start of the LIVE step, before any movement. It is the ray origin and the
	/// rollback target after opponent hits, and EnemyHandler exposes a field of the same name that
	/// is compared against it.
	/// </summary>
	public Vector3 lastPos						= Vector3.zero;
	
	/// <summary>
	/// Only layers in this mask are tested by the ray and sphere sweeps.
	/// </summary>
	public LayerMask layerMask;
	
	/// <summary>
	/// Tint colours cached in Start; their alpha is animated here and written back each step.
	/// </summary>
	private Color colorInvincibility;
	private Color colorMagnet;
	private Color colorHighJump;
	/// <summary>
	/// Scratch vector reused across the step for positions; it holds no meaning between uses.
	/// </summary>
	private Vector3 tmpVec						= Vector3.zero;

	private Transform objectTransform;
	private RacerHandler racerScript;
	private Transform cameraTransform;
	public Transform playerShadowTransform;
	public Transform playerRotationTransform;
	public BoxCollider playerBoxCollider;
	public Animator playerAnimator;
	public Transform ragdollPrefab;
	private Transform ragdollTransform;

	public GameObject magnetGO1;
	public GameObject magnetGO2;
	
	private Transform magnetGO1Transform;
	private Transform magnetGO2Transform;
	private Renderer magnetGO2Renderer;
	
	public GameObject invincibilityGO;

	public GameObject hyperBarrierGO;
	private Transform hyperBarrierGOTransform;
	
	private Renderer invincibilityGORenderer;
	private Renderer hyperBarrierRenderer;

	public Transform fxHighJumpTransform;
	public Renderer fxHighJumpRenderer;

	public ParticleSystem fxBonusParticles;

	public Transform characterTransform;
	public Transform particlesTransform;
	public ParticleSystem reactorParticles1;
	public ParticleSystem reactorParticles2;
	public ParticleSystem hitFxParticles;

	public Transform reactorFXTransform;
	private Renderer reactorFXRenderer;
	
	public Transform missleType1Prefab;
	public Transform missleType2Prefab;
	public Transform missleType3Prefab;
	public Transform missleType4Prefab;
	
	public Transform destroy01FXPrefab;
	
	public AudioSource engineASource;

	public AudioClip rocket01AClip;
	
	/// <summary>
	/// Empty virtual hook that Start calls last; the matching unload hook runs from OnDestroy.
	/// </summary>
	public virtual void LoadInGameAssets()
	{
	}
	
	public virtual void UnloadInGameAssets()
	{
	}
	
	/// <summary>
	/// Caches components and resets the shared static state, so a new race never inherits flags or
	/// speed from the previous one, since static fields outlive the scene. It also builds the
	/// missile pools and picks per-racer and per-level tuning.
	/// </summary>
	public virtual void Start()
	{
		objectTransform = GetComponent<Transform>();
		racerScript = GetComponent<RacerHandler>();
		// Requires a scene object named "Camera".
		cameraTransform = GameObject.Find("Camera").GetComponent<Transform>();
		hyperBarrierRenderer = hyperBarrierGO.GetComponent<Renderer>();
		hyperBarrierGOTransform = hyperBarrierGO.GetComponent<Transform>();
		magnetGO1Transform = magnetGO1.GetComponent<Transform>();
		magnetGO2Transform = magnetGO2.GetComponent<Transform>();
		magnetGO2Renderer = magnetGO2.GetComponent<Renderer>();
		invincibilityGORenderer = invincibilityGO.GetComponent<Renderer>();
		reactorFXRenderer = reactorFXTransform.GetComponent<Renderer>();
		
		// With exactly two animator layers, the second is given full weight.
		if(playerAnimator.layerCount == 2)
			playerAnimator.SetLayerWeight(1, 1);

		cameraCenterPoint = new Vector3(0, 0, CAMERA_DIST_FROM_PLAYER);
		cameraRightPoint = new Vector3(-LANE_HALF_WIDTH_CAMERA , 0, CAMERA_DIST_FROM_PLAYER);
		cameraLeftPoint = new Vector3(LANE_HALF_WIDTH_CAMERA , 0, CAMERA_DIST_FROM_PLAYER);
		// The chained assignment gives all three points one z: the racer's z minus the camera's
		// forward z times 5. With the racer at z = 0 and the camera facing -z, that is z = 5,
		// behind the racer.
		cameraCenterPoint.z = cameraRightPoint.z = cameraLeftPoint.z = objectTransform.position.z - cameraTransform.forward.z * CAMERA_DIST_FROM_PLAYER;
		cameraTransform.position = new Vector3(cameraTransform.position.x , cameraTransform.position.y , cameraCenterPoint.z);
		
		int i;
		Transform missleTransform;
		
		// Shots are parented to the racer's parent, not the racer, so once fired they move on
		// their own.
		for(i = 0; i < MISSLE_TYPE_1_SHOOTS_POOL_SIZE; i++)
		{	
			missleTransform = (Transform) Instantiate(missleType1Prefab, objectTransform.position, missleType1Prefab.rotation);
			missleTransform.parent = objectTransform.parent;
			missleType1ShootsPool[i] = missleTransform.GetComponent<ShootHandler>();
		}
		
		for(i = 0; i < MISSLE_TYPE_2_SHOOTS_POOL_SIZE; i++)
		{	
			missleTransform = (Transform) Instantiate(missleType2Prefab, objectTransform.position, missleType2Prefab.rotation);
			missleTransform.parent = objectTransform.parent;
			missleType2ShootsPool[i] = missleTransform.GetComponent<ShootHandler>();
		}
		
		for(i = 0; i < MISSLE_TYPE_3_SHOOTS_POOL_SIZE; i++)
		{	
			missleTransform = (Transform) Instantiate(missleType3Prefab, objectTransform.position, missleType3Prefab.rotation);
			missleTransform.parent = objectTransform.parent;
			
			// Types 3 and 4 keep their ShootHandler on a child. The instance is activated briefly
			// because GetComponentInChildren(Type) only finds components on active objects, and
			// then it is deactivated so it waits in the pool.
			missleTransform.gameObject.SetActive(true);
			missleType3ShootsPool[i] = (ShootHandler) missleTransform.GetComponentInChildren(typeof(ShootHandler));
			missleTransform.gameObject.SetActive(false);
		}
		
		for(i = 0; i < MISSLE_TYPE_4_SHOOTS_POOL_SIZE; i++)
		{	
			missleTransform = (Transform) Instantiate(missleType4Prefab, objectTransform.position, missleType4Prefab.rotation);
			missleTransform.parent = objectTransform.parent;
			
			missleTransform.gameObject.SetActive(true);
			missleType4ShootsPool[i] = (ShootHandler) missleTransform.GetComponentInChildren(typeof(ShootHandler));
			missleTransform.gameObject.SetActive(false);
		}
		
		state = BORN;
		subState = NONE;

		zAccelerationFactor = 0;
		yAccelerationFactor = 0.5f;
		cameraAcc = 1.0f;
		currentSpeed = 0;
		causeOfDeath = NONE;
		magnetTimer = 0.0f;

		acc = Vector3.zero;
		
		magnetAvailable			= false;
		invincibilityAvailable	= false;
		hyperBarrierAvailable	= false;
		highJumpAvailable		= false;
		timeSlowAvailable		= false;
		missleType1Available	= false;
		missleType2Available	= false;
		missleType3Available	= false;
		missleType4Available	= false;
		
		magnetEnabled			= false;
		invincibilityEnabled	= false;
		hyperBarrierEnabled		= false;
		highJumpEnabled			= false;
		timeSlowEnabled			= false;
		
		missleType1Enabled		= false;
		missleType2Enabled		= false;
		missleType3Enabled		= false;
		missleType4Enabled		= false;

		// Per-racer handling. For any other racerId the tiers keep their initial values (0 except
		// acceleration), and currentMaxAcc and currentMinAcc keep whatever static values they held
		// before.
		if(racerScript.racerId == RacerHandler.FOX_ROCK)
		{
			acceleration = 0.6f;
			grip = 35;
			minAcc = 0.5f;
			baseAcc = 1.5f;
			midAcc = 3.5f;
			maxAcc = 4.5f;
			
			currentMaxAcc = baseAcc;
			currentMinAcc = minAcc;
		}
		else if(racerScript.racerId == RacerHandler.SHEENA_PUNK)
		{
			acceleration = 0.6f;
			grip = 39;
			minAcc = 0.3f;
			baseAcc = 1.3f;
			midAcc = 3.3f;
			maxAcc = 4.3f;
			
			currentMaxAcc = baseAcc;
			currentMinAcc = minAcc;
		}
		
		// Invincibility lasts 0.5 s per level (level 3 gives 1.5 s); levels outside 1..6 keep the
		// 3.0 s initial value.
		int invincibilityLevel = LoopHandler.invincibilityLevel;
		
		if(invincibilityLevel == 1)
			invincibilityTTL = 0.5f;
		else if(invincibilityLevel == 2)
			invincibilityTTL = 1.0f;
		else if(invincibilityLevel == 3)
			invincibilityTTL = 1.5f;
		else if(invincibilityLevel == 4)
			invincibilityTTL = 2.0f;
		else if(invincibilityLevel == 5)
			invincibilityTTL = 2.5f;
		else if(invincibilityLevel == 6)
			invincibilityTTL = 3.0f;
		
		// Magnet lasts 4 + level seconds for levels 1..6, otherwise 5 s.
		int magnetLevel = LoopHandler.magnetLevel;
		
		if(magnetLevel == 1)
			magnetTTL = 5.0f;
		else if(magnetLevel == 2)
			magnetTTL = 6.0f;
		else if(magnetLevel == 3)
			magnetTTL = 7.0f;
		else if(magnetLevel == 4)
			magnetTTL = 8.0f;
		else if(magnetLevel == 5)
			magnetTTL = 9.0f;
		else if(magnetLevel == 6)
			magnetTTL = 10.0f;
		
		// Hyper barrier lasts 2.5 + 0.5 * level seconds (level 1 gives 3.0, level 6 gives 5.5).
		int hyperBarrierLevel = LoopHandler.hyperBarrierLevel;
		
		if(hyperBarrierLevel == 1)
			hyperBarrierTTL = 3.0f;
		else if(hyperBarrierLevel == 2)
			hyperBarrierTTL = 3.5f;
		else if(hyperBarrierLevel == 3)
			hyperBarrierTTL = 4.0f;
		else if(hyperBarrierLevel == 4)
			hyperBarrierTTL = 4.5f;
		else if(hyperBarrierLevel == 5)
			hyperBarrierTTL = 5.0f;
		else if(hyperBarrierLevel == 6)
			hyperBarrierTTL = 5.5f;
	
		// High jump hold time is 0.25 s per level.
		int highJumpLevel = LoopHandler.highJumpLevel;
		
		if(highJumpLevel == 1)
			highJumpTTL = 0.25f;
		else if(highJumpLevel == 2)
			highJumpTTL = 0.5f;
		else if(highJumpLevel == 3)
			highJumpTTL = 0.75f;
		else if(highJumpLevel == 4)
			highJumpTTL = 1.0f;
		else if(highJumpLevel == 5)
			highJumpTTL = 1.25f;
		else if(highJumpLevel == 6)
			highJumpTTL = 1.5f;
	
		// Time slow lasts 0.5 + 0.5 * level seconds.
		int timeSlowLevel = LoopHandler.timeSlowLevel;
		
		if(timeSlowLevel == 1)
			timeSlowTTL = 1.0f;
		else if(timeSlowLevel == 2)
			timeSlowTTL = 1.5f;
		else if(timeSlowLevel == 3)
			timeSlowTTL = 2.0f;
		else if(timeSlowLevel == 4)
			timeSlowTTL = 2.5f;
		else if(timeSlowLevel == 5)
			timeSlowTTL = 3.0f;
		else if(timeSlowLevel == 6)
			timeSlowTTL = 3.5f;

		// Reading .material gives each renderer its own material instance, so alpha changes to
		// these tints affect only this racer's effects.
		colorInvincibility = invincibilityGORenderer.material.GetColor("_TintColor");
		colorMagnet = magnetGO2Renderer.material.GetColor("_TintColor");
		colorHighJump = fxHighJumpRenderer.material.GetColor("_TintColor");

		StageHandler.cameraUITransform.position = cameraTransform.position;

		LoadInGameAssets();
	}
	
	/// <summary>
	/// Drives the racer each physics step. It handles pause, caps the time step, and runs the BORN,
	/// LIVE or DEAD branch; then it places the shadow and syncs the UI camera.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// On pause the engine is paused and muted, and the mute doubles as the marker for
		// resuming. The unpause branch only restarts a source that is muted and not playing.
		if(LoopHandler.gameInPause == true)
		{
			if(LoopHandler.enableSound != LoopHandler.SET_TO_OFF)
			{
				if(engineASource != null && engineASource.clip != null && engineASource.isPlaying)
				{
					engineASource.Pause();
					engineASource.mute = true;
				}
			}

			playerAnimator.speed = 0;
			
			return;
		}
		else
		{
			if(LoopHandler.enableSound != LoopHandler.SET_TO_OFF)
			{
				if(engineASource != null && engineASource.clip != null && (engineASource.isPlaying == false) && engineASource.mute == true)
				{
					engineASource.Play();
					engineASource.mute = false;
				}
			}
		}
		
		float deltaTime = Time.deltaTime;

		// Caps the step at 1/16 s, so one long frame moves the racer and advances every timer by
		// at most that much.
		if(deltaTime > 0.0625f)
			deltaTime = 0.0625f;
		
		// BORN starts the engine loop and switches to LIVE; LIVE behaviour begins on the next
		// step.
		if(state == BORN)
		{
			if(LoopHandler.enableSound != LoopHandler.SET_TO_OFF)
			{
				if(engineASource != null)
				{
					engineASource.clip = rocket01AClip;
					engineASource.pitch = 1.0f;
					engineASource.Play();
				}
			}
			
			state = LIVE;
		}
		else if(state == LIVE)
		{
			// Reactor visuals scale with the factor over midAcc. At the boost cap the particle
			// speeds are 3 and 10 and the particle z offset reaches 0.
			reactorParticles1.startSpeed = 3*zAccelerationFactor/midAcc;
			reactorParticles2.startSpeed = 10*zAccelerationFactor/midAcc;
			
			tmpVec = particlesTransform.localPosition;
			tmpVec.z = -1.0f + zAccelerationFactor/midAcc;
			particlesTransform.localPosition = tmpVec;
			
			reactorFXTransform.Rotate(0, 0, 100 * zAccelerationFactor * deltaTime);

			Color colorReactorFX = reactorFXRenderer.material.GetColor("_TintColor");
			// Alpha is (factor - baseAcc) / (midAcc - 2) and is not clamped. For the FOX_ROCK
			// tiers it is 0 at cruise and (3.5 - 1.5) / 1.5 ≈ 1.33 at boost, and it goes negative
			// below cruise.
			colorReactorFX.a = (zAccelerationFactor - baseAcc) / (midAcc - 2);	
			reactorFXRenderer.material.SetColor("_TintColor", colorReactorFX);
			
			// Hover bob: y = 2 + 0.5 * sin(5t), moving between 1.5 and 2.5 with a period of about
			// 1.26 s. It is skipped while ramps or the high jump set y themselves.
			if(!onRamp && !enterRamp && !highJumpEnabled)
			{
				yRotAcc += deltaTime;
			
				tmpVec = objectTransform.localPosition;
				tmpVec.y = 2.0f + Mathf.Sin(yRotAcc * 5) * 0.5f;
				objectTransform.localPosition = tmpVec;
			}
			
			yRotAcc2 += deltaTime;
			
			// Wobble of ±3 degrees applied equally on all three axes of the character model.
			float angle = Mathf.Sin(yRotAcc2 * 5) * 3.0f;
			characterTransform.localEulerAngles = new Vector3(angle, angle, angle);

			lastPos = objectTransform.position;
			
			RaycastHit[] hits;
			
			float zRotDesirable = 0;
			
			// The touch/tilt branch covers iOS, Android and touch-capable Windows, and is used
			// only when no gamepad is connected.
			if(subState == NONE)
			{
				if(LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID || (LoopHandler.devicePlatform == LoopHandler.PLATFORM_WINDOWS && Input.touchSupported))
				{
					if(!LoopHandler.isGamepadConnected)
					{
						acc = FixAcceleration(Input.acceleration);
						
						// Movement and boost only apply while the race condition is neither NONE
						// nor RACE_FINISH; the roll below still follows the tilt.
						if(StageHandler.raceCondition != StageHandler.NONE && StageHandler.raceCondition != StageHandler.RACE_FINISH)
						{
							// x moves by -acc.x * grip * dt. With FOX_ROCK grip 35, acc.x 0.5 and
							// dt 0.02, that is -0.35.
							if(!onCollision)
							objectTransform.position = new Vector3(objectTransform.position.x + (-acc.x * grip * deltaTime), objectTransform.position.y, objectTransform.position.z);
							
							if(invincibilityEnabled)
							{
								onObstacle = false;
								currentMaxAcc = maxAcc;
								currentMinAcc = minAcc;
							}
							else
							{
								// Any touch on screen counts as boost and raises the cap to
								// midAcc; with no touch the cap drops back to cruise.
								if(Input.touchCount > 0)
									currentMaxAcc = midAcc;
								else if(Input.touchCount <= 0)
									currentMaxAcc = baseAcc;
							}
						}
						
						// acc is a static field and is scaled in place here, so after this line it
						// holds the roll angle rather than the tilt.
						acc.x *= -MAX_Z_ROT_ACC;
						playerRotationTransform.localEulerAngles = new Vector3(0, 0, acc.x);
					}
				}
				else if((LoopHandler.devicePlatform == LoopHandler.PLATFORM_WINDOWS && Input.touchSupported == false) || LoopHandler.devicePlatform == LoopHandler.PLATFORM_EDITOR)
				{
					if(!LoopHandler.isGamepadConnected)
					{
						if(StageHandler.raceCondition != StageHandler.NONE && StageHandler.raceCondition != StageHandler.RACE_FINISH)
						{
							if(!onCollision)
							objectTransform.position = new Vector3(objectTransform.position.x + (-Input.GetAxis("Horizontal") * grip * 0.8f * deltaTime), objectTransform.position.y, objectTransform.position.z);
							
							if(invincibilityEnabled)
							{
								onObstacle = false;
								currentMaxAcc = maxAcc;
								currentMinAcc = minAcc;
							}
							else
							{
								if(Input.GetMouseButton(0))
									currentMaxAcc = midAcc;
								else
									currentMaxAcc = baseAcc;
							}
						}
						
						// The roll eases toward its target at 100 degrees per second. Going from 0
						// to 20 at dt 0.02 moves 2 degrees a step, so it takes 10 steps, and the
						// last step snaps exactly onto the target.
						zRotDesirable = -MAX_Z_ROT * Input.GetAxis("Horizontal");
						
						if(playerRotCounter < zRotDesirable)
						{
							playerRotCounter += 100.0f * deltaTime;
		
							if(playerRotCounter > zRotDesirable)
								playerRotCounter = zRotDesirable;
						}
						else if(playerRotCounter > zRotDesirable)
						{	
							playerRotCounter -= 100.0f * deltaTime;
		
							if(playerRotCounter < zRotDesirable)
								playerRotCounter = zRotDesirable;
						}					
					
						playerRotationTransform.localEulerAngles = new Vector3(0, 0, playerRotCounter);
					}
				}
				
				// This clamp runs before the gamepad block below, so gamepad movement in this step
				// is clamped on the next one.
				if(objectTransform.position.x > PLAYER_LATERAL_LIMIT)
					objectTransform.position = new Vector3(PLAYER_LATERAL_LIMIT, objectTransform.position.y, objectTransform.position.z);
				else if(objectTransform.position.x < -PLAYER_LATERAL_LIMIT)
					objectTransform.position = new Vector3(-PLAYER_LATERAL_LIMIT, objectTransform.position.y, objectTransform.position.z);

				// Gamepad input uses different axis and button names for iOS than for the other
				// platforms. Analog stick, D-pad and arrow keys each add their own movement at 0.4
				// * grip, so they can stack.
				if(LoopHandler.isGamepadConnected)
				{
					float horizontalValueAnalog = 0;
					float horizontalValueDPad = 0;
					bool needExecuteBoost = false;

					if(LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS)
					{
						horizontalValueAnalog = Input.GetAxis("MFI-Horizontal");
						horizontalValueDPad = Input.GetAxis("MFI-DPad-Horizontal");
						needExecuteBoost = Input.GetButton("MFI-ButtonA");
					}
					else if(LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID || LoopHandler.devicePlatform == LoopHandler.PLATFORM_WINDOWS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_EDITOR)
					{
						horizontalValueAnalog = Input.GetAxis("HID-Horizontal");
						horizontalValueDPad = Input.GetAxis("HID-DPad-Horizontal");
						needExecuteBoost = Input.GetButton("HID-ButtonA");
					}

					if(StageHandler.raceCondition != StageHandler.NONE && StageHandler.raceCondition != StageHandler.RACE_FINISH)
					{					
						if(!onCollision)
						{
							objectTransform.position = new Vector3(objectTransform.position.x + (-horizontalValueAnalog * grip * 0.4f * deltaTime), objectTransform.position.y, objectTransform.position.z);							
							objectTransform.position = new Vector3(objectTransform.position.x + (-horizontalValueDPad * grip * 0.4f * deltaTime), objectTransform.position.y, objectTransform.position.z);
	
							if(Input.GetKey(KeyCode.LeftArrow))
							{
								objectTransform.position = new Vector3(objectTransform.position.x + (grip * 0.4f * deltaTime), objectTransform.position.y, objectTransform.position.z);
							}
							else if(Input.GetKey(KeyCode.RightArrow))
							{
								objectTransform.position = new Vector3(objectTransform.position.x + (-grip * 0.4f * deltaTime), objectTransform.position.y, objectTransform.position.z);
							}
						}
						
						if(invincibilityEnabled)
						{
							onObstacle = false;
							currentMaxAcc = maxAcc;
							currentMinAcc = minAcc;
						}
						else
						{
							if(needExecuteBoost)
								currentMaxAcc = midAcc;
							else
								currentMaxAcc = baseAcc;
						}
					}	
						
					// A non-zero D-pad overrides the analog roll target. Arrow keys then nudge the
					// target by 40 * 20 * dt degrees, which is 16 at dt 0.02, on a target that
					// restarts at 0 each step.
					if(horizontalValueAnalog != 0)
						zRotDesirable = -MAX_Z_ROT * horizontalValueAnalog;

					if(horizontalValueDPad != 0)
						zRotDesirable = -MAX_Z_ROT * horizontalValueDPad;

					if(Input.GetKey(KeyCode.LeftArrow))
					{
						zRotDesirable += 40 * MAX_Z_ROT * deltaTime;
					}
					else if(Input.GetKey(KeyCode.RightArrow))
					{
						zRotDesirable -= 40 * MAX_Z_ROT * deltaTime;
					}
										
					if(playerRotCounter < zRotDesirable)
					{
						playerRotCounter += 100.0f * deltaTime;
	
						if(playerRotCounter > zRotDesirable)
							playerRotCounter = zRotDesirable;
					}
					else if(playerRotCounter > zRotDesirable)
					{	
						playerRotCounter -= 100.0f * deltaTime;
	
						if(playerRotCounter < zRotDesirable)
							playerRotCounter = zRotDesirable;
					}
										
					playerRotationTransform.localEulerAngles = new Vector3(0, 0, playerRotCounter);
				}
			}
			
			// The factor only changes here during RACE_START or RACE_CLOSE; otherwise it holds
			// unless the race-finished coast below applies.
			if(StageHandler.raceCondition == StageHandler.RACE_START || StageHandler.raceCondition == StageHandler.RACE_CLOSE)
			{
				// Below the cap the factor climbs linearly and snaps onto the cap. Above it, the
				// factor drops at deceleration per second down to the cap, and never below minAcc.
				// Releasing boost for FOX_ROCK takes (3.5 - 1.5) / 2 = 1 s.
				if(!onObstacle)
				{
					if(zAccelerationFactor < currentMaxAcc)
					{
						if(invincibilityEnabled)
							zAccelerationFactor = Mathf.Clamp(zAccelerationFactor + deltaTime * 10 * acceleration, 0 , maxAcc);
						else
							zAccelerationFactor = Mathf.Clamp(zAccelerationFactor + deltaTime * acceleration , 0 , maxAcc);
						
						if(zAccelerationFactor >= currentMaxAcc)
							zAccelerationFactor = currentMaxAcc;
					}
					else if(zAccelerationFactor > currentMaxAcc)
					{
						zAccelerationFactor = Mathf.Clamp(zAccelerationFactor - deltaTime * deceleration , minAcc , maxAcc);
						
						if(zAccelerationFactor <= currentMaxAcc)
							zAccelerationFactor = currentMaxAcc;
					}
				}
				else
				{
					// Obstacle slowdown is proportional: each step removes dt * 2 * factor, so a
					// factor of 3.0 at dt 0.02 loses 0.12. Within 0.01 of the floor it snaps to
					// it, and the step after that clears the slowdown and restores the cruise cap
					// and base floor.
					if(zAccelerationFactor > currentMinAcc)
					{
						zAccelerationFactor = Mathf.Clamp(zAccelerationFactor - deltaTime * deceleration * zAccelerationFactor , currentMinAcc , maxAcc);
						if((zAccelerationFactor - currentMinAcc) <= 0.01f)
							zAccelerationFactor = currentMinAcc;
					}
					else if(zAccelerationFactor <= currentMinAcc)
					{
						onObstacle = false;
						currentMaxAcc = baseAcc;
						currentMinAcc = minAcc;
					}
				}
				
				// While active, the magnet spins its rings at 400 degrees per second, pulses the
				// inner scale between 1 and 1.5 on all axes with alpha between 0.1 and 0.4, and
				// counts down its TTL.
				if(magnetEnabled)
				{
					if(magnetGO1.activeSelf == false)
						magnetGO1.SetActive(true);
					
					magnetGO1Transform.Rotate(0 , 400 * deltaTime , 0);

					float magnetScale = 1 + Mathf.PingPong(Time.time * 1.7f, 0.5f) ; 
					magnetGO2Transform.localScale = new Vector3(magnetGO2Transform.localScale.x , magnetGO2Transform.localScale.y , magnetScale);

					magnetGO2Transform.localScale = new Vector3(magnetGO2Transform.localScale.x , magnetScale , magnetGO2Transform.localScale.z);
					
					magnetGO2Transform.localScale = new Vector3(magnetScale , magnetGO2Transform.localScale.y , magnetGO2Transform.localScale.z);
					
					colorMagnet.a = 0.1f + Mathf.PingPong(Time.time * 1.5f, 0.3f) ; 
					magnetGO2Renderer.material.SetColor("_TintColor", colorMagnet);
					
					magnetTimer += deltaTime;
					
					if(magnetTimer >= magnetTTL)
					{
						magnetTimer = 0;
						magnetEnabled = false;
					}					
				}
				else
				{
					// After expiry the rings keep spinning while alpha fades at 0.6 per second
					// from its last value; they are hidden at 0.
					if(magnetGO1.activeSelf == true)
					{
						magnetGO1Transform.Rotate(0 , 400 * deltaTime , 0);
		
						colorMagnet.a = colorMagnet.a - deltaTime * 0.6f;
						magnetGO2Renderer.material.SetColor("_TintColor", colorMagnet);
						
						if(colorMagnet.a <= 0)
						{
							colorMagnet.a = 0;
							magnetGO1.SetActive(false);
						}
					}
				}
				
				// Shield pulses alpha between 0.1 and 0.6 and scrolls its texture 3 units per
				// second, wrapped back under 1. On expiry alpha is set to 0.6 as the fade start
				// and the cap returns to cruise.
				if(invincibilityEnabled)
				{
					if(invincibilityGO.activeSelf == false)
						invincibilityGO.SetActive(true);
					
					colorInvincibility.a = 0.1f + Mathf.PingPong(Time.time * 2f, 0.5f) ; 
					invincibilityGORenderer.material.SetColor("_TintColor", colorInvincibility);
					
					float temp = invincibilityGORenderer.material.mainTextureOffset.y + deltaTime * 3.0f;
					invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);

					if(invincibilityGORenderer.material.mainTextureOffset.y > 1)
					{
						temp = invincibilityGORenderer.material.mainTextureOffset.y - 1;
						invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
					}
					
					invincibilityTimer += deltaTime;
					
					if(invincibilityTimer >= invincibilityTTL)
					{
						invincibilityTimer = 0;
						
						colorInvincibility.a = 0.6f;
						invincibilityGORenderer.material.SetColor("_TintColor", colorInvincibility);
						
						invincibilityEnabled = false;

						currentMaxAcc = baseAcc;
					}					
				}
				else
				{
					// The shield object stays active while fading at 0.4 per second. Collision
					// checks test its activeSelf too, so protection lasts until the fade finishes.
					if(invincibilityGO.activeSelf == true)
					{
						colorInvincibility.a = colorInvincibility.a - deltaTime * 0.4f;
						invincibilityGORenderer.material.SetColor("_TintColor", colorInvincibility);
						
						if(colorInvincibility.a <= 0)
						{
							colorInvincibility.a = 0;
							invincibilityGO.SetActive(false);
						}

						float temp = invincibilityGORenderer.material.mainTextureOffset.y + deltaTime * 3.0f;
						invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
	
						if(invincibilityGORenderer.material.mainTextureOffset.y > 1)
						{
							temp = invincibilityGORenderer.material.mainTextureOffset.y - 1;
							invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
						}
					}
				}

				Transform hyperBarrierTransform = null;

				// Barrier pulses its scale between 1 and 1.5 and scrolls its texture while its TTL
				// runs.
				if(hyperBarrierEnabled)
				{
					hyperBarrierTransform = hyperBarrierGOTransform;

					if(hyperBarrierGO.activeSelf == false)
						hyperBarrierGO.SetActive(true);
					
					Material tmpMat = hyperBarrierRenderer.material;
					Vector2 tmpVec2 = tmpMat.GetTextureOffset("_MainTex");
					tmpVec2.y -= deltaTime * 1.8f;
					
					if(tmpVec2.y < 1)
						tmpVec2.y += 1.0f;
						
					tmpMat.SetTextureOffset("_MainTex", tmpVec2);
					hyperBarrierRenderer.material = tmpMat;
					
					float tmp = 1 + Mathf.PingPong(Time.time * 1.6f, 0.5f);
					
					hyperBarrierTransform.localScale = new Vector3(tmp , tmp , tmp);
					
					hyperBarrierTimer += deltaTime;
					
					if(hyperBarrierTimer >= hyperBarrierTTL)
					{
						hyperBarrierTimer = 0;
						
						hyperBarrierEnabled = false;
					}	
				}
				else
				{					
					// After expiry the barrier spins at -200 degrees per second and shrinks 3
					// units per second until it is hidden; from scale 1.5 that takes 0.5 s. It
					// still counts as protection while visible.
					if(hyperBarrierGO.activeSelf == true)
					{						
						hyperBarrierTransform = hyperBarrierGOTransform;

						hyperBarrierTransform.Rotate(0, -200 * deltaTime , 0);

						float tmp = hyperBarrierTransform.localScale.x - deltaTime * 3.0f;

						if(tmp <= 0)
							hyperBarrierGO.SetActive(false);
						else
							hyperBarrierTransform.localScale = new Vector3(tmp , tmp , tmp);

					}
				}
				
			}
			else if(racerScript.raceFinished)
			{
					// Extra coasting distance by finishing place: 70 for first, 10 less per place,
					// and 0 for eighth or any other value.
					float tmpRemainDistance = 0.0f;
					int currentPositionInRace = racerScript.currentPositionInRace;

					if(currentPositionInRace == 1)
						tmpRemainDistance = 70.0f;
					else if(currentPositionInRace == 2)
						tmpRemainDistance = 60.0f;				
					else if(currentPositionInRace == 3)
						tmpRemainDistance = 50.0f;
					else if(currentPositionInRace == 4)
						tmpRemainDistance = 40.0f;
					else if(currentPositionInRace == 5)
						tmpRemainDistance = 30.0f;
					else if(currentPositionInRace == 6)
						tmpRemainDistance = 20.0f;
					else if(currentPositionInRace == 7)
						tmpRemainDistance = 10.0f;

					// The racer moves toward -z, so it is short of z = -(TRACK_LENGTH + extra).
					// Until then the factor decays proportionally toward 2 (10 per second), and
					// toward 1 from between 1 and 2 (5 per second). After that point it falls
					// linearly by 3 per second to 0.
					if(objectTransform.position.z > -(LevelsConfigurator.TRACK_LENGTH + tmpRemainDistance))
					{
						if(zAccelerationFactor > 2.0f)
							zAccelerationFactor = Mathf.Clamp(zAccelerationFactor - deltaTime * 10 * zAccelerationFactor , 2.0f , maxAcc);
						else if(zAccelerationFactor > 1.0f)
							zAccelerationFactor = Mathf.Clamp(zAccelerationFactor - deltaTime * 5.0f * zAccelerationFactor , 1.0f , maxAcc);
					}
					else
					{
						if(zAccelerationFactor > 0)
							zAccelerationFactor = Mathf.Clamp(zAccelerationFactor - deltaTime * 3.0f , 0.0f , maxAcc);
					}
					
					if(invincibilityGO.activeSelf == true)
					{
						colorInvincibility.a = colorInvincibility.a - deltaTime * 0.5f;
						invincibilityGORenderer.material.SetColor("_TintColor", colorInvincibility);
						
						if(colorInvincibility.a <= 0)
						{
							colorInvincibility.a = 0;
							invincibilityGO.SetActive(false);
						}

						float temp = invincibilityGORenderer.material.mainTextureOffset.y + deltaTime * 3.0f;
						invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
	
						if(invincibilityGORenderer.material.mainTextureOffset.y > 1)
						{
							temp = invincibilityGORenderer.material.mainTextureOffset.y - 1;
							invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
						}
					}
					
					// After the finish the fading magnet rings are pinned to the racer's x and z
					// at their own height, and they spin about z instead of y.
					if(magnetGO1.activeSelf == true)
					{
						tmpVec.x = objectTransform.position.x;
						tmpVec.y = magnetGO1Transform.position.y;
						tmpVec.z = objectTransform.position.z;
						
						magnetGO1Transform.position = tmpVec;
						magnetGO1Transform.Rotate(0 , 0 , 400 * deltaTime);
					
						colorMagnet.a = colorMagnet.a - deltaTime * 0.6f;
						magnetGO2Renderer.material.SetColor("_TintColor", colorMagnet);
						
						if(colorMagnet.a <= 0)
						{
							colorMagnet.a = 0;
							magnetGO1.SetActive(false);
						}					
					}
					
					Transform hyperBarrierTransform = null;

					if(hyperBarrierGO.activeSelf == true)
					{						
						hyperBarrierTransform = hyperBarrierGOTransform;

						hyperBarrierTransform.Rotate(0, -200 * deltaTime , 0);

						float tmp = hyperBarrierTransform.localScale.x - deltaTime * 3.0f;

						if(tmp <= 0)
							hyperBarrierGO.SetActive(false);
						else
							hyperBarrierTransform.localScale = new Vector3(tmp , tmp , tmp);
					}

					// Setting the timer to its TTL pushes any running high jump straight into its
					// fade-out phase.
					highJumpTimer = highJumpTTL;
			}
				
			// distanceFromPlayerNCamera is measured before this move, and the camera block at the
			// end relies on that earlier gap.
			currentSpeed = Z_SPEED * zAccelerationFactor;
			
			float distanceFromPlayerNCamera = Mathf.Abs(objectTransform.position.z - cameraTransform.position.z);
				
			objectTransform.position = new Vector3(objectTransform.position.x , objectTransform.position.y , objectTransform.position.z + (objectTransform.forward.z * currentSpeed * deltaTime));
			
			engineASource.pitch = currentSpeed/Z_SPEED;
			engineASource.volume = currentSpeed/Z_SPEED;
			
			int i;

			// At most one missile type fires per step, checked in order 1 to 4. Each fires from
			// the first free pool slot and then clears its flag; if no slot is free the flag stays
			// set and firing is retried next step.
			if(missleType1Enabled)
			{
				for(i = 0; i < missleType1ShootsPool.Length; i++)
				{
					if(missleType1ShootsPool[i].isFree)
					{
						tmpVec = objectTransform.position;
						missleType1ShootsPool[i].InitElement(tmpVec.x , tmpVec.y , tmpVec.z , ShootHandler.CENTRAL , currentSpeed , (float) (-StageHandler.maxTrackLength));
						
						missleType1Enabled = false;
						
						break;
					}
				}
			}
			else if(missleType2Enabled)
			{
					// Multi-missile volley size by level: 2, 3, 3, 4, 4, 5 for levels 1..6. Any
					// other level gives 0, which still fires one shot, because the counter reaches
					// 1 ≥ 0 after the first.
					int centralPosition = 0;
					int missleCount = 0;
					
					if(LoopHandler.multiMissleLevel == 1)
						missleCount = 2;
					else if(LoopHandler.multiMissleLevel == 2 || LoopHandler.multiMissleLevel == 3)
						missleCount = 3;
					else if(LoopHandler.multiMissleLevel == 4 || LoopHandler.multiMissleLevel == 5)
						missleCount = 4;
					else if(LoopHandler.multiMissleLevel == 6)
						missleCount = 5;

					// Each free slot gets the volley index as its position argument. If fewer
					// slots are free than the volley needs, the flag stays set and the next step
					// starts a new volley from index 0.
					for(i = 0; i < missleType2ShootsPool.Length; i++)
					{
						if(missleType2ShootsPool[i].isFree)
						{
							tmpVec = objectTransform.position;
							missleType2ShootsPool[i].InitElement(tmpVec.x , tmpVec.y , tmpVec.z , centralPosition , currentSpeed , (float) (-StageHandler.maxTrackLength));
							
							centralPosition++;
							
							if(centralPosition >= missleCount)
							{
								missleType2Enabled = false;
								break;
							}
						}
					}
				
			}
			else if(missleType3Enabled)
			{
				for(i = 0; i < missleType3ShootsPool.Length; i++)
				{
					if(missleType3ShootsPool[i].isFree)
					{
						tmpVec = objectTransform.position;
						missleType3ShootsPool[i].InitElement(tmpVec.x , tmpVec.y , tmpVec.z , ShootHandler.CENTRAL , currentSpeed , (float) (-StageHandler.maxTrackLength));
						
						missleType3Enabled = false;
						
						break;
					}
				}
			}
			else if(missleType4Enabled)
			{
				for(i = 0; i < missleType4ShootsPool.Length; i++)
				{
					if(missleType4ShootsPool[i].isFree)
					{
						tmpVec = objectTransform.position;
						missleType4ShootsPool[i].InitElement(tmpVec.x , tmpVec.y , tmpVec.z , ShootHandler.CENTRAL , currentSpeed , (float) (-StageHandler.maxTrackLength));
						
						missleType4Enabled = false;
						
						break;
					}
				}
			}

			// Only the countdown of time slow runs here.
			if(timeSlowEnabled)
			{
				timeSlowTimer += deltaTime;
						
				if(timeSlowTimer >= timeSlowTTL)
				{
					timeSlowTimer = 0;
					timeSlowEnabled = false;
				}
			}
			
			// Vertical motion has a priority order: high jump first, then climbing a ramp, then
			// falling after a ramp or jump. The result is written back once below.
			tmpVec = objectTransform.position;
			
			if(highJumpEnabled)
			{
				// The first high-jump step shows the effect at full alpha, ends any obstacle
				// slowdown, and lifts the cap to at least cruise.
				if(fxHighJumpTransform.gameObject.activeSelf == false)
				{
					fxHighJumpTransform.gameObject.SetActive(true);
					colorHighJump.a = 1;
					fxHighJumpRenderer.material.SetColor("_TintColor", colorHighJump);
					
					onObstacle = false;
					
					if(currentMaxAcc < baseAcc)
						currentMaxAcc = baseAcc;
	
					currentMinAcc = minAcc;
				}
				

				fxHighJumpTransform.Rotate(0,230*deltaTime,0);

				// Rises 10 * factor per second up to y = 9. At factor 1.5 that is 15 per second,
				// so going from 2 to 9 takes about 0.47 s.
				tmpVec.y = Mathf.Clamp(tmpVec.y + (10 * zAccelerationFactor * deltaTime) , 0 , 9);
				
				Vector3 tmpVec2 = new Vector3();

				// Pitch tilts toward -30 while below 8 and back toward 0 once higher.
				if(tmpVec.y < 8.0f)
				{
					playerZRotCounter = Mathf.Clamp(playerZRotCounter - (100.0f * deltaTime) , -30.0f , 0);
					
					tmpVec2 = playerRotationTransform.localEulerAngles;
					
					playerRotationTransform.localEulerAngles = new Vector3(playerZRotCounter , tmpVec2.y , tmpVec2.z);
				}
				else
				{
					playerZRotCounter = Mathf.Clamp(playerZRotCounter + (100.0f * deltaTime) , -30.0f , 0);
				
					tmpVec2 = playerRotationTransform.localEulerAngles;
					
					playerRotationTransform.localEulerAngles = new Vector3(playerZRotCounter , tmpVec2.y , tmpVec2.z);
				}
				
				highJumpTimer += deltaTime;
						
				// After the hold time the effect fades at 2 per second. At alpha 0 the jump ends
				// and onRamp starts the fall, with yAccelerationFactor 0.5 giving a short rise
				// first.
				if(highJumpTimer >= highJumpTTL)
				{
					colorHighJump.a = Mathf.Clamp(colorHighJump.a - (2.0f * deltaTime) , 0 , 1);
					fxHighJumpRenderer.material.SetColor("_TintColor", colorHighJump);

					if(colorHighJump.a <= 0)
					{		
						highJumpTimer = 0;
						highJumpEnabled = false;
						fxHighJumpTransform.gameObject.SetActive(false);

						onRamp = true;
						yAccelerationFactor = 0.5f;	
					}
				}
			}
			else if(enterRamp)
			{
				// Ramp surface height runs from 2 at the entry to 6 at the exit. Halfway along,
				// percentageToBaseFactor is 0.5 and the height is 4.
				float minMaxLapseRamp = maxZRamp - minZRamp;
				float minLapseRamp = tmpVec.z - minZRamp;				
				float percentageToBaseFactor = (minLapseRamp/minMaxLapseRamp);
				
				float maxHeightFromRamp = 4.0f * percentageToBaseFactor + 2.0f;

				// Below the surface the racer is lifted onto it and pitched nose-up, and the jump
				// sound plays once. Above it the racer falls ballistically: yAccelerationFactor
				// drops 1 per second from 0.5 to -2, so y rises at most 3.5 and falls at most 14
				// units per second.
				if(tmpVec.y < maxHeightFromRamp)
				{
					tmpVec.y = maxHeightFromRamp;
					playerZRotCounter = Mathf.Clamp(playerZRotCounter - (100.0f * deltaTime) , -30.0f , 0);
				
					Vector3 tmpVec2 = playerRotationTransform.localEulerAngles;
					playerRotationTransform.localEulerAngles = new Vector3(playerZRotCounter , tmpVec2.y , tmpVec2.z);
					
					if(rampSFXEnabled == false)
					{
						rampSFXEnabled = true;
						AudioManager.PlaySoundFX(AudioManager.BONUS_ITEM_HIGHJUMP);
					}
				}
				else
				{
					yAccelerationFactor = Mathf.Clamp(yAccelerationFactor - deltaTime , -2.0f ,  0.5f);
					tmpVec.y = tmpVec.y + yAccelerationFactor * 7 * deltaTime;

					playerZRotCounter = Mathf.Clamp(playerZRotCounter + (100.0f * deltaTime) , -30.0f , 0);
										
					Vector3 tmpVec2 = playerRotationTransform.localEulerAngles;
					playerRotationTransform.localEulerAngles = new Vector3(playerZRotCounter , tmpVec2.y , tmpVec2.z);
				}
			}
			else if(onRamp)
			{
				yAccelerationFactor = Mathf.Clamp(yAccelerationFactor - deltaTime , -2.0f ,  0.5f);
				tmpVec.y = tmpVec.y + yAccelerationFactor * 7 * deltaTime;
				
				// Landing snaps y to the hover height of 2 and ends the fall phase.
				if(tmpVec.y <= 2.0f)
				{
					tmpVec.y = 2.0f;
					onRamp = false;
				}

					playerZRotCounter = Mathf.Clamp(playerZRotCounter + (100.0f * deltaTime) , -30.0f ,  0);
										
					Vector3 tmpVec2 = playerRotationTransform.localEulerAngles;
					playerRotationTransform.localEulerAngles = new Vector3(playerZRotCounter , tmpVec2.y , tmpVec2.z);
			}
			
			objectTransform.position = tmpVec;
			
			// Emission switches off once FX_BONUS_TTL passes without a new pickup.
			if(fxBonusParticles.enableEmission)
			{
				fxBonusParticlesTimer += deltaTime;
				
				if(fxBonusParticlesTimer >= FX_BONUS_TTL)
					fxBonusParticles.enableEmission = false;
			}
			
			
			// The ray covers the whole path travelled this step, so thin colliders crossed between
			// two positions are still hit.
			Vector3 direction = objectTransform.position - lastPos;
            float distance = direction.magnitude;            
            hits = Physics.RaycastAll(lastPos, direction.normalized, distance, layerMask.value);
            
            i = 0;
            
            for(i = 0; i < hits.Length; i++)
            {
				Transform t = hits[i].transform;
				int layer = t.gameObject.layer;
				
				EnemyHandler eh = null;
				ElementHandler eleH = null;
				BonusHandler bh = null;

				// Obstacles and guard rails are ignored while the shield is enabled or still
				// visible. The guard-rail sound plays only on first contact. A guard rail sets the
				// floor at cruise for a mild slowdown, and an obstacle sets it at minAcc with
				// heavier particles.
				if(layer == StageHandler.OBSTACLE || layer == StageHandler.GUARD_RAIL)
				{
					if(!invincibilityGO.activeSelf && invincibilityEnabled == false)
					{
						if(!onObstacle)
						{
							if(layer == StageHandler.GUARD_RAIL)
								AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_GUARDRAIL);
						}
						
						onObstacle = true;
						
						if(layer == StageHandler.GUARD_RAIL)
							currentMinAcc = baseAcc;
						else
							currentMinAcc = minAcc;
						
						if(zAccelerationFactor > 0)
						{
							if(layer == StageHandler.OBSTACLE)
								hitFxParticles.Emit(60);
							else
								hitFxParticles.Emit(5);
						}
					}
					
					// Any element with an ElementHandler is notified of the hit, shielded or not.
					eleH = t.GetComponent<ElementHandler>();
					
					if(eleH != null)
						eleH.HitElement(StageHandler.PLAYER);					
				}
				else if(layer == StageHandler.OPPONENT)
				{
					// The hit sound is skipped under barrier or invincibility, but physical
					// protection below also counts the fading shield and barrier visuals.
					if(hyperBarrierEnabled == false && invincibilityEnabled == false)
					{
						AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_OPPONENT);
					}
					
					eh = t.GetComponent<EnemyHandler>();
	
					if(!invincibilityGO.activeSelf && invincibilityEnabled == false && hyperBarrierEnabled == false && hyperBarrierGO.activeSelf == false)
					{
						// If the racer is at smaller z than the opponent now and last step, it is
						// ahead in travel direction, so only its sideways move is undone.
						// Otherwise it drops to the opponent's factor with a floor 0.2 below it,
						// and its whole move is rolled back.
						if(objectTransform.position.z < eh.objectTransform.position.z && lastPos.z < eh.lastPos.z)
						{
							objectTransform.position = new Vector3(lastPos.x , objectTransform.position.y , objectTransform.position.z); 
						}
						else
						{
							if(zAccelerationFactor > eh.zAccelerationFactor)
								zAccelerationFactor = eh.zAccelerationFactor;
							
							currentMinAcc = zAccelerationFactor - 0.2f;
							
							if(currentMinAcc < 0)
								currentMinAcc = 0;
							
							onObstacle = true;
							objectTransform.position = lastPos;
							
							if(zAccelerationFactor > 0)
								hitFxParticles.Emit(60);
						}
					}
					else
						eh.EnemyHit(1.0f);

				}
	            else if(layer == StageHandler.BONUS_COIN || layer == StageHandler.BONUS_STAR)
	            {
					fxBonusParticlesTimer = 0.0f;
					
					if(fxBonusParticles.enableEmission == false)
						fxBonusParticles.enableEmission = true;
					
					bh = t.GetComponent<BonusHandler>();
					bh.CatchBonus();
	            }
	            else if(layer == StageHandler.BONUS_BOX)
	            {
					// A box only rolls a new item when none is held. Random.Range(0, 15) yields
					// 0..14, which gives magnet, hyper barrier, high jump and missile types 1 to 3
					// a 2/15 chance each, and invincibility, time slow and missile type 4 1/15
					// each. The box is caught either way.
					if(!magnetAvailable && !invincibilityAvailable && !hyperBarrierAvailable && !highJumpAvailable && !timeSlowAvailable && !missleType1Available && !missleType2Available && !missleType3Available && !missleType4Available)
					{
						magnetAvailable = false;
						invincibilityAvailable = false;
						hyperBarrierAvailable = false;
						highJumpAvailable = false;
						timeSlowAvailable = false;
						missleType1Available = false;
						missleType2Available = false;
						missleType3Available = false;
						missleType4Available = false;
						
						LoopHandler.needWpnItemButton = true;
					
						int tmp = Random.Range(0, 15);
						
						switch (tmp)
						{
							case 0: magnetAvailable = true;
							break;
							case 1: magnetAvailable = true;
							break;
							case 2: invincibilityAvailable = true;
							break;
							case 3: hyperBarrierAvailable = true;
							break;
							case 4: hyperBarrierAvailable = true;
							break;
							case 5: highJumpAvailable = true;
							break;
							case 6: highJumpAvailable = true;
							break;
							case 7: timeSlowAvailable = true;
							break;
							case 8: missleType1Available = true;
							break;
							case 9: missleType1Available = true;
							break;
							case 10: missleType2Available = true;
							break;
							case 11: missleType2Available = true;
							break;
							case 12: missleType3Available = true;
							break;
							case 13: missleType3Available = true;
							break;
							case 14: missleType4Available = true;
							break;
						}

					}
					
					bh = t.GetComponent<BonusHandler>();
					bh.CatchBonus();
	            }
				else if(layer == StageHandler.RAMP)
				{
					// If last step's position was at or before the entry edge, the racer came in
					// from the front and climbs. Otherwise it struck the ramp's side: it is
					// slowed, moved 2.4 beside the ramp centre, and its steering locks until it
					// exits the trigger.
					minZRamp = t.position.z + 4.5f;
					maxZRamp = t.position.z - 4.5f;
					
					if(lastPos.z >= t.position.z + 4.5f)
					{
						enterRamp = true;
						onRamp = true;

						onObstacle = false;
						
						if(currentMaxAcc < baseAcc)
							currentMaxAcc = baseAcc;
		
						currentMinAcc = minAcc;

						// The fall term is only reset when entering at y ≤ 6, so a racer arriving
						// from higher keeps its current fall.
						if(objectTransform.position.y <= 6.0f)
							yAccelerationFactor = 0.5f;	
					}
					else
					{
						onObstacle = true;
						onCollision = true;
						currentMinAcc = minAcc;
						
						if(zAccelerationFactor > 0)
							hitFxParticles.Emit(60);	
						
						if(objectTransform.position.x < t.position.x)
						{
							objectTransform.position = new Vector3(t.position.x - 2.4f , objectTransform.position.y , objectTransform.position.z);
						}
						else if(objectTransform.position.x >= t.position.x)
						{
							objectTransform.position = new Vector3(t.position.x + 2.4f , objectTransform.position.y , objectTransform.position.z);
						}
					}										
				}
				else if(layer == StageHandler.BIGFACE)
				{
					// Without shield protection the deadly element ends the run. It hides the
					// model, shadow and reactor, disables the collider so no further triggers
					// fire, spawns an explosion destroyed after 2 s plus a ragdoll under the
					// racer, and plays hit and voice sounds.
					if(!invincibilityGO.activeSelf && invincibilityEnabled == false)
					{
						state = DEAD;
						
						LoopHandler.needOutOfRace = true;

						playerRotationTransform.gameObject.SetActive(false);
						playerShadowTransform.gameObject.SetActive(false);
						reactorFXTransform.gameObject.SetActive(false);
						
						playerBoxCollider.enabled = false;
						
						eleH = t.GetComponent<ElementHandler>();
						eleH.HitElement(StageHandler.PLAYER);
											
						Transform destroyParticles = (Transform) Instantiate(destroy01FXPrefab, objectTransform.position, destroy01FXPrefab.rotation);
						destroyParticles.parent = objectTransform;
						Destroy(destroyParticles.gameObject, 2.0f);

						Transform ragdoll = (Transform) Instantiate(ragdollPrefab, objectTransform.position, ragdollPrefab.rotation);
						ragdoll.parent = objectTransform;
						
						AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_BIGFACE);
						AudioManager.PlaySoundFX(AudioManager.OBSTACLE_EXPLODE);

						if(racerScript.racerId == RacerHandler.FOX_ROCK)
							AudioManager.PlaySoundFX(AudioManager.VOICE_OPPONENT_HIT_FOX);
						else if(racerScript.racerId == RacerHandler.SHEENA_PUNK)
							AudioManager.PlaySoundFX(AudioManager.VOICE_OPPONENT_HIT_SHEENA);
					}
					else
					{
						eleH = t.GetComponent<ElementHandler>();
						eleH.HitElement(StageHandler.PLAYER);
					}
				}
            }

			// While the barrier is enabled or still visible, a 1.9-radius sphere sweep along the
			// same path damages any opponent near the racer.
			if(hyperBarrierEnabled || hyperBarrierGO.activeSelf == true)
			{
				hits = Physics.SphereCastAll(lastPos, 1.9f , direction.normalized, distance, layerMask.value);

				for(i = 0; i < hits.Length; i++)
				{
					int layer = hits[i].transform.gameObject.layer;
					Transform t = hits[i].transform;

					if(layer == StageHandler.OPPONENT)
					{
						EnemyHandler eh = t.GetComponent<EnemyHandler>();
						eh.EnemyHit(1.0f);
					}
				}					
			}				

			tmpVec = objectTransform.position;
			
			// When the pre-move gap exceeds 5, the camera advances at 1.2 times the racer's speed
			// to close it. At 45 units per second and dt 0.02 it moves 1.08 against the racer's
			// 0.9, gaining 0.18 per step. Otherwise it locks exactly 5 behind.
			if(distanceFromPlayerNCamera > CAMERA_DIST_FROM_PLAYER)
			{
				tmpVec.z = cameraTransform.position.z + (objectTransform.forward.z * currentSpeed * 1.2f * deltaTime); 
				
				if(distanceFromPlayerNCamera < CAMERA_DIST_FROM_PLAYER)
					tmpVec.z = objectTransform.position.z - (objectTransform.forward.z * CAMERA_DIST_FROM_PLAYER);
			}
			else
			{
				tmpVec.z = objectTransform.position.z - (objectTransform.forward.z * CAMERA_DIST_FROM_PLAYER); 
			}
			
			// The camera takes the racer's x fully and sits CAMERA_BASE_Y above its y.
			tmpVec.y = tmpVec.y + CAMERA_BASE_Y;
			
			cameraTransform.position = tmpVec;
		}
		else if(state == DEAD)
		{			
			// DEAD fades out any lingering shield, magnet, barrier and high-jump effects, turns
			// off bonus particles and fades the engine.
			if(invincibilityGO.activeSelf)
			{
				colorInvincibility.a = colorInvincibility.a - deltaTime * 0.5f;
				invincibilityGORenderer.material.SetColor("_TintColor", colorInvincibility);
				
				if(colorInvincibility.a <= 0)
				{
					colorInvincibility.a = 0;
					invincibilityGO.SetActive(false);
				}

				float temp = invincibilityGORenderer.material.mainTextureOffset.y + deltaTime * 3.0f;
				invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);

				if(invincibilityGORenderer.material.mainTextureOffset.y > 1)
				{
					temp = invincibilityGORenderer.material.mainTextureOffset.y - 1;
					invincibilityGORenderer.material.mainTextureOffset = new Vector2(invincibilityGORenderer.material.mainTextureOffset.x , temp);
				}
			}
			
			if(magnetGO1.activeSelf == true)
			{
				tmpVec.x = objectTransform.position.x;
				tmpVec.y = magnetGO1Transform.position.y;
				tmpVec.z = objectTransform.position.z;
				
				magnetGO1Transform.position = tmpVec;
				magnetGO1Transform.Rotate(0 , 0 , 400 * deltaTime);
			
				colorMagnet.a = colorMagnet.a - deltaTime * 0.6f;
				magnetGO2Renderer.material.SetColor("_TintColor", colorMagnet);
				
				if(colorMagnet.a <= 0)
				{
					colorMagnet.a = 0;
					magnetGO1.SetActive(false);
				}
			}

			Transform hyperBarrierTransform = null;

			if(hyperBarrierGO.activeSelf == true)
			{
				hyperBarrierTransform = hyperBarrierGOTransform;

				hyperBarrierTransform.Rotate(0, -200 * deltaTime , 0);

				float tmp = hyperBarrierTransform.localScale.x - deltaTime * 3.0f;

				if(tmp <= 0)
					hyperBarrierGO.SetActive(false);
				else
					hyperBarrierTransform.localScale = new Vector3(tmp , tmp , tmp);
			}			
			
			if(fxHighJumpTransform.gameObject.activeSelf == true)
			{
				colorHighJump.a = Mathf.Clamp(colorHighJump.a - 5.0f * deltaTime , 0 , 1);
				
				fxHighJumpRenderer.material.SetColor("_TintColor", colorHighJump);
				
				if(colorHighJump.a <= 0)
					fxHighJumpTransform.gameObject.SetActive(false);				
			}

			if(fxBonusParticles.enableEmission)
				fxBonusParticles.enableEmission = false;
			
			// The game-over wait only counts while both the shield and magnet visuals are hidden.
			if(invincibilityGO.activeSelf == false && magnetGO1.activeSelf == false)
			{
				gameOverTimer += deltaTime;
				
				if(gameOverTimer >= WAIT_GAMEOVER_TTL)
					LoopHandler.needGameOverState = true;
			}
			
			if(LoopHandler.enableSound != LoopHandler.SET_TO_OFF)
			{
				if(engineASource != null && engineASource.isPlaying == true)
				{
					// Engine volume fades 0.75 per second. At 0 the source stops and its volume
					// returns to 1, ready for the next play.
					engineASource.volume = engineASource.volume - deltaTime * 0.75f;
					 
					 if(engineASource.volume <= 0)
					 {
					 		engineASource.volume = 1.0f;
					 		engineASource.Stop();
					 }
				}
			}
		}

		// The shadow stays on the ground at y 0.55 under the racer in every state; paused steps
		// return before reaching it.
		tmpVec = objectTransform.position;
		playerShadowTransform.position = new Vector3(tmpVec.x, 0.55f, tmpVec.z);
		
		StageHandler.cameraUITransform.position = cameraTransform.position;
	}

	public virtual void Update()
	{	
	}

	/// <summary>
	/// Destroys the ragdoll if one was stored, then runs the unload hook.
	/// </summary>
	public virtual void OnDestroy()
	{
		if(ragdollTransform != null)
			Destroy(ragdollTransform.gameObject);

		UnloadInGameAssets();
	}
	
	/// <summary>
	/// Leaving a ramp trigger ends the climb, frees steering after a side hit, and re-arms the jump
	/// sound. onRamp stays set, so the fall continues.
	/// </summary>
	public virtual void OnTriggerExit (Collider other) 
	{
		if(state == LIVE)
		{
			int layer = other.gameObject.layer;
	
			if(layer == StageHandler.RAMP)
			{
				enterRamp = false;
				onCollision = false;
				rampSFXEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Unity calls this every physics step while a trigger overlaps, so the slowdown floor is
	/// reapplied for as long as contact lasts. It repeats the ray handling for obstacles,
	/// opponents, bonuses and the deadly element, but not ramps.
	/// </summary>
	public virtual void OnTriggerStay (Collider other) 
	{
		if(state == LIVE)
		{
			int layer = other.gameObject.layer;
			
			ElementHandler eleH = null;
			
			if(layer == StageHandler.OBSTACLE || layer == StageHandler.GUARD_RAIL)
			{
				if(!invincibilityGO.activeSelf && invincibilityEnabled == false)
				{
					if(!onObstacle)
					{
						if(layer == StageHandler.GUARD_RAIL)
							AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_GUARDRAIL);
					}
					
					onObstacle = true;
					
					if(layer == StageHandler.GUARD_RAIL)
						currentMinAcc = baseAcc;
					else
						currentMinAcc = minAcc;
					
					if(zAccelerationFactor > 0)
					{
						if(layer == StageHandler.OBSTACLE)
							hitFxParticles.Emit(60);
						else
							hitFxParticles.Emit(5);
					}
				}
				
				Transform t = other.GetComponent<Transform>();
				eleH = t.GetComponent<ElementHandler>();
				
				if(eleH != null)
					eleH.HitElement(StageHandler.PLAYER);
			}
			else if(layer == StageHandler.OPPONENT)
			{
				if(hyperBarrierEnabled == false && invincibilityEnabled == false)
				{
					AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_OPPONENT);
				}
				
				EnemyHandler eh = other.gameObject.GetComponent<EnemyHandler>();

				if(!invincibilityGO.activeSelf && invincibilityEnabled == false && hyperBarrierEnabled == false && hyperBarrierGO.activeSelf == false)
				{
					// Same rule as the ray pass: if the racer leads the opponent in travel
					// direction only x is undone; otherwise its speed is matched and its position
					// rolled back.
					if(objectTransform.position.z < eh.objectTransform.position.z && lastPos.z < eh.lastPos.z)
					{
						objectTransform.position = new Vector3(lastPos.x , objectTransform.position.y , objectTransform.position.z); 
					}
					else
					{
						if(zAccelerationFactor > eh.zAccelerationFactor)
							zAccelerationFactor = eh.zAccelerationFactor;
						
						currentMinAcc = zAccelerationFactor - 0.2f;
						
						if(currentMinAcc < 0)
							currentMinAcc = 0;
						
						onObstacle = true;
						objectTransform.position = lastPos;
						
						if(zAccelerationFactor > 0)
							hitFxParticles.Emit(60);
					}
				}
				else
					eh.EnemyHit(1.0f);
			}
            else if(layer == StageHandler.BONUS_COIN || layer == StageHandler.BONUS_STAR)
            {
				fxBonusParticlesTimer = 0.0f;
				
				if(fxBonusParticles.enableEmission == false)
					fxBonusParticles.enableEmission = true;
				
				Transform t = other.GetComponent<Transform>();
				BonusHandler bh = t.GetComponent<BonusHandler>();
				bh.CatchBonus();
            }
            else if(layer == StageHandler.BONUS_BOX)
            {
				// Same roll as the ray pass, 15 outcomes with the same weights, only when no item
				// is held.
				if(!magnetAvailable && !invincibilityAvailable && !hyperBarrierAvailable && !highJumpAvailable && !timeSlowAvailable && !missleType1Available && !missleType2Available && !missleType3Available && !missleType4Available)
				{
					magnetAvailable = false;
					invincibilityAvailable = false;
					hyperBarrierAvailable = false;
					highJumpAvailable = false;
					timeSlowAvailable = false;
					missleType1Available = false;
					missleType2Available = false;
					missleType3Available = false;
					missleType4Available = false;
					
					LoopHandler.needWpnItemButton = true;
				
					int tmp = Random.Range(0, 15);
					
					switch (tmp)
					{
						case 0: magnetAvailable = true;
						break;
						case 1: magnetAvailable = true;
						break;
						case 2: invincibilityAvailable = true;
						break;
						case 3: hyperBarrierAvailable = true;
						break;
						case 4: hyperBarrierAvailable = true;
						break;
						case 5: highJumpAvailable = true;
						break;
						case 6: highJumpAvailable = true;
						break;
						case 7: timeSlowAvailable = true;
						break;
						case 8: missleType1Available = true;
						break;
						case 9: missleType1Available = true;
						break;
						case 10: missleType2Available = true;
						break;
						case 11: missleType2Available = true;
						break;
						case 12: missleType3Available = true;
						break;
						case 13: missleType3Available = true;
						break;
						case 14: missleType4Available = true;
						break;
					}

				}
				
				BonusHandler bh = other.gameObject.GetComponent<BonusHandler>();
				bh.CatchBonus();
            }
			else if(layer == StageHandler.BIGFACE)
			{
				if(!invincibilityGO.activeSelf && invincibilityEnabled == false)
				{
					state = DEAD;
					
					LoopHandler.needOutOfRace = true;

					playerRotationTransform.gameObject.SetActive(false);
					playerShadowTransform.gameObject.SetActive(false);
					reactorFXTransform.gameObject.SetActive(false);
					
					playerBoxCollider.enabled = false;
					
					Transform t = other.GetComponent<Transform>();
					eleH = t.GetComponent<ElementHandler>();
					eleH.HitElement(StageHandler.PLAYER);
										
					Transform destroyParticles = (Transform) Instantiate(destroy01FXPrefab, objectTransform.position, destroy01FXPrefab.rotation);
					destroyParticles.parent = objectTransform;
					Destroy(destroyParticles.gameObject, 2.0f);
					
					Transform ragdoll = (Transform) Instantiate(ragdollPrefab, objectTransform.position, ragdollPrefab.rotation);
					ragdoll.parent = objectTransform;
					
					AudioManager.PlaySoundFX(AudioManager.PLAYER_HIT_BIGFACE);
					AudioManager.PlaySoundFX(AudioManager.OBSTACLE_EXPLODE);

					if(racerScript.racerId == RacerHandler.FOX_ROCK)
						AudioManager.PlaySoundFX(AudioManager.VOICE_OPPONENT_HIT_FOX);
					else if(racerScript.racerId == RacerHandler.SHEENA_PUNK)
						AudioManager.PlaySoundFX(AudioManager.VOICE_OPPONENT_HIT_SHEENA);
				}
				else
				{
					Transform t = other.GetComponent<Transform>();
					eleH = t.GetComponent<ElementHandler>();
					eleH.HitElement(StageHandler.PLAYER);
				}
			}
		}
	}
	
	/// <summary>
	/// Snapshots the current tilt, builds the rotation that takes (0, 0, -1) to it, and stores the
	/// inverse. Later readings are rotated back, so the pose held at calibration reads as (0, 0,
	/// -1).
	/// </summary>
	public static void CalibrateAccelerometer() 
	{
		Vector3 accelerationSnapshot = Input.acceleration;
		
    	Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), accelerationSnapshot);
    	
    	calibrationQuaternion = Quaternion.Inverse(rotateQuaternion);
    }
    
    /// <summary>
    /// Identity until calibration, so raw readings pass through unchanged. acc holds the last
    /// calibrated reading, and FixedUpdate scales it into a roll angle.
    /// </summary>
    public static Quaternion calibrationQuaternion        			= Quaternion.identity;
    public static Vector3 acc        								= Vector3.zero;

	/// <summary>
	/// Applies the stored calibration rotation to a raw accelerometer vector.
	/// </summary>
	public virtual Vector3 FixAcceleration(Vector3 acc) 
    {
		return calibrationQuaternion * acc;
    }
}
