/*
 * On a PlayerStaff trigger hit, this saves the difficulty in EncryptedPlayerPrefs, plays a sound
 * and pauses the music when sounds are on, then sends the camera to the dojo.
 */
using UnityEngine;

public class LoadSurvivor : MonoBehaviour 
{
	public MenuCameraManager		m_cameraManager;
	public SurviveDifficulty		m_difficulty;
	
	// Use this for initialization
	void Start () 
	{
		audio.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
	void OnTriggerEnter( Collider o ) 
	{
		if( o.CompareTag("PlayerStaff") )
		{ 			
			// Every value other than NORMAL is saved as Hard.
			if( m_difficulty == SurviveDifficulty.NORMAL )
			{
				EncryptedPlayerPrefs.SetString("Difficulty", "Normal");
			}
			else
			{
				EncryptedPlayerPrefs.SetString("Difficulty", "Hard");
			}
			
			if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
			{
				audio.Play ();
				GameObject.Find("MusicHandler").GetComponent<MusicHandler>().EnableMusic(false);
			}
			
		   m_cameraManager.GoToDojo(m_difficulty);
		}
	}
}
