// The engine stand-in's own loop (no Unity counterpart in the scripts' API): the objects of the scene, the messages
// found by name, one frame's order (physics, Start, Update, coroutines, animation, LateUpdate, OnGUI, destroys,
// level load) and the box-collider triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static bool s_loading;
		internal static bool s_rendered;
		internal static int s_levelToLoad = -1;

		private static Dictionary<Object, float> s_toDestroy = new Dictionary<Object, float>();
		private static List<KeyValuePair<MonoBehaviour, IEnumerator>> s_coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		private static Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();
		private static Dictionary<MonoBehaviour, float> s_waits = new Dictionary<MonoBehaviour, float>();

		internal static void Clear()
		{
			// Objects made by OnDisable while clearing (a billing manager) go too
			while (s_objects.Count > 0)
			{
				DestroyNow(s_objects[0]);
			}
			s_toDestroy.Clear();
			s_coroutines.Clear();
			s_touching.Clear();
			s_levelToLoad = -1;
			s_loading = false;
		}

		// Messages

		internal static object Call(Component target, string methodName, object value)
		{
			MethodInfo method = Find(target.GetType(), methodName);
			if (method == null)
			{
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Host.Error(e.InnerException);
				return null;
			}
		}

		private static MethodInfo Find(Type type, string methodName)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
			MethodInfo method;
			if (!s_methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length <= 1)
						{
							method = m;
							break;
						}
					}
				}
				s_methods[key] = method;
			}
			return method;
		}

		private static void Send(Component c, string methodName, object value = null)
		{
			if (!c.m_destroyed)
			{
				Call(c, methodName, value);
			}
		}

		// Serialized fields of a new script are never null, as Unity's serializer leaves them

		internal static void FillSerialized(Component c)
		{
			if (!(c is MonoBehaviour))
			{
				return;
			}
			foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.GetValue(c) != null)
				{
					continue;
				}
				if (field.FieldType == typeof(string))
				{
					field.SetValue(c, string.Empty);
				}
				else if (field.FieldType == typeof(GUIStyle))
				{
					field.SetValue(c, new GUIStyle());
				}
				else if (field.FieldType.IsArray)
				{
					field.SetValue(c, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				}
			}
		}

		// Entering the scene: Awake then OnEnable

		private static bool Live(GameObject go)
		{
			return go.m_inScene && go.m_active && !go.m_destroyed && !s_loading;
		}

		internal static void Enter(GameObject go)
		{
			if (Live(go))
			{
				foreach (Component c in go.m_components.ToArray())
				{
					Wake(c);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				Enter(child.gameObject);
			}
		}

		internal static void Wake(Component c)
		{
			if (c.m_destroyed || !Live(c.gameObject))
			{
				return;
			}
			if (!c.m_awake)
			{
				c.m_awake = true;
				if (c is MonoBehaviour)
				{
					Send(c, "Awake");
				}
			}
			c.EngineAwake();
			if (c is MonoBehaviour && ((Behaviour)c).m_enabled && Live(c.gameObject))
			{
				Send(c, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (!go.m_inScene || go.m_destroyed || s_loading)
			{
				return;
			}
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.m_active)
				{
					Wake(c);
				}
				else if (c is MonoBehaviour && c.m_awake && ((Behaviour)c).m_enabled)
				{
					Send(c, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour) || !b.m_awake || !Live(b.gameObject))
			{
				return;
			}
			Send(b, b.m_enabled ? "OnEnable" : "OnDisable");
		}

		// Destroying

		internal static void DestroyLater(Object obj, float time)
		{
			if (!s_toDestroy.ContainsKey(obj) || s_toDestroy[obj] > time)
			{
				s_toDestroy[obj] = time;
			}
		}

		/// <summary>
		/// Only OnDisable is sent before an object goes; no OnDestroy message is ever sent, unlike
		/// Unity.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_components.ToArray())
				{
					DestroyNow(c);
				}
				go.m_destroyed = true;
				s_objects.Remove(go);
				if (!ReferenceEquals(go.transform.m_parent, null))
				{
					go.transform.m_parent.m_children.Remove(go.transform);
				}
				return;
			}
			Component component = (Component)obj;
			if (component is MonoBehaviour && component.m_awake && ((Behaviour)component).m_enabled && Live(component.gameObject))
			{
				Send(component, "OnDisable");
			}
			component.m_destroyed = true;
			if (!(component is Transform))
			{
				component.gameObject.m_components.Remove(component);
			}
		}

		// Loading a level: all but the kept objects go, then the host builds the level

		internal static void Load(int level)
		{
			s_levelToLoad = -1;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.transform.root.gameObject.m_keep && ReferenceEquals(go.transform.m_parent, null))
				{
					DestroyNow(go);
				}
			}
			s_toDestroy.Clear();
			s_touching.Clear();
			GUI.BeginFrame();
			s_rendered = false;
			Application.s_loadedLevel = level;
			Host.Print("level " + level);
			List<GameObject> before = new List<GameObject>(s_objects);
			s_loading = true;
			try
			{
				Host.BuildLevel(level);
			}
			finally
			{
				s_loading = false;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!before.Contains(go) && ReferenceEquals(go.transform.m_parent, null))
				{
					Enter(go);
				}
			}
		}

		// One frame

		private static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_active && !go.m_destroyed)
				{
					foreach (Component c in go.m_components)
					{
						if (c is MonoBehaviour)
						{
							scripts.Add((MonoBehaviour)c);
						}
					}
				}
			}
			int order;
			return scripts.OrderBy(b => Host.ExecutionOrder.TryGetValue(b.GetType(), out order) ? order : 0).ToList();
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.m_destroyed && b.m_enabled && b.m_awake && b.gameObject.m_active && !b.gameObject.m_destroyed;
		}

		internal static void Frame()
		{
			// Each frame lasts a fixed Host.Step scaled by timeScale, whereas Unity's deltaTime
			// follows the real time the frame took.
			Time.s_deltaTime = Host.Step * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			// Physics runs once per frame and no FixedUpdate message is sent, whereas Unity steps
			// physics on its own fixed timestep.
			Physics();
			foreach (MonoBehaviour b in Scripts())
			{
				if (Runs(b) && !b.m_started)
				{
					b.m_started = true;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null)
					{
						s_coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(b, routine));
						Resume(b, routine);
					}
				}
			}
			Message("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in s_coroutines.ToArray())
			{
				float until;
				if (routine.Key.m_destroyed)
				{
					s_coroutines.Remove(routine);
				}
				else if (!s_waits.TryGetValue(routine.Key, out until) || Time.s_time >= until)
				{
					Resume(routine.Key, routine.Value);
				}
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_active && !go.m_destroyed)
				{
					foreach (Component c in go.m_components.ToArray())
					{
						c.Advance();
					}
				}
			}
			Message("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here, whereas Unity calls it once for each GUI event,
			// at least Layout and Repaint.
			Message("OnGUI");
			s_rendered = true;
			foreach (KeyValuePair<Object, float> pair in new List<KeyValuePair<Object, float>>(s_toDestroy))
			{
				if (pair.Value <= Time.s_time)
				{
					s_toDestroy.Remove(pair.Key);
					DestroyNow(pair.Key);
				}
			}
			if (s_levelToLoad >= 0)
			{
				Load(s_levelToLoad);
			}
		}

		private static void Message(string methodName)
		{
			foreach (MonoBehaviour b in Scripts())
			{
				if (Runs(b) && b.m_started)
				{
					Send(b, methodName);
				}
			}
		}

		private static void Resume(MonoBehaviour b, IEnumerator routine)
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Host.Error(e);
				more = false;
			}
			// Only a WaitForSeconds delays the next step, and any other yielded value resumes it
			// in the next pass; the wait is stored per script, not per coroutine.
			WaitForSeconds wait = more ? routine.Current as WaitForSeconds : null;
			s_waits[b] = wait != null ? Time.s_time + wait.m_seconds : Time.s_time;
			if (!more)
			{
				s_coroutines.RemoveAll(pair => pair.Value == routine);
			}
		}

		// Rigidbodies move by their velocity, then overlapping trigger boxes get OnTriggerEnter / OnTriggerStay

		private static void Physics()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					if (c is Rigidbody)
					{
						// Velocity alone moves the body, with no gravity, drag or collision
						// response as in Unity.
						go.transform.position += ((Rigidbody)c).velocity * Time.s_deltaTime;
					}
					else if (c is Collider && ((Collider)c).enabled)
					{
						colliders.Add((Collider)c);
					}
				}
			}
			// Every pair of enabled colliders is tested, whatever isTrigger says and whether or
			// not either has a Rigidbody, and OnTriggerExit is never sent; Unity needs a Rigidbody
			// and a trigger, and sends OnTriggerExit when a pair parts.
			HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform) || !a.Overlaps(b))
					{
						continue;
					}
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					touching.Add(pair);
					string message = s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					Trigger(a, b, message);
					Trigger(b, a, message);
				}
			}
			s_touching = touching;
		}

		private static void Trigger(Collider self, Collider other, string message)
		{
			if (self.m_destroyed || other.m_destroyed || !self.gameObject.m_active)
			{
				return;
			}
			foreach (Component c in self.gameObject.m_components.ToArray())
			{
				if (c is MonoBehaviour && c.m_awake)
				{
					Send(c, message, other);
				}
			}
		}
	}
}
