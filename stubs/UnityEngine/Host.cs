// The host's side of the engine stand-in (Unity's player has no such class): the example and the tests build the
// levels, run frames, give the player's touches and keys, and read the screen through it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// A frame here is a fixed 1/30 s, where Unity's frame length varies; Wait counts frames at
		/// the same rate, so Wait(0.5f) runs 15 frames.
		/// </summary>
		internal const float Step = 1.0f / 30.0f;

		public static Action<int> BuildLevel;
		public static Action<string> Output = Console.WriteLine;
		public static string PrefsFile;
		public static bool HasQuit;
		public static List<string> Errors = new List<string>();
		public static Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

		public static void Reset()
		{
			Scene.Clear();
			Time.s_time = 0.0f;
			Time.s_deltaTime = 0.0f;
			Time.timeScale = 1.0f;
			Screen.width = 1024;
			Screen.height = 768;
			Random.seed = 1;
			HasQuit = false;
			Errors.Clear();
			Input.Set(null, default(KeyCode));
			GUI.BeginFrame();
			PlayerPrefs.Load();
		}

		public static void Start(int level)
		{
			Scene.Load(level);
		}

		public static void Frame()
		{
			Scene.Frame();
			Input.Set(null, default(KeyCode));
		}

		public static void Wait(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds * 30.0f);
			for (int i = 0; i < frames && !HasQuit; i++)
			{
				Frame();
			}
		}

		public static void Tap(float x, float y)
		{
			Touch(1, x, y);
		}

		public static void Touch(int fingers, float x, float y)
		{
			UnityEngine.Touch[] touches = new UnityEngine.Touch[fingers];
			for (int i = 0; i < fingers; i++)
			{
				touches[i] = new UnityEngine.Touch(i, new Vector2(x + 20.0f * i, Screen.height - y), TouchPhase.Began);
			}
			Input.Set(touches, default(KeyCode));
			// The touches are in Input only for the first of these two frames, in phase Began;
			// unlike in Unity, no Ended phase ever follows.
			Frame();
			Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.Set(null, key);
			Frame();
		}

		public static GameObject Prefab(GameObject root)
		{
			Scene.s_objects.Remove(root);
			root.m_inScene = false;
			foreach (Transform child in root.transform)
			{
				Prefab(child.gameObject);
			}
			return root;
		}

		public static string[] Show()
		{
			List<string> lines = new List<string>(GUI.s_drawn);
			foreach (GameObject go in Scene.s_objects)
			{
				if (!go.m_active || !Scene.s_rendered)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					string line = c is Behaviour && !((Behaviour)c).enabled ? null : Describe(c);
					if (line != null)
					{
						lines.Add(line);
					}
				}
			}
			return lines.ToArray();
		}

		private static string Describe(Component c)
		{
			GUITexture texture = c as GUITexture;
			float left = texture != null ? c.transform.position.x * Screen.width + texture.pixelInset.x : 0.0f;
			float bottom = texture != null ? c.transform.position.y * Screen.height + texture.pixelInset.y : 0.0f;
			if (texture != null && texture.color.a > 0.0f && left < Screen.width && left + texture.pixelInset.width > 0.0f && bottom < Screen.height && bottom + texture.pixelInset.height > 0.0f)
			{
				return "texture " + (texture.texture ? texture.texture.name : c.name) + " alpha " + texture.color.a.ToString("0.00");
			}
			GUIText text = c as GUIText;
			if (text != null)
			{
				return "text \"" + text.text + "\"";
			}
			TextMesh mesh = c as TextMesh;
			if (mesh != null && (!c.renderer || c.renderer.enabled))
			{
				return "mesh \"" + mesh.text + "\"";
			}
			AudioSource audio = c as AudioSource;
			if (audio != null && audio.isPlaying && !audio.mute)
			{
				return "sound " + audio.clip.name;
			}
			return null;
		}

		internal static void Print(string line)
		{
			Output(line);
		}

		internal static void Error(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim();
			Errors.Add(line);
			Print(line);
		}
	}
}
