/*
 * Forwards renderer visibility callbacks to the first non-null handler, checked in the order
 * enemy, element, bonus, ragdoll. Becoming visible sets that handler's isVisible flag. Becoming
 * invisible while flagged visible frees it, or marks a ragdoll for destruction.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VisibilityHandler : MonoBehaviour
{
	public EnemyHandler enemyScript;
	public ElementHandler elementScript;
	public BonusHandler bonusScript;
	public RagdollHandler ragdollScript;
	
	public void OnBecameVisible() {
		if (enemyScript != null) {
			if (!enemyScript.isVisible) enemyScript.isVisible = true;
		} else if (elementScript != null) {
			if (!elementScript.isVisible) elementScript.isVisible = true;
		} else if (bonusScript != null) {
			if (!bonusScript.isVisible) bonusScript.isVisible = true;
		} else if (ragdollScript != null) {
			if (!ragdollScript.isVisible) ragdollScript.isVisible = true;
		}
	}
	
	public IEnumerator OnBecameInvisible() {
		if (enemyScript != null) {
			if (enemyScript.isVisible) enemyScript.FreeElement();
		} else if (elementScript != null) {
			if (elementScript.isVisible) {
				// Ramps are freed one second after leaving view; every other element is freed at
				// once.
				if (elementScript.type == ElementHandler.TYPE_RAMP) yield return new WaitForSeconds(1);
				elementScript.FreeElement();
			}
		} else if (bonusScript != null) {
			if (bonusScript.isVisible) bonusScript.FreeElement();
		} else if (ragdollScript != null) {
			if (ragdollScript.isVisible) ragdollScript.toDestroy = true;
		}
	}
}
