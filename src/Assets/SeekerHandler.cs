/*
 * Finds a homing target for a ShootHandler by using a trigger sphere. While the shooter is in
 * SEARCH_TARGET, Update grows the sphere. The first suitable opponent that overlaps it is written
 * into the shooter, which is then switched to GO_TO_TARGET.
 */
using UnityEngine;

[System.Serializable]
public class SeekerHandler : MonoBehaviour
{
	
	public static int DISABLED;
	public static int TARGET_SEARCH = 1;
	public static int TARGET_FOUND = 2;
	
	public static float SCALE_SPEED = 100;
	
	public static int TYPE_SWORD = 3;
	public static int TYPE_MISSLE = 4;
	
	private int state = DISABLED;
	public int type;
	
	private Vector3 tmpVec = Vector3.zero;
	
	public ShootHandler shootScript;
	public SphereCollider sphereCollider;

	public void InitSeeker()
	{
		state = DISABLED;
		
		if(type == TYPE_MISSLE)
			sphereCollider.radius = 5;
	}

	public void Update () 
	{
		if(LoopHandler.gameInPause) return;
	
		float delta = Time.deltaTime;
		if(delta > 0.0625f)
			delta = 0.0625f;
			
		if(shootScript.subState == ShootHandler.SEARCH_TARGET)
		{
			state = TARGET_SEARCH;
		
			// The radius grows by 20 per second. A missile starts from 5, reaches 22 after 0.85 s,
			// then wraps back to 12, so later cycles take 0.5 s.
			sphereCollider.radius = sphereCollider.radius + (20*delta);
					
			if(type == TYPE_MISSLE && sphereCollider.radius >=22)
				sphereCollider.radius = 12;
		}
		else
		{
			if(type == TYPE_MISSLE)
				sphereCollider.radius = 5;
		}
	}
	
	public void OnTriggerStay(Collider other)
	{
		int objLayer = other.gameObject.layer;
		
		if(objLayer == StageHandler.OPPONENT && state == TARGET_SEARCH)
		{
			if(shootScript.targetTransform == null || shootScript.targetTransform != other.transform)
			{
				EnemyHandler enemyScript;
				enemyScript = other.gameObject.GetComponent<EnemyHandler>();
				
				if(enemyScript != null)
				{
					// Only enemies whose z is more than 5 below the shooter's z are accepted.
					if(other.transform.position.z < shootScript.objectTransform.position.z - 5)
					{
						// Setting TARGET_FOUND stops further matches until Update sees
						// SEARCH_TARGET again.
						state = TARGET_FOUND;
						shootScript.targetTransform = other.transform;
						shootScript.targetScript = enemyScript;
						shootScript.subState = ShootHandler.GO_TO_TARGET;	
					}
				}
			}
		}
	}
	
	public void Main () 
	{
	
	}
	
}
