// Stands in for Prime31's P31Prefs (shared preferences): hands every call on to UnityEngine.PlayerPrefs under the same key, a bool stored as int 1/0.
using UnityEngine;

namespace Prime31
{
	public static class P31Prefs
	{
		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static bool getBool(string key)
		{
			return PlayerPrefs.GetInt(key, 0) == 1;
		}

		public static void setBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
}
