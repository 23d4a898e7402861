/*
 * Reports whether this trigger is clear of colliders on the listed layers, ignoring
 * characterTransform. FixedUpdate sets isFree each physics step and OnTriggerStay clears it on
 * overlap; while paused, the last value holds.
 */
using UnityEngine;

[System.Serializable]
public class PathBoundingHandler : MonoBehaviour
{
	public bool isFree;

	public float minDistFromPlayer;

	public Transform objectTransform;
	public Transform characterTransform;

	public void Start()
	{
		isFree = true;

		objectTransform = gameObject.GetComponent<Transform>();
	}

	public void FixedUpdate()
	{
		if (LoopHandler.gameInPause) return;

		isFree = true;
	}

	public void OnTriggerStay(Collider other) {
		if (other.gameObject.transform == characterTransform) return;

		var tempLayer = other.gameObject.layer;
		if (tempLayer == StageHandler.OPPONENT || tempLayer == StageHandler.OBSTACLE || tempLayer == StageHandler.PLAYER || tempLayer == StageHandler.BIGFACE || tempLayer == StageHandler.GUARD_RAIL) isFree = false;
	}
}
