/*
 * Plays a scale bounce on its object. Init resets the timers and enables the component; it can be
 * called from Start when useStart is set, from OnBecameVisible when useOnBecameVisible is set, or
 * from other code. Update waits waitTime, then Bounce swells x and y over one second and restores
 * the default scale. After that it waits clearTime and calls Clear, which disables the component
 * and, for AUTO_POPUP_TYPE, hides the object.
 */
using UnityEngine;

[System.Serializable]
public class BounceEffect : MonoBehaviour {

	[System.NonSerialized] public static int STANDARD_TYPE = 0;
	[System.NonSerialized] public static int AUTO_POPUP_TYPE = 1;
	
	public bool ignorePause = false;
	public bool useStart = false;
	public bool useOnBecameVisible = false;
	
	public int type = STANDARD_TYPE;
	
	public float waitTime = 0;
	
	public float clearTime = 1.0f;
	
	public int bounceSfx = AudioManager.NONE;
	
	/// <summary>
	/// -1 before Init, 0 while waiting or bouncing, 1 while holding, 2 after Clear.
	/// </summary>
	[HideInInspector] public int state = -1;

	private float t;
	private Vector3 tmpVec = Vector3.zero;
	private Vector3 defaultScale = Vector3.zero;
	
	private float waitTimer;
	private float clearTimer;
	
	private bool sfxDone;
	
	/// <summary>
	/// Number of humps in the bounce; P1_BOUNCE = π·BOUNCE, recomputed by Init.
	/// </summary>
	public int BOUNCE = 2;
	public float MAX_SCALE = 4;
	private float P1_BOUNCE;
	private float P2_BOUNCE = Mathf.PI*3/2;
	
	
	private Transform objectTransform;
	
	public BounceEffect () {
		P1_BOUNCE = Mathf.PI*BOUNCE;
	}
	
	public virtual void Awake () { 
		objectTransform = GetComponent<Transform>();
		defaultScale = objectTransform.localScale;
	}
	
	public virtual void Start () { if (useStart) Init(BOUNCE, MAX_SCALE); }
	
	public virtual void Init () { Init(BOUNCE, MAX_SCALE); }
	
	public virtual void Init (int bounce, float maxScale) {
		// Clear disabled the component; re-enabling lets Update run again.
		enabled = true;
		state = 0;

		// Init may be called before Awake has run; this caches the transform and the default scale
		// first.
		if (objectTransform == null) Awake();
		
		if (type == AUTO_POPUP_TYPE && !gameObject.activeSelf) gameObject.SetActive(true);
		
		t = 0;
		tmpVec = Vector3.zero;
		
		waitTimer = 0;
		clearTimer = 0;
		
		sfxDone = false;
		
		BOUNCE = bounce;
		MAX_SCALE = maxScale;
		
		P1_BOUNCE = Mathf.PI*BOUNCE;
		
		objectTransform.localScale = defaultScale;
	}
	
	public virtual void Init (int bounce, float maxScale, Vector3 pos) {
		Init(bounce, maxScale);
		// Only x is taken from pos.
		Vector3 tmpVec = objectTransform.position;
		tmpVec.x = pos.x;
		objectTransform.position = tmpVec;
	}
		
	public virtual void Update () {
		if (LoopHandler.gameInPause && !ignorePause) return;
		
		float dt = Time.deltaTime;
		if (dt > 0.0625f) dt = 0.0625f;

		if (state == 0) {
			waitTimer += dt;
			
			if (waitTimer >= waitTime) {
				if (Bounce(dt)) state = 1;
				
				// The sound plays once, on the first bounce frame.
				if (!sfxDone) { sfxDone = true; if (bounceSfx != AudioManager.NONE) AudioManager.PlaySoundFX(bounceSfx); }
			}
		} else if (state == 1) { clearTimer += dt; if (clearTimer >= clearTime) Clear(); }
	}
	
	private bool Bounce (float dt) {
		t += dt;
			
		if (t < 1) {
			float phase = P1_BOUNCE * t;
			float phaseShift = P2_BOUNCE;
			// cos(x+3π/2) = sin(x), so val = |sin(π·BOUNCE·t)|·MAX_SCALE·(1−t). With BOUNCE 2,
			// MAX_SCALE 4 and t 0.25 that is 1·4·0.75 = 3, added to the default x for both x and
			// y.
			float val = Mathf.Cos(phase + phaseShift) * (MAX_SCALE * (1 - t));
			
			if (val < 0) val *= -1;
			val += defaultScale.x;
				
			tmpVec.x = val;
			tmpVec.y = val;
			tmpVec.z = defaultScale.z;
				
			objectTransform.localScale = tmpVec;
			
			return false;
		} else {
			// At t ≥ 1 the default scale is restored and true moves Update to the hold state.
			t = 0;
			
			tmpVec.x = defaultScale.x;
			tmpVec.y = defaultScale.y;
			tmpVec.z = defaultScale.z;
				
			objectTransform.localScale = tmpVec;
			
			return true;
		}
	}
	
	public virtual void Clear () { 
		enabled = false; 
			
		state = 2;
		
		if (type == AUTO_POPUP_TYPE && gameObject.activeSelf) gameObject.SetActive(false);
	}
	
	public virtual void OnBecameVisible () { if (useOnBecameVisible) Init(); }
	
	public virtual void Main () { }

}
