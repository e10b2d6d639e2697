/*
 * Hides this object's mesh, without deactivating the object, when a Car enters its trigger.
 */
using UnityEngine;

public class DisableOnTOuch : MonoBehaviour {

	void OnTriggerEnter(Collider obj)
	{
		if(obj.gameObject.tag=="Car")
		{
			gameObject.GetComponent<MeshRenderer>().enabled = false;	
		}
	
	}
}
