/*
 * Shows the arrows and turns this transform toward a given target every frame for five seconds
 * after EnablePointer, then hides the arrows.
 */
using UnityEngine;
using System.Collections;

public class DisplayPointer : MonoBehaviour {

	public GameObject pointingArrows;
	private Transform _object;
	private bool lookat;

	// Use this for initialization
	void Start () 
	{
		pointingArrows.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_object != null && lookat) {
			transform.LookAt(_object.transform.position);
		}
	}
	
	public void EnablePointer(Transform obj)
	{
		pointingArrows.SetActive (true);
		_object = obj;
		// Calling again starts a second timer, and whichever timer finishes first hides the
		// arrows.
		StartCoroutine ("directToward");
	}
	
	IEnumerator directToward()
	{
		lookat = true;
		yield return new WaitForSeconds(5);
		lookat = false;
		pointingArrows.SetActive (false);
	}
}
