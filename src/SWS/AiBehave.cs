/*
 * Halts a waypoint-driven AI car when a "Car"-tagged collider enters its trigger, and restarts it
 * at speed 5 one second after the collider leaves.
 */
using UnityEngine;
using System.Collections;

namespace SWS{
public class AiBehave : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by every AI car: one car stopping or restarting sets it for all of
	/// them.
	/// </summary>
	public static bool stopRotation = false;
	private minimalMove _move;
	public bool fixedRotation = false;
	
	// Use this for initialization
	void Start () {
		_move = gameObject.GetComponent<minimalMove>();
		stopRotation = false;
	}

	 //Update is called once per frame
	void Update()
	{
		if(fixedRotation)
			transform.localRotation = Quaternion.Euler(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0));
	}
	
	
	void  OnTriggerEnter ( Collider obj  ){
		if(obj.gameObject.tag == "Car") {
			// Cancels a pending restart, so re-entering within the one-second wait keeps the car
			// stopped.
			StopCoroutine("startcar");
			stopRotation = true;
			_move.ChangeSpeed(0);
		}
	}
	
	
	void  OnTriggerExit ( Collider obj  ){
		if(obj.gameObject.tag == "Car") {	
			StartCoroutine("startcar");
		}
	}
	
	IEnumerator startcar(){
		yield return new WaitForSeconds(1);
		stopRotation = false;
		_move.ChangeSpeed(5);
		StopCoroutine("startcar");
	}
}
}
