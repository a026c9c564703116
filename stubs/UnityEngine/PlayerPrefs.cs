// Stand-in for Unity's PlayerPrefs: kept in memory and, where the host names a file, saved there as on a device.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values = new Dictionary<string, object>();

		internal static void Load()
		{
			s_values.Clear();
			if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(Host.PrefsFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length < 3)
				{
					continue;
				}
				string value = parts[2].Replace("\\n", "\n").Replace("\\t", "\t");
				if (parts[1] == "int")
				{
					s_values[parts[0]] = int.Parse(value);
				}
				else if (parts[1] == "float")
				{
					s_values[parts[0]] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					s_values[parts[0]] = value;
				}
			}
		}

		private static void Save()
		{
			if (Host.PrefsFile == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				lines.Add(pair.Key + "\t" + type + "\t" + value.Replace("\t", "\\t").Replace("\n", "\\n"));
			}
			File.WriteAllLines(Host.PrefsFile, lines);
		}

		/// <summary>
		/// Every change rewrites the whole file at once, and Save is private here; Unity keeps
		/// changes in memory until PlayerPrefs.Save is called or the application quits.
		/// </summary>
		private static void Set(string key, object value)
		{
			s_values[key] = value;
			Save();
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0.0f) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			s_values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			s_values.Clear();
			Save();
		}
	}
}
