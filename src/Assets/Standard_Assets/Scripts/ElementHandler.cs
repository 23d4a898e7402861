/*
 * Runs one reusable scene element (big face, ramp or obstacle) through a life cycle kept in state.
 * Start caches components and frees the element, which deactivates it; InitElement places it,
 * activates it as BORN, and calls Start itself if Unity has not yet done so. Update turns BORN
 * into LIVE on the next unpaused frame, scrolls the ramp's glow texture and frees DEAD elements.
 * HitElement turns a LIVE element DEAD with a destruction effect, and leaving the camera view
 * after being seen also frees it. While LoopHandler.gameInPause is set, audio is paused and no
 * state advances.
 */
using UnityEngine;

[System.Serializable]

public class ElementHandler : MonoBehaviour {

	/** Kind of state */
	[System.NonSerialized]	public static int NONE = -1;
	[System.NonSerialized]	public static int LIVE = 1;
	[System.NonSerialized]			public static int DEAD = 2;
	[System.NonSerialized]		public static int BORN = 0;
	
	/** Element types */	
	[System.NonSerialized]	public static int TYPE_BIGFACE = 0;
	[System.NonSerialized]	public static int TYPE_RAMP = 1;
	[System.NonSerialized]	public static int TYPE_OBSTACLE_PALM = 2;
	[System.NonSerialized]	public static int TYPE_OBSTACLE_ROCK01 = 3;
	[System.NonSerialized]	public static int TYPE_OBSTACLE_PINE = 4;
	[System.NonSerialized]  public static int TYPE_OBSTACLE_ROCK02 = 5;
	[System.NonSerialized]  public static int TYPE_OBSTACLE_PILLAR01 = 6;
	[System.NonSerialized]  public static int TYPE_OBSTACLE_PILLAR02 = 7;

	/** Current life state of the element.		*/
	[HideInInspector]
	public bool isFree = true;
	[HideInInspector]
	public bool isVisible = false;

	/** Current type of the element.		*/
	public int type = NONE;
	
	/** Current state of the element.	*/
	[HideInInspector]
	public int state = NONE;
	/** Current sub-state of the element.	*/
	[HideInInspector]
	public int subState = NONE;
	
	private int rotDir = 0;
	private float yRotAcc = 0;
	private float baseXValue = 0;
	private float baseYValue = 0;

	private Vector3 tmpVec = Vector3.zero;

	public Renderer objectRenderer;
	private Transform objectTransform;
	private Transform objectParent;
	private AudioSource objectAudioSource;
	private Rigidbody objectRigidbody;
	private Collider objectCollider;

	public Transform shadowTransform;
	public Transform destroy01FXPrefab;
	//--------------------------------------------------------------------------------------

	/** Default constructor. It resets the object to explicitly invalid values.		*/	
	public ElementHandler ()
	{
		isFree = true;
		type = NONE;
		state = NONE;
		subState = NONE;
		
		tmpVec = Vector3.zero;
	}

//--------------------------------------------------------------------------------------

	public virtual void LoadInGameAssets()
	{
	}

	public virtual void UnloadInGameAssets()
	{
	}

	/// <summary>
	/// The clip is cleared so the resume check in Update, which needs a non-null clip, cannot
	/// restart this sound after reuse.
	/// </summary>
	public virtual void FreeElement()
	{
		isFree = true;
		isVisible = false;

		if(objectAudioSource != null){
			objectAudioSource.Stop();
			objectAudioSource.clip = null;
		}
		if(shadowTransform != null && shadowTransform.gameObject.activeSelf == true)
			shadowTransform.gameObject.SetActive(false);

		this.gameObject.SetActive(false);
	}

	/** Initializes the components of this object.		*/
	public virtual void InitElement(Vector3 pos)
	{

		// InitElement may run before Unity calls Start, so the components are cached here first.
		// Start also frees the element, which deactivates it, but the SetActive(true) at the end
		// turns it back on.
		if(objectTransform == null)
			Start();

		isFree = false;
		state = BORN;
		subState = NONE;

		rotDir = 0;
		yRotAcc = 0;

		baseXValue = 0;
		baseYValue = 0;

		tmpVec = Vector3.zero;

		objectTransform.position = pos;
		if(type == TYPE_BIGFACE){
		}else if(type == TYPE_RAMP){
			
		}else if(type == TYPE_OBSTACLE_PALM || type == TYPE_OBSTACLE_PINE || type == TYPE_OBSTACLE_PILLAR01 || type == TYPE_OBSTACLE_PILLAR02){
			// The int overload of Random.Range excludes its maximum, so trees and pillars get a
			// whole-degree yaw from 0 to 359.
			objectTransform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		}else if(type == TYPE_OBSTACLE_ROCK01){
			
		}else if(type == TYPE_OBSTACLE_ROCK02){
			
		}


		// The shadow is matched to the global flag on every init, so a reused element follows the
		// current setting.
		if(StageHandler.enableFakeShadows){
			if(shadowTransform != null && shadowTransform.gameObject.activeSelf == false)
				shadowTransform.gameObject.SetActive(true);
		}else{
			if(shadowTransform != null && shadowTransform.gameObject.activeSelf == true)
				shadowTransform.gameObject.SetActive(false);
		}

		this.gameObject.SetActive(true);
	}


	/// <summary>
	/// Only LIVE elements react, so a hit in the frame an element is born is ignored. Ramps are in
	/// neither type list and are never destroyed. The element is only freed by Update's DEAD branch
	/// on a later frame.
	/// </summary>
	public virtual void HitElement(int layer){
		if(state == LIVE){
			Vector3 fxPos = Vector3.zero;
			Transform clone = null;
			if(layer == StageHandler.PLAYER || layer == StageHandler.OPPONENT){//Crash the hard things.
				if(type == TYPE_OBSTACLE_PALM || type == TYPE_OBSTACLE_PINE || type == TYPE_OBSTACLE_PILLAR01 || type == TYPE_OBSTACLE_PILLAR02 || type == TYPE_OBSTACLE_ROCK01 || type == TYPE_OBSTACLE_ROCK02 || type == TYPE_BIGFACE){
					state = DEAD;
					fxPos = objectTransform.position;
					// The effect is placed 1 unit up and 4 units back along z from the element,
					// under the same parent, and is destroyed after 3 seconds.
					fxPos.y += 1;
					fxPos.z -= 4;
					clone = (Transform) Instantiate (destroy01FXPrefab, fxPos, destroy01FXPrefab.rotation);
					clone.parent = objectTransform.parent;
					Destroy(clone.gameObject, 3);
					if(layer != StageHandler.OPPONENT && type != TYPE_BIGFACE)//Don't play the sound to avoid buzz the ears during the invencibility time.
						AudioManager.PlaySoundFX(AudioManager.OBSTACLE_DESTROY);

				}
			}else if(layer == StageHandler.PLAYER_SHOOT || layer == StageHandler.INVINCIBILITY_FIELD){//Crash with the plays shots and escape field
				if(type == TYPE_OBSTACLE_PALM || type == TYPE_OBSTACLE_PINE || type == TYPE_OBSTACLE_PILLAR01 || type == TYPE_OBSTACLE_PILLAR02 || type == TYPE_OBSTACLE_ROCK01 || type == TYPE_OBSTACLE_ROCK02 || type == TYPE_BIGFACE){
					state = DEAD;
					fxPos = objectTransform.position;
					fxPos.y += 1;
					fxPos.z -= 4;
					clone = (Transform) Instantiate (destroy01FXPrefab, fxPos, destroy01FXPrefab.rotation);
					clone.parent = objectTransform.parent;
					Destroy(clone.gameObject, 3);
					
					AudioManager.PlaySoundFX(AudioManager.OBSTACLE_EXPLODE);
				}
			}
		}
	}

	
	/// <summary>
	/// This guard lets Start be called both by Unity and by InitElement without freeing an element
	/// that is already in use.
	/// </summary>
	public virtual void Start(){
		if(objectTransform != null)
			return;
		
		objectTransform = GetComponent<Transform>();
		objectRigidbody = GetComponent<Rigidbody>();
		objectCollider = GetComponent<Collider>();
		objectAudioSource = GetComponent<AudioSource>();
		
		LoadInGameAssets();
		FreeElement();
	}
	
	/** Updates the object animation and behaviour.		*/
	public virtual void Update(){		
		// Muting while paused marks the sound as paused by this code; the resume branch needs mute
		// to be true, so a clip that merely finished is not replayed.
		if(LoopHandler.gameInPause){
			if(objectAudioSource != null && objectAudioSource.clip != null && objectAudioSource.isPlaying == true){
				objectAudioSource.Pause();
				objectAudioSource.mute = true;
			}
		}else{
			//Resume the sound.
			if(objectAudioSource != null && objectAudioSource.clip != null && objectAudioSource.isPlaying == false && objectAudioSource.mute == true){
				objectAudioSource.Play();
				objectAudioSource.mute = false;
			}
		
			float timeStep = Time.deltaTime;
			// Long frames are capped at 1/16 second, so a 0.1 s frame advances only 0.0625 s.
			if(timeStep > (1.0f / 16.0f))
				timeStep = 1.0f / 16.0f;
		
			if(state == BORN){
				state = LIVE;
			}else if(state == LIVE){
			
				if(type == TYPE_BIGFACE){
				}else if(type == TYPE_RAMP){
					// The changed offset takes effect only because the array is assigned back to
					// the renderer. The y offset falls by 1.8 per second and is lifted by 1 when
					// below 1; for example 1.05 minus 0.09 gives 0.96, which becomes 1.96.
					Material[] materials = objectRenderer.materials;
					Vector2 offsetVec = materials[1].GetTextureOffset("_Illum");
					offsetVec.y -= timeStep * 1.8f;
					if(offsetVec.y < 1)
						offsetVec.y += 1;
					materials[1].SetTextureOffset("_Illum", offsetVec);
					objectRenderer.materials = materials;
				}else if(type == TYPE_OBSTACLE_PALM || type == TYPE_OBSTACLE_PINE){
					
				}else if(type == TYPE_OBSTACLE_ROCK01 || type == TYPE_OBSTACLE_ROCK02){
					
				}else if(type == TYPE_OBSTACLE_PILLAR01 || type == TYPE_OBSTACLE_PILLAR02){
					
				}
				
				
			}else if(state == DEAD){
				// Freeing happens here, on a later frame after HitElement set DEAD.
				FreeElement();
			}
			
			
			
		}
	}
	 
	 public virtual void OnBecameVisible()
	 {
		 if(isVisible == false)
			 isVisible = true;
	 }
	 
	 /// <summary>
	 /// isVisible is set only once the element has been seen, so an element placed off-screen is
	 /// not freed before it first enters view.
	 /// </summary>
	 public virtual void OnBecameInvisible()
	 {
		 if(isVisible)
			 FreeElement();
	 }
	

	public virtual void OnDestroy()
	{
		UnloadInGameAssets();
	}


	public virtual void Main(){

	}

}
