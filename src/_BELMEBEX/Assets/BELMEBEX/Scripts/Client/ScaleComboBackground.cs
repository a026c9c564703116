/*
 * Pulses the GUITexture on the same object. ScaleBackground tweens its pixelInset up to m_factor
 * times the size read in Start, and on completion ResetSize tweens it back to that size, with each
 * frame applied through ScaleTextureRect.
 */
using UnityEngine;

public class ScaleComboBackground : MonoBehaviour {
	public float m_comboScaleTime = 0.1f;
	public float m_factor = 1.3f;
	
	public iTween.EaseType m_easeTypeScale = iTween.EaseType.spring;

	private GUITexture m_GUITexture;
	
	private Rect m_normalSize;
	private Rect m_extraSize;
	
	
	// Use this for initialization
	void Start () {
		m_GUITexture = this.guiTexture;
		m_normalSize = m_GUITexture.pixelInset;
		
		// Centered on the position: a 100x40 inset with factor 1.3 becomes (-65, -26, 130, 52).
		m_extraSize = new Rect(-m_normalSize.width*m_factor/2,-m_normalSize.height*m_factor/2,m_normalSize.width*m_factor,m_normalSize.height*m_factor);
		
		this.enabled = false;
	}
	
	
	public void ScaleBackground()
	{
		// Stopping first lets a new combo restart the grow from the current inset instead of
		// stacking tweens.
		iTween.Stop(this.gameObject,"value");
		iTween.ValueTo(m_GUITexture.gameObject, iTween.Hash(
			"from",GetCurrentSize(),"to", m_extraSize, "easetype",m_easeTypeScale,"onupdate", 
			"ScaleTextureRect", "time", m_comboScaleTime,"oncomplete", "ResetSize"));		
		
	}
	private void ResetSize()
	{
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from",GetCurrentSize(),"to", m_normalSize, 
			"easetype",m_easeTypeScale,"onupdate", "ScaleTextureRect", 
			"time", m_comboScaleTime,"oncomplete", "Deactivate","oncompletetarget",this.gameObject));		
	}
	
	
	private void Deactivate()
	{
		this.enabled = false;
	}
	
	
	private Rect GetCurrentSize()
	{
		return m_GUITexture.pixelInset;
	}
	private void ScaleTextureRect(Rect newRect)
	{
		m_GUITexture.pixelInset = newRect;
	}
}
