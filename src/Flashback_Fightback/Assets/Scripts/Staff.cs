/*
 * Detects melee hits from the player's staff and triggers a short hit-stop slow motion. Each frame
 * Update copies the player's attacking state and, once the 0.15 s real-time slow-down has run out,
 * sets Time.timeScale to 0.5 or 1 depending on the player's slow-motion mode. While the staff is
 * active, only the first enemy touched in a swing triggers the slow-down and a combo increment.
 * ReactivateDetection re-arms this for the next swing. LongerRange and NormalRange resize the
 * trigger box.
 */
using UnityEngine;

public class Staff : MonoBehaviour 
{
	public GameObject m_explosionPrefab;
	public GameObject m_explosionPrefabRed;

	public Player m_player;
	public BoxCollider m_collider;
	public OSAudioSource m_audioSourcePrefab;
	public AudioClip[] m_hitSounds;

	private Transform m_transform;
	private float m_timer;
	private bool m_active;

	private float m_slowMoTimeScale = 0.3f;
	private float m_slowMoDuration = 0.15f;
	private bool m_slowMotionActivated;

	private bool m_hasBeenCounted;
	private bool m_lastAttackTouched = true;

	public float m_volume = 1.0f;

	// Use this for initialization
	void Start () 
	{
		m_timer = 1.0f;
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_player.IsPaused())
		{
			return;
		}

		m_active = m_player.IsAttacking();

		if(m_timer < m_slowMoDuration && m_slowMotionActivated)
		{
			// Divides by the time scale so the timer counts real seconds: at a scale of 0.3, 0.15
			// s of real time is only 0.045 s of game time.
			m_timer += Time.deltaTime / Time.timeScale;
		}
		else
		{
			if(m_player.IsInSlowMotion())
			{
				Time.timeScale = 0.5f;
			}
			else
			{
				Time.timeScale = 1;
			}

			m_slowMotionActivated = false;
		}
	}

	void OnTriggerEnter(Collider o)
	{
		if(m_active)
		{
			if(o.CompareTag("Enemy"))
			{
				if(m_player.IsUsingLongerRangeReward())
				{
					Instantiate(m_explosionPrefabRed, o.transform.position, transform.rotation);
				}
				else
				{
					Instantiate(m_explosionPrefab, o.transform.position, transform.rotation);
				}

				// Later enemies touched in the same swing still get explosions and hit sounds, but
				// no combo.
				if(!m_hasBeenCounted)
				{
					ActivateSlowMotion();

					m_player.IncrementCombo();
					m_hasBeenCounted = true;
					m_lastAttackTouched = true;
				}


				OSAudioSource clip = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				// Parented to the staff so the sound follows it.
				clip.transform.parent = m_transform;
				clip.Play(m_hitSounds[Random.Range(0, m_hitSounds.Length)], m_volume, false);
			}

			// Touching an untagged collider closes the swing as touched, but adds no combo and no
			// slow motion.
			if(o.CompareTag("Untagged"))
			{
				m_lastAttackTouched = true;
				m_hasBeenCounted = true;
			}
		}
	}

	// Activate a short slow motion (0.15 sec.)
	void ActivateSlowMotion()
	{
		m_timer = 0.0f;
		Time.timeScale = m_slowMoTimeScale;
		m_slowMotionActivated = true;
	}

	public void ActiveDetection()
	{
		m_active = true;
		m_slowMotionActivated = false;
	}

	public void DeactiveDetection()
	{
		m_active = false;
	}

	public bool IsActive()
	{
		return m_active;
	}

	public bool LastAttackSucceded()
	{
		return m_lastAttackTouched;
	}

	public void SetLastAttack(bool v)
	{
		m_lastAttackTouched = v;
	}

	public void ReactivateDetection()
	{
		m_hasBeenCounted = false;
	}

	public bool Hit()
	{
		return m_hasBeenCounted;
	}

	public void SetHit(bool v)
	{
		m_hasBeenCounted = v;
	}

	public void LongerRange()
	{
		// Places the box from x -2.75 to 1.25, reaching behind the pivot.
		m_collider.center = new Vector3(-0.75f, 0.0f, 0.0f);
		m_collider.size = new Vector3(4.0f, 1f, 1f);
	}

	public void NormalRange()
	{
		// Places the box from x 0 to 3.
		m_collider.center = new Vector3(1.5f, 0.0f, 0.0f);
		m_collider.size = new Vector3(3.0f, 1f, 1f);
	}
}
