/*
 * Drives one AI opponent racer each physics step: Start sets its speed bounds from the stage and
 * its starting place, then FixedUpdate moves it toward negative z, steers it into free lanes,
 * carries it over ramps and resolves contacts. Speed lives in zAccelerationFactor, which climbs
 * toward maxAcc and is dragged down toward currentMinAcc while onObstacle or onMissle is set;
 * collisions, EnemyHit and time slow set those flags. The same factor stretches thirteen
 * PathBoundingHandler boxes, whose isFree flags the lane logic reads. Contacts are found by a ray
 * swept from lastPos to the new position, and again by OnTriggerStay for overlaps that last.
 */
using UnityEngine;

[System.Serializable]
public class EnemyHandler : MonoBehaviour
{
		//INIT ENEMY
		public static int BORN = 0;
		/// <summary>
		/// State codes held in state: BORN switches to LIVE on the first FixedUpdate, only LIVE
		/// runs movement, and DEAD does nothing; NONE is the subState value before that first step.
		/// </summary>
		public static int NONE = -1;
		public static int LIVE = 1;
		public static int DEAD = 2;
		/// <summary>
		/// subState codes: GO_FORWARD keeps x still and eases the roll back to zero, while GO_LEFT
		/// and GO_RIGHT slide x toward xToReach and roll the racer.
		/// </summary>
		public static int GO_FORWARD = 0;
		public static int GO_RIGHT = 1;
		public static int GO_LEFT = 2;
		
		
		
		//ENEMY CONFIG VARIABLES
		public static float X_SPEED = 15;
		/// <summary>
		/// Forward speed per unit of zAccelerationFactor; each step moves z by -Z_SPEED *
		/// zAccelerationFactor * deltaTime, so factor 2 at a 0.02 s step gives 1.2 units.
		/// </summary>
		public static float Z_SPEED = 30;
		/// <summary>
		/// Speed bonus per place in Start: bonus = SPEED_DELTA * (7 - currentPositionInRace), so
		/// place 1 gets 0.9 and place 7 gets 0, added to both bounds.
		/// </summary>
		public static float SPEED_DELTA = 0.15f;
		
		[HideInInspector] public bool isFree = false;
		[HideInInspector] public bool isVisible = false;
		/// <summary>
		/// One of BORN, LIVE or DEAD; FixedUpdate branches on it and OnTriggerStay acts only when
		/// it is LIVE.
		/// </summary>
		public int state;
		/// <summary>
		/// Lane-change phase; set to GO_LEFT or GO_RIGHT only by the lane logic, and set back to
		/// GO_FORWARD on reaching xToReach or the lateral limit, during a ramp side hit, or at zero
		/// speed.
		/// </summary>
		[HideInInspector] public int subState = NONE;
		/// <summary>
		/// Layers the per-step ray sweep can hit; OnTriggerStay does not consult this mask.
		/// </summary>
		public LayerMask layerMask;
		/// <summary>
		/// Forward speed in units per second for this step, recomputed from zAccelerationFactor
		/// just before the z move.
		/// </summary>
		private float currentSpeed;
		/// <summary>
		/// Scratch vector shared by several stages of FixedUpdate; its value is not carried from
		/// one use to the next.
		/// </summary>
		private Vector3 tmpVec = Vector3.zero;
		/// <summary>
		/// Static, so shared by every enemy: each Start adds 0.5 and copies the result into
		/// yRotAcc, so the first enemy bobs from phase 0.5, the second from 1.0, and so on, keeping
		/// them out of step.
		/// </summary>
		public static float yRotVariator = 0;
		
		//HIT MANAGEMENT
		private float yRotAcc = 0;
		/// <summary>
		/// Time accumulators for the idle bob (yRotAcc, seeded from yRotVariator) and the character
		/// wobble (yRotAcc2); both advance by deltaTime only while LIVE.
		/// </summary>
		private float yRotAcc2 = 0;
		/// <summary>
		/// Seconds spent in the current missile spin; EnemyHit resets it to 0, and so does the step
		/// that ends the spin.
		/// </summary>
		public float stunTimer = 0;
		/// <summary>
		/// Length of the current spin in seconds, set by EnemyHit; during the first half the spin
		/// speeds up, and for the rest it slows.
		/// </summary>
		private float stunTTL = 1;
		/// <summary>
		/// While set, the racer spins on y, loses speed and makes no lane changes. EnemyHit sets
		/// it, and it clears only when stunTimer has reached stunTTL on a step where a full turn
		/// has been counted.
		/// </summary>
		public bool onMissle = false;
		/// <summary>
		/// While set, zAccelerationFactor decays toward currentMinAcc, and the flag clears once it
		/// gets there; time slow sets it again on every step it stays enabled.
		/// </summary>
		bool onObstacle = false;
		/// <summary>
		/// Set by a side hit on a ramp; it holds subState at GO_FORWARD until z drops below
		/// maxZRamp or the climb reaches height 6.
		/// </summary>
		bool onCollision = false;
		/// <summary>
		/// onRamp covers the whole airborne phase after a ramp and enterRamp only the climb; either
		/// one stops the idle bob from overwriting y.
		/// </summary>
		bool onRamp = false;
		bool enterRamp = false;
		/// <summary>
		/// Ramp extent along z, set from the ramp hit: minZRamp = ramp z + 4.5 is where the climb
		/// starts and maxZRamp = ramp z - 4.5 where it ends, since the racer moves toward negative
		/// z.
		/// </summary>
		float maxZRamp;
		float minZRamp;
		
		//VELOCITY MANAGEMENT
		private float minAcc = 0;
		private float maxAcc = 0;
		/// <summary>
		/// Working bounds: currentMinAcc is the floor while onObstacle or onMissle is set, and a
		/// collision can move it to the blocker's speed minus 0.2; currentMaxAcc is reset to maxAcc
		/// on every normal driving step.
		/// </summary>
		private float currentMaxAcc;
		private float currentMinAcc;
		/// <summary>
		/// Speed multiplier that scales forward speed, lateral speed, the bounding boxes and the
		/// reactor particles; other enemies read it when they collide with this one.
		/// </summary>
		public float zAccelerationFactor = 0;
		/// <summary>
		/// Vertical velocity term while airborne: it drops by 1 per second within [-2, 0.5], and y
		/// changes by 7 times it per second, so the fastest rise is 3.5 units per second.
		/// </summary>
		private float yAccelerationFactor = 0.5f;
		/// <summary>
		/// World position at the start of this LIVE step; the sweep casts from it, collisions
		/// revert to it, and other racers compare it against their own z.
		/// </summary>
		public Vector3 lastPos = Vector3.zero;
		
		//MOVE MANAGEMENT
		private float xToReach;
		/// <summary>
		/// Roll ramp in [-1, 1]: GO_LEFT raises it and GO_RIGHT lowers it, each by 2 per second,
		/// and GO_FORWARD eases it toward 0 at 1 per second; the z angle is -MAX_Z_ROT times it.
		/// </summary>
		private float rotCounter;
		/// <summary>
		/// Degrees turned in the current missile spin, wrapped back below 360 after each full turn.
		/// </summary>
		private float rotCounter2;
		/// <summary>
		/// Spin rate factor: the turn rate in degrees per second is rotAcc * 1000, so at 1 the
		/// racer turns 1000 degrees per second.
		/// </summary>
		private float rotAcc;
		/// <summary>
		/// Sideways ramp from 0 to 1 over one second of GO_LEFT or GO_RIGHT, reset to 0 whenever
		/// the move ends.
		/// </summary>
		private float lateralAcc;
		/// <summary>
		/// Pitch in [-30, 0] degrees, written to the x euler angle on ramps: the climb tilts it
		/// down at 100 degrees per second and the fall brings it back.
		/// </summary>
		float enemyZRotCounter;
		
		//ENEMY OBJECTS
		public Transform shadowTransform;
		
		/// <summary>
		/// Start overwrites it with this object's own Transform; other enemies read it during
		/// collisions.
		/// </summary>
		public Transform objectTransform;
		private Transform objectParentTransform;
		private AudioSource objectAudioSource;
		private Animation objectAnimation;
		private Collider objectCollider;
		private Rigidbody objectRigidbody;
		/// <summary>
		/// Supplies racerId for the hit voice, currentPositionInRace for speed setup and run-out
		/// distance, and raceFinished for choosing the driving branch.
		/// </summary>
		private RacerHandler racerScript;
		
		//CHARACTER OBJECT
		public Transform characterTransform;
		
		//TS EFFECT
		private PlayerHandler playerHandler;
		/// <summary>
		/// Time slow effect: shown, scrolled and pulsed while PlayerHandler.timeSlowEnabled is set,
		/// then spun and shrunk until hidden.
		/// </summary>
		public GameObject timeSlowGO;
		Renderer timeSlowRenderer;
		Transform timeSlowGOTransform;
		
		//PARTICLE FX
		public ParticleSystem reactorParticles1;
		public ParticleSystem reactorParticles2;
		/// <summary>
		/// Moved along local z from -1 at standstill to 0 at maxAcc as speed grows.
		/// </summary>
		public Transform particlesTransform;
		/// <summary>
		/// Burst shown on hits: 60 particles for racer, obstacle and ramp-side contacts and 5 for
		/// guard rails, and only while speed is above 0.
		/// </summary>
		public ParticleSystem hitFxParticles;
		
		//BOX GROUNDS
		public PathBoundingHandler b0Script;
		public PathBoundingHandler b01Script;
		public PathBoundingHandler b1Script;
		public PathBoundingHandler b2Script;
		public PathBoundingHandler b3Script;
		public PathBoundingHandler b4Script;
		public PathBoundingHandler b5Script;
		public PathBoundingHandler b6Script;
		public PathBoundingHandler b7Script;
		public PathBoundingHandler b8Script;
		public PathBoundingHandler b9Script;
		public PathBoundingHandler b10Script;
		public PathBoundingHandler b11Script;
		
		/// <summary>
		/// Cached in Start from the scripts above, so FixedUpdate reads and writes scale and
		/// position without lookups.
		/// </summary>
		private Transform b0Transform;
		private Transform b01Transform;
		private Transform b1Transform;
		private Transform b2Transform;
		private Transform b3Transform;
		private Transform b4Transform;
		private Transform b5Transform;
		private Transform b6Transform;
		private Transform b7Transform;
		private Transform b8Transform;
		private Transform b9Transform;
		private Transform b10Transform;
		private Transform b11Transform;
		
		/// <summary>
		/// Editor z scale of each box, captured once in Start; each LIVE step sets scale z to
		/// zAccelerationFactor times this.
		/// </summary>
		private float b0StartSize;
		private float b01StartSize;
		private float b1StartSize;
		private float b2StartSize;
		private float b3StartSize;
		private float b4StartSize;
		private float b5StartSize;
		private float b6StartSize;
		private float b7StartSize;
		private float b8StartSize;
		private float b9StartSize;
		private float b10StartSize;
		private float b11StartSize;
		
		/// <summary>
		/// Editor local z of each box; each LIVE step sets local z to scale z * start z / start
		/// size, which is zAccelerationFactor * start z, so factor 2 and start z 5 give 10; a
		/// nonzero start size is required.
		/// </summary>
		private float startB0ZPos;
		private float startB01ZPos;
		private float startB1ZPos;
		private float startB2ZPos;
		private float startB3ZPos;
		private float startB4ZPos;
		private float startB5ZPos;
		private float startB6ZPos;
		private float startB7ZPos;
		private float startB8ZPos;
		private float startB9ZPos;
		private float startB10ZPos;
		private float startB11ZPos;
		
		
		
		/*------------------------------------------------------------
        PUBLIC METHODS
        ------------------------------------------------------------*/
		public virtual void LoadInGameAssets ()
		{
		}
		
		
		
		
		
		/// <summary>
		/// Empty virtual hook, called from OnDestroy.
		/// </summary>
		public virtual void UnloadInGameAssets ()
		{
			
		}
		
		
		
		public virtual void FreeElement ()
		{
		}
		
		
		
		public virtual void InitElement (Vector3 pos)
		{
		}
		
		
		
		
		
		
		/// <summary>
		/// Stores the base speed bounds and copies them into the working bounds; Start calls it
		/// once. Example: stage 01 and place 3 give min 0.3 + 0.15 * 4 = 0.9 and max 1.6 + 0.6 =
		/// 2.2.
		/// </summary>
		public virtual void SetOpponent (float minSpeed, float maxSpeed)
		{
				minAcc = minSpeed;
				maxAcc = maxSpeed;
				currentMinAcc = minAcc;
				currentMaxAcc = maxAcc;
		}
		
		
		
		
		
		/// <summary>
		/// Starts a missile spin: it sets onMissle and restarts the stun clock, so FixedUpdate
		/// spins the racer for stunTime seconds and drains speed toward minAcc. It plays the
		/// explosion plus a voice picked by racerId, with the robot voice for any id but the two
		/// named. A call during a spin restarts the timer but keeps rotCounter2 and rotAcc.
		/// </summary>
		public virtual void EnemyHit (float stunTime)
		{
				onMissle = true;
				// Puts the floor back at minAcc, replacing any floor a collision set.
				currentMinAcc = minAcc;
				stunTimer = 0;
				stunTTL = stunTime;
				hitFxParticles.Emit (60);	
				AudioManager.PlaySoundFX (AudioManager.OBSTACLE_EXPLODE);
				
				if (racerScript.racerId == RacerHandler.FOX_ROCK)
						AudioManager.PlaySoundFX (AudioManager.VOICE_OPPONENT_HIT_FOX);
				else if (racerScript.racerId == RacerHandler.SHEENA_PUNK)
						AudioManager.PlaySoundFX (AudioManager.VOICE_OPPONENT_HIT_SHEENA);
				else
						AudioManager.PlaySoundFX (AudioManager.VOICE_OPPONENT_HIT_ROBOT);
		}
		
		
		
		
		
		/// <summary>
		/// Caches components, records box sizes and offsets, staggers the bob phase, matches the
		/// shadow to the stage setting, calls LoadInGameAssets and sets speed bounds. Unity runs it
		/// before the first FixedUpdate, which reads everything set here.
		/// </summary>
		public virtual void Start ()
		{
				objectTransform = GetComponent<Transform> ();
				objectParentTransform = objectTransform.parent;
				objectAudioSource = GetComponent<AudioSource> ();
				objectAnimation = GetComponent<Animation> ();
				objectCollider = GetComponent<Collider> ();
				objectRigidbody = GetComponent<Rigidbody> ();
				racerScript = GetComponent<RacerHandler> ();
				// StageHandler.playerObjectTransform must already be assigned when this enemy
				// starts.
				playerHandler = StageHandler.playerObjectTransform.GetComponent<PlayerHandler> ();
				
				timeSlowRenderer = timeSlowGO.GetComponent<Renderer> ();
				timeSlowGOTransform = timeSlowGO.GetComponent<Transform> ();
		
				b0Transform = b0Script.GetComponent<Transform> ();
				b01Transform = b01Script.GetComponent<Transform> ();
				b1Transform = b1Script.GetComponent<Transform> ();
				b2Transform = b2Script.GetComponent<Transform> ();
				b3Transform = b3Script.GetComponent<Transform> ();
				b4Transform = b4Script.GetComponent<Transform> ();
				b5Transform = b5Script.GetComponent<Transform> ();
				b6Transform = b6Script.GetComponent<Transform> ();
				b7Transform = b7Script.GetComponent<Transform> ();
				b8Transform = b8Script.GetComponent<Transform> ();
				b9Transform = b9Script.GetComponent<Transform> ();
				b10Transform = b10Script.GetComponent<Transform> ();
				b11Transform = b11Script.GetComponent<Transform> ();
				
				startB0ZPos = b0Transform.localPosition.z;
				startB01ZPos = b01Transform.localPosition.z;
				startB1ZPos = b1Transform.localPosition.z;
				startB2ZPos = b2Transform.localPosition.z;
				startB3ZPos = b3Transform.localPosition.z;
				startB4ZPos = b4Transform.localPosition.z;
				startB5ZPos = b5Transform.localPosition.z;
				startB6ZPos = b6Transform.localPosition.z;
				startB7ZPos = b7Transform.localPosition.z;
				startB8ZPos = b8Transform.localPosition.z;
				startB9ZPos = b9Transform.localPosition.z;
				startB10ZPos = b10Transform.localPosition.z;
				startB11ZPos = b11Transform.localPosition.z;
				
				b0StartSize = b0Transform.localScale.z;
				b01StartSize = b01Transform.localScale.z;
				b1StartSize = b1Transform.localScale.z;
				b2StartSize = b2Transform.localScale.z;
				b3StartSize = b3Transform.localScale.z;
				b4StartSize = b4Transform.localScale.z;
				b5StartSize = b5Transform.localScale.z;
				b6StartSize = b6Transform.localScale.z;
				b7StartSize = b7Transform.localScale.z;
				b8StartSize = b8Transform.localScale.z;
				b9StartSize = b9Transform.localScale.z;
				b10StartSize = b10Transform.localScale.z;
				b11StartSize = b11Transform.localScale.z;
				
				// Every race starts at standstill; speed builds up from here in FixedUpdate.
				zAccelerationFactor = 0;
				yRotVariator += 0.5f;
				yRotAcc = yRotVariator;
				
				// Shows or hides the shadow to match StageHandler.enableFakeShadows, changing it
				// only when its active state differs.
				if (StageHandler.enableFakeShadows) {
						if (shadowTransform != null && !shadowTransform.gameObject.activeSelf)
								shadowTransform.gameObject.SetActive (true);
				} else {
						if (shadowTransform != null && shadowTransform.gameObject.activeSelf)
								shadowTransform.gameObject.SetActive (false);
				}
				
				LoadInGameAssets ();

				// Each branch calls SetOpponent(base min + bonus, base max + bonus) with bonus =
				// SPEED_DELTA * (7 - currentPositionInRace). Base max rises from 1.6 on stage 01
				// to 2.8 on stage 27, and base min from 0.3 to 0.7. If the id matches no branch,
				// SetOpponent is not called and both bounds stay 0.
				int tmpId = StageHandler.stageId;
				
				
				if (tmpId == StageHandler.STAGE_ID_01)
						SetOpponent (0.3f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.6f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_02)
						SetOpponent (0.3f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.65f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_03)
						SetOpponent (0.35f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_04)
						SetOpponent (0.4f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.75f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_05)
						SetOpponent (0.45f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.78f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_06)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.8f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_07)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.83f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_08)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.86f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_09)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.89f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_10)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.92f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_11)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.95f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_12)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 1.98f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_13)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.1f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_14)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.15f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_15)
						SetOpponent (0.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.2f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_16)
						SetOpponent (0.55f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.25f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_17)
						SetOpponent (0.6f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.3f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_18)
						SetOpponent (0.65f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.35f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_19)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.4f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_20)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.45f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_21)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.5f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_22)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.55f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_23)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.6f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_24)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.65f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_25)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_26)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.75f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
				else if (tmpId == StageHandler.STAGE_ID_27)
						SetOpponent (0.7f + SPEED_DELTA * (7 - racerScript.currentPositionInRace), 2.8f + SPEED_DELTA * (7 - racerScript.currentPositionInRace));
		}
		
		
		
		
		
		/// <summary>
		/// Per-step driver: it handles pause, runs BORN to LIVE, and for LIVE updates boxes and
		/// effects, adjusts speed, moves along z and x, applies ramp height and resolves swept
		/// contacts, then places the shadow.
		/// </summary>
		public virtual void FixedUpdate ()
		{
				// Inside FixedUpdate Unity reports the fixed step through Time.deltaTime; the cap
				// keeps any step from moving more than 0.0625 s worth.
				float deltaTime = Time.deltaTime;
				
				if (deltaTime > 0.0625f)
						deltaTime = 0.0625f;
				
				// While paused, pauses and mutes the engine sound if it is playing, then returns
				// before any movement or shadow update.
				if (LoopHandler.gameInPause) {
						
						if (objectAudioSource != null && objectAudioSource.clip != null && objectAudioSource.isPlaying) {
								objectAudioSource.Pause ();
								objectAudioSource.mute = true;
						}
						return;
				}
				
				
				// The first step after spawn only switches to LIVE and GO_FORWARD; movement begins
				// on the next step.
				if (state == BORN) {
						//ENEMY START MOVING
						state = LIVE;
						subState = GO_FORWARD;
						
				} else if (state == LIVE) {
						
						/*CHARACTER AND PARTICLES ANIMATIONS*/
						float tmpZ = zAccelerationFactor * b0StartSize;
						Vector3 tmpScale = b0Transform.localScale;
						tmpScale.z = tmpZ;
						b0Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b01StartSize;
						tmpScale = b01Transform.localScale;
						tmpScale.z = tmpZ;
						b01Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b1StartSize;
						tmpScale = b1Transform.localScale;
						tmpScale.z = tmpZ;
						b1Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b1StartSize;
						tmpScale = b1Transform.localScale;
						tmpScale.z = tmpZ;
						b1Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b2StartSize;
						tmpScale = b2Transform.localScale;
						tmpScale.z = tmpZ;
						b2Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b3StartSize;
						tmpScale = b3Transform.localScale;
						tmpScale.z = tmpZ;
						b3Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b4StartSize;
						tmpScale = b4Transform.localScale;
						tmpScale.z = tmpZ;
						b4Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b5StartSize;
						tmpScale = b5Transform.localScale;
						tmpScale.z = tmpZ;
						b5Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b6StartSize;
						tmpScale = b6Transform.localScale;
						tmpScale.z = tmpZ;
						b6Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b7StartSize;
						tmpScale = b7Transform.localScale;
						tmpScale.z = tmpZ;
						b7Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b8StartSize;
						tmpScale = b8Transform.localScale;
						tmpScale.z = tmpZ;
						b8Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b9StartSize;
						tmpScale = b9Transform.localScale;
						tmpScale.z = tmpZ;
						b9Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b10StartSize;
						tmpScale = b10Transform.localScale;
						tmpScale.z = tmpZ;
						b10Transform.localScale = tmpScale;
						
						tmpZ = zAccelerationFactor * b11StartSize;
						tmpScale = b11Transform.localScale;
						tmpScale.z = tmpZ;
						b11Transform.localScale = tmpScale;
						
				
						// Moves each box centre out so its offset scales by the same factor as its
						// depth, keeping its near face in proportion.
						tmpZ = b0Transform.localScale.z * startB0ZPos / b0StartSize;
						tmpScale = b0Transform.localPosition;
						tmpScale.z = tmpZ;
						b0Transform.localPosition = tmpScale;
						
						tmpZ = b01Transform.localScale.z * startB01ZPos / b01StartSize;
						tmpScale = b01Transform.localPosition;
						tmpScale.z = tmpZ;
						b01Transform.localPosition = tmpScale;
						
						tmpZ = b1Transform.localScale.z * startB1ZPos / b1StartSize;
						tmpScale = b1Transform.localPosition;
						tmpScale.z = tmpZ;
						b1Transform.localPosition = tmpScale;

						tmpZ = b2Transform.localScale.z * startB2ZPos / b2StartSize;
						tmpScale = b2Transform.localPosition;
						tmpScale.z = tmpZ;
						b2Transform.localPosition = tmpScale;

						tmpZ = b3Transform.localScale.z * startB3ZPos / b3StartSize;
						tmpScale = b3Transform.localPosition;
						tmpScale.z = tmpZ;
						b3Transform.localPosition = tmpScale;

						tmpZ = b4Transform.localScale.z * startB4ZPos / b4StartSize;
						tmpScale = b4Transform.localPosition;
						tmpScale.z = tmpZ;
						b4Transform.localPosition = tmpScale;

						tmpZ = b5Transform.localScale.z * startB5ZPos / b5StartSize;
						tmpScale = b5Transform.localPosition;
						tmpScale.z = tmpZ;
						b5Transform.localPosition = tmpScale;

						tmpZ = b6Transform.localScale.z * startB6ZPos / b6StartSize;
						tmpScale = b6Transform.localPosition;
						tmpScale.z = tmpZ;
						b6Transform.localPosition = tmpScale;

						tmpZ = b7Transform.localScale.z * startB7ZPos / b7StartSize;
						tmpScale = b7Transform.localPosition;
						tmpScale.z = tmpZ;
						b7Transform.localPosition = tmpScale;

						tmpZ = b8Transform.localScale.z * startB8ZPos / b8StartSize;
						tmpScale = b8Transform.localPosition;
						tmpScale.z = tmpZ;
						b8Transform.localPosition = tmpScale;

						tmpZ = b9Transform.localScale.z * startB9ZPos / b9StartSize;
						tmpScale = b9Transform.localPosition;
						tmpScale.z = tmpZ;
						b9Transform.localPosition = tmpScale;

						tmpZ = b10Transform.localScale.z * startB10ZPos / b10StartSize;
						tmpScale = b10Transform.localPosition;
						tmpScale.z = tmpZ;
						b10Transform.localPosition = tmpScale;

						tmpZ = b11Transform.localScale.z * startB11ZPos / b11StartSize;
						tmpScale = b11Transform.localPosition;
						tmpScale.z = tmpZ;
						b11Transform.localPosition = tmpScale;
						
						//PARTICLE FX
						reactorParticles1.startSpeed = 3 * zAccelerationFactor / maxAcc;
						reactorParticles2.startSpeed = 10 * zAccelerationFactor / maxAcc;

						// At half of maxAcc the emitter sits at local z -0.5.
						tmpZ = -1f + zAccelerationFactor / maxAcc;
						tmpVec = particlesTransform.localPosition;
						tmpVec.z = tmpZ;
						particlesTransform.localPosition = tmpVec;
						
						//OBJECT IDDLE TOP-DOWN ANIMATION
						if (!onRamp && !enterRamp) {
								
								// Bob: y = 2 + 0.5 * sin(5 * yRotAcc), between 1.5 and 2.5; it is
								// skipped while airborne so it cannot overwrite the ramp height.
								yRotAcc += deltaTime;
								float tmpYIdle = 2 + (Mathf.Sin (yRotAcc * 5)) * 0.5f;
								tmpVec = objectTransform.localPosition;
								tmpVec.y = tmpYIdle;
								objectTransform.localPosition = tmpVec;
						}
						
						//RELOADERS ROTATION
						yRotAcc2 += deltaTime;
						// Wobbles the character model on all three axes by up to 5 degrees, one
						// cycle about every 0.9 s.
						float tmp = (Mathf.Sin (yRotAcc2 * 7) * 5);
						characterTransform.localEulerAngles = new Vector3 (tmp, tmp, tmp);
						
						//CALC VELOCITY AND MOVING
						lastPos = objectTransform.position;
					
						// Racing branch, taken while a race condition is active and this racer has
						// not finished; the next branch covers finished racers, and with
						// raceCondition NONE neither runs and speed stays as it is.
						if (StageHandler.raceCondition != StageHandler.NONE && !racerScript.raceFinished) {

								// Normal driving: speed climbs toward maxAcc at 0.5 per second, so
								// 1.0 becomes 1.01 in a 0.02 s step, and snaps to it; above maxAcc
								// it falls at 0.6 per second.
								if (!onObstacle && !onMissle) {
										currentMaxAcc = maxAcc;
										
										if (zAccelerationFactor < currentMaxAcc) {
												zAccelerationFactor = Mathf.Clamp (zAccelerationFactor + 0.5f * deltaTime, 0, maxAcc);
												if (zAccelerationFactor >= currentMaxAcc)
														zAccelerationFactor = currentMaxAcc;
										} else if (zAccelerationFactor > currentMaxAcc) {
												zAccelerationFactor = Mathf.Clamp (zAccelerationFactor - 0.6f * deltaTime, minAcc, maxAcc);
												if (zAccelerationFactor <= currentMaxAcc)
														zAccelerationFactor = currentMaxAcc;
										}
								} else {
										// Collision slowdown: speed loses 5 * deltaTime of itself
										// each step, so 2.0 becomes 1.8 at 0.02 s, never going
										// below currentMinAcc and snapping within 0.01. Once at
										// the floor, the flag clears and both working bounds
										// return to base.
										if (onObstacle) {
												if (zAccelerationFactor > currentMinAcc) {
														zAccelerationFactor = Mathf.Clamp (zAccelerationFactor - 5 * deltaTime * zAccelerationFactor, currentMinAcc, maxAcc);
														if (zAccelerationFactor - currentMinAcc <= 0.01f) 
																zAccelerationFactor = currentMinAcc;
												} else if (zAccelerationFactor <= currentMinAcc) {
														onObstacle = false;
														currentMaxAcc = maxAcc;
														currentMinAcc = minAcc;
												}
										}
										// Spin: rotAcc rises at 2 per second to at most 1 during
										// the first half of stunTTL and then falls at 0.8 per
										// second toward 0.3; at rotAcc 1 and a 0.02 s step the
										// racer turns 20 degrees.
										if (onMissle) {
												if (stunTimer < stunTTL * 0.5f)
														rotAcc = Mathf.Clamp (rotAcc + 2 * deltaTime, 0.5f, 1);
												else
														rotAcc = Mathf.Clamp (rotAcc - 0.8f * deltaTime, 0.3f, 1);
												float tmpRotSpeed = rotAcc * deltaTime * 1000;
												objectTransform.Rotate (0, tmpRotSpeed, 0);
												rotCounter2 += tmpRotSpeed;		
												
												stunTimer += deltaTime;
												// The spin ends only on a step where stunTTL has
												// passed and a full turn has been counted; the racer
												// then faces back to yaw 180.
												if (stunTimer >= stunTTL && rotCounter2 >= 360) {
														rotAcc = 0;
														rotCounter2 = 0;
														
														objectTransform.localEulerAngles = new Vector3 (0, 180, 0);
														
														onMissle = false;
														stunTimer = 0;
												}
												
												// Keeps the count under 360, so the end test waits
												// for the next complete turn.
												if (rotCounter2 >= 360)
														rotCounter2 -= 360;
												
												// While spinning, speed drains at 2 * deltaTime of
												// itself toward currentMinAcc, more gently than the
												// collision slowdown.
												if (zAccelerationFactor > currentMinAcc) {
														zAccelerationFactor = Mathf.Clamp (zAccelerationFactor - 2 * deltaTime * zAccelerationFactor, currentMinAcc, maxAcc);
														if (zAccelerationFactor - currentMinAcc <= 0.01f) 
																zAccelerationFactor = currentMinAcc;
												}
										}
								}
								
								//TIME SLOW ELEMENT
								float scaleSize = 0;
								
								// Time slow sets onObstacle on every step, so speed keeps draining
								// toward currentMinAcc until time slow is switched off.
								if (PlayerHandler.timeSlowEnabled) {
										onObstacle = true;
										
										if (!timeSlowGO.activeSelf)
												timeSlowGO.SetActive (true);
										
										Material timeSlowMaterial = timeSlowRenderer.material;
										// Scrolls the main texture downward at 1.8 per second.
										Vector2 uv = timeSlowMaterial.GetTextureOffset ("_MainTex");
										uv.y -= deltaTime * 1.8f;
										if (uv.y < 1)
												uv.y = uv.y + 1;
										timeSlowMaterial.SetTextureOffset ("_MainTex", uv);
										timeSlowRenderer.material = timeSlowMaterial;
										
										// Pulses the scale between 1 and 1.5, one full cycle every
										// 0.625 s.
										scaleSize = 1 + Mathf.PingPong (Time.time * 1.6f, 0.5f);
										timeSlowGOTransform.localScale = new Vector3 (scaleSize, scaleSize, scaleSize);
								} else {
										// When time slow ends, the effect spins at 200 degrees per
										// second and shrinks by 3 per second, hiding once the
										// scale reaches 0; from 1.5 that takes 0.5 s.
										if (timeSlowGO.activeSelf) {
												timeSlowGOTransform.Rotate (0, -200 * deltaTime, 0);
												scaleSize = timeSlowGOTransform.localScale.x - deltaTime * 3;
												if (scaleSize <= 0)
														timeSlowGO.SetActive (false);
												else
														timeSlowGOTransform.localScale = new Vector3 (scaleSize, scaleSize, scaleSize);
										}
								}
						} else if (StageHandler.raceCondition != StageHandler.NONE) {
								if (onMissle) {
										if (stunTimer < stunTTL * 0.5f)
												rotAcc = Mathf.Clamp (rotAcc + 2 * deltaTime, 0.5f, 1);
										else
												rotAcc = Mathf.Clamp (rotAcc - 0.8f * deltaTime, 0.3f, 1);
										float tmpRotSpeed = rotAcc * deltaTime * 1000;
										objectTransform.Rotate (0, tmpRotSpeed, 0);
										rotCounter2 += tmpRotSpeed;		

										stunTimer += deltaTime;
										if (stunTimer >= stunTTL && rotCounter2 >= 360) {
												rotAcc = 0;
												rotCounter2 = 0;
												
												objectTransform.localEulerAngles = new Vector3 (0, 180, 0);
												
												onMissle = false;
												stunTimer = 0;
										}
										
										if (rotCounter2 >= 360)
												rotCounter2 -= 360;
								}
								
								// Extra run-out distance by final place: 70 for place 1 down to 10
								// for place 7, and 0 for any other value.
								float tmpDistanceFactor = 0;
								int tmpPosition = racerScript.currentPositionInRace;
								
								if (tmpPosition == 1)
										tmpDistanceFactor = 70;
								else if (tmpPosition == 2)
										tmpDistanceFactor = 60;
								else if (tmpPosition == 3)
										tmpDistanceFactor = 50;
								else if (tmpPosition == 4)
										tmpDistanceFactor = 40;		
								else if (tmpPosition == 5)
										tmpDistanceFactor = 30;
								else if (tmpPosition == 6)
										tmpDistanceFactor = 20;							
								else if (tmpPosition == 7)
										tmpDistanceFactor = 10;							
		
								// Until z passes -TRACK_LENGTH - distance, speed decays in
								// proportion to itself down to a floor of 1; past that point it
								// falls linearly by 3 per second to 0. Example: place 2 switches
								// at z = -TRACK_LENGTH - 60.
								if (objectTransform.position.z > -LevelsConfigurator.TRACK_LENGTH - tmpDistanceFactor) {
										if (zAccelerationFactor > 1) 
												zAccelerationFactor = Mathf.Clamp (zAccelerationFactor - 3 * deltaTime * zAccelerationFactor, 1, maxAcc);
								} else {
										if (zAccelerationFactor > 0) 
												zAccelerationFactor = Mathf.Clamp (zAccelerationFactor - 3 * deltaTime, 0, maxAcc);
								}
								
								//TIME SLOW ELEMENT
								float scaleSize = 0;
								
								// Same shrink-and-hide of the time slow effect as in the racing
								// branch.
								if (timeSlowGO.activeSelf) {
										timeSlowGOTransform.Rotate (0, -200 * deltaTime, 0);
										scaleSize = timeSlowGOTransform.localScale.x - deltaTime * 3;
										if (scaleSize <= 0)
												timeSlowGO.SetActive (false);
										else
												timeSlowGOTransform.localScale = new Vector3 (scaleSize, scaleSize, scaleSize);
								}
						}
						
						
						//MOVE MANAGEMENT

						if (!onMissle) {
								// After a ramp side hit, any sideways move is cancelled and no
								// lane change starts until the racer passes maxZRamp.
								if (onCollision) {
										subState = GO_FORWARD;
										lateralAcc = 0;
										if (objectTransform.position.z < maxZRamp)
												onCollision = false;
								} else {
										//CHANGE LANE LOGIC
										if (!(b5Script.isFree) && subState == GO_FORWARD) {
												// Runs only while b5 is blocked and no move is under
												// way. It takes the first pair with a free box, from
												// b4/b6 out to b0/b11: the higher-numbered box means
												// GO_RIGHT and the lower GO_LEFT. If both are free,
												// Random.Range(0, 2) returns 0 for right or 1 for
												// left; with no free box, the racer holds its
												// course.
												int r = 0;
												if (b4Script.isFree || b6Script.isFree) {
														if (b4Script.isFree && b6Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b6Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b4Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b6Script.isFree) {
																xToReach = b6Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b4Script.isFree) {
																xToReach = b4Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												} else if (b3Script.isFree || b7Script.isFree) {
														if (b3Script.isFree && b7Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b7Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b3Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b7Script.isFree) {
																xToReach = b7Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b3Script.isFree) {
																xToReach = b3Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												} else if (b2Script.isFree || b8Script.isFree) {
														if (b2Script.isFree && b8Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b8Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b2Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b8Script.isFree) {
																xToReach = b8Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b2Script.isFree) {
																xToReach = b2Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												} else if (b1Script.isFree || b9Script.isFree) {
														if (b1Script.isFree && b9Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b9Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b1Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b9Script.isFree) {
																xToReach = b9Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b1Script.isFree) {
																xToReach = b1Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												} else if (b01Script.isFree || b10Script.isFree) {
														if (b01Script.isFree && b10Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b10Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b01Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b10Script.isFree) {
																xToReach = b10Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b01Script.isFree) {
																xToReach = b01Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												}  else if (b0Script.isFree || b11Script.isFree) {
														if (b0Script.isFree && b11Script.isFree) {
																r = Random.Range (0, 2);
																if (r == 0) {
																		xToReach = b11Script.objectTransform.position.x;
																		subState = GO_RIGHT;
																} else {
																		xToReach = b0Script.objectTransform.position.x;
																		subState = GO_LEFT;
																}
														} else if (b11Script.isFree) {
																xToReach = b11Script.objectTransform.position.x;
																subState = GO_RIGHT;
														} else if (b0Script.isFree) {
																xToReach = b0Script.objectTransform.position.x;
																subState = GO_LEFT;
														}
												}
										}
								}
						}

						// Z move: the racer always travels toward negative z, by currentSpeed
						// times the step.
						currentSpeed = Z_SPEED * zAccelerationFactor;
						//Z MOVING
						tmpVec = objectTransform.position;
						tmpVec.z = objectTransform.position.z - (currentSpeed * deltaTime);
						objectTransform.position = tmpVec;
						
						if (subState == GO_FORWARD) {
								
								// Eases the roll back toward 0 at 1 per second, without
								// overshooting past 0.
								if (rotCounter != 0) {
										if (rotCounter > 0) {
												rotCounter -= deltaTime;
												if (rotCounter < 0)
														rotCounter = 0;
										} else if (rotCounter < 0) {
												rotCounter += deltaTime;
												if (rotCounter > 0)
														rotCounter = 0;
										}
										objectTransform.localEulerAngles = new Vector3 (0, objectTransform.localEulerAngles.y, -PlayerHandler.MAX_Z_ROT * rotCounter);
								}
						} else if (subState == GO_LEFT) {
								//X MOVING
								lateralAcc = Mathf.Clamp (lateralAcc + deltaTime, 0, 1);
								// Left slide: x falls by lateralAcc * X_SPEED *
								// zAccelerationFactor * deltaTime, so 0.5 * 15 * 2 * 0.02 = 0.3
								// units, stopping at xToReach or -PLAYER_LATERAL_LIMIT, whichever
								// comes first.
								tmpVec = objectTransform.position;
								tmpVec.x -= (lateralAcc * X_SPEED * zAccelerationFactor * deltaTime);
								if (tmpVec.x <= xToReach) {
										tmpVec.x = xToReach;
										subState = GO_FORWARD;
										lateralAcc = 0;
								} else if (tmpVec.x <= -PlayerHandler.PLAYER_LATERAL_LIMIT) {
										tmpVec.x = -PlayerHandler.PLAYER_LATERAL_LIMIT;
										subState = GO_FORWARD;
										lateralAcc = 0;
								}
								objectTransform.position = tmpVec;
								
								//Z ROTATION
								rotCounter = Mathf.Clamp (rotCounter + 2 * deltaTime, -1, 1);
								objectTransform.localEulerAngles = new Vector3 (0, objectTransform.localEulerAngles.y, -PlayerHandler.MAX_Z_ROT * rotCounter);
						} else if (subState == GO_RIGHT) {
								//X MOVING
								lateralAcc = Mathf.Clamp (lateralAcc + deltaTime, 0, 1);
								// Mirror of the left slide, stopping at xToReach or
								// +PLAYER_LATERAL_LIMIT.
								tmpVec = objectTransform.position;
								tmpVec.x += (lateralAcc * X_SPEED * zAccelerationFactor * deltaTime);
								if (tmpVec.x >= xToReach) {
										tmpVec.x = xToReach;
										subState = GO_FORWARD;
										lateralAcc = 0;
								} else if (tmpVec.x >= PlayerHandler.PLAYER_LATERAL_LIMIT) {
										tmpVec.x = PlayerHandler.PLAYER_LATERAL_LIMIT;
										subState = GO_FORWARD;
										lateralAcc = 0;
								}
								objectTransform.position = tmpVec;
								
								//Z ROTATION
								rotCounter = Mathf.Clamp (rotCounter - 2 * deltaTime, -1, 1);
								objectTransform.localEulerAngles = new Vector3 (0, objectTransform.localEulerAngles.y, -PlayerHandler.MAX_Z_ROT * rotCounter);
						}
										
						// A stopped racer would never finish a slide that scales with speed, so
						// the move is cancelled.
						if (zAccelerationFactor <= 0) {
								subState = GO_FORWARD;
								lateralAcc = 0;
						}
						
						tmpVec = objectTransform.position;
						Vector3 tmpAng = Vector3.zero;

						if (enterRamp) {
								// Ramp surface height: 2 at minZRamp rising to 6 at maxZRamp. With
								// a ramp at z -100 the bounds are -95.5 and -104.5, so (-4.5 / -9)
								// * 4 + 2 gives height 4 at z -100.
								float fRampY = 4 * ((tmpVec.z - minZRamp) / (maxZRamp - minZRamp)) + 2;
								// Below the surface, the racer is lifted onto it and pitched down;
								// above it, the racer falls under yAccelerationFactor and pitches
								// back.
								if (tmpVec.y < fRampY) {
										tmpVec.y = fRampY;
										enemyZRotCounter = Mathf.Clamp (enemyZRotCounter - 100 * deltaTime, -30, 0);
										tmpAng = objectTransform.localEulerAngles;
										objectTransform.localEulerAngles = new Vector3 (enemyZRotCounter, tmpAng.y, tmpAng.z);
								} else {
										yAccelerationFactor = Mathf.Clamp (yAccelerationFactor - deltaTime, -2, 0.5f);
										tmpVec.y += yAccelerationFactor * 7 * deltaTime;
										enemyZRotCounter = Mathf.Clamp (enemyZRotCounter + 100 * deltaTime, -30, 0);
										tmpAng = objectTransform.localEulerAngles;
										objectTransform.localEulerAngles = new Vector3 (enemyZRotCounter, tmpAng.y, tmpAng.z);
								}
								
								// The climb ends at height 6; onRamp stays set, so the fall
								// continues in the branch below.
								if (tmpVec.y >= 6) {
										enterRamp = false;
										onCollision = false;
								}
						} else if (onRamp) {
								// Falls until y reaches 2, then lands, clears onRamp and lets the
								// idle bob resume.
								yAccelerationFactor = Mathf.Clamp (yAccelerationFactor - deltaTime, -2, 0.5f);
								tmpVec.y += yAccelerationFactor * 7 * deltaTime;
								
								if (tmpVec.y <= 2) {
										tmpVec.y = 2;
										onRamp = false;
								}
								
								enemyZRotCounter = Mathf.Clamp (enemyZRotCounter + 100 * deltaTime, -30, 0);
								tmpAng = objectTransform.localEulerAngles;
								objectTransform.localEulerAngles = new Vector3 (enemyZRotCounter, tmpAng.y, tmpAng.z);
						}

						
						// Writes back only the ramp-adjusted y; x and z were already set on the
						// object above.
						float tmpY = tmpVec.y;
						tmpVec = objectTransform.position;
						tmpVec.y = tmpY;
						objectTransform.position = tmpVec;
						
						// Sweeps a ray from the start of this step to the new position so contacts
						// passed through during the move are still found.
						Vector3 dir = objectTransform.position - lastPos;
						float dist = dir.magnitude;
						RaycastHit[] allHits = Physics.RaycastAll (lastPos, dir.normalized, dist, layerMask);
			
						//COLLISION MANAGEMENT
						for (int i = 0; i < allHits.Length; i++) {
								int tmpLayer = allHits [i].transform.gameObject.layer;
								Transform hitObj = allHits [i].transform;
				
								// Player contact: if this racer is at or past the player's z and
								// was also ahead in last z, only x is reverted and it keeps its
								// lead. Otherwise it ran into the player from behind, where ahead
								// means smaller z.
								if (tmpLayer == StageHandler.PLAYER) {
										PlayerHandler tmpPlayerScript = hitObj.GetComponent<PlayerHandler>();
										if (objectTransform.position.z <= StageHandler.playerObjectTransform.position.z && lastPos.z < tmpPlayerScript.lastPos.z) {
												objectTransform.position = new Vector3(lastPos.x, objectTransform.position.y, objectTransform.position.z);
												
										}
										else {
												// Rear hit: speed is capped at the player's and the
												// floor set 0.2 below it but not under 0, so 2.0
												// against 1.5 gives 1.5 with floor 1.3; the slowdown
												// then starts and the move is undone.
												if (zAccelerationFactor > PlayerHandler.zAccelerationFactor)
														zAccelerationFactor = PlayerHandler.zAccelerationFactor;
												
												currentMinAcc = zAccelerationFactor - 0.2f;
												if (currentMinAcc < 0)
														currentMinAcc = 0;
												
												onObstacle = true;
												
												if (zAccelerationFactor > 0) 
														hitFxParticles.Emit (60);	
												
												objectTransform.position = lastPos;
										}
								} else if (tmpLayer == StageHandler.OPPONENT || tmpLayer == StageHandler.OBSTACLE) {
										// Skips rays that hit this racer's own collider.
										if (hitObj != objectTransform) {
												
												EnemyHandler tmpEnemyhScript = hitObj.GetComponent<EnemyHandler> ();
												// The first else below pairs with the z test and the
												// second with this null test. A hit on another
												// EnemyHandler uses the same ahead-or-behind rule as
												// the player; anything without one is treated as an
												// obstacle.
												if (tmpEnemyhScript != null) 
														if (objectTransform.position.z < tmpEnemyhScript.objectTransform.position.z && lastPos.z < tmpEnemyhScript.lastPos.z) {
																objectTransform.position = new Vector3 (lastPos.x, objectTransform.position.y, objectTransform.position.z);
														} else {
																if (zAccelerationFactor > tmpEnemyhScript.zAccelerationFactor)
																		zAccelerationFactor = tmpEnemyhScript.zAccelerationFactor;
																
																currentMinAcc = zAccelerationFactor - 0.2f;
																if (currentMinAcc < 0)
																		currentMinAcc = 0;
																
																onObstacle = true;
																
																objectTransform.position = lastPos;
														}
												else {
														// Obstacle: tells the element an opponent hit it and
														// drains speed toward minAcc without undoing the
														// move.
														ElementHandler tmpElScript = hitObj.GetComponent<ElementHandler> ();
														if (tmpElScript != null)
																tmpElScript.HitElement (StageHandler.OPPONENT);
														
														onObstacle = true;
														
														currentMinAcc = minAcc;
												}
												if (zAccelerationFactor > 0) 
														hitFxParticles.Emit (60);	
										}
								} else if (tmpLayer == StageHandler.GUARD_RAIL) {
										// Guard rail: slowdown toward minAcc and a small burst,
										// with no change of position.
										onObstacle = true;
										currentMinAcc = minAcc;
										
										if (zAccelerationFactor > 0) 
												hitFxParticles.Emit (5);
								} else if (tmpLayer == StageHandler.BIGFACE) {
										// BIGFACE: starts a one-second spin and notifies the
										// element, which must carry an ElementHandler.
										EnemyHit (1);
										ElementHandler tmpElScript = hitObj.GetComponent<ElementHandler> ();
										tmpElScript.HitElement (StageHandler.OPPONENT);
								} else if (tmpLayer == StageHandler.RAMP) {
										// Ramp: coming in from the front, with last z at or beyond
										// the near edge ramp z + 4.5, starts the climb; anything
										// else is a side hit.
										minZRamp = hitObj.position.z + 4.5f;
										maxZRamp = hitObj.position.z - 4.5f;
										
										if (lastPos.z >= hitObj.position.z + 4.5f) {
												enterRamp = true;
												onRamp = true;
												
												// Resets upward velocity only when the racer is not
												// already above height 6.
												if (objectTransform.position.y <= 6)
														yAccelerationFactor = 0.5f;
										}
										else {
												// Side hit: slows the racer, blocks lane changes
												// through onCollision, and puts x 2.4 from the ramp
												// centre on the side the racer was on; equal x goes
												// to the plus side.
												onObstacle = true;
												onCollision = true;
												currentMinAcc = minAcc;
												
												if (zAccelerationFactor > 0) 
														hitFxParticles.Emit (60);
												
												if (objectTransform.position.x < hitObj.position.x) {
														objectTransform.position = new Vector3 (hitObj.position.x - 2.4f, objectTransform.position.y, objectTransform.position.z);
												} else if (objectTransform.position.x >= hitObj.position.x) {
														objectTransform.position = new Vector3 (hitObj.position.x + 2.4f, objectTransform.position.y, objectTransform.position.z);
												}
										}
								}
						}
						
				} else if (state == DEAD) {
						
				}
				
				// Runs in every unpaused state, placing the shadow under the racer at a fixed
				// height of 0.55.
				tmpVec = objectTransform.position;
				shadowTransform.position = new Vector3 (tmpVec.x, 0.55f, tmpVec.z);
		}
		
		
		
		
		
		
		public virtual void Update ()
		{
				
		}
		
		
		
		/// <summary>
		/// Calls the unload hook when Unity destroys the object.
		/// </summary>
		public virtual void OnDestroy()
		{
				UnloadInGameAssets ();
		}
		
	
		
		/// <summary>
		/// Handles overlaps that last across steps, only while LIVE, using the sweep's rules
		/// without a ramp case. The player test uses &lt;= on last z, and the enemy test compares
		/// last z with the other racer's current z.
		/// </summary>
		public virtual void OnTriggerStay (Collider other) {
				
				if (state == LIVE) {
						int tmpLayer = other.gameObject.layer;
						Transform hitObj = other.transform;
						
						if (tmpLayer == StageHandler.PLAYER) {
								PlayerHandler tmpPlayerScript = hitObj.GetComponent<PlayerHandler>();
								
								if (objectTransform.position.z <= StageHandler.playerObjectTransform.position.z && lastPos.z <= tmpPlayerScript.lastPos.z) {
										objectTransform.position = new Vector3(lastPos.x, objectTransform.position.y, objectTransform.position.z);
										
								}
								else {
										if (zAccelerationFactor > PlayerHandler.zAccelerationFactor)
												zAccelerationFactor = PlayerHandler.zAccelerationFactor;
										
										currentMinAcc = zAccelerationFactor - 0.2f;
										if (currentMinAcc < 0)
												currentMinAcc = 0;
										
										onObstacle = true;

										if (zAccelerationFactor > 0)
												hitFxParticles.Emit (60);	
										
										objectTransform.position = lastPos;
								}								
						} else if (tmpLayer == StageHandler.OPPONENT || tmpLayer == StageHandler.OBSTACLE) {
								// Returning here ends the whole method on a self-overlap.
								if (hitObj == objectTransform)
										return;
								
								EnemyHandler tmpEnemyhScript = hitObj.GetComponent<EnemyHandler> ();
								if (tmpEnemyhScript != null) {
										if (objectTransform.position.z < tmpEnemyhScript.objectTransform.position.z && lastPos.z < tmpEnemyhScript.objectTransform.position.z) {
												objectTransform.position = new Vector3 (lastPos.x, objectTransform.position.y, objectTransform.position.z);
										} else {
												if (zAccelerationFactor > tmpEnemyhScript.zAccelerationFactor) {
														zAccelerationFactor = tmpEnemyhScript.zAccelerationFactor;
												}
												
												currentMinAcc = zAccelerationFactor - 0.2f;
												if (currentMinAcc < 0)
														currentMinAcc = 0;
												
												onObstacle = true;
												
												objectTransform.position = lastPos;
										}
								} else {
										// Any non-racer on these layers counts as an obstacle: it
										// is notified if it has an ElementHandler, and speed
										// drains toward minAcc.
										ElementHandler tmpElScript = other.transform.GetComponent<ElementHandler> ();
										if (tmpElScript != null) 
												tmpElScript.HitElement (StageHandler.OPPONENT);
										
										onObstacle = true;
										
										currentMinAcc = minAcc;
								}
								if (zAccelerationFactor > 0) 
										hitFxParticles.Emit (60);	
						} else if (tmpLayer == StageHandler.GUARD_RAIL) {
								onObstacle = true;
								currentMinAcc = minAcc;
								
								if (zAccelerationFactor > 0) 
										hitFxParticles.Emit (5);
						} else if (tmpLayer == StageHandler.BIGFACE) {
								// BIGFACE overlap: the same one-second spin and element notice as
								// in the sweep.
								EnemyHit (1);
								ElementHandler tmpElScript = other.GetComponent<Transform> ().GetComponent<ElementHandler> ();
								tmpElScript.HitElement (StageHandler.OPPONENT);
						}
				}
				
				
		}
}
