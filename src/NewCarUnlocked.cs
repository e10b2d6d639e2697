/*
 * Runs a car-unlock popup. Awake keeps one static instance and destroys later duplicates. Start
 * counts the showing in PlayerPrefs, logs analytics, and activates one of two layouts chosen by
 * GameConstants.popupNumber. OK counts a later tap, restores time scale and closes the popup.
 * TryNow counts a view-now tap, sets the garage flags and loads the Garage scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewCarUnlocked : MonoBehaviour
{
	public Text notificationText;
	public Image notificationImage;
	public Text subHeader;
	public Image carImage;
	public static NewCarUnlocked instance;

	public GameObject freeDriveImage;
	public GameObject popup1;
	public GameObject popup2;

	public bool CarUnlockPopUpActive;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}
		CarUnlockPopUpActive = true;
	}

	void Start ()
	{
		int carpopupcount = PlayerPrefs.GetInt ("carpopupcount", 0);

		carpopupcount += 1;
		PlayerPrefs.SetInt ("carpopupcount", carpopupcount);
		GAHelper.LogEvent ("Car Popup", "Shown", PlayerPrefs.GetInt ("carpopupcount", 0).ToString (), 1);

		// The Later and View Now events report the running totals that OK and TryNow keep, not
		// anything from this showing.
		GAHelper.LogEvent ("Car Popup", "Later", PlayerPrefs.GetInt ("newcarunlockedpopuplater", 0).ToString (), 1);
	
		GAHelper.LogEvent ("Car Popup", "View Now", PlayerPrefs.GetInt ("newcarunlockedpopuptrynow", 0).ToString (), 1);

		if (GameConstants.popupNumber == 1) {
			popup1.SetActive (true);
		} else if (GameConstants.popupNumber == 2) {
			popup2.SetActive (true);
		}
	}

	public void OK ()
	{
		int later = PlayerPrefs.GetInt ("newcarunlockedpopuplater", 0);
		later += 1;
		PlayerPrefs.SetInt ("newcarunlockedpopuplater", later);
		Time.timeScale = 1;
		Destroy (gameObject);
		RALVENIXGameConstants.CarUnlockBlip = true;
	}

	public void TryNow ()
	{
		int now = PlayerPrefs.GetInt ("newcarunlockedpopuptrynow", 0);
		now += 1;
		PlayerPrefs.SetInt ("newcarunlockedpopuptrynow", now);
		
		GameConstants.comingFromCarUnlockPopUp = true;
		RALVENIXGameConstants.CarUnlockBlip = true;

		RALVENIXGameConstants.GarageFromCarUnlock = true;
		// The garage is pointed at the index of the unlocked car.
		RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber;
		SceneManager.LoadScene ("Garage");
	}

	IEnumerator StartLevelDelayedMain ()
	{
		yield return new WaitForSeconds (0.01f);
		Application.LoadLevelAsync (0);
	}

	public void Home ()
	{
	}
}
