/*
 * Switches the Animator to its "Empty" state five seconds after start, and again five seconds
 * after each StartIenumeratoe call.
 */
using UnityEngine;
using System.Collections;

public class CamAutoStop : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Invoke ("Stop", 5);
		}
	void Stop(){
				CancelInvoke ("Stop");
		if(GetComponent<Animator>()!=null)
		GetComponent<Animator> ().Play ("Empty");
	}

	/// <summary>
	/// MainParker calls this by SendMessage after starting a camera-button animation.
	/// </summary>
	public void StartIenumeratoe(){
		StartCoroutine ("stopenim");
	}
	IEnumerator stopenim(){
		
		yield return new WaitForSeconds(5);
		GetComponent<Animator> ().Play ("Empty");
	}

}
