/*
 * Plays a killing-spree banner: a wide background strip and a raccoon texture slide in from the
 * left and fade in, then fade out and reset. Activate starts the slides and fades. The raccoon's
 * arrival calls RaccoonInFront, which schedules delayed fade-outs of both textures. Each finished
 * fade-out calls TextureIsHidden, which tells the Player and restores both textures to the hidden
 * state set in Start. All timings are fractions of m_timeMoveInBanner.
 */
using UnityEngine;

public class KillingSpreeHandler : MonoBehaviour {
	public Player m_player;
	public iTween.EaseType m_easeTypeKillingSpree;

	public GUITexture m_killingSpreeGUITextureBackground;
	public GUITexture m_killingSpreeGUITextureRaccoon;
	
	private float m_timeDelayBanner;
	private float m_timeFadeInBanner;
	private float m_timeFadeOutBanner;
	
	private float m_timeMoveInRaccoon;
	private float m_timeDelayRaccoon;
	private float m_timeFadeInRaccoon;
	private float m_timeFadeOutRaccoon;
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_sound;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES
	// Use this for initialization
	private AudioSource m_audioSource;
	/// <summary>
	/// Base duration. With the default 1 second, the banner waits 0.5, fades in over 0.125 and
	/// fades out over 0.25, while the raccoon moves in over 0.25, appears at once, waits 0.5 and
	/// fades out over 0.25.
	/// </summary>
	private float m_timeMoveInBanner = 1f;
	
	void Start () {
		m_timeDelayBanner = m_timeMoveInBanner*0.5f;
		m_timeFadeInBanner = m_timeMoveInBanner*0.125f;
		m_timeFadeOutBanner = m_timeMoveInBanner*0.25f;
		
		m_timeMoveInRaccoon = m_timeMoveInBanner*0.25f;
		m_timeDelayRaccoon = m_timeMoveInBanner*0.5f;
		m_timeFadeInRaccoon = 0;
		m_timeFadeOutRaccoon = m_timeMoveInBanner*0.25f;
		
		
		// A viewport x of -1 puts the inset's left edge one screen width left of the view; the
		// raccoon's larger z keeps it drawn over the banner.
		m_killingSpreeGUITextureBackground.transform.position = new Vector3(-1f,0.5f,2f);
		m_killingSpreeGUITextureBackground.enabled = false;		
		// Uses integer division: on a 1280x720 screen the inset is (0, -72, 2560, 144), a strip
		// twice the screen width and a fifth of its height, vertically centered on the position.
		m_killingSpreeGUITextureBackground.pixelInset = new Rect(0f,-Screen.height/10,Screen.width*2,Screen.height/5);
		
		m_killingSpreeGUITextureRaccoon.transform.position = new Vector3(-1f,0.5f,3f);
		m_killingSpreeGUITextureRaccoon.enabled = false;		
		// A square 40% of the screen height, vertically centered; on a 720-pixel-high screen it is
		// 288x288 at y -144.
		m_killingSpreeGUITextureRaccoon.pixelInset = new Rect(0,-Screen.height*0.40f*0.5f,Screen.height*0.40f,Screen.height*0.40f);
		
		// Mid-grey leaves the textures untinted, and alpha 0 keeps both invisible until they fade
		// in.
		m_killingSpreeGUITextureRaccoon.color = new Color(0.5f,0.5f,0.5f,0f);
		m_killingSpreeGUITextureBackground.color = new Color(0.5f,0.5f,0.5f,0f);
		
		
		
		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource =this.gameObject.AddComponent<AudioSource>();
			m_audioSource.playOnAwake = false;
			m_audioSource.clip = m_sound;
			m_audioSource.volume = m_volume;
			m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		//END OF SOUND CODING
		this.enabled = false;
	}
	// CALLED WHEN A KILLING SPREE WAS DONE
	public void Activate()
	{	
		//BACKGROUND
		m_killingSpreeGUITextureBackground.enabled = true;
		if (m_soundAttached && EncryptedPlayerPrefs.GetString("Sounds") == "on")
		{
			m_audioSource.Play();
		}
		// The banner moves to x 0 over the full base time while fading in; with the double-width
		// inset it covers the screen from there.
		iTween.MoveTo(m_killingSpreeGUITextureBackground.gameObject, iTween.Hash("x",0f, "time", m_timeMoveInBanner,"delay",0f,"easetype",m_easeTypeKillingSpree));
		iTween.FadeTo(m_killingSpreeGUITextureBackground.gameObject, iTween.Hash("amount",1f, "time", m_timeFadeInBanner,"delay",0f,"easetype",m_easeTypeKillingSpree));		
		//RACCOON
		m_killingSpreeGUITextureRaccoon.enabled = true;

		// The raccoon reaches x 0.1 after a quarter of the base time, and its arrival starts the
		// fade-outs.
		iTween.MoveTo(m_killingSpreeGUITextureRaccoon.gameObject, iTween.Hash("x",0.1f,
		                                                                      "time", m_timeMoveInRaccoon,"delay",0f
		                                                                      ,"easetype",m_easeTypeKillingSpree 
		                                                                      ,"oncomplete", "RaccoonInFront","oncompletetarget",this.gameObject));		
		iTween.FadeTo(m_killingSpreeGUITextureRaccoon.gameObject, iTween.Hash("amount",1f,
		                                                                      "time", m_timeFadeInRaccoon,"delay",0f,
		                                                                      "easetype",m_easeTypeKillingSpree));					
	}
	
	/// <summary>
	/// With the default timings, both fades start 0.5 seconds after the raccoon lands and take
	/// 0.25, so they end together 1 second after Activate, just as the banner finishes sliding;
	/// each one calls TextureIsHidden.
	/// </summary>
	private void RaccoonInFront()
	{
		iTween.FadeTo(m_killingSpreeGUITextureRaccoon.gameObject, iTween.Hash("amount",0f, 
		                                                                      "time", m_timeFadeOutRaccoon,"delay",m_timeDelayRaccoon,"easetype",m_easeTypeKillingSpree
		                                                                      ,"oncomplete", "TextureIsHidden", "oncompletetarget",this.gameObject)); 
		iTween.FadeTo(m_killingSpreeGUITextureBackground.gameObject, iTween.Hash("amount",0f, "time", m_timeFadeOutBanner,"delay",m_timeDelayBanner,"easetype",m_easeTypeKillingSpree
		                                                                         ,"oncomplete","TextureIsHidden","oncompletetarget",this.gameObject)); 
	}
	
	/// <summary>
	/// Runs once per finished fade-out, so twice per Activate, and reports the spree to the Player
	/// each time; the resets return both textures to Start's hidden positions and colors for the
	/// next Activate.
	/// </summary>
	private void TextureIsHidden()
	{
		m_player.SetPerformingKillingSpree(true);

		
		m_killingSpreeGUITextureBackground.enabled = false;
		m_killingSpreeGUITextureBackground.transform.position = new Vector3(-1f,0.5f,2f);
		
		m_killingSpreeGUITextureBackground.color = new Color(0.5f,0.5f,0.5f,0f);	

		
		m_killingSpreeGUITextureRaccoon.enabled = false;
		m_killingSpreeGUITextureRaccoon.transform.position = new Vector3(-1f,0.5f,3f);
		
		m_killingSpreeGUITextureRaccoon.color = new Color(0.5f,0.5f,0.5f,0f);
		
		
		this.enabled = false;
	}

}
