/*
 * Draws a magenta wire sphere, radius 0.25, at this object in the editor.
 */
using UnityEngine;

public class MovePoint : MonoBehaviour {
	void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, 0.25f);
	}
}
