/*
 * Enemy projectile that flies toward a point above the origin and hurts the player on contact.
 * Start plays a random fire clip when the "Sounds" preference is "on". Launch then aims it and
 * sets its speed, spin and trail width. When it touches a collider tagged Player, it spawns a hit
 * or block sound, applies damage, spawns an explosion and destroys itself. SetPlayer must be
 * called before any hit, since OnTriggerEnter reads m_player without a check.
 */
using UnityEngine;

public class EnemyEnergyBall : MonoBehaviour {

	public GameObject m_explosionPrefab;

	public TrailRenderer m_trail;
		
	public int m_damages = 1;

	private Transform m_transform;

	private Player m_player;
	
	private Rigidbody m_rigidbody;

	public OSAudioSource m_audioSourcePrefab;

	public AudioClip[] m_fireSounds;
	public AudioClip[] m_hitSounds;
	public AudioClip[] m_hitBlockSounds;
	public float m_volume = 1f;

	private AudioSource m_audioSource;
	void Awake () {
		m_transform = transform;
		m_rigidbody = rigidbody;
		m_audioSource = audio;
		// Dynamic velocity update keeps the Doppler effect in step with a fast Rigidbody-driven
		// object.
		m_audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;		
	}

	void Start(){
		m_audioSource.clip = m_fireSounds[Random.Range(0, m_fireSounds.Length)];
		if(EncryptedPlayerPrefs.GetString("Sounds") =="on"){
			m_audioSource.Play();
		}
	}

	void OnTriggerEnter(Collider o) {
		if (o.CompareTag("Player")) {
			OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			// The block state picks which clip set plays, but damage is applied either way.
			if (!m_player.IsBlocking()) {
				p.Play(m_hitSounds[Random.Range(0, m_hitSounds.Length)], m_volume, false);
			} else {
				p.Play(m_hitBlockSounds[Random.Range(0, m_hitBlockSounds.Length)], m_volume, false);
			}
			m_player.InflictDamageToMe(m_damages, m_transform.position);
			Instantiate(m_explosionPrefab, m_transform.position, m_transform.rotation);
			Destroy (gameObject);
		}
	}

	public void SetPlayer(Player p) {
		m_player = p;
	}

	public void Launch(float attackspeed){
		// Assigning forward normalizes the vector, so the ball faces from its position toward (0,
		// 5, 0) whatever the distance.
		m_transform.forward = Vector3.up * 5 - m_transform.position;
		// Forward is unit length, so speed is attackspeed × 25; for example, attackspeed 1.2 gives
		// 30 units per second.
		m_rigidbody.velocity = attackspeed * m_transform.forward * 25f;
		m_rigidbody.AddRelativeTorque(Vector3.right * attackspeed * 25, ForceMode.Impulse);
		// The trail starts as wide as the ball's local z scale and tapers to half that.
		m_trail.startWidth = m_transform.localScale.z;
		m_trail.endWidth = m_transform.localScale.z / 2f;
	}
}
