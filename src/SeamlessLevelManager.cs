/*
 * Acts as a trigger volume that loads or unloads parts of the world when an object tagged Car
 * passes through, with public flags choosing the actions for each volume. A fade volume instead
 * stores the car's position, rotation and velocity and the camera pose in GameConstants.constants,
 * then replaces the scene with cityday.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SeamlessLevelManager : MonoBehaviour
{
	public bool createCity;
	public bool createRoadSigns;
	public bool destroyCity;
	public bool destroyRoadSigns;
	public bool isFade;

	void Start()
	{
		if (GameObject.Find ("HS_Tunnel_Part") == null) {
			Application.LoadLevelAdditiveAsync ("HS_TunnelPart");
		}
	}
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Car") {

			if (isFade) {
				print(FindObjectOfType<VehicleControl>().transform.position);
				GameConstants.constants.keepPlayerStats = true;
				// The collider's grandparent is taken as the car root, and the same transform
				// supplies the Rigidbody below.
				GameConstants.constants.playerPos = col.transform.parent.parent.position;
				GameConstants.constants.playerRot = col.transform.parent.parent.eulerAngles;
				GameConstants.constants.cameraPos = Camera.main.transform.position;
				GameConstants.constants.cameraRot = Camera.main.transform.eulerAngles;
				Rigidbody carRigid = col.transform.parent.parent.GetComponent<Rigidbody> ();
				GameConstants.constants.playerVelocity = carRigid.velocity;
				Application.LoadLevelAsync ("cityday");
				Application.LoadLevelAdditive (140);
				// Returning here skips the load and unload flags for a fade volume.
				return;
			}

			if (createCity == true) {
				StartCoroutine ("LoadCity");
				
			}
			
			if (createRoadSigns == true) {
				StartCoroutine ("LoadRoadSigns");
			}
			
			if (destroyCity == true) {
				// The unload is delayed by 2 seconds.
				Invoke ("DestroyCity", 2);
			}
			
			if (destroyRoadSigns == true) {
				Invoke ("DestroyRoadSigns", 2);
			}
		}
		
	}
	
	
	void DestroyCity ()
	{

		SceneManager.UnloadScene ("cityday");

		// CancelInvoke also drops any other pending DestroyCity call, so a car entering twice
		// within 2 seconds unloads the scene only once.
		CancelInvoke ("DestroyCity");
	}
	
	void DestroyRoadSigns ()
	{

		SceneManager.UnloadScene ("roadsigns");
		
		CancelInvoke ("DestroyRoadSigns");
	}
	
	IEnumerator LoadCity ()
	{
		// Looking up the object by name keeps an already loaded city from being loaded a second
		// time.
		if (GameObject.Find ("City") == null) {
			Application.LoadLevelAdditiveAsync ("cityday");
		}
		
		yield return new WaitForSeconds (0.01f);
	}
	
	IEnumerator LoadRoadSigns ()
	{
		if (GameObject.Find ("RoadSigns") == null) {
			Application.LoadLevelAdditiveAsync ("roadsigns");
		}
		
		yield return new WaitForSeconds (0.01f);
	}
	
	
}
