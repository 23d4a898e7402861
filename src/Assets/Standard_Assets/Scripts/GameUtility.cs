/*
 * Static helpers: signed angles in degrees between vectors, a stepped sphere probe along one world
 * axis, and a sort of racers by distance. Each angle method returns 0 for magnitudes under 0.001.
 */
using UnityEngine;

[System.Serializable]
public class GameUtility : MonoBehaviour
{
	//-- MATH --//
	
	public static float ComputeOrientedAngleSlow1(Vector3 vecN1, Vector3 vecN2) {
		var rad1 = 57.29578f;
		
    	// Only x and y count; the difference of the two polar angles is wrapped into -180..180, so
    	// (1,0) to (0,1) gives +90.
    	var angle = rad1 * (Mathf.Atan2(vecN2.y, vecN2.x) - Mathf.Atan2(vecN1.y, vecN1.x));
    	if (angle > 180) angle -= 360;
    	else if (angle < -180) angle += 360;
    	if (Mathf.Abs(angle) > 0.001f) return angle;
    	return 0;
	}
	
	public static float ComputeOrientedAngleSlow2(Vector3 v1, Vector3 v2) {
		var z = Vector3.Dot(v1, v2);
		var angle = Vector3.Angle(v1, v2);
		if (Mathf.Abs(angle) > 0.001f) {
			// The sign follows the z of Cross(v2, v1): v1 = (1,0,0) and v2 = (0,1,0) give z -1, so
			// the result is -90.
			var temp = Vector3.Cross(v2, v1);
			if (temp.z >= 0) return angle;
			else return -angle;
		}
		return 0;
	}
	
	public static float ComputeOrientedAngleFast(Vector3 v1, Vector3 v2) {
		var rad1 = 57.29578f;
		
    	// Acos of the dot product is the angle only when both inputs are unit length.
    	var angle = rad1 * Mathf.Acos(Vector3.Dot(v1, v2));
    	if (Mathf.Abs(angle) > 0.001f) {
			var temp = Vector3.Cross(v2, v1);
				if (temp.z >= 0) return angle;
			else return -angle;
		}
    	return 0;
	}
	
	//-- WORLD CHECKER --//
	
	public static bool SphereCast(Vector3 start, float end, float radius, Vector3 direction, int layermask) {
		var startPos = start;
		// Spheres step one diameter from start, so end 5 with radius 1 checks offsets 0, 2 and 4;
		// any other direction checks nothing and returns false.
		var endPos = start;
		
		if (direction == Vector3.forward) {
			endPos.z += end;
			while (startPos.z < endPos.z) {
				if (Physics.CheckSphere(startPos, radius, layermask)) return true;
				startPos.z += radius * 2;
			}
		} else if (direction == -Vector3.forward) {
			endPos.z -= end;
			while (startPos.z > endPos.z) {
				if (Physics.CheckSphere(startPos, radius, layermask)) return true;
				startPos.z -= radius * 2;
			}
		} else if (direction == Vector3.up) {
			endPos.y += end;
			while (startPos.y < endPos.y) {
				if (Physics.CheckSphere(startPos, radius, layermask)) return true;
				startPos.y += radius * 2;
			}
		} else if (direction == Vector3.down) {
			endPos.y -= end;
			while (startPos.y > endPos.y) {
				if (Physics.CheckSphere(startPos, radius, layermask)) return true;
				startPos.y -= radius * 2;
			}
		}
		
		return false;
	}
	
	//-- SORT --//
	
	public static void BubbleSortForDist(RacerHandler[] list) {
		var itemWasSwaped = true;
		// Repeats passes until one makes no swap, leaving the largest distTraveled first; equal
		// distances keep their order.
		while (itemWasSwaped) {
			itemWasSwaped = false;
			
			for (var i = 0; i < list.Length - 1; i++) {
				var bubbleMemory = list[i];
				var comp = list[i + 1];
				if (bubbleMemory.distTraveled < comp.distTraveled) {
					list[i] = comp;
					list[i + 1] = bubbleMemory;
					itemWasSwaped = true;
				}
			}
		}
	}
}
