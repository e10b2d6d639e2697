/*
 * When a Car enters the trigger, every listed gate runs its toggle.
 */
using UnityEngine;

public class ToggleGates : MonoBehaviour
{
	public Gateentry[] gates;

	void OnTriggerEnter (Collider c)
	{
		if (c.gameObject.tag == "Car") {
			foreach (Gateentry g in gates) {
				g.toggleGate ();
			}
		}
	}
}
