// Stand-in for Unity's Application, RuntimePlatform, Screen, Time, Debug and Resources.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		Android
	}

	public static class Application
	{
		internal static int s_loadedLevel;

		public static bool runInBackground;

		// The device the game ships for
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int loadedLevel
		{
			get { return s_loadedLevel; }
		}

		public static void LoadLevel(int index)
		{
			Scene.s_levelToLoad = index;
		}

		public static void Quit()
		{
			Host.HasQuit = true;
			Host.Print("quit");
		}

		public static void OpenURL(string url)
		{
			Host.Print("open URL " + url);
		}

		/// <summary>
		/// Writes an empty file, where Unity saves a PNG of the screen.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			System.IO.File.WriteAllBytes(filename, new byte[0]);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float sleepTimeout;
	}

	public static class Time
	{
		internal static float s_time;
		internal static float s_deltaTime;

		public static float timeScale = 1.0f;

		public static float time
		{
			get { return s_time; }
		}

		public static float deltaTime
		{
			get { return s_deltaTime; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Print(message == null ? "Null" : message.ToString());
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing here; Unity frees assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}
}
