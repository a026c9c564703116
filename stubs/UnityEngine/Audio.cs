// Stand-in for Unity's AudioSource: a clip that plays, pauses and stops, with a time that goes back to zero when the clip ends, as Unity's does.
namespace UnityEngine
{
	public enum AudioVelocityUpdateMode
	{
		Dynamic
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public AudioVelocityUpdateMode velocityUpdateMode;
		public float time;
		internal bool m_playing;
		internal bool m_paused;

		public bool isPlaying
		{
			get { return m_playing; }
		}

		// Play after Pause goes on from where it paused
		public void Play()
		{
			if (!clip)
			{
				return;
			}
			if (!m_paused)
			{
				time = 0.0f;
			}
			m_paused = false;
			m_playing = true;
		}

		public void Pause()
		{
			if (m_playing)
			{
				m_playing = false;
				m_paused = true;
			}
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			time = 0.0f;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake && enabled)
			{
				Stop();
				Play();
			}
		}

		internal override void Advance()
		{
			if (!m_playing || !clip)
			{
				return;
			}
			time += Host.Step;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0.0f)
				{
					time -= clip.length;
				}
				else
				{
					time = 0.0f;
					m_playing = false;
				}
			}
		}
	}
}
