/*
 * Gives the GUIText on this object the low-detail font and material when the screen is under 800
 * pixels wide, otherwise the high-detail ones, then removes itself.
 */
using UnityEngine;

public class GUITextFontAdapter : MonoBehaviour {
	public Font m_fontHD;
	public Material m_materialHD;
	public Font m_fontLD;
	public Material m_materialLD;
	void Awake () {
		if (Screen.width < 800)
		{
			this.guiText.font = m_fontLD;
			this.guiText.material = m_materialLD;
		}
		else
		{
			this.guiText.font = m_fontHD;
			this.guiText.material = m_materialHD;
		}
		//BLOW ME UP!!!
		DestroyImmediate(this);
	}
	

}
