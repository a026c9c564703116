// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with the old shortcut properties the scripts use.
namespace UnityEngine
{
	public class Component : Object
	{
		internal bool m_awake;
		private GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
			internal set { m_gameObject = value; }
		}

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public Collider collider { get { return m_gameObject.collider; } }

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		// Engine components deep-copy their own state here after Instantiate copied their fields.
		internal virtual void AfterCopy()
		{
		}

		// Engine components react to entering the scene or being activated here (an AudioSource playing on awake).
		internal virtual void EngineAwake()
		{
		}

		// Engine components advance their state here once a frame (animation and audio time, particles).
		internal virtual void Advance()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Scene.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	public sealed class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}
}
