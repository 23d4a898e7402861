/*
 * Tracks one racer's progress for the race standings. Awake binds the racer to whichever of its
 * player or enemy scripts is assigned. RecalculateDistanceTraveled turns that transform's z
 * position into a distance and flags the finish once it passes the track length, and entering a
 * trigger on the finish-box layer flags it too. Clear resets the per-race values so the component
 * can be reused.
 */
using UnityEngine;

[System.Serializable]
public class RacerHandler : MonoBehaviour
{
	
	public static int TOTAL_RACERS = 7;
	
	public static int NONE = -1;
	public static int FOX_ROCK = 1;
	public static int SHEENA_PUNK = 2;
	public static int DROID_01 = 20;
	public static int DROID_02 = 21;
	public static int DROID_03 = 22;
	public static int DROID_04 = 23;
	public static int DROID_05 = 24;
						
	public int racerId = NONE;
	public bool isPlayer;
	public int currentPositionInRace = NONE;
	public bool raceFinished;
	public float distTraveled;
	
	private Vector3 raceStartPos = Vector3.zero;
	private Vector3 lastRacerPos = Vector3.zero;
	
	public PlayerHandler playerScript;
	public EnemyHandler enemyScript;
	
	private Transform playerTransform;
	private Transform enemyTransform;
	
	public void Awake()
	{
		// The player script wins when both are assigned; if neither is, both transforms stay null
		// and RecalculateDistanceTraveled cannot run.
		if(playerScript != null)
		{
			isPlayer = true;
			
			playerTransform = playerScript.GetComponent<Transform>();
			lastRacerPos = new Vector3(0, 0, playerTransform.position.z);
		}
		else if(enemyScript != null)
		{
			isPlayer = false;
			
			enemyTransform = enemyScript.GetComponent<Transform>();
			lastRacerPos = new Vector3(0, 0, enemyTransform.position.z);
		}
	}
	
	public void RecalculateDistanceTraveled()
	{
		Vector3 tmpVec = Vector3.zero;
		
		if(isPlayer)
			tmpVec = new Vector3(0, 0, playerTransform.position.z);
		else
			tmpVec = new Vector3(0, 0, enemyTransform.position.z);
			
		// Only z counts and raceStartPos stays at zero, so the distance is the absolute z: a racer
		// at z = -150 gets 150.
		distTraveled = Vector3.Distance(tmpVec, raceStartPos);
		
		if(distTraveled >= StageHandler.maxTrackLength)
			raceFinished = true;
	}
	
	public void Clear()
	{
		currentPositionInRace = NONE;
		raceFinished = false;
		distTraveled = 0;
		lastRacerPos = Vector3.zero;
	}
	
	public void OnTriggerEnter(Collider other)
	{ 
		// Once finished, further trigger contacts are ignored until Clear runs.
		if(!raceFinished)
		{
			int objLayer = other.gameObject.layer;
						
			if(objLayer == StageHandler.FINISH_BOX)
				raceFinished = true;
		}
	}

}
