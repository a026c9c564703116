/*
 * Animates a stamp appearing. Start scales the normal size from GUIManager by m_factorFrom and
 * m_factorTo. Activate plays the optional sound and tweens the stamp size between those two sizes,
 * passing each step to GUIManager through ScaleStamp.
 */
using UnityEngine;

public class StampHandler : MonoBehaviour {
	public GUIManager m_GUIManager;
	//Sound VARIABLES	
	public bool m_soundAttached;
	public AudioClip m_sound;
	public float m_volume = 0.25f;
	//END OF Sound VARIABLES
	
	public iTween.EaseType m_easeType;
	public float m_factorFrom = 0.5f;
	public float m_factorTo = 1f;
	public float m_animationTime = 1f;

	private Vector2 m_stampNormalSize;
	private Vector2 m_stampFromSize;
	private Vector2 m_stampToSize;
	private AudioSource m_audioSource;
	// Use this for initialization
	void Start () {
		m_stampNormalSize = m_GUIManager.GetStampNormalSize();
		// With a normal size of (200, 100) and the default factors, the stamp grows from (100, 50)
		// to (200, 100).
		m_stampFromSize = m_stampNormalSize*m_factorFrom;
		m_stampToSize = m_stampNormalSize*m_factorTo;
		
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
	
	public void Activate()
	{

		if (m_soundAttached)
		{
			if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_audioSource.Play();
			}
		}
		// Each Activate starts from the small size, whatever the current size is.
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_stampFromSize,
		                                            "to",m_stampToSize, 
		                                            "easetype",m_easeType,
		                                            "onupdate", "ScaleStamp", 
		                                            "time",m_animationTime,"oncomplete","StampDisplayed","oncompletetarget",this.gameObject));	
	}
	
	private void ScaleStamp(Vector2 size)
	{
		m_GUIManager.SetStampSize(size);
	}
	/// <summary>
	/// Completion target of the scale tween; it has no body, so nothing follows the animation.
	/// </summary>
	private void StampDisplayed()
	{
		
	}
}
