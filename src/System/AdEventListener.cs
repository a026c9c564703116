/*
 * Connects AdDisplayer to the AdMob Android plugin. When ads are activated on Android, OnEnable
 * initializes AdMob and listens for load results. Every enable also subscribes to
 * AdDisplayer.shouldDisplay, which creates or destroys a top banner. Load results go back to
 * AdDisplayer through AllowDisplay.
 */
using UnityEngine;

public class AdEventListener : MonoBehaviour {
	
	public bool m_activateAds = false;
	
	public AdDisplayer m_adDisplayer;
	
	// android ads
	private string m_adMobPubliserId = "YOUR_ADMOB_PUBLISHER_ID";
	

	private void OnEnable () {
		// android ads
		if(m_activateAds && Application.platform == RuntimePlatform.Android ) {
			AdMobAndroid.init( m_adMobPubliserId );
			AdMobAndroid.setTestDevices( new string[] { "YOUR_TEST_DEVICE_ID" } );
			
			AdMobAndroidManager.receivedAdEvent += ReceivedAdEventAndroid;
			AdMobAndroidManager.failedToReceiveAdEvent += FailedToReceiveAdEventAndroid;
			
		} 

		AdDisplayer.shouldDisplay += onDisplay;
	}


	private void OnDisable() {
		// allow for another display
		m_adDisplayer.AllowDisplay(false, true);
		
		AdMobAndroidManager.receivedAdEvent -= ReceivedAdEventAndroid;
		AdMobAndroidManager.failedToReceiveAdEvent -= FailedToReceiveAdEventAndroid;
		AdDisplayer.shouldDisplay -= onDisplay;
	
	}


	private void onDisplay(bool display) {
		if(display) {
			// android ads
			if(m_activateAds && Application.platform == RuntimePlatform.Android ) {
				float density = AdMobAndroid.getScreenDensity();
				
				if(IsTablet()) {
					// Half the screen width minus half the banner width, scaled by density,
					// centers the banner. For a phone banner on a 1080-wide screen at density 3,
					// 540 - 480 gives x 60.
					AdMobAndroid.createBanner(AdMobAndroidAd.tablet_300x250, Screen.width/2 - 150.0f * density, 0.0f); 
				} else {
					AdMobAndroid.createBanner(AdMobAndroidAd.phone_320x50, Screen.width/2 - 160.0f * density, 0.0f); 
				}
			} 
			
		}else {
			if(m_activateAds && Application.platform == RuntimePlatform.Android ) {
				AdMobAndroid.destroyBanner();
			} 

		}
	}
	
	
	private bool IsTablet() {
		return Screen.width >= 1000 || Screen.height >= 1000;
	}


	// android event handlers
	private void ReceivedAdEventAndroid() {
		Debug.Log( "received ad event" );
		
		m_adDisplayer.AllowDisplay(true, false);
	}
	
	private void FailedToReceiveAdEventAndroid( string error ) {
		Debug.Log("failed to receive ad event: " + error);
		
		// A failed load still lets the countdown run, but AdDisplayer then shows its own top ad.
		m_adDisplayer.AllowDisplay(true, true);
	}
	
	
	
		
	
	private void adViewDidChange( bool adDidShow ) {
		Debug.Log( "Ad is visible? " + adDidShow );
		
		m_adDisplayer.AllowDisplay(true, !adDidShow);
	}
	
}
