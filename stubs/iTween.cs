// Stand-in for the iTween tween plug-in: each tween is an iTween component on the tweened object, run each frame in Unity time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these five of iTween's ease types are defined.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeOutSine,
		easeOutQuad,
		easeInOutCubic,
		spring
	}

	private static List<iTween> s_tweens = new List<iTween>();
	private static string s_cameraFadeName = "iTween Camera Fade";

	private string m_type;
	private Hashtable m_args;
	private float m_time;
	private float m_delay;
	private EaseType m_ease;
	private float m_elapsed;
	private bool m_running;
	private bool m_stopped;

	private Vector3 m_from;
	private Vector3 m_to;
	private Vector3[] m_path;
	private Quaternion m_fromRotation;
	private Quaternion m_toRotation;
	private object m_fromValue;
	private object m_toValue;
	private object m_value;
	private float m_alpha;
	private List<object> m_faded = new List<object>();
	private List<float> m_fadedFrom = new List<float>();


	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		// An odd last argument is silently dropped, and keys match in any case, where iTween logs
		// an error and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		Launch(target, "look", args);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, "color", args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, "shake", args);
	}

	public static void Stop(GameObject target)
	{
		Clear(target, null, null);
	}

	public static void Stop(GameObject target, string type)
	{
		Clear(target, type, null);
	}

	// The camera fade: one full-screen GUITexture in the scene, made once, alpha 0.
	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		GameObject fade = GameObject.Find(s_cameraFadeName);
		if (fade == null)
		{
			fade = new GameObject(s_cameraFadeName);
			fade.transform.position = new Vector3(0.5f, 0.5f, 1000f);
			fade.transform.localScale = Vector3.zero;
			GUITexture screen = fade.AddComponent<GUITexture>();
			screen.texture = texture;
			screen.color = new Color(0.5f, 0.5f, 0.5f, 0f);
			screen.pixelInset = new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
		}
		return fade;
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		GameObject fade = GameObject.Find(s_cameraFadeName);
		if (fade != null)
		{
			SetAlpha(fade.guiTexture, System.Convert.ToSingle(args["amount"]));
			args["amount"] = 0f;
			FadeTo(fade, args);
		}
	}

	public static void CameraFadeTo(Hashtable args)
	{
		GameObject fade = GameObject.Find(s_cameraFadeName);
		if (fade != null)
		{
			FadeTo(fade, args);
		}
	}

	public static void CameraFadeTo(float amount, float time)
	{
		CameraFadeTo(Hash("amount", amount, "time", time));
	}

	public static void CameraFadeSwap(Texture2D texture)
	{
		GameObject fade = GameObject.Find(s_cameraFadeName);
		if (fade != null)
		{
			fade.guiTexture.texture = texture;
		}
	}

	// At once, so that a fade added in the same frame is a new one.
	public static void CameraFadeDestroy()
	{
		GameObject fade = GameObject.Find(s_cameraFadeName);
		if (fade != null)
		{
			DestroyImmediate(fade);
		}
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		return Curve(Points(path), percent);
	}

	// Editor drawing: nothing is drawn here.
	public static void DrawPath(Transform[] path)
	{
	}

	public static void DrawPath(Transform[] path, Color color)
	{
	}


	private static void Launch(GameObject target, string type, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_type = type;
		tween.m_args = args;
		tween.m_time = tween.Number("time", 1f);
		tween.m_delay = tween.Number("delay", 0f);
		// Without easetype a tween runs linear, where iTween defaults to easeOutExpo; a string
		// ease name, which iTween accepts, fails this cast.
		tween.m_ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		s_tweens.Add(tween);
	}

	// Removes the tweens of target (of that type, or all); with keep, only the running ones other than keep.
	private static void Clear(GameObject target, string type, iTween keep)
	{
		for (int i = s_tweens.Count - 1; i >= 0; i--)
		{
			iTween tween = s_tweens[i];
			if (tween == null)
			{
				s_tweens.RemoveAt(i);
			}
			else if (tween != keep && tween.gameObject == target && (type == null || tween.m_type == type) && (keep == null || tween.m_running))
			{
				tween.Remove();
			}
		}
	}

	private void Remove()
	{
		m_stopped = true;
		s_tweens.Remove(this);
		Destroy(this);
	}

	private void Update()
	{
		if (m_stopped)
		{
			return;
		}
		if (!m_running)
		{
			m_delay -= Time.deltaTime;
			if (m_delay > 0f)
			{
				return;
			}
			m_running = true;
			Begin();
		}

		// The looptype, orienttopath and islocal arguments are never read, so every tween plays
		// once in world space, unlike in iTween.
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(t);
		Send("onupdate", m_value);
		if (m_stopped || t < 1f)
		{
			return;
		}
		Remove();
		// Any oncompleteparams is ignored and the message goes without an argument, unlike in
		// iTween.
		Send("oncomplete", null);
	}

	// Takes the start values once the delay is over; a newer running tween of the same kind replaces an older one.
	private void Begin()
	{
		if (m_type != "value")
		{
			Clear(gameObject, m_type, this);
		}
		switch (m_type)
		{
		case "move":
			m_from = transform.position;
			m_to = m_from;
			if (m_args.Contains("path"))
			{
				m_path = Points(m_args["path"]);
				if (!m_args.Contains("movetopath") || (bool)m_args["movetopath"])
				{
					List<Vector3> points = new List<Vector3>(m_path);
					points.Insert(0, m_from);
					m_path = points.ToArray();
				}
				m_to = m_path[m_path.Length - 1];
			}
			else if (m_args.Contains("position"))
			{
				m_to = Point(m_args["position"]);
			}
			else
			{
				m_to.x = Number("x", m_to.x);
				m_to.y = Number("y", m_to.y);
				m_to.z = Number("z", m_to.z);
			}
			if (m_args.Contains("speed"))
			{
				float length = 0f;
				for (int i = 1; i <= 100; i++)
				{
					length += Vector3.Distance(Position((i - 1) / 100f), Position(i / 100f));
				}
				m_time = length / Number("speed", 1f);
			}
			break;
		case "look":
			m_fromRotation = transform.rotation;
			LookAt(m_args["looktarget"]);
			m_toRotation = transform.rotation;
			transform.rotation = m_fromRotation;
			break;
		case "color":
			m_alpha = m_args.Contains("alpha") ? Number("alpha", 0f) : Number("amount", 0f);
			Gather(transform);
			break;
		case "value":
			m_fromValue = m_args["from"];
			m_toValue = m_args["to"];
			if (!(m_fromValue is Rect || m_fromValue is Vector2 || m_fromValue is Vector3))
			{
				m_fromValue = Number("from", 0f);
				m_toValue = Number("to", 0f);
			}
			break;
		case "shake":
			m_from = transform.position;
			m_to = (Vector3)m_args["amount"];
			break;
		}
	}

	// Sets the values at time t (0 to 1); at 1 the exact end values.
	private void Apply(float t)
	{
		float e = Ease(m_ease, t);
		switch (m_type)
		{
		case "move":
			transform.position = t >= 1f ? m_to : Position(e);
			if (m_args.Contains("looktarget"))
			{
				LookAt(m_args["looktarget"]);
			}
			break;
		case "look":
			transform.rotation = t >= 1f ? m_toRotation : Quaternion.Slerp(m_fromRotation, m_toRotation, e);
			break;
		case "color":
			for (int i = 0; i < m_faded.Count; i++)
			{
				SetAlpha(m_faded[i], t >= 1f ? m_alpha : m_fadedFrom[i] + (m_alpha - m_fadedFrom[i]) * e);
			}
			break;
		case "value":
			m_value = t >= 1f ? m_toValue : Between(m_fromValue, m_toValue, e);
			break;
		case "shake":
			Vector3 shake = new Vector3(m_to.x * Random.Range(-1f, 1f), m_to.y * Random.Range(-1f, 1f), m_to.z * Random.Range(-1f, 1f));
			transform.position = m_from + shake * (1f - t);
			break;
		}
	}

	private Vector3 Position(float e)
	{
		return m_path != null ? Curve(m_path, e) : m_from + (m_to - m_from) * e;
	}

	private void LookAt(object target)
	{
		if (target is Transform)
		{
			transform.LookAt((Transform)target);
		}
		else
		{
			transform.LookAt((Vector3)target);
		}
	}

	// The GUITextures, GUIText materials and renderer materials of an object and its children, with their alpha.
	private void Gather(Transform target)
	{
		if (target.guiTexture != null)
		{
			m_faded.Add(target.guiTexture);
			m_fadedFrom.Add(target.guiTexture.color.a);
		}
		if (target.guiText != null && target.guiText.material != null)
		{
			m_faded.Add(target.guiText.material);
			m_fadedFrom.Add(target.guiText.material.color.a);
		}
		if (target.renderer != null && target.renderer.material != null)
		{
			m_faded.Add(target.renderer.material);
			m_fadedFrom.Add(target.renderer.material.color.a);
		}
		foreach (Transform child in target)
		{
			Gather(child);
		}
	}

	private static void SetAlpha(object faded, float alpha)
	{
		if (faded is GUITexture)
		{
			GUITexture texture = (GUITexture)faded;
			Color color = texture.color;
			color.a = alpha;
			texture.color = color;
		}
		else
		{
			Material material = (Material)faded;
			Color color = material.color;
			color.a = alpha;
			material.color = color;
		}
	}

	private static object Between(object from, object to, float e)
	{
		if (from is Rect)
		{
			Rect a = (Rect)from;
			Rect b = (Rect)to;
			return new Rect(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.width + (b.width - a.width) * e, a.height + (b.height - a.height) * e);
		}
		if (from is Vector2)
		{
			return (Vector2)from + ((Vector2)to - (Vector2)from) * e;
		}
		if (from is Vector3)
		{
			return (Vector3)from + ((Vector3)to - (Vector3)from) * e;
		}
		return (float)from + ((float)to - (float)from) * e;
	}

	// Sends "oncomplete"/"onupdate" to its "...target", else to the tweened object; a destroyed target is skipped.
	private void Send(string key, object value)
	{
		string method = m_args[key] as string;
		if (method == null)
		{
			return;
		}
		GameObject target = m_args.Contains(key + "target") ? m_args[key + "target"] as GameObject : gameObject;
		if (target == null)
		{
			return;
		}
		if (value == null)
		{
			target.SendMessage(method);
		}
		else
		{
			target.SendMessage(method, value);
		}
	}

	private float Number(string key, float fallback)
	{
		return m_args.Contains(key) ? System.Convert.ToSingle(m_args[key]) : fallback;
	}

	private static Vector3 Point(object point)
	{
		return point is Transform ? ((Transform)point).position : (Vector3)point;
	}

	private static Vector3[] Points(object path)
	{
		Transform[] transforms = path as Transform[];
		if (transforms == null)
		{
			return (Vector3[])((Vector3[])path).Clone();
		}
		Vector3[] points = new Vector3[transforms.Length];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = transforms[i].position;
		}
		return points;
	}

	// Catmull-Rom curve through the points, each section an equal share of percent; the ends are extended straight.
	private static Vector3 Curve(Vector3[] points, float percent)
	{
		int last = points.Length - 1;
		if (last < 1)
		{
			return points[0];
		}
		int section = Mathf.Clamp((int)(percent * last), 0, last - 1);
		float u = percent * last - section;
		Vector3 a = section > 0 ? points[section - 1] : points[0] * 2f - points[1];
		Vector3 b = points[section];
		Vector3 c = points[section + 1];
		Vector3 d = section + 2 <= last ? points[section + 2] : points[last] * 2f - points[last - 1];
		return 0.5f * (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u));
	}

	private static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
		case EaseType.easeOutSine:
			return Mathf.Sin(t * Mathf.PI * 0.5f);
		case EaseType.easeOutQuad:
			return t * (2f - t);
		case EaseType.easeInOutCubic:
			return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
		case EaseType.spring:
			return 1f - Mathf.Cos(t * Mathf.PI * 3f) * (1f - t) * (1f - t) * (1f - t);
		default:
			return t;
		}
	}
}
