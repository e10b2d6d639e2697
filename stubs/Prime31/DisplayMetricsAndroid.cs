// Stands in for DisplayMetricsAndroid (Android display metrics): size and density come from the environment
// variables GAME_DISPLAY_WIDTH, GAME_DISPLAY_HEIGHT, GAME_DISPLAY_XDPI, GAME_DISPLAY_YDPI, by default a 1080x1920 phone at 420 dpi.
using System;
using System.Globalization;

public static class DisplayMetricsAndroid
{
	public static int WidthPixels
	{
		get { return (int)Setting("GAME_DISPLAY_WIDTH", 1080f); }
	}

	public static int HeightPixels
	{
		get { return (int)Setting("GAME_DISPLAY_HEIGHT", 1920f); }
	}

	public static float XDPI
	{
		get { return Setting("GAME_DISPLAY_XDPI", 420f); }
	}

	public static float YDPI
	{
		get { return Setting("GAME_DISPLAY_YDPI", 420f); }
	}

	static float Setting(string name, float defaultValue)
	{
		string text = Environment.GetEnvironmentVariable(name);
		float value;
		if (!string.IsNullOrEmpty(text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0f)
			return value;
		return defaultValue;
	}
}
