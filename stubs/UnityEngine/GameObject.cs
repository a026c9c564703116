// Stand-in for Unity's GameObject: components, tag, the Unity 3 per-object active flag, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_inScene = true;
		internal bool m_keep;
		private string m_tag = "Untagged";

		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Scene.s_objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active != value)
				{
					m_active = value;
					Scene.ActiveChanged(this);
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.m_children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public bool CompareTag(string tag)
		{
			return m_tag == tag;
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			Scene.FillSerialized(c);
			m_components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			Component c = Attach(typeof(T));
			Scene.Wake(c);
			return (T)c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed)
				{
					Scene.Call(c, methodName, value);
				}
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// A name with slashes is compared whole here, while Unity reads it as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scene.s_objects)
			{
				if (go.m_active && !go.m_destroyed && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.s_objects)
			{
				if (go.m_active && !go.m_destroyed && go.m_tag == tag)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
