/*
 * Shows its own object for two seconds when showTickMark is called, then hides it.
 */
using System.Collections;
using UnityEngine;

public class TickmarkScript : MonoBehaviour
{
	void Start ()
	{
	
	}

	public void showTickMark ()
	{
		StartCoroutine ("show");
	}

	IEnumerator show ()
	{
		gameObject.SetActive (true);
		yield return new WaitForSeconds (2f);		
		gameObject.SetActive (false);
	}
}
