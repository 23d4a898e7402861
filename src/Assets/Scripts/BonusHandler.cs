/*
 * Runs one pooled bonus pickup: a coin, a star or a box. Start caches the components and parks the
 * object hidden, and InitElement places it and sets it to BORN. FixedUpdate promotes BORN to LIVE
 * on the next step and animates it while LIVE. A coin that gets a trigger hit is pulled toward
 * that collider, and a raycast along its path calls CatchBonus when it crosses the PLAYER layer.
 * CatchBonus turns the element DEAD and adds score and counts; the DEAD branch then follows the
 * player, rises and shrinks until FreeElement parks it again.
 */
using UnityEngine;

[System.Serializable]
public class BonusHandler : MonoBehaviour {

	/// <summary>
	/// States and types are plain ints: state moves BORN, LIVE, DEAD, and NONE marks an element
	/// that was never initialised or a coin that is not being pulled.
	/// </summary>
	[System.NonSerialized] public static int NONE = -1;
	[System.NonSerialized] public static int LIVE = 1;
	[System.NonSerialized] public static int DEAD = 2;
	[System.NonSerialized] public static int REACH_PLAYER = 3;
	[System.NonSerialized] public static int BORN = 0;
	[System.NonSerialized] public static int TYPE_COIN = 0;
	[System.NonSerialized] public static int TYPE_STAR = 1;
	[System.NonSerialized] public static int TYPE_BOX = 2;
	[System.NonSerialized] public static int COIN_SCORE = 1;
	[System.NonSerialized] public static int STAR_SCORE = 50;
	
	[HideInInspector] public bool isFree = true;
	/// <summary>
	/// Set by OnBecameVisible; OnBecameInvisible frees the element only after this is true, so an
	/// element spawned off screen is not freed before it is first seen.
	/// </summary>
	[HideInInspector] public bool isVisible;
	public int bonusType = NONE;
	[HideInInspector] public int state = NONE;
	/// <summary>
	/// Used only by coins: REACH_PLAYER after a trigger hit, back to NONE if the magnet object goes
	/// inactive.
	/// </summary>
	private int subState = NONE;
	
	/// <summary>
	/// Pull factor for the magnet move, grown by 5 per second and clamped to 0..10; reset to 0 by
	/// InitElement.
	/// </summary>
	private float acc;
	/// <summary>
	/// The x of the object's own local scale, read once in Start; the star and box pulses never go
	/// below it.
	/// </summary>
	private float baseScale;
	private Vector3 dirVec = Vector3.zero;
	private float angleRot;
	private Vector3 tmpVec;
	
	/// <summary>
	/// Parent position before the latest move; the coin's sweep raycast starts here.
	/// </summary>
	public Vector3 lastPos;
	
	public LayerMask layerMask;
	
	private Transform objectTransform;
	private Renderer objectRenderer;
	private Collider objectCollider;
	
	/// <summary>
	/// Children 1 and 2 of the parent, fetched only for boxes, so they stay null for coins and
	/// stars.
	/// </summary>
	private Transform objectBoxPart01Transform;
	private Transform objectBoxPart02Transform;
	public Transform shadowTransform;
	
	/// <summary>
	/// Transform of whatever collider last entered this coin's trigger.
	/// </summary>
	private Transform magnetTransform;
	
	public virtual void LoadInGameAssets () { }
	
	public virtual void UnloadInGameAssets () { }
	
	public virtual void FreeElement () {
		isFree = true;
		isVisible = false;
		
		if (shadowTransform != null && shadowTransform.gameObject.activeSelf) shadowTransform.gameObject.SetActive(false);
		
		// Deactivating the parent hides the whole pickup, including the box parts, and stops its
		// updates.
		objectTransform.parent.gameObject.SetActive(false);
	}
	
	public virtual void InitElement (Vector3 pos, Vector3 rot) {
		// InitElement may run before Unity calls Start; calling Start here caches the components
		// first, and Start's own guard turns the later engine call into a no-op.
		if (objectTransform == null) Start();
		
		isFree = false;
		
		// BORN rather than LIVE, so CatchBonus ignores the element until the next FixedUpdate
		// promotes it.
		state = BORN;
		subState = NONE;
		acc = 0;
		
		dirVec = Vector3.zero;
		angleRot = 0;
		
		lastPos = objectTransform.parent.position;
		objectTransform.parent.position = pos;
		objectTransform.localEulerAngles = rot;
		// Undoes the star pulse, which scales this transform rather than the parent.
		objectTransform.localScale = new Vector3(1, 1, 1);
		
		if (StageHandler.enableFakeShadows) {
			if (shadowTransform != null && !shadowTransform.gameObject.activeSelf) shadowTransform.gameObject.SetActive(true);
			
			if (shadowTransform != null) { 
				if (bonusType == TYPE_COIN || bonusType == TYPE_STAR) {
					// Shadow height follows the current generation height: with currentYGenPos 2,
					// a coin or star shadow sits at local y 2.15 and a box shadow at 0.5.
					float newVal = ElementsGenerator.currentYGenPos + 0.15f;
					Vector3 tmpVec = shadowTransform.localPosition;
					tmpVec.y = newVal;
					shadowTransform.localPosition = tmpVec;
				} else if (bonusType == TYPE_BOX) {
					float newVal = ElementsGenerator.currentYGenPos - 1.5f;
					Vector3 tmpVec = shadowTransform.localPosition;
					tmpVec.y = newVal;
					shadowTransform.localPosition = tmpVec;
				}
			}
		} else { 
			if (shadowTransform != null && shadowTransform.gameObject.activeSelf) shadowTransform.gameObject.SetActive(false); 
		}
		
		// Restores the parent scale that the DEAD branch shrank toward zero.
		if (bonusType == TYPE_BOX) objectTransform.parent.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		else if (bonusType == TYPE_COIN || bonusType == TYPE_STAR) objectTransform.parent.localScale = new Vector3(1, 1, 1);

		// Re-enables the collider that CatchBonus turned off.
		objectCollider.enabled = true;
		objectTransform.parent.gameObject.SetActive(true);
	}

	public virtual void CatchBonus () {
		// Only a LIVE element scores, so repeated calls, such as several raycast hits in one step,
		// count once.
		if (state == LIVE) {
			state = DEAD;
			objectCollider.enabled = false;
			
			if (shadowTransform != null && shadowTransform.gameObject.activeSelf) shadowTransform.gameObject.SetActive(false);
			
			if (bonusType == TYPE_COIN) {
				ScoreHandler.ComputeScore(COIN_SCORE, false, Vector3.zero);
				ScoreHandler.ShowCoins();
				
				// The tag sets the coin count: COIN_01 to COIN_05 add 1 to 5. A coin with none of
				// these tags still adds COIN_SCORE but no coins.
				if (CompareTag(StageHandler.COIN_01)) ScoreHandler.coinsCollectedCount ++;
				else if (CompareTag(StageHandler.COIN_02)) ScoreHandler.coinsCollectedCount += 2;
				else if (CompareTag(StageHandler.COIN_03)) ScoreHandler.coinsCollectedCount += 3;
				else if (CompareTag(StageHandler.COIN_04)) ScoreHandler.coinsCollectedCount += 4;
				else if (CompareTag(StageHandler.COIN_05)) ScoreHandler.coinsCollectedCount += 5;

				AudioManager.PlaySoundFX(AudioManager.BONUS_BASIC_COIN);
			} else if (bonusType == TYPE_STAR) {
				ScoreHandler.ComputeScore(STAR_SCORE, false, Vector3.zero);
				ScoreHandler.ShowCoins();
				
				ScoreHandler.starsCollectedCount ++;
				
				AudioManager.PlaySoundFX(AudioManager.BONUS_BASIC_STAR);
			} else if (bonusType == TYPE_BOX) AudioManager.PlaySoundFX(AudioManager.BONUS_BASIC_BOX);
		}
	}
	
	public virtual void Start () {
		if (objectTransform != null) return;
	
		objectTransform = GetComponent<Transform>();
		objectRenderer = GetComponent<Renderer>();
		objectCollider = GetComponent<Collider>();
		
		if (bonusType == TYPE_BOX) { 
			objectBoxPart01Transform = objectTransform.parent.GetChild(1); 
			objectBoxPart02Transform = objectTransform.parent.GetChild(2); 
		}

		// Assumes a uniform scale, since only x is read.
		baseScale = objectTransform.localScale.x;

		LoadInGameAssets();
		// Starts parked until InitElement is called.
		FreeElement();
	}
	
	public virtual void FixedUpdate () {
		if (LoopHandler.gameInPause) return;
		
		// Within FixedUpdate, Time.deltaTime yields the fixed step; the cap of 0.0625 s bounds
		// each move.
		float dt = Time.deltaTime;
		if (dt > 0.0625f) dt = 0.0625f;

		// BORN lasts exactly one fixed step.
		if (state == BORN) state = LIVE;
		else if (state == LIVE) {
			if (bonusType == TYPE_COIN) objectTransform.Rotate(0, dt * 400, 0);
			else if (bonusType == TYPE_BOX) {
				objectBoxPart01Transform.Rotate(dt * 200, dt * 200, dt * 200);
				objectBoxPart02Transform.Rotate(dt * 200, dt * 200, dt * 200);
			}

			angleRot += dt;

			if (bonusType == TYPE_STAR) {
				// The pulse adds sin(angleRot·12)·0.5 to x and y, then clamps to baseScale, so the
				// object only swells during the positive half. With baseScale 1 and angleRot 0.1,
				// sin(1.2)≈0.93 gives x and y of about 1.47; z stays 1.
				float val = Mathf.Sin(angleRot * 12) * 0.5f;
				objectTransform.localScale = (new Vector3(baseScale, baseScale, baseScale)) + (new Vector3(val, val, 0));
				if (objectTransform.localScale.x < baseScale) objectTransform.localScale = new Vector3(baseScale, baseScale, baseScale);
				
				objectTransform.Rotate(0, 0, dt * 300);
			} else if (bonusType == TYPE_BOX) {
				// Same swell-only pulse for both box parts, at half the frequency and 0.15
				// amplitude.
				float val = Mathf.Sin(angleRot * 6) * 0.15f;
				objectBoxPart01Transform.localScale = (new Vector3(baseScale, baseScale, baseScale)) + (new Vector3(val, val, 0));
				objectBoxPart02Transform.localScale = (new Vector3(baseScale, baseScale, baseScale)) + (new Vector3(val, val, 0));
				
				if (objectBoxPart01Transform.localScale.x < baseScale) objectBoxPart01Transform.localScale = new Vector3(baseScale, baseScale, baseScale);
				if (objectBoxPart02Transform.localScale.x < baseScale) objectBoxPart02Transform.localScale = new Vector3(baseScale, baseScale, baseScale);
			} else if (bonusType == TYPE_COIN && subState == REACH_PLAYER) {
				lastPos = objectTransform.parent.position;
				
				if (magnetTransform != null && magnetTransform.gameObject.activeSelf) {
					tmpVec = objectTransform.position;
					
					dirVec.x = magnetTransform.position.x - tmpVec.x;
					// Aims 1.5 units above the magnet's origin.
					dirVec.y = (magnetTransform.position.y + 1.5f) - tmpVec.y;
					dirVec.z = magnetTransform.position.z - tmpVec.z;
					
					dirVec.Normalize();
					
					// Step = direction·dt·acc·PlayerHandler.currentSpeed. After 0.5 s acc is 2.5,
					// so with speed 10 and dt 0.02 the coin moves 0.5 units.
					acc = Mathf.Clamp(acc + dt * 5.0f, 0, 10);

					objectTransform.parent.position += new Vector3(dirVec.x * dt * acc * PlayerHandler.currentSpeed, dirVec.y * dt * acc * PlayerHandler.currentSpeed, dirVec.z * dt * acc * PlayerHandler.currentSpeed);
					
					// Casting from the old to the new position catches the player even when a fast
					// coin jumps past it within one step.
					Vector3 moveDir = objectTransform.parent.position - lastPos;
					float moveDist = moveDir.magnitude;
					RaycastHit[] hits = Physics.RaycastAll(lastPos, moveDir.normalized, moveDist, layerMask);

					for (int idx = 0; idx < hits.Length; idx++) {
						int layer = hits[idx].transform.gameObject.layer;
						if (layer == StageHandler.PLAYER) CatchBonus();
					}
				}
				else subState = NONE;
			}
		} else if (state == DEAD) {
			// DEAD: snaps x and z to the player's position, rises 15 units/s (10 for a box) and
			// shrinks 3/s (5 for a box). A coin at scale 1 is freed after about 0.33 s, and a box
			// at 1.5 after about 0.3 s.
			if (bonusType == TYPE_COIN) objectTransform.Rotate(0, dt * 700, 0);
			
			tmpVec = objectTransform.parent.position;
			
			tmpVec.x = StageHandler.playerObjectTransform.position.x;
			if (bonusType == TYPE_BOX) tmpVec.y = tmpVec.y + (dt * 10);
			else tmpVec.y = tmpVec.y + (dt * 15);
			tmpVec.z = StageHandler.playerObjectTransform.position.z;
			
			objectTransform.parent.position = tmpVec;
			
			tmpVec = objectTransform.parent.localScale;
			if (bonusType == TYPE_BOX) tmpVec.x = tmpVec.x - (dt * 5);
			else tmpVec.x = tmpVec.x - (dt * 3);
			
			if (tmpVec.x < 0) FreeElement();
			else {
				// y and z copy x, keeping the scale uniform.
				tmpVec.y = tmpVec.z = tmpVec.x;
				objectTransform.parent.localScale = tmpVec;
			}
		}
	}
	
	public virtual void OnBecameVisible () { if (!isVisible) isVisible = true; }
	
	public virtual void OnBecameInvisible () { if (isVisible) FreeElement(); }
	
	public virtual void OnDestroy () { UnloadInGameAssets(); }
	
	public virtual void OnTriggerEnter (Collider other) {
		// Any collider entering a LIVE coin's trigger becomes its magnet; this code checks no tag
		// or layer.
		if (state == LIVE && bonusType == TYPE_COIN) {
			subState = REACH_PLAYER;
			magnetTransform = other.gameObject.GetComponent<Transform>();
			
			if (shadowTransform != null && shadowTransform.gameObject.activeSelf) shadowTransform.gameObject.SetActive(false);
		}
	}
	
	public virtual void Main () { }
	
}
