using UnityEngine;
[System.Serializable]


public class BoundingHandler : MonoBehaviour {

	
	/** Kind of bounding */
	[System.NonSerialized]	public static int TYPE_UP = 0;

	/** Current type of the element.		*/
	public int boundingType = TYPE_UP;


	/** Reference to this game object's transform. */
	public Transform objectTransform;
	/** Reference to the parent's transform. */
	public Transform parentTransform;

	public EnemyHandler enemyScript;

//--------------------------------------------------------------------------------------

	public BoundingHandler ()
	{

	}
//--------------------------------------------------------------------------------------

	public virtual void InitElement(){

	}
	
	/// <summary>
	/// Caches this transform and its parent; parentTransform stays null when the object sits at the
	/// scene root.
	/// </summary>
	public virtual void Start(){
		objectTransform = GetComponent<Transform>();
		parentTransform = objectTransform.parent;
	}


	public virtual void OnTriggerEnter (Collider other){

		if(other.gameObject.layer == StageHandler.PLAYER && boundingType == TYPE_UP){

		}
	}

	public virtual void Main(){

	}

}
