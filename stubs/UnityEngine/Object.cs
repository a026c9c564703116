// Stand-in for Unity's UnityEngine.Object: names, destroyed objects that compare equal to null, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		private string m_name = string.Empty;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0.0f);
		}

		public static void Destroy(Object obj, float delay)
		{
			if (obj)
			{
				Scene.DestroyLater(obj, Time.time + delay);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				Scene.DestroyNow(obj);
			}
		}

		/// <summary>
		/// A Component argument throws InvalidCastException here, while Unity keeps the component's
		/// game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).transform.root.gameObject.m_keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Scene.s_objects)
			{
				if (!go.m_active || go.m_destroyed)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				typed.SetValue(found[i], i);
			}
			return (Object[])typed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (original is Component)
			{
				source = ((Component)original).gameObject;
			}
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (pair.Key is Component)
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, copies);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Scene.Enter(copy);
			return copies[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.m_active = source.m_active;
			copy.transform.m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(copy.transform);
			}
			copies[source] = copy;
			foreach (Component c in source.m_components)
			{
				Component made = c is Transform ? copy.transform : copy.Attach(c.GetType());
				copies[c] = made;
			}
			foreach (Transform child in source.transform.m_children)
			{
				CopyTree(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
		{
			if (from is Transform)
			{
				((Transform)to).m_localPosition = ((Transform)from).m_localPosition;
				((Transform)to).m_localRotation = ((Transform)from).m_localRotation;
				((Transform)to).m_localScale = ((Transform)from).m_localScale;
				return;
			}
			bool script = from is MonoBehaviour;
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(Behaviour); type = type.BaseType)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				// Scripts get only their public fields copied, while Unity also copies private
				// fields marked SerializeField.
				if (!script)
				{
					flags |= BindingFlags.NonPublic;
				}
				foreach (FieldInfo field in type.GetFields(flags))
				{
					if (!field.IsInitOnly)
					{
						field.SetValue(to, Remap(field.GetValue(from), copies));
					}
				}
			}
			if (from is Behaviour)
			{
				((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
			}
			to.AfterCopy();
		}

		private static object Remap(object value, Dictionary<Object, Object> copies)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null) && copies.ContainsKey(obj))
			{
				return copies[obj];
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), copies), i);
				}
				return copy;
			}
			return value;
		}
	}
}
