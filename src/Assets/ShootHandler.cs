/*
 * Runs one pooled projectile fired by the player, in four kinds chosen by type, through a grow,
 * fly and fade life cycle. InitElement takes it from the pool, places and aims it by the matching
 * upgrade level, and sets stun time, hit points and range. FixedUpdate then moves it each physics
 * step and ray-casts along the step to find hits. After death it shrinks the model and fades the
 * trail before FreeElement deactivates it and marks it free again. OnTriggerStay applies the same
 * hit rules to overlaps; types 3 and 4 move a parent transform and can steer toward targets, while
 * types 1 and 2 fly straight.
 */
using UnityEngine;

[System.Serializable]
public class ShootHandler : MonoBehaviour
{
	
	/// <summary>
	/// BORN takes the default 0, so a new component starts in the growing phase.
	/// </summary>
	private static int BORN;
	private static int LIVE = 1;
	private static int DEAD = 2;
	
	/// <summary>
	/// subState and the two public sub-state values let code outside this class switch a seeker
	/// into target pursuit.
	/// </summary>
	private static int NONE = -1;
	private static int GO_FORWARD = 6;
	public static int SEARCH_TARGET = 7;
	public static int GO_TO_TARGET = 9;
			
	public static int TYPE_1 = 3;
	public static int TYPE_2 = 4;
	public static int TYPE_3 = 5;
	public static int TYPE_4 = 6;
	public static int CENTRAL = 7;
	
	/// <summary>
	/// TYPE_1_SPEED is the extra speed every type ramps up to on top of the launch speed. MAX_RANGE
	/// is the z distance from the player past which straight shots die, and the search range for
	/// type 4.
	/// </summary>
	private static float TYPE_1_SPEED = 200;
	private static float MAX_RANGE = 700;
	
	/// <summary>
	/// At 20 per second the model grows from 0 to 1 in 0.05 s and shrinks back in the same time.
	/// </summary>
	private static float BASE_SCALE_SPEED = 20;
	private static float ROTATE_SPEED = 300f;
	private static float ROTATE_SPEED_2 = 1200f;
	private static float ROTATE_SPEED_3 = 1300f;
	
	/// <summary>
	/// Distance from the player past which a searching type 3 shot dies, raised at seeker levels 3
	/// and 5.
	/// </summary>
	private static float TYPE_3_RANGE_BASE = 100;
	private static float TYPE_3_RANGE_LV3 = 200;
	private static float TYPE_3_RANGE_LV5 = 300;
	
	/// <summary>
	/// Distance in z from the player that a seeker flies straight before it starts searching.
	/// </summary>
	private static float MISSLE_FORWARD_RANGE = 3;
		
	[HideInInspector]
	public bool isFree = true;

	public int type;
	
	private int state = BORN;
	public int subState = NONE;
	
	[HideInInspector]
	public int hp = NONE;
	
	private float stunTime = 1;
	private float maxRaceDistance;
	
	public LayerMask layerMask;
	private float speed;
	private float startSpeed;
	
	/// <summary>
	/// Ramp factor from 0 to 1 that grows 0.25 per second, so the added speed reaches full strength
	/// after 4 s.
	/// </summary>
	private float zAcc;
	
	public Vector3 dirVec = Vector3.zero;

	private float maxRange;
	
	private Vector3 tmpVec = Vector3.zero;
	/// <summary>
	/// Position at the start of the current step; the ray from here to the new position catches
	/// hits that the step jumped over.
	/// </summary>
	private Vector3 lastPos;
	
	public static int fireballNumber;
	
	public Transform objectTransform;	
	private Collider objectCollider;
	
	public Transform childTransform;
	public Transform parentTransform;

	public TrailRenderer trailRenderer;
	public ParticleSystem smokeParticles;
	
	public SeekerHandler seekerScript;
	
	/// <summary>
	/// Type 4 only: the last opponent hit, so the same opponent is not damaged twice in a row.
	/// </summary>
	private GameObject lastTargetObject;
	
	public Transform targetTransform;
	public EnemyHandler targetScript;
			
	public ParticleSystem fxSmogParticles;
	
	/// <summary>
	/// Must run before each use. x, y, z is the launch point, numShoot the index within a volley,
	/// rocketSpeed a launch speed added to the ramped speed, and maxRaceDist the z below which the
	/// shot dies.
	/// </summary>
	public void InitElement(float x, float y, float z, int numShoot, float rocketSpeed, float maxRaceDist)
	{
		if(objectTransform == null)
			objectTransform = gameObject.GetComponent<Transform>();
			
		if(objectCollider == null)
			objectCollider = gameObject.GetComponent<Collider>();
				
		isFree = false;
		state = BORN;
		
		startSpeed = rocketSpeed;
		zAcc = 0;
		
		maxRaceDistance = maxRaceDist;
		
		tmpVec.x = tmpVec.y = tmpVec.z = 0;
		
		
		// Stun time grows 0.5 s per missile level, from 1 s at level 1 to 3.5 s at level 6; any
		// other level keeps the stun time left from the previous use.
		if(type == TYPE_1)
		{			
			subState = GO_FORWARD;
			speed = TYPE_1_SPEED;
			
			trailRenderer.time = 1;
			hp = 1;
			
			objectTransform.position = new Vector3(x,y, z  - 2);
			lastPos = objectTransform.position;
			objectTransform.localEulerAngles = new Vector3(270,180,0);
			// With Euler angles (270, 180, 0) the model's up axis points along +z, so flying along
			// -up sends the shot toward -z.
			dirVec = -objectTransform.up;
			
			
			switch(LoopHandler.missleLevel)
			{
				case 1:
					stunTime = 1f;
					break;
				case 2:
					stunTime = 1.5f;
					break;
				case 3:
					stunTime = 2;
					break;
				case 4:
					stunTime = 2.5f;
					break;
				case 5:
					stunTime = 3;
					break;
				case 6:
					stunTime = 3.5f;
					break;
			}
		}
		else if(type == TYPE_2)
		{			
			subState = GO_FORWARD;
			speed = TYPE_1_SPEED;
			
			trailRenderer.time = 1;
			hp = 1;
			
			// At level 1 the volley is two parallel shots 0.7 to either side of x. At levels 2 and
			// 3, three shots leave the same point at y angles 177.5, 180 and 182.5. From level 4,
			// two more at 175 and 185 make five; numShoot picks the slot.
			if(LoopHandler.multiMissleLevel == 1)
			{
				if(numShoot == 0)
				{
					objectTransform.position = new Vector3(x - 0.7f, y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,180,0);
				}
				else if(numShoot == 1)
				{
					objectTransform.position = new Vector3(x + 0.7f, y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,180,0);
				}
			}
			else if(LoopHandler.multiMissleLevel >= 2 && LoopHandler.multiMissleLevel < 4)
			{
				if(numShoot == 0)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,180,0);
				}
				else if(numShoot == 1)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,177.5f,0);
				}
				else if(numShoot == 2)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,182.5f,0);
				}
			}
			else if(LoopHandler.multiMissleLevel >= 4)
			{
				if(numShoot == 0)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,180,0);
				}
				else if(numShoot == 1)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,177.5f,0);
				}
				else if(numShoot == 2)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,182.5f,0);
				}
				else if(numShoot == 3)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,175,0);
				}
				else if(numShoot == 4)
				{
					objectTransform.position = new Vector3(x,y, z - 2);
					objectTransform.localEulerAngles = new Vector3(270,185,0);
				}
			}
					
			switch(LoopHandler.multiMissleLevel)
			{
				case 1:
					stunTime = 1f;
					break;
				case 2:
					stunTime = 1f;
					break;
				case 3:
					stunTime = 1.5f;
					break;
				case 4:
					stunTime = 1.5f;
					break;
				case 5:
					stunTime = 2;
					break;
				case 6:
					stunTime = 2.5f;
					break;
			}
						
			// Taken after the rotation, so each fanned shot flies along its own angle.
			dirVec = -objectTransform.up;
		}
		else if(type == TYPE_3)
		{
			subState = GO_FORWARD;
			speed = TYPE_1_SPEED;
			
			trailRenderer.time = 1;
			
			// The targeting fields are cleared so a target left from the previous use is not
			// chased.
			seekerScript.InitSeeker();
			
			targetTransform = null;
			targetScript = null;
			
			hp = 1;
			
			// Seekers start 8 units toward +z with the parent unrotated, so -forward again points
			// toward -z.
			parentTransform.position = new Vector3(x, y, z + 8);
			parentTransform.localEulerAngles = Vector3.zero;
			objectTransform.localEulerAngles = new Vector3(270,180,0);
			childTransform.localEulerAngles = new Vector3(90,0,0);
			
			dirVec = -parentTransform.forward;
			
			// Sets stun time and the search range of 100, 200 or 300.
			switch(LoopHandler.seekerMissleLevel)
			{
				case 1:
					stunTime = 1f;
					maxRange = TYPE_3_RANGE_BASE;
					break;
				case 2:
					stunTime = 1.5f;
					maxRange = TYPE_3_RANGE_BASE;
					break;
				case 3:
					stunTime = 1.5f;
					maxRange = TYPE_3_RANGE_LV3;
					break;
				case 4:
					stunTime = 2;
					maxRange = TYPE_3_RANGE_LV3;
					break;
				case 5:
					stunTime = 2;
					maxRange = TYPE_3_RANGE_LV5;
					break;
				case 6:
					stunTime = 2.5f;
					maxRange = TYPE_3_RANGE_LV5;
					break;
			}
		}
		else if(type == TYPE_4)
		{			
			subState = GO_FORWARD;
			speed = TYPE_1_SPEED;
			
			trailRenderer.time = 1;
			
			seekerScript.InitSeeker();
			
			targetTransform = null;
			lastTargetObject = null;
			targetScript = null;
						
			parentTransform.position = new Vector3(x, y, z + 8);
			parentTransform.localEulerAngles = Vector3.zero;
			objectTransform.localEulerAngles = new Vector3(270,180,0);
			childTransform.localEulerAngles = new Vector3(90,0,0);
			
			dirVec = -parentTransform.forward;
			
			// hp here is how many opponents the shot can pass through, 2 to 4 by level.
			switch(LoopHandler.superMissleLevel)
			{
				case 1:
					stunTime = 1f;
					hp = 2;
					break;
				case 2:
					stunTime = 1f;
					hp = 3;
					break;
				case 3:
					stunTime = 1.5f;
					hp = 3;
					break;
				case 4:
					stunTime = 1.5f;
					hp = 4;
					break;
				case 5:
					stunTime = 2;
					hp = 4;
					break;
				case 6:
					stunTime = 2.5f;
					hp = 4;
					break;
			}
		}
		
		// Starting at scale zero is what the BORN phase grows from.
		childTransform.localScale = Vector3.zero;
		
		// Re-enabled because the DEAD phase turned it off.
		if(objectCollider.enabled == false)
			objectCollider.enabled = true;
		
		// Seekers activate the parent object because they move the parent transform.
		if(type == TYPE_3 || type == TYPE_4)
			parentTransform.gameObject.SetActive(true);
		
		else
			gameObject.SetActive(true);
	}
	
	public void FreeElement()
	{
		isFree = true;
		
		// Deactivates the same object that InitElement activated.
		if(type == TYPE_3 || type == TYPE_4)
			parentTransform.gameObject.SetActive(false);
			
		else
			gameObject.SetActive(false);
		
	}
	
	public void FixedUpdate () 
	{
		if(LoopHandler.gameInPause) return;
	
		// The step is capped at 0.0625 s, so one long step cannot carry the shot further than that
		// much time allows.
		float delta = Time.deltaTime;
		if(delta > 0.0625f)
			delta = 0.0625f;
		
		// When the player dies, every live shot goes straight to its fade-out.
		if(PlayerHandler.state == PlayerHandler.DEAD && state != DEAD)
			state = DEAD;
		
		if(state == BORN)
		{
			// Example: startSpeed 50 and zAcc 0.5 after 2 s give 50 + 200 * 0.5 = 150 units per
			// second.
			zAcc = Mathf.Clamp(zAcc + delta * 0.25f, 0, 1);
			
			if(type == TYPE_1 || type == TYPE_2)
				objectTransform.position = objectTransform.position + dirVec * (startSpeed + speed * zAcc) * delta;
			
			else if(type == TYPE_3 || type == TYPE_4)
				parentTransform.position = parentTransform.position + dirVec * (startSpeed + speed) * delta;
		
			tmpVec.x = childTransform.localScale.x + delta * BASE_SCALE_SPEED;
			tmpVec.y = tmpVec.z = tmpVec.x;
			childTransform.localScale = tmpVec;
			
			// Snaps to 1 so the model never overshoots its size.
			if(childTransform.localScale.x >= 1)
			{	
				tmpVec.x = tmpVec.y = tmpVec.z = 1;
				childTransform.localScale = tmpVec;
				
				fxSmogParticles.Emit(20);
				
				state = LIVE;
			}
		}	
		else if(state == LIVE)
		{
			// The death checks only set state; the rest of this step still runs, so the shot can
			// still move and hit things this step.
			if(objectTransform.position.z < maxRaceDistance)
			{
				fxSmogParticles.Emit(20);
				state = DEAD;
			}
			
			lastPos = objectTransform.position;
	
			zAcc = Mathf.Clamp(zAcc + delta * 0.25f, 0, 1);

			if(type == TYPE_1 || type == TYPE_2)
			{
				if(subState == GO_FORWARD)
				{
					objectTransform.position = objectTransform.position + dirVec * (startSpeed + speed * zAcc) * delta;
					childTransform.Rotate(0,0, ROTATE_SPEED_3 * delta);	
					
					if(Mathf.Abs(objectTransform.position.z - StageHandler.playerObjectTransform.position.z) > MAX_RANGE)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				}
			}
			else if(type == TYPE_3)
			{
				// Seekers die at or below the player's base height.
				if(objectTransform.position.y  <= PlayerHandler.PLAYER_BASE_Y)
				{
					fxSmogParticles.Emit(20);
					state = DEAD;
				}
			
				if(subState == GO_FORWARD)
				{
					parentTransform.position = parentTransform.position + dirVec * (startSpeed + speed * zAcc) * delta;
					
					if(Mathf.Abs(parentTransform.position.z - StageHandler.playerObjectTransform.position.z) >= MISSLE_FORWARD_RANGE)
						subState = SEARCH_TARGET;
				}
				
				else if(subState == SEARCH_TARGET)
				{
					// A type 3 shot in search keeps flying straight along its current facing.
					parentTransform.position = parentTransform.position - parentTransform.forward * (startSpeed + speed * zAcc) * delta;
					
					if((parentTransform.position - StageHandler.playerObjectTransform.position).magnitude >= maxRange)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				}
				else if(subState == GO_TO_TARGET)
				{
					// Requires targetScript and targetTransform to have been set with
					// GO_TO_TARGET; it drops back to search once the target is dead.
					if(targetScript.state == EnemyHandler.DEAD)
						subState = SEARCH_TARGET;
					
					else
					{
						tmpVec = targetTransform.position;
						tmpVec.y = tmpVec.y + 1;
						
						// Looking from the aim point toward the shot makes forward point away from
						// the target, so moving along -forward closes in; the aim point is 1 unit
						// above the target's pivot. Slerp clamps t, so at a 0.02 s step t = 2
						// becomes 1 and the turn is immediate.
						Quaternion newRotation = Quaternion.LookRotation(parentTransform.position - tmpVec);
				        parentTransform.localRotation = Quaternion.Slerp(parentTransform.rotation, newRotation, 100*delta);
				        
				        parentTransform.position = parentTransform.position - parentTransform.forward * (startSpeed + speed * zAcc) * delta;
				        
				       	if((parentTransform.position - StageHandler.playerObjectTransform.position).magnitude >= maxRange)
						{
							fxSmogParticles.Emit(20);
							state = DEAD;
						}
					}
				}
			}
			else if(type == TYPE_4)	
			{
				if(objectTransform.position.y  <= PlayerHandler.PLAYER_BASE_Y)
				{
					fxSmogParticles.Emit(20);
					state = DEAD;
				}
				
				Quaternion lookRot;
			
				if(subState == GO_FORWARD)
				{
					parentTransform.position = parentTransform.position + dirVec * (startSpeed + speed * zAcc) * delta;
				
					if(Mathf.Abs(parentTransform.position.z - StageHandler.playerObjectTransform.position.z) >= MISSLE_FORWARD_RANGE)
						subState = SEARCH_TARGET;
				}
				
				else if(subState == SEARCH_TARGET)
				{
					// Aims at a point on the x = 0 line, 10 units further toward -z, so the shot
					// drifts back to the center while advancing; at x = 4, forward is (4, 0, 10)
					// normalized and moving along -forward lowers x.
					tmpVec = new Vector3(0, parentTransform.position.y, parentTransform.position.z - 10);
					lookRot  = Quaternion.LookRotation(parentTransform.position - tmpVec);
			        parentTransform.localRotation = Quaternion.Slerp(parentTransform.rotation, lookRot, 100*delta);
				
					parentTransform.position = parentTransform.position - parentTransform.forward * (startSpeed + speed * zAcc) * delta;
					
					if((parentTransform.position - StageHandler.playerObjectTransform.position).magnitude >= MAX_RANGE)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				}
				
				else if(subState == GO_TO_TARGET)
				{
					if(targetScript.state == EnemyHandler.DEAD)
						subState = SEARCH_TARGET;
					
					else
					{
						tmpVec = targetTransform.position;
						tmpVec.y = tmpVec.y + 1;
						
						lookRot  = Quaternion.LookRotation(parentTransform.position - tmpVec);
				       	parentTransform.localRotation = Quaternion.Slerp(parentTransform.rotation, lookRot, 100*delta);
				       	
				       	parentTransform.position = parentTransform.position - parentTransform.forward * (startSpeed + speed * zAcc) * delta;
				       	
				       	// Pursuit is allowed ten times the search range, 7000 units.
				       	if((parentTransform.position - StageHandler.playerObjectTransform.position).magnitude >= MAX_RANGE*10)
						{
							fxSmogParticles.Emit(20);
							state = DEAD;
						}
					}
				}
			}
						
			// RayCasting
			Vector3 dir = (objectTransform.position - lastPos);
			// At 150 units per second and a 0.02 s step the segment is 3 units long, enough to
			// skip a thin collider without the ray.
			float distance = dir.magnitude;
			
			RaycastHit[] hitPointEnemy;
			hitPointEnemy = Physics.RaycastAll(lastPos, dir.normalized, distance, layerMask.value);
			
			for(int i = 0; i < hitPointEnemy.Length; i++)
			{
				int otherObjLayer = hitPointEnemy[i].transform.gameObject.layer;
				
				if(otherObjLayer == StageHandler.OPPONENT)
				{
					EnemyHandler enemyScript;
					enemyScript = (hitPointEnemy[i].transform.gameObject.GetComponent<EnemyHandler>());
						
					// Every opponent hit stuns and costs one hp. Types 1 to 3 have hp 1, but the
					// loop continues, so further opponents on the same segment are still stunned.
					if(type != TYPE_4)
					{
						enemyScript.EnemyHit(stunTime);
						
						hp--;
						
						if(hp <= 0)
						{
							fxSmogParticles.Emit(20);
							state = DEAD;
						}
					}
					else if(type == TYPE_4)
					{
						// Meeting the same opponent again switches to search and returns, ending
						// the step without checking the remaining hits.
						if(lastTargetObject == hitPointEnemy[i].transform.gameObject)
						{
							subState = SEARCH_TARGET;
							return;
						}
						
						lastTargetObject = hitPointEnemy[i].transform.gameObject;
						
						enemyScript.EnemyHit(stunTime);
						
						hp--;

						if(hp <= 0)
						{
							fxSmogParticles.Emit(20);
							state = DEAD;
						}
						// A target is recorded only from a hit made while still flying forward.
						if(subState == GO_FORWARD)
						{
							if(hitPointEnemy[i].transform.gameObject.activeSelf)
								targetTransform = hitPointEnemy[i].transform.gameObject.transform;
						}
						subState = SEARCH_TARGET;
					}	
				}
				else if(otherObjLayer == StageHandler.OBSTACLE  || otherObjLayer == StageHandler.BIGFACE)
				{
					// Obstacles and big faces stop every type but 4, which passes through; the
					// element is told of the hit either way.
					if(type != TYPE_4)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				
					ElementHandler elementScript;
					elementScript = (hitPointEnemy[i].transform.gameObject.GetComponent<ElementHandler>());

					if(elementScript != null)
					{
						elementScript.HitElement(StageHandler.PLAYER_SHOOT);
					}
					
				}
				else if(otherObjLayer == StageHandler.RAMP)
				{
					// A ramp is fatal only at a height of 6 or below.
					if(objectTransform.position.y <= 6)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				}
			}
		}
		else if(state == DEAD)
		{
			// Disabled so triggers stop firing during the fade.
			if(objectCollider.enabled == true)
				objectCollider.enabled = false;

			if(childTransform.localScale.x > 0)
			{
				tmpVec.x = childTransform.localScale.x - delta * BASE_SCALE_SPEED;
				tmpVec.y = tmpVec.z = tmpVec.x;
				childTransform.localScale = tmpVec;
			}
			
			// A shrink step can pass zero, so the scale is clamped.
			if(childTransform.localScale.x < 0)
			{
				tmpVec.x = tmpVec.y = tmpVec.z = 0;
				childTransform.localScale = tmpVec;
			}
			
			// Trail time falls from 1 at 3 per second, about 0.33 s.
			if(trailRenderer.time > 0)
				trailRenderer.time = trailRenderer.time - 3 * delta;
	
			if(trailRenderer.time < 0)
				trailRenderer.time = 0;
			
			// The shot is freed only when both the model and the trail are gone.
			if(childTransform.localScale.x <= 0 && trailRenderer.time <= 0)
				FreeElement();
		}
	}
	
	/// <summary>
	/// Applies the ray-hit rules to overlaps on every physics step while touching. A type 4 shot
	/// resting in the opponent it last hit only keeps switching to search.
	/// </summary>
	public void OnTriggerStay(Collider other)
	{	
		if(state != DEAD)
		{
			int objLayer = other.gameObject.layer;
			
			if(objLayer == StageHandler.OPPONENT)
			{
				EnemyHandler enemyScript = other.gameObject.GetComponent<EnemyHandler>();
				
				if(type != TYPE_4)
				{
					enemyScript.EnemyHit(stunTime);
					
					hp--;
					
					if(hp <= 0)
					{
						fxSmogParticles.Emit(20);
						state = DEAD;
					}
				}
				
				else if(type == TYPE_4)
				{
					if(lastTargetObject == other.gameObject)
						subState = SEARCH_TARGET;
					
					else
					{
						lastTargetObject = other.gameObject;
						
						enemyScript.EnemyHit(stunTime);
						
						hp--;

						if(hp <= 0)
						{
							fxSmogParticles.Emit(20);
							state = DEAD;
						}
						
						if(subState == GO_FORWARD)
						{
							if(other.gameObject.activeSelf)
								targetTransform = other.gameObject.transform;
						}
						subState = SEARCH_TARGET;
					}
				}	
			}
			else if(objLayer == StageHandler.OBSTACLE  || objLayer == StageHandler.BIGFACE)
			{
				if(type != TYPE_4)
				{
					fxSmogParticles.Emit(20);
					state = DEAD;
				}
				
				ElementHandler elementScript;
				elementScript = (other.transform.GetComponent<ElementHandler>());

				if(elementScript != null)
				{
					elementScript.HitElement(StageHandler.PLAYER_SHOOT);
				}
			}
			else if(objLayer == StageHandler.RAMP)
			{
				if(objectTransform.position.y <= 6)
				{
					fxSmogParticles.Emit(20);
					state = DEAD;
				}
			}
		}			
	}

	public void Main () 
	{
	}
	
}
