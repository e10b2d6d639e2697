/*
 * Sets the attached audio source's volume from saved settings at start, or again whenever
 * UpdateVolume is called.
 */
using UnityEngine;

public class ControlMusic : MonoBehaviour
{
	AudioSource source;

	void Start()
	{
		UpdateVolume();
	}

	public void UpdateVolume()
	{
		if (source == null)
		{
			source = GetComponent<AudioSource>();
		}

		// An unsaved state counts as music on.
		if (PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0)
		{
			source.volume = 0;
		}
		else
		{
			source.volume = RALVENIXGameConstants.music;
		}
	}
}
