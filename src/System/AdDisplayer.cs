/*
 * Runs a timed interstitial overlay. A dim full-screen GUITexture fades in, then a countdown
 * screen is drawn with house ads and a remove-ads button, and finally it fades out and resets.
 * DisplayAdNow starts the timer, Update counts it down, and OnGUI picks the phase from the timer
 * on each GUI event. The shouldDisplay event asks AdEventListener to create or destroy a banner.
 * The listener answers through AllowDisplay, which gates the countdown and decides whether the top
 * house ad takes the banner's place.
 */
using UnityEngine;

public class AdDisplayer : MonoBehaviour {
	
	public GUIManager m_GUIManager;
	public AdEventListener m_adEventListener; 
	
	public Texture2D[] m_ownAdsPhone;
	public Texture2D[] m_ownAdsTablet;
	
	public string[] m_ownAdsRelatedLinksAndroid;
	public string[] m_ownAdsRelatedLinksIOS;
	
	public Font m_tabletFont;
	public Font m_phoneFont;
	public Font m_LDPhoneFont;
	
	public GUIStyle m_textGUIStyle;
	public GUIStyle m_purchaseButtonGUIStyle;
	
	
	public delegate void DisplayAnAd( bool isPoweredUp ) ;
	
	/// <summary>
	/// Raised with true once per showing when the display phase begins and with false when fade-out
	/// starts. DisplayAd retries on each GUI event until some handler is subscribed.
	/// </summary>
	public static event DisplayAnAd shouldDisplay;
	
	private GUITexture m_GUITexture;
	
	private bool m_displaying = false;
	
	public float m_adsDuration = 10.0f;
	public float m_fadeInDuration = 1.0f;
	public float m_fadeOutDuration = 3.0f;
	private float m_fadePercentage = 0.35f;
	
	/// <summary>
	/// Counts down through three phases. With the defaults it starts at 14, fades in above 13,
	/// displays from 13 down to 3, and fades out below 3.
	/// </summary>
	private float m_timer;
	
	private float m_tabletAdWidth = 320.0f;
	private float m_tabletAdHeight = 50.0f;
	private float m_phoneAdWidth = 320.0f;
	private float m_phoneAdHeight = 50.0f;

	private Rect m_addRect;
	private bool m_adDisplayed = false;
	private bool m_canDisplay = false;
	
	private Rect m_ownAdRect;
	private Texture2D m_ownAdTexture;
	private Texture2D m_ownAdTopTexture;
	private string m_ownAdRelatedLink;
	private string m_ownAdTopRelatedLink;
	private GUIStyle m_ownAdsGUIStyle = new GUIStyle ();
	private GUIStyle m_ownAdTopGUIStyle = new GUIStyle ();
	private Rect m_removeAdsRect;
	private Rect m_ownAdTopRect;
	
	private InAppPurchase m_inAppPurchase;
	private string m_key_adsPurchased = "AdsPurchased";
	private bool m_fadeAfterPurchase = false;
	
	private bool m_failToLoad = false;
	
	private GUISoundsHandler m_GUISoundsHandler;
	
	private void Start () {
		GameObject go = GameObject.FindWithTag("InAppPurchase");
		if(go) {
			m_inAppPurchase = go.GetComponent<InAppPurchase>();
		}
		
		// set timer
		m_timer = m_adsDuration + m_fadeInDuration + m_fadeOutDuration;
		
		// grab gui texture
		m_GUITexture = guiTexture;
		
		// keep it invisible at the start
		Color color = m_GUITexture.color;
		color.a = 0.0f;
		m_GUITexture.color = color;
		
		// set the GUI inset
		m_GUITexture.pixelInset = new Rect(0.0f,0.0f, Screen.width, Screen.height);
		
		// disable gui texture
		m_GUITexture.enabled =false;
		
		// ad the ad rect on screen
		m_addRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		
		// calculate the ad size on screen
		float phoneAdRatio = m_phoneAdHeight / m_phoneAdWidth;
		float tabletAdRatio = m_tabletAdHeight / m_tabletAdWidth;
		
		// Example: 50/320 is 0.15625, so a 1280-pixel-wide screen gets a 640 by 100 banner.
		m_phoneAdWidth = Screen.width * 0.5f;
		m_phoneAdHeight = m_phoneAdWidth * phoneAdRatio;
		
		m_tabletAdWidth = Screen.width * 0.5f;
		m_tabletAdHeight = m_tabletAdWidth * tabletAdRatio;
		
		// The second pick loops until it differs from the first, so m_ownAdsTablet needs at least
		// two entries. The same indices also read the phone and Android link arrays, so those must
		// be at least as long.
		int adNumber1 = Random.Range(0, m_ownAdsTablet.Length);
		int adNumber2;
		
		do {
			adNumber2 = Random.Range(0, m_ownAdsTablet.Length);
		} while(adNumber2 == adNumber1);
		
		m_ownAdRelatedLink = m_ownAdsRelatedLinksAndroid[adNumber1];
		m_ownAdTopRelatedLink =  m_ownAdsRelatedLinksAndroid[adNumber2];
		
		if(IsTablet()) {
			m_ownAdTexture = m_ownAdsTablet[adNumber1];
			m_ownAdTopTexture = m_ownAdsTablet[adNumber2];
			
			m_ownAdRect = new Rect(Screen.width /2 - m_tabletAdWidth * 0.5f,  Screen.height - m_tabletAdHeight, m_tabletAdWidth,m_tabletAdHeight);
		
			m_ownAdTopRect = new Rect(Screen.width /2 - m_tabletAdWidth * 0.5f,  0, m_tabletAdWidth,m_tabletAdHeight);
			
			// The remove-ads button is 0.4 by 0.2 of the screen height, centered just above the
			// bottom ad. On 1280 by 800 it is 320 by 160 at x 480, y 540.
			m_removeAdsRect = new Rect(Screen.width * 0.5f -Screen.height *0.2f,  Screen.height - m_tabletAdHeight - Screen.height *0.2f, Screen.height * 0.4f,Screen.height *0.2f);
			
			m_textGUIStyle.font = m_tabletFont;
		} else {
			m_ownAdTexture = m_ownAdsPhone[adNumber1];
			m_ownAdTopTexture = m_ownAdsPhone[adNumber2];
			
			m_ownAdRect = new Rect(Screen.width /2 - m_phoneAdWidth * 0.5f,  Screen.height - m_phoneAdHeight, m_phoneAdWidth,m_phoneAdHeight);
		
			m_ownAdTopRect = new Rect(Screen.width /2 - m_phoneAdWidth * 0.5f,  0, m_phoneAdWidth,m_phoneAdHeight);
			
			m_removeAdsRect = new Rect(Screen.width * 0.5f -Screen.height *0.2f,  Screen.height - m_phoneAdHeight - Screen.height *0.2f, Screen.height * 0.4f,Screen.height *0.2f);
	
			if(Screen.width < 800 ){
				m_textGUIStyle.font = m_LDPhoneFont;
			} else {
				m_textGUIStyle.font = m_phoneFont;
			}
		}
		
		m_ownAdsGUIStyle.normal.background = m_ownAdTexture;
		m_ownAdsGUIStyle.active.background = m_ownAdTexture;
		
		m_ownAdTopGUIStyle.normal.background = m_ownAdTopTexture;
		m_ownAdTopGUIStyle.active.background = m_ownAdTopTexture;
		
		
		m_GUISoundsHandler = FindObjectOfType(typeof(GUISoundsHandler)) as GUISoundsHandler;
		
		if(!m_GUISoundsHandler) {
			Debug.Log("No GUI sounds handler");	
		}
		
		// stop it from sleeping when not in focus
		Application.runInBackground = true;

		// disable this component and ad listener
		m_adEventListener.enabled = false;
		// Starting disabled keeps Update and OnGUI idle; DisplayAdNow only starts the timer and
		// does not enable the component.
		enabled = false;
	}
	
	
	private void OnGUI() {
		FadeInDisplayAndFadeOut();
	}
	
	
	private void Update() {
		if(!m_displaying) {
			return;
		}
		
		// A purchase made while the ad shows sets the timer just under the fade-out length, 2.9 s
		// with the defaults, so the overlay goes straight to fading out. The flag keeps this jump
		// from happening more than once.
		if(EncryptedPlayerPrefs.HasKey(m_key_adsPurchased)) {
			if(EncryptedPlayerPrefs.GetString(m_key_adsPurchased) == "purchased" && m_fadeAfterPurchase == false) {
				m_fadeAfterPurchase = true;
				m_timer = m_fadeOutDuration - 0.1f;
			}
		}
		
		if(m_timer > m_adsDuration + m_fadeOutDuration) {
			// Dividing by timeScale turns scaled delta time back into roughly real seconds, so a
			// slowed game does not stretch the countdown.
			m_timer -= Time.deltaTime/Time.timeScale;
		}else if(m_timer < m_fadeOutDuration) {
				m_timer -= Time.deltaTime/Time.timeScale;
		}else {
			// In the display phase the countdown is frozen until AllowDisplay passes canDisplay as
			// true, and the screen shows Loading Ads meanwhile.
			if(m_canDisplay) {
				m_timer -= Time.deltaTime/Time.timeScale;
			}
			
		}
	}
	
	
	private void FadeInDisplayAndFadeOut() {
		if(!m_displaying) {
			return;
		}
		
		if(m_timer > m_adsDuration + m_fadeOutDuration) {
			FadeIn();
		}else if(m_timer < m_fadeOutDuration) {
				FadeOut();
		}else {
				DisplayAd();
		}
	
		// This check runs after drawing, so the last fade-out frame is drawn before
		// ResetParameters hides everything.
		if(m_timer <= 0.0f) {
			ResetParameters();
		}
				
	}
	
	
	private void DisplayAd() {
		if(!m_adDisplayed) { 
			if(shouldDisplay != null) {
				shouldDisplay(true);
				m_adDisplayed = true;
			}
		} 
		
		string timerText = string.Empty;
		
		if(m_canDisplay) {
			// The shown time leaves out the fade-out, so it reaches zero just as the overlay
			// starts fading.
			timerText = "The game will resume in: \n\n" + FormatTimer(m_timer-m_fadeOutDuration);
			timerText += "\n\n You can remove this screen forever and save a ninja raccoon \n by using the below button.";
		} else {
			timerText = "The game will resume in: \n\n";
			timerText += "Loading Ads... ";
			timerText += "\n\n You can remove this screen forever and save a ninja raccoon \n by using the below button.";
			
		}
		
		// The top house ad fills the banner's spot while no answer has arrived or when the ad
		// failed to load.
		if(!m_canDisplay || m_failToLoad) {
			if(GUI.Button(m_ownAdTopRect, string.Empty, m_ownAdTopGUIStyle)) {
				Application.OpenURL(m_ownAdTopRelatedLink);
			}
		} 
		
		if(GUI.Button(m_ownAdRect, string.Empty, m_ownAdsGUIStyle)) {
			Application.OpenURL(m_ownAdRelatedLink);
		}
		
		GUI.Box (m_addRect, timerText, m_textGUIStyle);
		
		if(m_inAppPurchase) {
			if(GUI.Button(m_removeAdsRect, string.Empty, m_purchaseButtonGUIStyle)) {
				if(EncryptedPlayerPrefs.GetString("Sounds") == "on" && m_GUISoundsHandler) {
					m_GUISoundsHandler.PlayButtonSound();
				}
				m_inAppPurchase.RemoveAds();
			}
		}

	}
	
	
	private void FadeIn() {
		Color color = m_GUITexture.color;
		
		// Example with the defaults: at timer 14 alpha is 0, at 13.5 it is 0.175, and at 13 it
		// reaches 0.35.
		color.a = (m_fadeInDuration -(m_timer - (m_adsDuration + m_fadeOutDuration))) * m_fadePercentage/m_fadeInDuration;
		m_GUITexture.color = color;
	}
	
	private void FadeOut() {
		Color color = m_GUITexture.color;
		
		// Drops linearly from 0.35 at timer 3 to 0 at timer 0 with the defaults.
		color.a = m_timer * m_fadePercentage/m_fadeOutDuration;
		m_GUITexture.color = color;
		
		if(m_adDisplayed) { 
			if(shouldDisplay != null) {
				shouldDisplay(false);
				m_adDisplayed = false;
			}
		} 
	}
	
	
	private string FormatTimer( float _timer) {
		// Example: 5.47 gives seconds 5, padded to 05, and tenths 4, which produces 05'4". Values
		// of 60 or more wrap through the modulo.
		int seconds = (int)(_timer % 60);
		int decimals = (int)((_timer*10) % 10);
		string formattedSeconds; 
		
		if (seconds < 10) {
			formattedSeconds = "0" + seconds;
		} else {
			formattedSeconds = seconds + string.Empty;
		}
		
		return string.Format("{0}'{1}\"",formattedSeconds, decimals);
	}
	
	private bool IsTablet() {
		// The screen counts as a tablet when either side is 1000 pixels or more, so 1280 by 720 is
		// a tablet and 960 by 540 is a phone.
		return Screen.width >= 1000 || Screen.height >= 1000;
	}
	
	/// <summary>
	/// Picks a fresh distinct pair of house ads, tells GUIManager the ad has ended, hides the
	/// overlay, and disables this component and the listener. The listener's OnDisable then calls
	/// AllowDisplay(false, true).
	/// </summary>
	private void ResetParameters() {
		m_displaying = false;
		m_canDisplay = false;
		
		int adNumberTablet1;
		int adNumberTablet2;
		adNumberTablet1 = Random.Range(0, m_ownAdsTablet.Length);
		do {
			adNumberTablet2 = Random.Range(0, m_ownAdsTablet.Length);
		} while(adNumberTablet2 == adNumberTablet1);
		
		m_ownAdRelatedLink = m_ownAdsRelatedLinksAndroid[adNumberTablet1];
		m_ownAdTopRelatedLink =  m_ownAdsRelatedLinksAndroid[adNumberTablet2];
		
		if(IsTablet()) {
			m_ownAdTexture = m_ownAdsTablet[adNumberTablet1];
			m_ownAdTopTexture = m_ownAdsTablet[adNumberTablet2];
		} else {
			m_ownAdTexture = m_ownAdsPhone[adNumberTablet1];
			m_ownAdTopTexture = m_ownAdsPhone[adNumberTablet2];
		
		}
		
		m_ownAdsGUIStyle.normal.background = m_ownAdTexture;
		m_ownAdsGUIStyle.active.background = m_ownAdTexture;
		
		m_ownAdTopGUIStyle.normal.background = m_ownAdTopTexture;
		m_ownAdTopGUIStyle.active.background = m_ownAdTopTexture;
		
		
		m_GUIManager.SetAdDisplaying(false);
		
		m_GUITexture.enabled =false;
		Color color = m_GUITexture.color;
		color.a = 0.0f;
		m_GUITexture.color = color;
		
		enabled = false;
		
		// disable the ad listener too
		m_adEventListener.enabled = false;
		
	}
	
	/// <summary>
	/// canDisplay lets the display-phase countdown run, and failedToLoad shows the top house ad in
	/// place of a banner.
	/// </summary>
	public void AllowDisplay(bool canDisplay, bool failedToLoad) {
		m_canDisplay = canDisplay;
		m_failToLoad = failedToLoad;
	}

	public void DisplayAdNow() {
		m_displaying = true;
		m_timer = m_adsDuration + m_fadeInDuration + m_fadeOutDuration;
		
		m_GUIManager.SetAdDisplaying(true);
		m_GUITexture.enabled =true;
	}
}
