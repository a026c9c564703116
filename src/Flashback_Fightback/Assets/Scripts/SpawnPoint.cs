using UnityEngine;

public class SpawnPoint : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Only this component is removed at play; the GameObject and its transform remain.
		Destroy(this);
	}

	// For devs
	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(0f, 0.75f, 0f, 1.0f);
		Gizmos.DrawWireCube(transform.position, Vector3.one* 3);
	}
}
