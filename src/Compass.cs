/*
 * Points this object each frame at the current parking spot, or at that spot's checkpoint when it
 * has one, easing the turn and keeping only yaw. Start sets its local pose and then hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour
{
	public Transform target;
	private Vector3 t;
	public CarCameras cam;
	public Text distance;
	private float _distance;

	void Start ()
	{
		transform.localPosition = new Vector3 (0f, 0.47f, 1.885f);
		transform.localScale = Vector3.one * 1.5f;
		gameObject.SetActive (false);
	}

	void Update ()
	{
		Transform targetCheckPoint = GameManager.gameManager.currentParkingspot.transform;
		
		if(GameManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint != null)
		{
			targetCheckPoint = GameManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint.transform;
		}
		// The look point is raised by a tenth of the last measured distance; for example, 40 units
		// lifts it by 4.
		Vector3 v = new Vector3 (targetCheckPoint.position.x, targetCheckPoint.position.y + (_distance / 10), targetCheckPoint.position.z);
		transform.LookAt (v);
			
		Vector3 direction = targetCheckPoint.position;
		direction.y = transform.position.y;
		Quaternion newRotation = Quaternion.LookRotation (direction - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 5*Time.deltaTime);
				
		transform.localEulerAngles = new Vector3 (0, transform.localEulerAngles.y, 0);
		if (distance != null) {
			// Distance is measured to the parking spot itself rather than its checkpoint, and only
			// while a distance Text is assigned.
			_distance = Vector3.Distance (GameManager.gameManager.myCar.transform.position, GameManager.gameManager.currentParkingspot.transform.position);
			if(UIManager.ui != null && UIManager.ui.distanceText != null)
			{
				UIManager.ui.distanceText.text = "";
			}
		}
	}
}
