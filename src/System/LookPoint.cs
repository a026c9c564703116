/*
 * Draws a cyan wire sphere, radius 0.25, at this object in the editor.
 */
using UnityEngine;

public class LookPoint : MonoBehaviour {
	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, 0.25f);
	}
}
