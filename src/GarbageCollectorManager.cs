/*
 * Runs a Start coroutine that forces a full garbage collection every three seconds.
 */
using UnityEngine;
using System.Collections;

public class GarbageCollectorManager : MonoBehaviour {

	public int m_frameFreq = 30;
	
	private IEnumerator Start() {
		while(true) {
			yield return new WaitForSeconds (3.0f);
			System.GC.Collect();
		}
	}
	

}
