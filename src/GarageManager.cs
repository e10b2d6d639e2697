/*
 * Shows one car at a time at this object's position and lets the player step through the allCars
 * prefabs. The static garage field is set in Awake so other scripts can reach the instance.
 * counter indexes the prefab on show and starts at 0. Each step destroys the current copy and
 * instantiates the next one in its place.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour {
	public static GarageManager garage;
	public GameObject[] allCars;
	Cars[] allCarsScript;
	Cars currentCar;
	int counter;
	// Use this for initialization

	void Awake() {
		garage = this;
	}

	void Start () {
		// Collects the Cars component of each prefab in the same order as allCars.
		allCarsScript= new Cars[allCars.Length];
		for(int i=0;i<allCars.Length;i++){

			allCarsScript[i] = allCars[i].GetComponent<Cars>();
		}

	
		GameObject myCar = Instantiate (allCars [counter], transform.position, transform.rotation);
		currentCar = myCar.GetComponent<Cars> ();

		// Instantiate keeps the prefab's active state, so this makes the copy visible even if the
		// prefab is stored inactive.
		myCar.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NextCar(){
		// Stops at the last prefab; calls past the end do nothing, so the index never leaves the
		// array.
		if (counter < (allCars.Length - 1)) {
			counter++;
			


			
			Destroy(currentCar.gameObject);
			
			GameObject myCar = Instantiate (allCars [counter], transform.position, transform.rotation);
			currentCar = myCar.GetComponent<Cars> ();
			
			myCar.SetActive (true);
		}
		


	}

	public void PreviousCar(){
		// Stops at index 0; at the first car this call does nothing.
		if(counter > 0){
			counter--;
			
		


			Destroy(currentCar.gameObject);
			GameObject myCar = Instantiate (allCars [counter], transform.position, transform.rotation);
			currentCar = myCar.GetComponent<Cars> ();
			
			myCar.SetActive (true);


		}
	}
}
