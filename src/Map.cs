/*
 * Keeps a map camera centred over the player's car on X and Z at a fixed height, and keeps the
 * player marker lying flat while it turns with yaw.
 */
using UnityEngine;

public class Map : MonoBehaviour {
	
	public Transform playerMark;
	public Transform playerCam;
	 
	private Transform player;

	// Use this for initialization
	void Start () {
		// The car is looked up once, so a VehicleControl must already exist when this starts.
		player = FindObjectOfType<VehicleControl>().transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player != null)
		{
			playerCam.transform.position = new Vector3(player.position.x,playerCam.transform.position.y,player.position.z);
			// Forces X to 90 and Z to 0, keeping only the marker's yaw.
			playerMark.transform.eulerAngles = new Vector3(90,playerMark.transform.eulerAngles.y,0);
		}
	
	}
}
