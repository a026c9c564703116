// Stand-ins for Unity's legacy particles: an emitter's particles lose energy each frame and die at zero.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Particle, this has no velocity, so particles stay where they were emitted.
	/// </summary>
	public struct Particle
	{
		public Vector3 position;
		public Color color;
		public float energy;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 1.0f;
		public float maxEnergy = 1.0f;
		public float minEmission = 10.0f;
		public float maxEmission = 10.0f;
		internal List<Particle> m_particles = new List<Particle>();
		private float m_toEmit;

		public int particleCount
		{
			get { return m_particles.Count; }
		}

		public Particle[] particles
		{
			get { return m_particles.ToArray(); }
			set { m_particles = new List<Particle>(value); }
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Particle particle = new Particle();
				particle.position = transform.position;
				particle.color = Color.white;
				particle.energy = Random.Range(minEnergy, maxEnergy);
				m_particles.Add(particle);
			}
		}

		internal override void AfterCopy()
		{
			m_particles = new List<Particle>(m_particles);
		}

		internal override void Advance()
		{
			for (int i = m_particles.Count - 1; i >= 0; i--)
			{
				Particle particle = m_particles[i];
				particle.energy -= Time.deltaTime;
				m_particles[i] = particle;
				if (particle.energy <= 0.0f)
				{
					m_particles.RemoveAt(i);
				}
			}
			if (emit)
			{
				m_toEmit += Random.Range(minEmission, maxEmission) * Time.deltaTime;
				Emit((int)m_toEmit);
				m_toEmit -= (int)m_toEmit;
			}
		}
	}

	public class ParticleAnimator : Component
	{
		/// <summary>
		/// Ignored here, while Unity's animator animates each particle's colour over its life.
		/// </summary>
		public bool doesAnimateColor = true;
	}
}
