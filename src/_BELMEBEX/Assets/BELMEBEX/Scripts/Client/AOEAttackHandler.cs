/*
 * Announces an area attack with a full-screen banner and starts the attack once the banner has
 * faded away. FadeIn shows the banner, plays the optional sound when the "Sounds" pref is "on",
 * and starts an iTween fade to opaque. Its completion calls BannerIsShown, which holds the banner
 * and then fades it out. BannerIsHidden then clears the pending-attack flags on ControlManager and
 * GUIManager and calls AOEAttack. Start disables the component, so it does no per-frame work and
 * only reacts to these calls.
 */
using UnityEngine;

public class AOEAttackHandler : MonoBehaviour {
	public ControlManager m_controlManager;
	public GUIManager m_GUIManager;
	public iTween.EaseType m_easeTypeAOEAttack;

	public GUITexture m_aoeAttackGUITextureBanner;
	
	private float m_timeFadeInBanner;
	private float m_timeDelayBanner;
	private float m_timeFadeOutBanner;
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_sound;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES
	private AudioSource m_audioSource;
	private float m_timeShowBanner = 1f;
	
	void Start () {
		// With the 1 second show time this gives 0.25 s fade in, 0.5 s hold and 0.25 s fade out, 1
		// s in all.
		m_timeFadeInBanner = m_timeShowBanner*0.25f;
		m_timeDelayBanner = m_timeShowBanner*0.5f;
		m_timeFadeOutBanner = m_timeShowBanner*0.25f;
		
		m_aoeAttackGUITextureBanner.transform.position = new Vector3(0.5f,0.5f,2f);
		m_aoeAttackGUITextureBanner.enabled = false;
		// The inset is centred on the viewport centre set above, full width and a fifth of the
		// height; Screen.height/10 and /5 are integer divisions, so 1024x768 gives (-512, -76,
		// 1024, 153).
		m_aoeAttackGUITextureBanner.pixelInset = new Rect(-Screen.width*0.5f,-Screen.height/10,Screen.width,Screen.height/5);
		
		m_aoeAttackGUITextureBanner.color = new Color(0.5f,0.5f,0.5f,0f);
		
		//SOUND CODING
		if (m_soundAttached)
		{
			// The source exists only when m_soundAttached is set, and FadeIn checks the same flag
			// before playing it.
			m_audioSource = this.gameObject.AddComponent<AudioSource>();
			m_audioSource.playOnAwake = false;
			m_audioSource.clip = m_sound;
			m_audioSource.volume = m_volume;
		}
		//END OF SOUND CODING
		this.enabled = false;
	}
	// CALLED WHEN THE PLAYER WILL PERFORM AN AOE ATTACK
	public void FadeIn()
	{
		m_aoeAttackGUITextureBanner.enabled = true;
		if (m_soundAttached && EncryptedPlayerPrefs.GetString("Sounds") == "on")
		{
			m_audioSource.Play();
		}
		// iTween calls BannerIsShown by name on this game object when the fade ends, which is why
		// that method can stay private.
		iTween.FadeTo(m_aoeAttackGUITextureBanner.gameObject, iTween.Hash("amount",1f, "time", m_timeFadeInBanner,"delay",0f,"easetype",m_easeTypeAOEAttack
		                                                                  ,"oncomplete", "BannerIsShown", "oncompletetarget",this.gameObject));
	}
	
	private void BannerIsShown()
	{
		// The delay holds the fully shown banner before the fade out begins.
		iTween.FadeTo(m_aoeAttackGUITextureBanner.gameObject, iTween.Hash("amount",0f, "time", m_timeFadeOutBanner,"delay",m_timeDelayBanner,"easetype",m_easeTypeAOEAttack
		                                                                  ,"oncomplete", "BannerIsHidden", "oncompletetarget",this.gameObject));
	}
	
	private void BannerIsHidden()
	{
		m_aoeAttackGUITextureBanner.enabled = false;
		// Alpha goes back to 0 so that the next FadeIn fades up from transparent.
		m_aoeAttackGUITextureBanner.color = new Color(0.5f,0.5f,0.5f,0f);
		
		// The banner is gone, the attack starts
		m_controlManager.SetWillAOEAttack(false);
		m_GUIManager.SetPlayerWillAOEAttack(false);
		m_controlManager.AOEAttack();
		
		this.enabled = false;
	}

}
