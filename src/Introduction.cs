using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour {
	
	// Use this for initialization
	IEnumerator Start () {
		// The frame cap carries over into later scenes.
		Application.targetFrameRate = 30;
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Chapters");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
