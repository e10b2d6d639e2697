/*
 * Keeps one container alive across scene loads; any later copy destroys its own GameObject.
 */
using UnityEngine;

public class ParkedCarsContainer : MonoBehaviour
{
	public static ParkedCarsContainer instance;
	public GameObject[] allCars;

	void Awake()
	{
		if (instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(this.gameObject);
		}
	}
}
