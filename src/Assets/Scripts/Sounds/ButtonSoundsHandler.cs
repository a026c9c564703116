/*
 * Plays either the default or the back button clip on the attached AudioSource, replacing the clip
 * it held; it does not check the Sounds setting itself.
 */
using UnityEngine;

public class ButtonSoundsHandler : MonoBehaviour 
{
	public AudioClip	m_backButtonSound;
	public AudioClip	m_defaultButtonSound;
	
	private AudioSource m_audioSource;
	// Use this for initialization
	void Start () 
	{
		m_audioSource = gameObject.GetComponent<AudioSource>();
		m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
	public void PlayButtonSound()
	{
		m_audioSource.clip = m_defaultButtonSound;
		m_audioSource.Play();
	}
	
	public void PlayBackButton()
	{
		m_audioSource.clip = m_backButtonSound;
		m_audioSource.Play();
	}
}
