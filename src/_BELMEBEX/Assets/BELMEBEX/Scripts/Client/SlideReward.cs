/*
 * Slides a reward button horizontally between two x positions taken from GUIManager, with an
 * optional sound. SlideRewardIn marks the button shown and usable and tweens it in. SlideRewardOut
 * makes it unusable at once, stops the sound and tweens it out; only on completion does
 * HideRewardButton mark it hidden and tell GUIManager to stop drawing it. During the slide-out,
 * IsDisplayingRewardButton is therefore still true while CanUseReward is false.
 */
using UnityEngine;

public class SlideReward : MonoBehaviour {
	public GUIManager m_GUIManager;
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_sound;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES

	public float m_timeIn = 0.3f;
	public float m_timeOut = 0.3f;
	
	public iTween.EaseType m_easeTypeIn;
	public iTween.EaseType m_easeTypeOut;
	
	private bool m_displayRewardButton;
	private bool m_canUseReward;
	
	
	
	
	
	private float m_rewardButtonXPosFrom;
	private float m_rewardButtonXPosTo;
	
	
	// Use this for initialization
	private AudioSource m_audioSource;
	void Start () {
		m_rewardButtonXPosFrom = m_GUIManager.GetRewardButtonXPosFrom();
		m_rewardButtonXPosTo = m_GUIManager.GetRewardButtonXPosTo();
		

		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource =this.gameObject.AddComponent<AudioSource>();
			m_audioSource.playOnAwake = false;
			m_audioSource.volume = m_volume;
			m_audioSource.clip = m_sound;
			m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		//END OF SOUND CODING

		this.enabled = false;
	}
	
	public void SlideRewardIn()
	{
		m_displayRewardButton = true;
		m_GUIManager.CanDisplayRewardButton(true);
		m_canUseReward = true;
		
		//SOUND CODING	
		if (m_soundAttached)
		{
			if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_audioSource.Play();
			}
			//END OF SOUND CODING
		}
		
		// Stopping value tweens cancels a running slide-out and its HideRewardButton callback; the
		// slide-in always restarts from the off position, not from the current one.
		iTween.Stop(this.gameObject,"value");
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardButtonXPosFrom,"to",m_rewardButtonXPosTo, 
		                                            "easetype",m_easeTypeIn, 
		                                            "onupdate", "MoveRewardButton", 
		                                            "time", m_timeIn)); 

	}
	public void SlideRewardOut()
	{
		m_canUseReward = false;
		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource.Stop();
		}
		//END OF SOUND CODING
		iTween.Stop(this.gameObject,"value");
		// Starts from the fixed shown position, so a call during a slide-in jumps to that position
		// first.
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardButtonXPosTo,"to",m_rewardButtonXPosFrom,
		                                            "easetype",m_easeTypeOut, 
		                                            "onupdate", "MoveRewardButton", 
		                                            "time",m_timeOut,
		                                            "oncomplete", "HideRewardButton","oncompletetarget",this.gameObject)); 
	}
	/// <summary>
	/// Receives each interpolated x from the tweens and passes it to GUIManager.
	/// </summary>
	private void MoveRewardButton(float xpos)
	{
		m_GUIManager.SetRewardButtonRectXPos(xpos);
	}
	
	private void HideRewardButton()
	{
		m_displayRewardButton = false;
		
		m_GUIManager.CanDisplayRewardButton(false);
		this.enabled = false;
	}
	
	public bool IsDisplayingRewardButton()
	{
		return m_displayRewardButton;
	}
	
	public bool CanUseReward()
	{
		return m_canUseReward;
	}
}
