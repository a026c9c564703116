/*
 * Floating score text that rises, changes color and then destroys itself. Start places it 7 units
 * above where it spawned, picks an end point 10 to 14 units higher and turns it toward the main
 * camera. Update advances a 0-to-1 timer at m_lerpSpeed per second and lerps color and position
 * with it, so the default of 2 gives a half-second life.
 */
using UnityEngine;

public class ScorePopUP : MonoBehaviour {

	public TextMesh m_textMesh;
	public Color m_fromColor;
	public Color m_toColor;
	
	public bool m_randomColor;

	public float m_lerpSpeed = 2f;
	
	
	private Transform m_transform;
	private Vector3 m_originalPosition;
	private Vector3 m_destinationPosition;
	private Quaternion m_originalRotation;
	private Quaternion m_destinationRotation;
	
	private Material m_material;
	private float m_timerLerp;
	private Color m_color;
	
	void Start ()
	{
		m_transform = transform;
		m_material = m_textMesh.renderer.material;
		m_color = m_material.color;
		m_originalPosition = m_transform.position + Vector3.up * 7;
		// Integer Random.Range excludes the upper bound, so the rise is a whole number from 10 to
		// 14.
		m_destinationPosition = m_originalPosition + Vector3.up * Random.Range(10,15);
		
		
		
		
		m_transform.LookAt(Camera.main.transform);
		
		if (m_randomColor == true)
		{
			// Only RGB is randomised; both inspector colors keep their alpha.
			m_toColor.r = Random.value;
			m_toColor.g = Random.value;
			m_toColor.b = Random.value;
			m_fromColor.r = Random.value;
			m_fromColor.g = Random.value;
			m_fromColor.b = Random.value;
		}

		
	}
	void Update ()
	{
		if (m_timerLerp < 1f)
		{
			m_timerLerp += Time.deltaTime * m_lerpSpeed;
		}
		// Destroy happens at the end of the frame, so the final lerp below still applies at 1.
		if (m_timerLerp >= 1f)
		{
			m_timerLerp = 1f;
			//BLOW ME UP!!! (KILL MYSELF!)
			Destroy(this.gameObject);
		}
		
		
		
		
		m_color = Color.Lerp(m_fromColor,m_toColor,m_timerLerp);
		m_material.color = m_color;
		m_transform.position = Vector3.Lerp(m_originalPosition,m_destinationPosition,m_timerLerp);
	}
	public void SetText(string s)
	{
		m_textMesh.text = s;
	}
}
