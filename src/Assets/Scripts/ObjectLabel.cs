/*
 * Every LateUpdate points this label's forward axis from the main camera through the label;
 * SetText writes to the attached TextMesh.
 */
using UnityEngine;

public class ObjectLabel : MonoBehaviour 
{
	private Transform		m_transform;
	private TextMesh		m_text3d;
	
	void Start()
	{
		m_transform = transform;
		LookAtCamera();
		
		m_text3d = GetComponent<TextMesh>();
	}
	
	void LateUpdate()
	{
		LookAtCamera();
	}
	
	private void LookAtCamera()
	{
		m_transform.forward = m_transform.position - Camera.main.transform.position;
	}
	
	public void SetText(string text)
	{
		// Fetched again so SetText works even before Start has run.
		m_text3d = GetComponent<TextMesh>();
		m_text3d.text = text;
	}
}
