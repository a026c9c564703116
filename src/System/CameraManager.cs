/*
 * Chooses which camera renders and switches between the main and AOE cameras. Awake fills the
 * shared EncryptedPlayerPrefs keys if they are empty, then scales the main controller's speed by
 * difficulty.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	public GUIManager m_GUIManager;
	
	public Camera m_cameraMain;
	public Camera m_cameraAOE;
	
	public CameraController m_cameraAOECC;
	public CameraController m_cameraMainCC;
	
	
	#region setup
	
	void Awake () {
		float speedMultiplier = 1.0f;
		
		// initialize the encrypted player prefs
		if(EncryptedPlayerPrefs.keys == null) {
			EncryptedPlayerPrefs.keys = new string[5];

            EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
			EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
			EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
			EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
			EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		}


		string difficulty = EncryptedPlayerPrefs.GetString("Difficulty", "Normal");
		
		// Hard triples the speed, and any other value, including the default Normal, multiplies it
		// by 1.5. From 0.2 the path then takes about 1.7 s or 3.3 s.
		if(difficulty == "Hard") {
			speedMultiplier = 3.0f;
		}else {
			speedMultiplier = 1.5f;
		}
		
		
		m_cameraMain.enabled = true;
		m_cameraMain.GetComponent<CameraController>().m_speed *= speedMultiplier;
		m_cameraMainCC.enabled = true;
		
		m_cameraAOE.enabled = false;
		m_cameraAOECC.enabled = false;
	}
	
	#endregion
	
	#region public methods
	
	public void ActivateAOECamera( float speed = 1.0f ) {
		m_cameraAOE.enabled = true;
		m_cameraAOECC.enabled = true;
		
		// This multiplies rather than sets, so calls compound: two calls with 2 turn 0.2 into 0.8.
		m_cameraAOECC.m_speed *= speed;
	}
	
	public void ActivateMainCamera() {
		m_cameraMain.enabled = true;
		m_cameraAOE.enabled = false;
		m_cameraAOECC.enabled = false;
		
		if(!m_cameraMainCC.enabled) {
			m_GUIManager.SetMainCameraActive(true);
		}
	}
	
	
	public bool MainCameraIsActive() {
		
		// True only after the main controller has finished its path and disabled itself.
		return ((m_cameraMain.enabled)&&(!m_cameraMainCC.enabled));
	}
	
	#endregion
	
}
