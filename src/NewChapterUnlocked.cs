/*
 * Logs analytics for a chapter-unlock popup. Later restores time scale 1 and removes the popup,
 * while ViewNow loads the ChapterSelect scene.
 */
using UnityEngine;

public class NewChapterUnlocked : MonoBehaviour {

	void Start () 
	{
		GAHelper.LogEvent ("Chapter Unlock Popup - Shown","Tapped");
	}

	void Update () 
	{
	
	}

	public void Later()
	{
		GAHelper.LogEvent ("Chapter Unlock Popup - Later","Tapped");
		Time.timeScale = 1;
		Destroy(this.gameObject);
	}

	public void ViewNow()
	{
		GAHelper.LogEvent ("Chapter Unlock Popup - View Now","Tapped");
		
		UnityEngine.SceneManagement.SceneManager.LoadScene ("ChapterSelect");
	}
}
