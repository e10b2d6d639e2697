using UnityEngine;

/// <summary>
/// Elapsed time since Start, published as a shared static string.
/// </summary>
public class Timer : MonoBehaviour 
{
	private float startTime;
	
	// Time converted to string for GUI
	public static string timeString;
	
	private float guiTime;

	private int min;

	private int sec;

	private int frac;

	// Use this for initialization
	void Start () 
	{
		// reset time string on awake
		timeString = string.Empty;
		
		// set start time to current time
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Start at zero
		guiTime = Time.time - startTime;
		
		// Calculate Minutes
		min = (int)(guiTime/ 60);
		
		// Calculate Seconds
		sec = (int)(guiTime % 60);
		
		// Calculate Fractions
		frac = (int)(guiTime * 100) % 100;
		
		// Convert to an appropriate display
		timeString = string.Format ("{0:00}:{1:00}:{2:00}", min, sec, frac);
	}
}
