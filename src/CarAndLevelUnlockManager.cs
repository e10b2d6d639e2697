using UnityEngine;
using Prime31;

public class CarAndLevelUnlockManager : MonoBehaviour
{
	static CarAndLevelUnlockManager _instance;

	public static CarAndLevelUnlockManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<CarAndLevelUnlockManager>();
				if (_instance == null)
				{
					_instance = new GameObject("CarAndLevelUnlockManager").AddComponent<CarAndLevelUnlockManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	/// <summary>
	/// The garage position (from 1) of the last car in garage order that is unlocked, or 0 when none
	/// is.
	/// </summary>
	public int GetLatestUnlockedCar2()
	{
		int latest = 0;
		for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++)
		{
			_DynamicCarProperties car = CarDynamicData.carDynamicData.SortedDynamicCars[i];
			if (car._IsCarUnlocked || P31Prefs.getBool("CarIsUnlock_" + car._CarName))
			{
				latest = i + 1;
			}
		}
		return latest;
	}
}
