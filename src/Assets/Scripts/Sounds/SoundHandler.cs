/*
 * Plays the attached AudioSource only if Sounds is on; disabling always stops it.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour 
{
	public void EnableSound(bool activate)
	{
		if( EncryptedPlayerPrefs.GetString("Sounds") == "on" && activate == true )
		{	
			audio.Play();
		}
		else if( activate == false )
		{
			audio.Stop();
		}
	}
}
