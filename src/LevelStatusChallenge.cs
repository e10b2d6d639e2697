/*
 * Sets up one challenge level button once at start from ScoreManager. An unlocked level shows its
 * number on an enabled, animated button. A check status of 1 also shows the check mark and stops
 * the animation. A locked level shows only the lock image with the button disabled. Nothing
 * refreshes later while the scene stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStatusChallenge : MonoBehaviour
{	
	private int checkStatus;

	public GameObject LockImg;
    public GameObject LevelNo;
	public GameObject LevelCheck;

	// Current Level Number
	public int CurrentLevelNumber;

	// Use this for initialization
	void Start () 
	{
		// Check Status
		checkStatus = ScoreManager.GetCheckStatusFor(CurrentLevelNumber);
		
		// If Level is unlocked then do not show Lock image.
		if (ScoreManager.IsLevelUnlocked(CurrentLevelNumber))
		{ 
			Unlock();
		} 
		else 
		{
			Lock();
		}
	}

	void Update () 
	{
		
	}

	void Unlock()
	{
		this.GetComponent<Button>().interactable = true;
		LockImg.gameObject.SetActive (false);
        LevelNo.gameObject.SetActive(true);
        this.GetComponent<Animator>().enabled = true;

		if(checkStatus == 1)
		{
            LevelCheck.gameObject.SetActive(true);
            this.GetComponent<Animator>().enabled = false;
		}
		else
		{
            LevelCheck.gameObject.SetActive(false);
        }

	}

	void Lock()
	{
        LevelCheck.gameObject.SetActive (false);
		LockImg.gameObject.SetActive (true);
        LevelNo.gameObject.SetActive(false);

        this.GetComponent<Button>().interactable = false;
        this.GetComponent<Animator>().enabled = false;
	}
}
