using UnityEngine;

/// <summary>
/// Wraps the attached AudioSource so every play respects the "Sounds" setting. Play also destroys
/// the object when a non-looped clip ends.
/// </summary>
public class OSAudioSource : MonoBehaviour
{
	// --------------------
	// PRIVATE VARIABLES
	// --------------------
	
	// Where we will store the attached audio source
	private AudioSource 	m_audioSource;
	
	// Do we have 2 sounds to play sequentially? (first and second)
	private bool			m_haveTwoSounds = false;
	
	// Stores the 2 audio clips when using play two sounds!
	private AudioClip 		m_firstClip;
	private AudioClip 		m_secondClip;
	private bool			m_secondClipIsLooped;
	
	void Awake()
	{
		m_audioSource = audio;
		
		// Stop swishing sound!
		m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
	/// <summary>
	/// Controls sounds that should play sequentially
	/// Such as the scream followed by the death loop
	/// </summary>
	void Update()
	{
		// If we have 2 sounds to play and the first one is finished playing
		// (a finished source stops and goes back to zero, a paused one keeps its time)
		if(m_haveTwoSounds && !m_audioSource.isPlaying && m_audioSource.time == 0.0f && m_audioSource.clip == m_firstClip)
		{
			// The volume carries over from the first clip. The clip now differs, so Play clears
			// the two-sound flag. A non-looped second clip also schedules destruction.
			Play(m_secondClip, m_audioSource.volume, m_secondClipIsLooped);
		}
	}
		
	/// <summary>
	/// Plays the specified sound clip.
	/// </summary>
	/// <param name='clip'>
	/// The audio clip that will be played.
	/// </param>
	/// <param name='volume'>
	/// The sound volume: 0 = off, 1 = really loud! Use fractions like 0.5 to determine a place in between
	/// </param>
	/// <param name='loop'>
	/// Should the sound loop after finished playing?
	/// </param>
	public void Play(AudioClip clip, float volume = 0.25f, bool loop = false)
	{
		// Asking for the clip that is already assigned is a no-op: it neither restarts nor
		// schedules destruction again.
		if(m_audioSource.clip != clip)
		{
			m_haveTwoSounds = false;
			
			m_audioSource.clip = clip;
			m_audioSource.volume = volume;
			m_audioSource.loop = loop;
			
			// With sounds off, the clip is still assigned and destruction still scheduled, so the
			// object goes away on the same timer.
			if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
			{
				m_audioSource.Play();
			}
			
			if(!loop)
			{
				// We destroy the sound object after the clip has finished playing
				// (if it wont loop! otherwise it will get destroyed when touching the ground - see script PlayerPhysics)
				Destroy(gameObject, m_audioSource.clip.length);
			}
		}
	}
	
	/// <summary>
	/// Same as "Play" but play only one sound, having no treatment as "Play" method
	/// (like destroying or fixing the case of a sequence)
	/// </summary>
	/// <param name='clip'>
	/// The audio clip that will be played.
	/// </param>
	/// <param name='volume'>
	/// The sound volume: 0 = off, 1 = really loud! Use fractions like 0.5 to determine a place in between
	/// </param>
	public void PlayOneShot(AudioClip clip, float volume = 0.25f)
	{
		// Never schedules destruction, so the caller keeps the object alive. Unlike Play, it
		// restarts even when the same clip is set.
		m_haveTwoSounds = false;
			
		m_audioSource.clip = clip;
		m_audioSource.volume = volume;
		m_audioSource.loop = false;
		
		if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
		{
			m_audioSource.Play();
		}
	}
	
	/// <summary>
	/// Pauses the sound. Useful when the game pauses (use "Resume" to continue)
	/// </summary>
	public void Pause()
	{
		if(m_audioSource.isPlaying)
		{
			m_audioSource.Pause();
		}
	}
	
	/// <summary>
	/// Resumes the sound (if the sound has been paused) 
	/// </summary>
	public void Resume()
	{
		// Plays whenever the source isn't playing, so a stopped source restarts from its start,
		// just as a paused one resumes.
		if( EncryptedPlayerPrefs.GetString("Sounds") == "on" && !m_audioSource.isPlaying )
		{
			m_audioSource.Play();
		}
	}
	
	/// <summary>
	/// Plays two sounds sequentially. So when the first sound has finished, it will
	/// automatically play the second sound. you can use it to overlap a scream followed by a death
	/// loop sound
	/// </summary>
	/// <param name='clip1'>
	/// The first sound that should play
	/// </param>
	/// <param name='clip2'>
	/// The second sound that will play after the first sound has finished playing.
	/// </param>
	/// <param name='volume'>
	/// The sound volume: 0 = off, 1 = really loud! Use fractions like 0.5 to determine a place in between
	/// </param>
	/// <param name='secondClipLooped'>
	/// Should the second sound loop until the gameObject is destroyed?
	/// </param>
	public void PlayTwoSounds(AudioClip clip1, AudioClip clip2, float volume = 0.25f, bool secondClipLooped = false)
	{
		// The first clip never loops, so it can end and let Update start the second.
		m_firstClip = clip1;
		m_secondClip = clip2;
		
		m_audioSource.clip = m_firstClip;
		m_audioSource.volume = volume;
		m_audioSource.loop = false;
		
		if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
		{
			m_audioSource.Play();
		}
		
		m_secondClipIsLooped = secondClipLooped;
		// Set last. Update then waits for the first clip to stop and rewind to zero.
		m_haveTwoSounds = true;
	}
	
	/// <summary>
	/// If i have two sounds to play, check if the first sound is finished and the second one started
	/// </summary>
	public bool FinishedPlayedFirstSound()
	{
		// True from the moment Play starts the second clip or any other Play call clears the flag,
		// and before PlayTwoSounds is ever called.
		return (!m_haveTwoSounds);
	}
}
