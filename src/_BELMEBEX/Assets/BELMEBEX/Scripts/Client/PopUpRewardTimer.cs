/*
 * Slides a reward timer's background and progress bar into view and back out by tweening y
 * positions held by GUIManager, with in, looping ticking and out sounds. PopRewardTimer starts the
 * slide-in, whose completion starts the ticking loop. While the timer is shown, Update pauses or
 * resumes the clip to follow GUIManager's pause state, and once GUIManager reports
 * RewardTimerActive it calls PopBackRewardTimer a single time. The slide-out's completion,
 * HideRewardTimer, clears the shown flag and tells GUIManager to stop drawing the timer.
 */
using UnityEngine;

public class PopUpRewardTimer : MonoBehaviour {
	public GUIManager m_GUIManager;
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_timerIn;
	public AudioClip m_timerOut;
	public AudioClip m_timerTicking;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES

	public float m_timeIn = 0.3f;
	public float m_timeOut = 0.3f;
	
	public iTween.EaseType m_easeTypeIn;
	public iTween.EaseType m_easeTypeOut;
	
	/// <summary>
	/// True from PopRewardTimer until the slide-out completes; m_hiding marks that a slide-out has
	/// begun.
	/// </summary>
	private bool m_displayRewardTimer;

	private bool m_hiding ;
	
	
	
	
	
	private float m_rewardTimerBGYPosFrom;
	private float m_rewardTimerBGYPosTo;	
	private float m_rewardTimerPBYPosFrom;
	private float m_rewardTimerPBYPosTo;
	
	
	// Use this for initialization
	private AudioSource m_audioSource;
	void Start () {
		// Shown positions come from GUIManager. The background starts at its negated height and
		// the bar at its negated y, so a height of 80 gives -80 and a bar y of 30 gives -30.
		m_rewardTimerBGYPosTo = m_GUIManager.GetRewardTimerBGYPos();
		m_rewardTimerBGYPosFrom = -m_GUIManager.GetRewardTimerBGHeight();
		m_rewardTimerPBYPosTo = m_GUIManager.GetRewardTimerPBYPos();
		m_rewardTimerPBYPosFrom = -m_GUIManager.GetRewardTimerPBYPos();
		
		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource =this.gameObject.AddComponent<AudioSource>();
			m_audioSource.playOnAwake = false;
			m_audioSource.volume = m_volume;
			m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		//END OF SOUND CODING
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_displayRewardTimer == false)
		{
			//IF THE TIMER IS NOT DISPLAYED, I CAN RETURN
			return;
		}
		else if (m_soundAttached)
		{
			//THE TIMER IS DISPLAYED SO THE SOUND EFFECT IS PLAYING
			if (m_GUIManager.IsPaused() == true)
			{
				//IF THE GAME IS PAUSED, I PAUSE THE CLIP
				m_audioSource.Pause();
			}
			else
			{
				//IF THE GAME IS NOT PAUSED AND THE AUDIO IS NOT PLAYING, I PLAY THE CLIP
				if (m_GUIManager.IsPaused() == false)
				{
					// Restarts whatever clip is assigned whenever it has stopped and the game is
					// running, so the ticking loop resumes after a pause; the same happens to the
					// in and out clips once they end.
					if (m_audioSource.isPlaying == false)
					{
						if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
						{
							m_audioSource.Play();
						}
					}
				}
			}
		}
		// m_hiding lets the slide-out start only once per display.
		if (m_GUIManager.RewardTimerActive()==true && m_hiding == false)
		{
			PopBackRewardTimer();
			m_hiding = true;
		}
	}
	
	public void PopRewardTimer()
	{
		// Accepts a call while the timer is hidden or sliding out; a call while it is shown and
		// not hiding is ignored.
		if (m_displayRewardTimer == false || m_hiding == true)
		{
			m_displayRewardTimer = true;
			m_GUIManager.CanDisplayRewardTimer(true);
			m_hiding = false;

			
			//SOUND CODING
			if (m_soundAttached)
			{
				m_audioSource.clip = m_timerIn;
				m_audioSource.loop = false;
				if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
				{
					m_audioSource.Play();
				}
			}
			//END OF SOUND CODING
			
			
			iTween.Stop(this.gameObject,"value");
			// Stopping value tweens first cancels a running slide-out together with its
			// HideRewardTimer callback. The background tween's completion starts the ticking, and
			// the bar tween runs alongside it with the same time and ease.
			iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardTimerBGYPosFrom,
			                                            "to",m_rewardTimerBGYPosTo, 
			                                            "easetype",m_easeTypeIn,
			                                            "onupdate", "MoveRewardTimer", 
			                                            "time", m_timeIn,
			                                            "oncomplete","PlayTickingSound","oncompletetarget",this.gameObject));	
			
			iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardTimerPBYPosFrom, 
			                                            "to",m_rewardTimerPBYPosTo, 
			                                            "easetype",m_easeTypeIn,
			                                            "onupdate", "MoveRewardPBTimer", 
			                                            "time", m_timeIn)); 
		}
	}
	/// <summary>
	/// Tweens from the fixed shown positions rather than the current ones, and only the bar tween
	/// calls HideRewardTimer when it finishes.
	/// </summary>
	public void PopBackRewardTimer()
	{
		
		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource.clip = m_timerOut;
			m_audioSource.loop = false;
			if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_audioSource.Play();
			}
		}
		//END OF SOUND CODING	
		
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardTimerBGYPosTo,"to",m_rewardTimerBGYPosFrom, 
		                                            "easetype",m_easeTypeOut, 
		                                            "onupdate", "MoveRewardTimer", 
		                                            "time",m_timeOut));															
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_rewardTimerPBYPosTo,"to",m_rewardTimerPBYPosFrom, 
		                                            "easetype",m_easeTypeOut, 
		                                            "onupdate", "MoveRewardPBTimer", 
		                                            "time",m_timeOut,
		                                            "oncomplete", "HideRewardTimer","oncompletetarget",this.gameObject)); 	
		
		
		
	}
	
	public bool IsDisplayingRewardTimer()
	{
		return m_displayRewardTimer;
	}
	
	
	
	private void MoveRewardTimer(float ypos)
	{
		m_GUIManager.SetRewardTimerBGRectYPos(ypos);
	}
	private void MoveRewardPBTimer(float ypos)
	{
		m_GUIManager.SetRewardTimerPBRectYPos(ypos);
	}
	/// <summary>
	/// Clearing the flag makes Update return early and allows the next PopRewardTimer to run.
	/// </summary>
	private void HideRewardTimer()
	{
		m_displayRewardTimer = false;
		
		m_GUIManager.CanDisplayRewardTimer(false);
		
		this.enabled = false;
	}
	
	/// <summary>
	/// Looping keeps the ticking going until PopBackRewardTimer assigns the out clip.
	/// </summary>
	private void PlayTickingSound()
	{
		//SOUND CODING
		if (m_soundAttached)
		{
			m_audioSource.clip = m_timerTicking;
			m_audioSource.loop = true;
			if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_audioSource.Play();
			}
		}
		//END OF SOUND CODING	
		
		
	}
}
