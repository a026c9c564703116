/*
 * Draws the stealer's lightning as m_zigs particles stretched from the bolt toward a point on the
 * vertical axis at the bolt's height, jittered each frame with Perlin noise. The endpoint advances
 * as m_timer grows; when it reaches 1, explosion particles spawn, the color changes and
 * EatingEnergy turns true, which lets EnemySurvive start draining energy. SetEnemy must be called
 * before Start, because both Start and Update read the enemy.
 */
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
	int m_zigs = 50;
	float m_speed = 1f;
	float m_scale = 2f;
	public GameObject m_explosionParticles;
	public Material m_material;
	Color m_particlesColor;
	public Color m_particlesColorWhenTouched;
	public ParticleAnimator m_particleAnimator;
	GameObject m_particlesClone;
	float m_speedFactor = 0.2f;
	Vector3 m_target;
	Vector3 m_currentTargetPos;
	Perlin m_noise;
	float m_oneOverZigs;
	Particle[] m_particles;
	EnemySurvive m_enemySurvive;
	float m_timer;
	Transform m_transform;
	Vector3 m_fromPosition;
	float m_attackspeed;
	
	private void Start()
	{
		m_transform = transform;
		m_particlesColor = Color.magenta * 0.5f;
		m_oneOverZigs = 1f / m_zigs;
		particleEmitter.emit = false;
		// The particles are emitted once, and afterwards only their positions are rewritten each
		// frame.
		particleEmitter.Emit(m_zigs);
		m_particles = particleEmitter.particles;
		m_target = Vector3.zero + Vector3.up * m_transform.position.y;
		m_currentTargetPos = m_transform.position;
		m_fromPosition = m_currentTargetPos;
		m_particleAnimator.doesAnimateColor = true;
		if (m_enemySurvive)
		{
			m_attackspeed = m_enemySurvive.GetAttackSpeed();
		}
		else
		{
			Debug.Log("no enemy set");
			m_attackspeed = 1f;
		}
	}
	
	private void Update()
	{
		if (!m_enemySurvive.IsPaused() && !m_enemySurvive.PlayerIsOnAKillingSpree())
		{
			if (m_timer < 1)
			{
				m_particleAnimator.doesAnimateColor = false;
				// At attack speed 1 and m_speedFactor 0.2, the endpoint reaches the target after 5
				// seconds; pausing or a killing spree freezes it.
				m_timer += Time.deltaTime * m_attackspeed * m_speedFactor;
				m_currentTargetPos = Vector3.Lerp(m_fromPosition, m_target, m_timer);
			}
			else if (m_timer >= 1 && !m_particlesClone)
			{
				m_particlesClone = Instantiate(m_explosionParticles, Vector3.zero, m_transform.rotation) as GameObject;
				m_particlesClone.transform.parent = m_transform;
				m_particlesColor = m_particlesColorWhenTouched;
				m_particleAnimator.doesAnimateColor = false;
			}
		}

		if (m_noise == null)
		{
			m_noise = new Perlin();
		}

		float time = Time.time * m_speed * 0.1365143f;
		float time2 = Time.time * m_speed * 1.21688f;
		float time3 = Time.time * m_speed * 2.5564f;
		
		for (int i = 0; i < m_particles.Length; i++)
		{
			// Each particle is spaced evenly along the line, at fraction i/m_zigs.
			Vector3 position = Vector3.Lerp(m_transform.position, m_currentTargetPos, m_oneOverZigs * i);
			Vector3 offset = new Vector3(m_noise.Noise(time + position.x, time + position.y, time + position.z), m_noise.Noise(time2 + position.x, time2 + position.y, time2 + position.z), m_noise.Noise(time3 + position.x, time3 + position.y, time3 + position.z));
			// The noise offset is scaled by i/m_zigs, so the start stays fixed and the jitter
			// grows toward the tip.
			position = position + (offset * m_scale * (i * m_oneOverZigs));
			m_particles[i].position = position;
			m_particles[i].color = m_particlesColor;
			m_particles[i].energy = 1f;
		}
		particleEmitter.particles = m_particles;
	}

	public void SetEnemy(EnemySurvive e)
	{
		m_enemySurvive = e;
	}

	public bool EatingEnergy()
	{
		return (m_timer >= 1);
	}
}
