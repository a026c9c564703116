using UnityEngine;

public class WaterOffset : MonoBehaviour 
{
	public float m_waterSpeed = 0.1f;	

	// Update is called once per frame
	void Update () 
	{
		// Mathf.Repeat wraps the offset into [0, 1); at speed 0.1 and 25 s, 2.5 becomes 0.5.
		renderer.material.mainTextureOffset = new Vector2 (0.0f, Mathf.Repeat (Time.time * m_waterSpeed, 1.0f));
	}
}
