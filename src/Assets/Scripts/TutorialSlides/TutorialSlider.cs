/*
 * Shows a slideshow of tutorial textures with next and previous buttons over a black banner, drawn
 * in OnGUI while Activate(true) holds it active. Each step swaps textures on two GUITextures and
 * slides them across viewport x with iTween, and m_moving ignores clicks until StopMoving fires.
 * Reaching the last slide marks the tutorial as read. Outside survive mode, on a first run while
 * the camera reports MOVING, a load button appears once every slide has been seen and loads the
 * next scene; otherwise a read-the-tutorial box is drawn.
 */
using UnityEngine;

public class TutorialSlider : MonoBehaviour
{
	public bool							m_surviveMode;
	public MenuCameraManager			m_cameraManager;
	public ButtonSoundsHandler			m_buttonSoundHandler;
	public GUISoundsHandler				m_GUIButtonSoundHandler;
	public Texture2D[]					m_tutorialSlides;
	public GUITexture					m_currentSlide;
	public GUITexture					m_previousSlide;
	public iTween.EaseType				m_easeType;
	
	public Texture2D					m_loadingTexture;
	
	public GUIStyle						m_nextGUIStyle;
	public GUIStyle						m_previousGUIStyle;
	public GUIStyle 					m_blackBannerGUIStyle;
	public GUIStyle						m_loadGUIStyle;
	public GUIStyle						m_readTutorialGUIStyle;			
	
	private bool						m_active;
	private int							m_numCurrentSlide;
	
	private Rect						m_nextSlideRect;
	private Rect						m_previousSlideRect;
	private Rect						m_blackBannerRect;
	private Rect						m_readTutorialRect;
	private Rect						m_loadTutorialRect;
	
	private bool						m_moving;
	private bool						m_readAllTutorial;
	private bool						m_clickedPlayButton;
	
	private float						m_width;
	private float						m_height;
	
	
	// Use this for initialization
	void Start()
	{
		m_width = Screen.width;
		m_height = Screen.height;
		
		// Both arrows are squares, a fifth of the screen height, on the bottom edge. For example,
		// on 1024x768 each is 153.6 px, previous at (0, 614.4) and next at x 870.4.
		m_previousSlideRect = new Rect(0, m_height - m_height * 0.2f, m_height*0.2f, m_height*0.2f);
		m_nextSlideRect = new Rect(m_width - m_previousSlideRect.width, m_previousSlideRect.y, m_previousSlideRect.width, m_previousSlideRect.height);
		m_blackBannerRect = new Rect(0, m_height - m_height * 0.2f, m_width, m_height*0.2f);
		// A box 0.8 of the screen height wide and 0.2 tall, centred horizontally in the banner by
		// taking half the width minus half its own width.
		m_readTutorialRect = new Rect(m_width*0.5f - m_height*0.4f, m_height - m_height*0.2f, m_height*0.8f, m_height*0.2f);
		m_loadTutorialRect = m_readTutorialRect;
		
		m_currentSlide.enabled = false;
		m_previousSlide.enabled = false;
		
		// Insets are measured from the GUITexture position, which Activate sets to viewport y 0.2,
		// so the slides sit above the banner.
		m_currentSlide.pixelInset = new Rect(0, 0 , m_width, m_height*0.8f);
		m_previousSlide.pixelInset = m_currentSlide.pixelInset;
		
		// At least two slides are needed; with fewer, this component removes itself.
		if( m_tutorialSlides.Length > 0 && m_tutorialSlides.Length > 1 )
		{
			m_currentSlide.texture = m_tutorialSlides[0];
			m_previousSlide.texture = m_tutorialSlides[1];
		}
		else
		{
			Destroy(this);
		}
		m_clickedPlayButton = false; 
		
		// Stays disabled, so OnGUI does not run, until Activate(true).
		this.enabled = false;
	}
	
	
	void OnGUI()
	{
		if(m_active)
		{
			GUI.Box(m_blackBannerRect, string.Empty, m_blackBannerGUIStyle);
			
			// The bound is tested before GUI.Button, so the next arrow is not drawn on the last
			// slide; the inner check repeats it and adds the m_moving guard.
			if( m_numCurrentSlide < m_tutorialSlides.Length - 1 && GUI.Button(m_nextSlideRect, string.Empty, m_nextGUIStyle) )
			{
				if(m_numCurrentSlide < m_tutorialSlides.Length - 1 && !m_moving)
				{			
					if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
					{	
						if( !m_surviveMode )
						{
							m_buttonSoundHandler.PlayButtonSound();
						}
						else
						{
							m_GUIButtonSoundHandler.PlayButtonSound();
						}
					}
					
					m_numCurrentSlide++;	
					NextSlide();
				}
			}
			
			if( m_numCurrentSlide >= m_tutorialSlides.Length - 1 )
			{
				m_readAllTutorial = true;
				
				// Written only when absent, so an existing FirstTime value such as yes is kept
				// until the load button overwrites it.
				if( !EncryptedPlayerPrefs.HasKey("FirstTime"))
				{
					EncryptedPlayerPrefs.SetString("FirstTime", "no");
				}
			}
			
			if( m_numCurrentSlide > 0 && GUI.Button(m_previousSlideRect, string.Empty, m_previousGUIStyle) )
			{
				if( m_numCurrentSlide > 0 && !m_moving)
				{			
					if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
					{	
						if( !m_surviveMode )
						{
							m_buttonSoundHandler.PlayButtonSound();
						}
						else
						{
							m_GUIButtonSoundHandler.PlayButtonSound();
						}
					}
					
					m_numCurrentSlide--;
					PreviousSlide();
				}
			}
				
			if(!m_surviveMode)
			{
				if( m_cameraManager.GetCameraState() == CameraState.MOVING && EncryptedPlayerPrefs.HasKey("FirstTime") && EncryptedPlayerPrefs.GetString("FirstTime") == "yes")
				{
					if( m_readAllTutorial )
					{
						if( GUI.Button(m_loadTutorialRect, string.Empty, m_loadGUIStyle) )
						{
							if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
							{	
								m_buttonSoundHandler.PlayButtonSound();
							}
							
							EncryptedPlayerPrefs.SetString("FirstTime", "no");
							m_clickedPlayButton = true;
							
							// Setting all three state backgrounds makes the box drawn afterwards
							// show the loading texture however the pointer interacts with it.
							m_loadGUIStyle.normal.background = m_loadingTexture;
							m_loadGUIStyle.hover.background = m_loadingTexture;				
							m_loadGUIStyle.active.background = m_loadingTexture;
							
							
							Application.LoadLevel(Application.loadedLevel + 1);
						}
					}
					else
					{
						GUI.Box(m_readTutorialRect, string.Empty, m_readTutorialGUIStyle);
					}
				}
				else if( !m_clickedPlayButton )
				{
					GUI.Box(m_readTutorialRect, string.Empty, m_readTutorialGUIStyle);
				}
				
				if( m_clickedPlayButton )
				{	
					GUI.Box(m_loadTutorialRect, string.Empty, m_loadGUIStyle);
				}
			}
			else
			{
				GUI.Box(m_readTutorialRect, string.Empty, m_readTutorialGUIStyle);
			}
		}
	}
	
	void NextSlide()
	{
		// Forward step: the outgoing slide (index minus one) is parked at viewport x 0 and the
		// incoming one at x 1, then they tween to -1 and 0. For example, going from slide 2 to 3,
		// m_previousSlide shows 2 and m_currentSlide shows 3.
		Vector3 newPos = m_previousSlide.transform.position;
		newPos.x = 0;
		
		m_previousSlide.transform.position = newPos;
		m_previousSlide.texture = m_tutorialSlides[m_numCurrentSlide - 1];
		
		newPos = m_currentSlide.transform.position;
		newPos.x = 1;
		
		m_currentSlide.transform.position = newPos;
		m_currentSlide.texture = m_tutorialSlides[m_numCurrentSlide];
	
		m_moving = true;
		
		// Only the current slide's tween calls StopMoving; both last 0.3 s, so they finish
		// together.
		iTween.MoveTo(m_currentSlide.gameObject, iTween.Hash("x", 0, "time", 0.3f, "delay", 0f, "easetype", m_easeType, "oncomplete", "StopMoving", "oncompletetarget", gameObject));
		iTween.MoveTo(m_previousSlide.gameObject, iTween.Hash("x", -1, "time", 0.3f, "delay", 0f, "easetype", m_easeType));
	}
	
	void PreviousSlide()
	{
		// Mirror of NextSlide: the outgoing slide (index plus one) starts at x 0 and leaves to x
		// 1, while the incoming one arrives from x -1.
		Vector3 newPos = m_previousSlide.transform.position;	
		newPos.x = 0;
		
		m_previousSlide.transform.position = newPos;
		m_previousSlide.texture = m_tutorialSlides[m_numCurrentSlide + 1];
		
		newPos = m_currentSlide.transform.position;	
		newPos.x = -1;
		
		m_currentSlide.transform.position = newPos;
		m_currentSlide.texture = m_tutorialSlides[m_numCurrentSlide];
		
		m_moving = true;

		iTween.MoveTo(m_currentSlide.gameObject, iTween.Hash("x", 0, "time", 0.3f, "delay", 0f, "easetype", m_easeType, "oncomplete", "StopMoving", "oncompletetarget", gameObject));
		iTween.MoveTo(m_previousSlide.gameObject, iTween.Hash("x", 1, "time", 0.3f, "delay", 0f, "easetype", m_easeType));
	}	

	public void Activate(bool activate)
	{
		if (activate)
		{	
			// Activation restarts at the first slide, with the spare GUITexture parked one screen
			// width to the left.
			m_numCurrentSlide = 0;
			m_currentSlide.texture = m_tutorialSlides[0];
			m_previousSlide.transform.position = new Vector3(-1, 0.2f, 0);
			m_currentSlide.transform.position = new Vector3(0, 0.2f, 0);
		}
		
		m_active = activate;
		
		m_currentSlide.enabled = activate;
		m_previousSlide.enabled = activate;
		
		this.enabled = activate;
	}
	
	void StopMoving()
	{
		m_moving = false;
	}
}
