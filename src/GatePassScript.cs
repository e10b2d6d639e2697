/*
 * Drives a barrier's Animator from a trigger. At start it shows the exit or entry idle pose. With
 * autoOpen set, the barrier lifts when a Car enters and returns to idle when it leaves.
 */
using UnityEngine;

public class GatePassScript : MonoBehaviour
{
	public GameObject exitpass;
	public bool autoOpen;
	public bool isEntryStopper;

	void Start ()
	{
		if (!isEntryStopper) {
			exitpass.GetComponent<Animator> ().Play ("idel");
		} else {
			exitpass.GetComponent<Animator> ().Play ("idel2");
		}
	}

	void OnTriggerEnter (Collider obj)
	{
		if (autoOpen) {
			if (obj.gameObject.tag == "Car") {
				if (!isEntryStopper) {
					exitpass.GetComponent<Animator> ().Play ("Exit_Stoper_Animation");
				} else {
					exitpass.GetComponent<Animator> ().Play ("Entry_Stoper_Animation");
				}
			}
		} else {
			// Without autoOpen the exit clip plays whatever isEntryStopper says, and the trigger
			// object is destroyed, so this runs once.
			if (obj.gameObject.tag == "Car") {
				exitpass.GetComponent<Animator> ().Play ("Exit_Stoper_Animation");
				Destroy (gameObject);
			}
		}
	}

	void OnTriggerExit (Collider obj)
	{
		if (autoOpen && obj.gameObject.tag == "Car") {
			if (!isEntryStopper) {
				exitpass.GetComponent<Animator> ().Play ("idel");
			} else {
				exitpass.GetComponent<Animator> ().Play ("idel2");
			}
		}
	}
}
