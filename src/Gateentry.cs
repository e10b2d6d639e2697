/*
 * Plays an open or closed gate clip at start, with separate clips for right and left gates;
 * toggleGate plays the opposite one.
 */
using UnityEngine;

public class Gateentry : MonoBehaviour
{
	private Animator gateanim;
	public bool atStartOpen;
	public bool isRight;

	void Start ()
	{
		gateanim = gameObject.GetComponent<Animator> ();
		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		} else {
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		}
	}

	public void toggleGate ()
	{
		// This keys off atStartOpen, which nothing here changes, so repeated calls replay the same
		// clip instead of alternating.
		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		} else {
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		}
	}

}
