/*
 * Shows splash logos through iTween's camera fade and then loads the next scene in build order.
 * Start first applies the inspector flags to saved preferences. Each fade names the next step in
 * its oncomplete string, so those strings must match the method names exactly.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

	public Texture2D m_zalritraLogo;
	public Texture2D m_dojoMadnessLogo;
	
	public bool m_deletePlayerPrefsOnLoad = false;
	public bool m_deleteAdPurchased = false;
	public bool m_pasDePubs = false;
	
	public float m_timeToFadeInZALRITRA = 2.0f;
	public float m_timeToFadeOutZALRITRA = 2.0f;
	public float m_timeToFadeInDM = 2.0f;
	public float m_timeToFadeOutDM = 2.0f;


	private void Start() {
		Screen.sleepTimeout = 0.0f;
		
		if(m_deletePlayerPrefsOnLoad) {
			PlayerPrefs.DeleteAll();
		}
		
		if(m_deleteAdPurchased) {
			EncryptedPlayerPrefs.DeleteKey("AdsPurchased");
		}
		
		// This runs after the deletions above, so with all flags set the ad flag and NewInstall
		// end up written. AdDisplayer then treats ads as purchased, and RestorePreviousPurchases
		// returns early.
		if (m_pasDePubs) {
			EncryptedPlayerPrefs.SetString("AdsPurchased", "purchased");
			EncryptedPlayerPrefs.SetInt("NewInstall", 1);
		}
		
		iTween.CameraFadeAdd(m_zalritraLogo);
		FadeDojoMadnessLogo();
	}
	
	
	private void StartFading() {
		iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", m_timeToFadeInZALRITRA, "oncomplete", "FadingLogoOver", "oncompletetarget", gameObject));		
	}
	
	
	private void FadingLogoOver() {
		iTween.CameraFadeTo(iTween.Hash("amount", 0.0f, "time", m_timeToFadeOutZALRITRA, "oncomplete", "FadeDojoMadnessLogo", "oncompletetarget", gameObject));
	}
	
	
	private void FadeDojoMadnessLogo() {
		// Swaps the faded texture to the second logo before fading it in.
		iTween.CameraFadeSwap(m_dojoMadnessLogo);
		iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", m_timeToFadeInDM, "oncomplete", "FadingDojoMadnessLogoOver", "oncompletetarget", gameObject));
	}
	
	
	private void FadingDojoMadnessLogoOver() {
		// Loading build index plus one needs another scene after this one in the build list.
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	
	private void LoadDojoMadness() {
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}	
	}
	
}
