// Stand-in for the EncryptedPlayerPrefs plug-in: each value is kept in PlayerPrefs under its own key, beside an MD5 checksum of key, value and keys; a value whose checksum does not match reads as the default.
using UnityEngine;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(ChecksumKey(key), Checksum(key, value));
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(ChecksumKey(key), Checksum(key, value.ToString(CultureInfo.InvariantCulture)));
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.SetString(ChecksumKey(key), Checksum(key, value.ToString(CultureInfo.InvariantCulture)));
	}

	public static string GetString(string key)
	{
		return GetString(key, "");
	}

	public static string GetString(string key, string defaultValue)
	{
		if(!PlayerPrefs.HasKey(key))
			return defaultValue;

		string value = PlayerPrefs.GetString(key);
		if(PlayerPrefs.GetString(ChecksumKey(key)) != Checksum(key, value))
			return defaultValue;

		return value;
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		if(!PlayerPrefs.HasKey(key))
			return defaultValue;

		int value = PlayerPrefs.GetInt(key);
		if(PlayerPrefs.GetString(ChecksumKey(key)) != Checksum(key, value.ToString(CultureInfo.InvariantCulture)))
			return defaultValue;

		return value;
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		if(!PlayerPrefs.HasKey(key))
			return defaultValue;

		float value = PlayerPrefs.GetFloat(key);
		if(PlayerPrefs.GetString(ChecksumKey(key)) != Checksum(key, value.ToString(CultureInfo.InvariantCulture)))
			return defaultValue;

		return value;
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(ChecksumKey(key));
	}

	// The checksum lives beside the value
	private static string ChecksumKey(string key)
	{
		return key + "_checksum";
	}

	// Keys are not set yet when a script reads before the game sets them
	private static string Checksum(string key, string value)
	{
		string text = key + value + (keys == null ? "" : string.Join("", keys));
		return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
