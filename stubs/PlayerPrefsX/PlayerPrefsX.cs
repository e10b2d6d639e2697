// Stands in for PlayerPrefsX (arrays in PlayerPrefs): an array is kept as JSON text in one PlayerPrefs string under
// its key; GetBool reads the int 1/0 that P31Prefs.setBool writes. A missing or unreadable array reads as empty.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value ?? new int[0]));
	}

	public static int[] GetIntArray(string key)
	{
		return Read(key, new int[0]);
	}

	public static void SetStringArray(string key, string[] value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value ?? new string[0]));
	}

	public static string[] GetStringArray(string key)
	{
		return Read(key, new string[0]);
	}

	public static void SetBoolArray(string key, bool[] value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value ?? new bool[0]));
	}

	public static bool[] GetBoolArray(string key)
	{
		return Read(key, new bool[0]);
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	static T[] Read<T>(string key, T[] empty)
	{
		if (!PlayerPrefs.HasKey(key))
			return empty;
		try
		{
			return JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) ?? empty;
		}
		catch (JsonException)
		{
			return empty;
		}
	}
}
