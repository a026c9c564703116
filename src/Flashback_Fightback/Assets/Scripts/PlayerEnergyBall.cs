/*
 * Drives one player projectile. On start it plays a random fire sound if the "Sounds" setting is
 * "on". On an enemy it spawns an explosion and a separate hit sound, and on a PowerBallInterceptor
 * trigger it is destroyed. SetPlayer must be called before any trigger, because the enemy and
 * interceptor branches use the player. A ball that reaches the interceptor without first touching
 * an enemy or an untagged collider counts as a failed attack.
 */
using UnityEngine;

public class PlayerEnergyBall : MonoBehaviour
{
	public GameObject m_explosionPrefab;
	public GameObject m_explosionPrefabRed;
	public OSAudioSource m_audioSourcePrefab;
	public AudioClip[] m_fireSounds;
	public AudioClip[] m_hitSounds;

	private Player m_player; 
	private Rigidbody m_rigidbody;
	private Transform m_transform;
	private bool m_hitEnemy;
	private AudioSource m_audioSource;

	// Use this for initialization
	void Awake () 
	{
		m_transform = transform;
		m_rigidbody = rigidbody;

		m_audioSource = audio;

		m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}

	void Start () 
	{
		m_audioSource.clip = m_fireSounds[Random.Range(0, m_fireSounds.Length)];
		if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
		{
			m_audioSource.Play(); 
		}
	}

	void OnTriggerEnter(Collider o)
	{
		if(o.CompareTag("Enemy"))
		{
			if(m_player.IsUsingLongerRangeReward())
			{
				Instantiate(m_explosionPrefabRed, m_transform.position, m_transform.rotation);
			}
			else
			{
				Instantiate(m_explosionPrefab, m_transform.position, m_transform.rotation);
			}

			m_hitEnemy = true;
			OSAudioSource clip = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			clip.Play(m_hitSounds[Random.Range(0, m_hitSounds.Length)], m_audioSource.volume, false);

		}

		if(o.CompareTag("Untagged"))
		{
			m_hitEnemy = true;
		}
	
		if(o.CompareTag("PowerBallInterceptor"))
		{
			if (!m_hitEnemy)
			{
				// Multiple energy balls count the failure but leave the combo intact.
				if (!gameObject.CompareTag("MultipleEnergyBall"))
				{
					m_player.ResetCombo();
				}
				m_player.IncrementNbAttacksFailed();
			}

			if(m_audioSource.isPlaying)
			{
				// Waits out the rest of the fire clip so the sound is not cut off.
				Destroy(gameObject, m_audioSource.clip.length - m_audioSource.time);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	public void SetPlayer(Player player)
	{
		m_player = player;
	}

	public void SetVelocity(Vector3 v)
	{
		// Dividing by the time scale keeps the real-time speed during slow motion: at a scale of
		// 0.5, a velocity of 10 becomes 20.
		m_rigidbody.velocity = v*(1.0f/Time.timeScale);
	}
}
