/*
 * Launches a ragdoll once when it starts and then moves it by hand for a short time. Start gives
 * player ragdolls a forward impulse and a random spin, and flying ones a push along their forward
 * axis. FixedUpdate destroys the object once toDestroy is set. Otherwise, for player ragdolls
 * only, it moves the transform directly for RAGDOLL_TTL seconds.
 */
using UnityEngine;

[System.Serializable]
public class RagdollHandler : MonoBehaviour
{

	public static int TYPE_PLAYER = 1;
	public static int TYPE_HUMANOID = 2;
	public static int TYPE_FLYING = 3;
	public static int TYPE_HUGE = 4;
	
	public static float RAGDOLL_TTL = 0.5f;
	
	public int type;
	
	[HideInInspector]
	public bool isVisible;
	[HideInInspector]
	public bool toDestroy;
		
	private float speed;
	private float ragdollTimer;
	
	private Vector3 currentTorque;
	private float currentRot;
	
	private float maxSpeed = 30;
	private Vector3 tmpVec = Vector3.zero;
	
	public float ragdollTTL;
	private float yAcc = 1;
	
	public Rigidbody ragdollRootRigidbody;
	
	private Transform objectTransform;
	public Transform rootTransform;
	public Collider rootCollider;
	
	public Collider headCollider;
	public Collider spineCollider;
	public Collider rightArmCollider;
	public Collider rightForearmCollider;
	public Collider leftArmCollider;
	public Collider leftForearmCollider;
	public Collider rightUplegCollider;
	public Collider rightLegCollider;
	public Collider leftUplegCollider;
	public Collider leftLegCollider;
	
	public ParticleSystem ps;
	
	public void Start () 
	{
		objectTransform = transform;
		
		float dir = Random.Range(-1f, 1f);
		
		// The spin axis is up plus right, and its sign is picked at random. The angular velocity
		// cap is raised to 50 so that the 300 impulse is not clipped at once.
		if(type == TYPE_PLAYER)
		{
			ragdollRootRigidbody.AddForce(Vector3.forward * 50, ForceMode.Impulse);
			
			int rnd = Random.Range(0, 2);
			float torqForce;
			
			if(rnd == 0)
				torqForce = 300;
			else
				torqForce = -300;
			
			ragdollRootRigidbody.maxAngularVelocity = 50;
			ragdollRootRigidbody.AddTorque((objectTransform.up + objectTransform.right) * torqForce, ForceMode.Impulse);
		
			// The player's current speed becomes the starting backward drift speed, which
			// FixedUpdate then lowers by 40 per second.
			maxSpeed = PlayerHandler.currentSpeed;
		}
		else if(type == TYPE_FLYING)
		{
			ragdollRootRigidbody.AddForce(objectTransform.forward * 60, ForceMode.Impulse);
		}
		else if(type == TYPE_HUGE)
		{
		}
	}
	
	public void FixedUpdate()
	{	
		float delta = Time.deltaTime;
		// Each step is capped at 0.0625 s, so one slow frame cannot make a large jump.
		if(delta > 0.0625f)
			delta = 0.0625f;
		
		if(toDestroy)
			Destroy(gameObject);
						
		else if(type == TYPE_PLAYER)
		{
			// Each step raises y by yAcc*delta*20 and lowers z by maxSpeed*delta. For example,
			// with delta 0.02 and maxSpeed 30, the first step rises 0.4, moves back 0.6 and lowers
			// yAcc to 0.98.
			if(ragdollTimer < RAGDOLL_TTL)
			{
				maxSpeed = Mathf.Clamp(maxSpeed - delta*40, 0, maxSpeed);
				
				Vector3 targetPos = objectTransform.position;
				
				targetPos.y = targetPos.y + yAcc * delta * 20;
				targetPos.z = targetPos.z - maxSpeed * delta;
				
				objectTransform.position = targetPos;
				
				ragdollTimer += delta;
				yAcc = Mathf.Clamp(yAcc - delta, -0.5f, 1);
			}
		}
	}
	
	public void Main () 
	{
	
	}
	
}
