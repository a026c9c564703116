/*
 * Switches the attached AudioSource between main-menu, in-game and death-menu music, and plays
 * only when the encrypted Music setting is on.
 */
using UnityEngine;

public class MusicHandler : MonoBehaviour 
{
	public	AudioClip		m_mainMenuMusic;
	public	AudioClip		m_inGameMusic;
	public	AudioClip		m_deadMenuMusic;
	
	public void EnableMusic(bool activate)
	{
		if( EncryptedPlayerPrefs.GetString("Music") == "on" && activate == true )
		{	
			audio.Play();
		}
		else if( activate == false )
		{
			audio.Pause();
		}
	}
	
	public void PlayMainMenuMusic()
	{
		// The old clip is paused before the swap, even when music is off and nothing new starts.
		audio.Pause();
		audio.clip = m_mainMenuMusic;
		
		if( EncryptedPlayerPrefs.GetString("Music") == "on" )
		{	
			audio.Play();
		}
	}
	
	public void PlayInGameMusic()
	{
		audio.Pause();
		audio.clip = m_inGameMusic;
		
		if( EncryptedPlayerPrefs.GetString("Music") == "on" )
		{	
			audio.Play();
		}
	}
	
	public void PlayDeadMenuMusic()
	{
		audio.Pause();
		audio.clip = m_deadMenuMusic;
		
		if( EncryptedPlayerPrefs.GetString("Music") == "on" )
		{	
			audio.Play();
		}
	}
}
