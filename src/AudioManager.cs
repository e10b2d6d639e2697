/*
 * Keeps one instance, reachable through the static field, alive across scene loads.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager aud;
	public AudioClip[] BGAudio;

	void Awake()
	{
		if (aud == null)
		{
			DontDestroyOnLoad(gameObject);
			aud = this;
		}
		else if (aud != this)
		{
			// A later duplicate removes its whole game object.
			Destroy(gameObject);
		}
	}
}
