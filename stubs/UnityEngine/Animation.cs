// Stand-in for Unity's Animation: named states with a clip length, played once or looped; a playing state's time
// grows by deltaTime x speed, and a once-state rests one frame at its length before it stops.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	public enum QueueMode
	{
		CompleteOthers,
		PlayNow
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1.0f;
		public int layer;
		internal float m_length;
		internal bool m_loop;
		internal bool m_playing;
		internal bool m_queued;
		internal bool m_atEnd;

		public float length
		{
			get { return m_length; }
		}

		public static implicit operator bool(AnimationState state)
		{
			return state != null;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> m_states = new List<AnimationState>();

		// Host: adds a named state
		public void AddClip(string name, float length, bool loop)
		{
			AnimationState state = new AnimationState();
			state.name = name;
			state.m_length = length;
			state.m_loop = loop;
			m_states.Add(state);
		}

		public AnimationState this[string name]
		{
			get { return m_states.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return m_states.GetEnumerator();
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.m_playing;
		}

		public bool Play(string name)
		{
			return Play(name, PlayMode.StopSameLayer);
		}

		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in m_states)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					Halt(other);
				}
			}
			Start(state);
			return true;
		}

		/// <summary>
		/// Switches at once, like Play with StopSameLayer; Unity's CrossFade fades the weights over
		/// 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name)
		{
			Play(name);
		}

		/// <summary>
		/// Starts the state at once without touching weights, where Unity's Blend ramps its weight
		/// toward 1 over 0.3 seconds.
		/// </summary>
		public void Blend(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				Start(state);
			}
		}

		public void PlayQueued(string name)
		{
			PlayQueued(name, QueueMode.CompleteOthers);
		}

		public void PlayQueued(string name, QueueMode mode)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				return;
			}
			if (mode == QueueMode.PlayNow || !m_states.Exists(s => s.m_playing && s != state))
			{
				Start(state);
			}
			else if (!state.m_playing)
			{
				state.m_queued = true;
			}
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states)
			{
				Halt(state);
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.time = 0.0f;
				state.m_atEnd = false;
			}
		}

		private static void Start(AnimationState state)
		{
			if (!state.m_playing)
			{
				state.time = 0.0f;
				state.m_atEnd = false;
			}
			state.m_playing = true;
			state.m_queued = false;
		}

		private static void Halt(AnimationState state)
		{
			state.m_playing = false;
			state.m_queued = false;
			state.m_atEnd = false;
			state.time = 0.0f;
		}

		internal override void AfterCopy()
		{
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState state in m_states)
			{
				states.Add((AnimationState)state.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(state, null));
			}
			m_states = states;
		}

		internal override void Advance()
		{
			if (!enabled)
			{
				return;
			}
			foreach (AnimationState state in m_states)
			{
				if (!state.m_playing)
				{
					continue;
				}
				if (state.m_atEnd)
				{
					Halt(state);
					continue;
				}
				state.time += Time.deltaTime * state.speed;
				if (!state.m_loop && state.time >= state.m_length)
				{
					state.time = state.m_length;
					state.m_atEnd = true;
				}
			}
			foreach (AnimationState state in m_states)
			{
				if (state.m_queued && !m_states.Exists(s => s.m_playing))
				{
					Start(state);
				}
			}
		}
	}
}
