/*
 * Both methods write one Unity log line, prefixed "[GA]".
 */
using UnityEngine;

/// <summary>
/// Analytics: each event is printed.
/// </summary>
public static class GAHelper
{
	/// <summary>
	/// The fields are joined by " | "; the label defaults to empty and the value to 1.
	/// </summary>
	public static void LogEvent(string eventCategory, string eventAction, string eventLabel = "", long value = 1)
	{
		Debug.Log("[GA] " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
	}

	public static void LogRichEvent(string eventName)
	{
		Debug.Log("[GA] " + eventName);
	}
}
