/*
 * When a PlayerStaff collider enters the trigger, plays this object's sound if Sounds is on, then
 * moves the camera to the credits.
 */
using UnityEngine;

public class TriggerCredits : MonoBehaviour 
{	
	public MenuCameraManager		m_cameraManager;
	
	// Use this for initialization
	void Start () 
	{
		audio.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
	void OnTriggerEnter( Collider o ) 
	{
		if( o.CompareTag("PlayerStaff") )
		{ 			
			if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
			{
				audio.Play();
			}
			
			m_cameraManager.GoToCredits();
		}
	}
}
