/*
 * On the first contact with a vulnerable player, this enemy weapon trigger damages the player,
 * plays a hit or block sound, spawns particles and makes its owning enemy disappear.
 */
using UnityEngine;

public class EnemyWeaponSurvive : MonoBehaviour 
{
	public float m_volume = 1f;
	public EnemySurvive m_enemy;
	public  OSAudioSource m_audioSourcePrefab;
	public  AudioClip[] m_hitSounds;
	public  AudioClip[] m_hitBlockSounds;
	Transform m_transform;
	 bool m_striked;
	void Start () 
	{
		m_transform = transform;
	}

	void OnTriggerEnter(Collider o)
	{
		if (m_enemy.IsDead())
		{
			return;
		}
		// m_striked limits each weapon instance to a single strike, even if the trigger is entered
		// again.
		if (o.CompareTag("Player") && (!m_enemy.PlayerIsInGodMode() && !m_striked) && !m_enemy.PlayerIsOnAKillingSpree() && !m_enemy.PlayerIsInvincible())
		{
			m_enemy.DisappearParticles();
			m_enemy.InflictDamage();

			OSAudioSource audio = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			if (!m_enemy.PlayerIsBlocking())
			{
				audio.Play(m_hitSounds[Random.Range(0, m_hitSounds.Length)], m_volume, false);			
			}
			else
			{
				audio.Play(m_hitBlockSounds[Random.Range(0, m_hitBlockSounds.Length)], m_volume, false);						
			}
			m_enemy.Disappear();
			m_striked = true;
		}
	}
}
