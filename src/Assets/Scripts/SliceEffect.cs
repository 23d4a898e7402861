/*
 * Plays a one-shot slice flash. Start gives it a random z rotation. It then stretches with one
 * bounce over 0.25 s, y by the full amount and x by an eighth. It then fades its material alpha by
 * 6 per second and deactivates itself when alpha reaches 0 or below.
 */
using UnityEngine;

[System.Serializable]
public class SliceEffect : MonoBehaviour {

	[System.NonSerialized] public static int FADE_IN = 0;
	[System.NonSerialized] public static int FADE_OUT = 1;
	
	[System.NonSerialized] public static float MAX_SCALE = 25;
	[System.NonSerialized] public static int BOUNCE = 1;
	[System.NonSerialized] public static float P1_BOUNCE = Mathf.PI*BOUNCE;
	[System.NonSerialized] public static float P2_BOUNCE = Mathf.PI*3/2;

	private int state = FADE_IN;
	private float t;
	private Vector3 tmpVec = new Vector3(0, 0, 0);
	private Vector3 defaultScale = new Vector3(0, 0, 0);
	
	private Transform objectTransform;
	private Renderer objectRenderer;
	
	public virtual void Awake () {
		objectTransform = GetComponent<Transform>();
		objectRenderer = GetComponent<Renderer>();
	}
	
	public virtual void Start () {
		defaultScale = objectTransform.localScale;
		objectTransform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
	}

	public virtual void Update () {
		if (LoopHandler.gameInPause) return;
		
		float dt = Time.deltaTime;
		if (dt > 0.0625f) dt = 0.0625f;
		
		if (state == FADE_IN) Bounce(dt);
		else if (state == FADE_OUT) {
			// Starting from alpha 1, the fade takes about 0.17 s.
			float alpha = objectRenderer.material.color.a - (dt * 6);
			
			Color newAlpha = objectRenderer.material.color;
			newAlpha.a = alpha;
			
			objectRenderer.material.color = newAlpha;
			
			if (objectRenderer.material.color.a <= 0) gameObject.SetActive(false);
		}
	}
	
	private void Bounce (float dt) {
		// t runs four times faster, so the bounce lasts 0.25 s.
		t += dt * 4;
			
		if (t < 1) {
			float phase = P1_BOUNCE * t;
			float phaseShift = P2_BOUNCE;
			
			// With BOUNCE 1, val = |sin(π·t)|·25·(1−t), a single hump. At t = 0.5 that gives 12.5
			// on y and 1.5625 on x over the defaults.
			float val = Mathf.Cos(phase + phaseShift) * (MAX_SCALE * (1 - t));
			if (val < 0) val *= -1;
			
			float valb = val * .125f;
			
			val += defaultScale.y;
			valb += defaultScale.x;
				
			tmpVec.x = valb;
			tmpVec.y = val;
			tmpVec.z = defaultScale.z;
				
			objectTransform.localScale = tmpVec;
		} else {
			t = 0;
			
			tmpVec.x = defaultScale.x;
			tmpVec.y = defaultScale.y;
			tmpVec.z = defaultScale.z;
				
			objectTransform.localScale = tmpVec;
			
			state = FADE_OUT;
		}
	}
	
	public virtual void Main () { }

}
