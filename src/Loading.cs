/*
 * Shows a loading overlay while a scene loads asynchronously. A single persistent instance turns
 * its child objects on, writes the load progress into a text field each frame, and turns them off
 * when loading is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
		
	
	public static Loading load;
	void Awake(){
	// The first instance survives scene loads. Duplicates are destroyed.
	if(load == null)
		{
			DontDestroyOnLoad(gameObject);
			load = this;
		}
		else if(load != this)
			Destroy(gameObject);


		}

	void Start () 
	{

	}
	void Update () 
	{

	}
	/// <summary>
	/// The children are made visible while the load coroutine runs.
	/// </summary>
	public void LoadLevelWithPercentage(string level){
		StartCoroutine ("LoadLevelWithPercentageInternal", level);
		foreach (Transform t in transform) 
		{
			t.gameObject.SetActive (true);
		}
	}
	IEnumerator LoadLevelWithPercentageInternal(string levelName)
	{
		AsyncOperation async = Application.LoadLevelAsync (levelName);
		while (!async.isDone)
		{
			// Progress is shown as a raw number with no rounding: a progress of 0.45 displays
			// "45".
			loadingPercent.text = (async.progress * 100).ToString ();
			yield return null;
		}
		yield return async;
		Debug.Log ("Loading complete");
		foreach (Transform t in transform) 
		{
			t.gameObject.SetActive (false);
		}
	}

	public Text loadingPercent;
}
