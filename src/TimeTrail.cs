/*
 * Manages a set of cars in which one is driven at a time. carchanging makes the chosen car the
 * player's car in GameManager, points the main camera at it and resets the timer. The other cars
 * stay active but inert with a huge mass. Start selects the first car and sets max damage to 4;
 * the R key cycles to the next car, and each frame the UI gets the current index and the total.
 */
using UnityEngine;
using System.Collections;

public class TimeTrail : MonoBehaviour
{
	public GameObject[] cars;
	public CarCameras cam;
	public int[] timers;
	float time = 5f;
	public Tag tag;
	int timetoadd;
	int carCounter;
	GameObject carobj;

	void Start ()
	{
		// The post-increment passes 0, and carchanging then sets carCounter back to 0.
		carchanging (carCounter++);
		GameManager.gameManager.maxDamage = 4;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.R)) {
			// With three cars, pressing R at index 2 selects (2+1)%3 = 0.
			carchanging ((carCounter + 1) % cars.Length);
		}

		cam = Camera.main.GetComponent<CarCameras> ();
		
		if (UIManager.ui != null) {
			UIManager.ui.UpdateMultiCarText (carCounter, cars.Length);
		}
	}

	public void carchanging (int i)
	{
		carCounter = i;
		for (int k = 0; k < cars.Length; k++) {
			cars [k].SetActive (false);
			cars [k].GetComponent<Cars> ().enabled = false;
			if (k == i) {
				cars [k].SetActive (true);
				timetoadd = 0;
				cars [k].SetActive (true);
				cars [k].GetComponent<Rigidbody> ().isKinematic = false;
				cars [k].GetComponent<VehicleControl> ().enabled = true;
				cars [k].GetComponent<Cars> ().enabled = true;
				cars [k].GetComponent<VehicleControl> ().active = true;
				GameManager.gameManager.myCar = cars [k].GetComponent<VehicleControl> ();
				GameManager.gameManager.myCarRigidbody = cars [k].GetComponent<Rigidbody> ();
				cars [k].GetComponent<Rigidbody> ().mass = 3000;
				cars [k].GetComponent<Cars> ().enabled = true;
				cars [k].GetComponent<Cars> ().currentCamPos = Cars.allCamPos.normal;
				GameConstants.camCounter = 0;
				Camera.main.GetComponent<CarCameras> ().RefreshVehicle ();
				
				GameManager.gameManager.chagecarfortimetrial (cars [k]);
				Camera.main.GetComponent<CarCameras> ().target = cars [k].transform;
				GameManager.gameManager.timer = 0;
				// On the first switch cam is only fetched. Once cam exists, retargeting also
				// starts a timer that clears the camera's stopCameraUpdate after five seconds.
				if (cam == null) {
					cam = Camera.main.GetComponent<CarCameras> ();
				} else {
					cam.target = null;
					cam.target = cars [i].transform;
					StartCoroutine ("startupdatingin");
				}
			} else {
				cars [k].SetActive (true);
				cars [k].GetComponent<Cars> ().enabled = false;
				cars [k].GetComponent<Cars> ().body.enabled = true;
				if (cars [k].GetComponent<Cars> ().interior.GetComponent<Renderer> () != null) {
					cars [k].GetComponent<Cars> ().interior.GetComponent<Renderer> ().enabled = false;
				}
				cars [k].GetComponent<VehicleControl> ().active = false;
				// Idle cars get mass 3000000 against the driven car's 3000, so collisions barely
				// move them.
				cars [k].GetComponent<Rigidbody> ().mass = 3000000;
				cars [k].GetComponent<Rigidbody> ().isKinematic = false;
				cars [k].GetComponent<VehicleControl> ().enabled = true;
			}
		}
		GameConstants.camCounter = 0;
		Camera.main.GetComponent<CarCameras> ().yawAngle = 0f;
		Camera.main.GetComponent<CarCameras> ().RefreshVehicle ();
	}

	IEnumerator carDisapear ()
	{
		yield return new WaitForSeconds (2);
		carobj.SetActive (false);
		StopCoroutine ("carDisapear");
	}

	IEnumerator startupdatingin ()
	{
		Debug.Log ("in the coroutine");
		yield return new WaitForSeconds (time);
		cam.stopCameraUpdate = false;
		StopCoroutine ("startupdatingin");
	}
}
