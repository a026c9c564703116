/*
 * Plays GUI button clicks through the AudioSource found in Start. Each method swaps the clip
 * before calling Play, so a new click replaces the one already playing.
 */
using UnityEngine;

public class GUISoundsHandler : MonoBehaviour 
{
	public AudioClip m_pauseButtonSound;
	public AudioClip m_defaultButtonSound;

	private AudioSource m_audioSource;
	// Use this for initialization
	void Start () 
	{
		m_audioSource = GetComponent<AudioSource>();
		m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
	public void PlayPauseButton()
	{
		m_audioSource.clip = m_pauseButtonSound;
		m_audioSource.Play();
	}

	public void PlayButtonSound()
	{
		m_audioSource.clip = m_defaultButtonSound;
		m_audioSource.Play();
	}
}
