/*
 * Replaces a placeholder car with a random prefab from ParkedCarsContainer, parented here with
 * zero local position and rotation. Nothing happens when no placeholder is assigned.
 */
using UnityEngine;

public class GenerateRandomCars : MonoBehaviour {
	public GameObject myCar;
	// Use this for initialization
	void Start () {
		if(myCar != null){
			Destroy(myCar);
			// The int overload of Random.Range excludes the upper bound, so every index is valid;
			// an empty allCars array would still throw.
			myCar = Instantiate(ParkedCarsContainer.instance.allCars[Random.Range(0,ParkedCarsContainer.instance.allCars.Length)],Vector3.zero,Quaternion.Euler(Vector3.zero));
			myCar.transform.parent = transform;
			myCar.transform.localPosition = Vector3.zero;
			myCar.transform.localEulerAngles = Vector3.zero;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
