/*
 * Animates a single notification GUITexture in and back out with iTween, with an optional sound.
 * Start sizes the texture from the screen width, caches its resting position, color and inset, and
 * puts each enabled effect in its starting state. Activate shows the texture and runs the
 * in-effects. Each in-tween's completion calls HideGUITexture, which waits m_delayToHide and then
 * runs the out-effects; their completion reaches DeactivateGUITexture, which hides the texture and
 * restores the cached state. Deactivate starts the out move and fade at once instead of after the
 * delay.
 */
using UnityEngine;

public class GUINotification : MonoBehaviour {
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_sound;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES

	public bool m_oneShot;

	public bool m_moveIn;
	public Vector3[] m_pathIn;
	public bool m_moveOut;
	public Vector3[] m_pathOut;

	public bool m_fadeIn;
	public bool m_fadeOut;

	public bool m_scaleIn;
	public bool m_scaleOut;



	public float m_128timesW = 1f;
	public float m_128timesH = 1f;
	
	/// <summary>
	/// Duration in seconds of every in and out tween; m_delayToHide is the pause HideGUITexture
	/// waits before starting the out tweens.
	/// </summary>
	public float m_time = 0.5f;
	public float m_delayToHide = 1f;
	
	public iTween.EaseType m_easeTypeMove = iTween.EaseType.easeOutQuad;
	public iTween.EaseType m_easeTypeFade = iTween.EaseType.linear;

	/// <summary>
	/// Multipliers of the normal inset: scale-in grows from the m_factorFrom size to the m_factorTo
	/// size, and scale-out shrinks from the current inset back to the m_factorFrom size.
	/// </summary>
	public float m_factorFrom = 0.7f;
	public float m_factorTo = 1f;

	public iTween.EaseType m_easeTypeScale = iTween.EaseType.linear;


	private GUITexture m_GUITexture;

	private Vector3 m_originalPosition;
	private Color m_originalColor;

	private Rect m_scaleFromSize;
	private Rect m_scaleToSize;
	private Rect m_normalSize;
	
	
	// Use this for initialization
	private AudioSource m_audioSource;
	void Start () {
		m_GUITexture = this.guiTexture;
		m_GUITexture.enabled = false;
		// For a 1200-pixel-wide screen with both factors at 1, width is 200 and height is 100, so
		// the inset is (-100, -50, 200, 100), centered on the transform position.
		float width = Screen.width*m_128timesW/6.0f;
		
		
		float height = width*0.5f*m_128timesH;
		m_normalSize = new Rect(width*-0.5f,height*-0.5f, width ,height);
		m_GUITexture.pixelInset = m_normalSize;
		
		
		if (m_moveIn)
		{
			// Jumps to the first path point, so m_pathIn needs at least one entry; that point
			// becomes the position DeactivateGUITexture restores.
			this.transform.position = m_pathIn[0];
			m_originalPosition = this.transform.position;
		}
		else if (m_moveOut)
		{
			m_originalPosition = this.transform.position;
		}
		else
		{
			m_originalPosition = this.transform.position;
		}
		
		
		
		if (m_fadeIn)
		{
			// Fade-in starts transparent and every other case starts opaque; the color chosen here
			// is the one DeactivateGUITexture restores.
			m_GUITexture.color = new Color(m_GUITexture.color.r, m_GUITexture.color.g, m_GUITexture.color.b, 0f);
			m_originalColor = m_GUITexture.color;
		}
		else if (m_fadeOut)
		{
			m_GUITexture.color = new Color(m_GUITexture.color.r, m_GUITexture.color.g, m_GUITexture.color.b, 1f);
			m_originalColor = m_GUITexture.color;
		}
		else
		{
			m_GUITexture.color = new Color(m_GUITexture.color.r, m_GUITexture.color.g, m_GUITexture.color.b, 1f);
			m_originalColor = m_GUITexture.color;
		}
		
		
		
		if (m_scaleIn)
		{
			// Both rects stay centered: with the 200x100 inset and factors 0.7 and 1, from is
			// (-70, -35, 140, 70) and to is (-100, -50, 200, 100).
			m_scaleFromSize = new Rect(m_normalSize.width*-0.5f*m_factorFrom,-m_normalSize.height*0.50f*m_factorFrom, m_normalSize.width*m_factorFrom ,m_normalSize.height*m_factorFrom);
			m_scaleToSize = new Rect(m_normalSize.width*-0.5f*m_factorTo,-m_normalSize.height*0.50f*m_factorTo, m_normalSize.width*m_factorTo ,m_normalSize.height*m_factorTo);
			// Scale-in shows the texture at the smaller size first; scale-out keeps the normal
			// inset until HideGUITexture shrinks it.
			m_GUITexture.pixelInset = m_scaleFromSize;
		}
		else if (m_scaleOut)
		{
			m_scaleFromSize = new Rect(m_normalSize.width*-0.5f*m_factorFrom,-m_normalSize.height*0.50f*m_factorFrom, m_normalSize.width*m_factorFrom ,m_normalSize.height*m_factorFrom);
			m_scaleToSize = new Rect(m_normalSize.width*-0.5f*m_factorTo,-m_normalSize.height*0.50f*m_factorTo, m_normalSize.width*m_factorTo ,m_normalSize.height*m_factorTo);
		}

		//SOUND CODING
		if (m_soundAttached)
		{
			// The audio source exists only when m_soundAttached is set, so every use of
			// m_audioSource sits behind that flag.
			m_audioSource =this.gameObject.AddComponent<AudioSource>();
			m_audioSource.playOnAwake = false;
			m_audioSource.clip = m_sound;
			m_audioSource.volume = m_volume;
			m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		//END OF SOUND CODING
				
		
		
		this.enabled = false;
	}

	public void Activate()
	{
		m_GUITexture.enabled = true;
		// Sound plays only when the stored Sounds preference is the string on.
		if (m_soundAttached && EncryptedPlayerPrefs.GetString("Sounds") == "on")
		{
			m_audioSource.Play();
		}
		if (m_moveIn)
		{
			// Stopping running move tweens on this object first keeps a repeated Activate from
			// stacking two paths.
			iTween.Stop(this.gameObject,"move");
			iTween.MoveTo(m_GUITexture.gameObject, iTween.Hash("path",m_pathIn, "movetopath", false, "time", m_time,"delay",0f,"easetype",m_easeTypeMove,"oncomplete", "HideGUITexture", "oncompletetarget",this.gameObject));	
		}
		if (m_fadeIn)
		{
			iTween.Stop(this.gameObject,"color");
			iTween.FadeTo(m_GUITexture.gameObject, iTween.Hash("alpha",1, "time", m_time,"delay",0f,"easetype",m_easeTypeFade,"oncomplete", "HideGUITexture", "oncompletetarget",this.gameObject));
		}
		if (m_scaleIn)
		{
			iTween.Stop(this.gameObject,"value");
			// Starting from the current inset lets a second Activate continue from wherever an
			// earlier scale left off; each frame iTween passes the interpolated Rect to
			// ScaleTextureRect.
			iTween.ValueTo(m_GUITexture.gameObject, iTween.Hash(
				"from",GetCurrentSize(),"to", m_scaleToSize, "easetype",m_easeTypeScale,"onupdate", "ScaleTextureRect", "delay", 0f, "time", m_time,"oncomplete", "HideGUITexture", "oncompletetarget",this.gameObject));		
		}
	}
	
	
	
	/// <summary>
	/// Does nothing while the texture is hidden. Scale-out is not started here, and only the
	/// move-out tween calls DeactivateGUITexture when it completes.
	/// </summary>
	public void Deactivate()
	{
		//if the guiTexture is already enabled, this function can continue
		if (m_GUITexture.enabled == true)
		{
			//SOUND CODING

			if (m_soundAttached)
			{
				m_audioSource.Stop();
			}
			//END OF SOUND CODING
			if (m_moveOut )
			{
				iTween.Stop(this.gameObject,"move");
				iTween.MoveTo(m_GUITexture.gameObject, iTween.Hash("path", m_pathOut, "movetopath", false, "time", m_time,"delay",0f,"easetype",m_easeTypeMove,"oncomplete", "DeactivateGUITexture", "oncompletetarget",this.gameObject));	
			}
			if (m_fadeOut)
			{
				iTween.Stop(this.gameObject,"color");
				iTween.FadeTo(m_GUITexture.gameObject, iTween.Hash("alpha",0, "time", m_time,"delay",0f,"easetype",m_easeTypeFade));
			}
			// Without a move-out, no DeactivateGUITexture callback follows, so a one-shot
			// notification removes this component right away.
			if (m_oneShot && !m_moveOut)
			{
				DestroyImmediate(this);
			}

		}
	}
	
	public void DeactivateGUITexture()
	{
		m_GUITexture.enabled = false; 
		
		// Position and color are reset only for the effects that changed them, so the next
		// Activate starts from the state Start set up.
		if (m_moveIn || m_moveOut )
		{
			this.transform.position = m_originalPosition;
		}
		
		
		if (m_fadeIn || m_fadeOut)
		{
			m_GUITexture.color = m_originalColor;
		}

		
		
		// Scale-in goes back to the small starting rect, ready for the next Activate; scale-out
		// goes back to the normal rect it starts from.
		if (m_scaleIn)
		{
			m_GUITexture.pixelInset = m_scaleFromSize;
		}
		else if (m_scaleOut)
		{
			m_GUITexture.pixelInset = m_normalSize;
		}

		// Destroy takes effect at the end of the frame, so the line below still runs.
		if (m_oneShot )
		{
			Destroy(this);
		}
		this.enabled = false;
	}
	


	public void ChangeTexture(Texture2D tex)
	{
		m_GUITexture.texture = tex;
		
	}
	public void ChangeAudioClip(AudioClip clip)
	{
		// Ignored without an attached sound, since no audio source was created.
		if (m_soundAttached)
		{
			m_audioSource.clip = clip;
		}
		
	}

	/// <summary>
	/// Called once for each in-tween that completes, so with several in-effects enabled the out
	/// tweens are stopped and restarted on each call; each out tween waits m_delayToHide before
	/// playing.
	/// </summary>
	private void HideGUITexture()
	{
		if (m_moveOut )
		{
			iTween.Stop(this.gameObject,"move");
			iTween.MoveTo(m_GUITexture.gameObject, iTween.Hash("path", m_pathOut, "movetopath", false, "time", m_time, "delay", m_delayToHide,"easetype",m_easeTypeMove,"oncomplete", "DeactivateGUITexture", "oncompletetarget",this.gameObject));	
		}
		if (m_fadeOut)
		{
			iTween.Stop(this.gameObject,"color");
			iTween.FadeTo(m_GUITexture.gameObject, iTween.Hash("alpha",0, "time", m_time,"delay",m_delayToHide,"easetype",m_easeTypeFade,"oncomplete", "DeactivateGUITexture", "oncompletetarget",this.gameObject));
		}
		if (m_scaleOut)
		{
			iTween.Stop(this.gameObject,"value");
			// Shrinks from the current inset to the m_factorFrom rect, for example from 200x100
			// down to 140x70 with the default factor.
			iTween.ValueTo(m_GUITexture.gameObject, iTween.Hash(
				"from",GetCurrentSize(),"to", m_scaleFromSize, "easetype",m_easeTypeScale,"onupdate", "ScaleTextureRect", "delay", m_delayToHide, "time", m_time,"oncomplete", "DeactivateGUITexture", "oncompletetarget",this.gameObject));		
		}
	}
	private Rect GetCurrentSize()
	{
		return m_GUITexture.pixelInset;
	}
	/// <summary>
	/// Receives each interpolated Rect from the scale tweens and applies it as the inset.
	/// </summary>
	private void ScaleTextureRect(Rect newRect)
	{
		m_GUITexture.pixelInset = newRect;
	}
}
