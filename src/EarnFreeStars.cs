/*
 * Drives the offers screen: Escape unloads the "Offers" scene after a 0.5 second Invoke delay, a
 * congrats popup shows an earned star count, and ShowAd either counts a watched ad in saved
 * preferences when the network is reachable or shows an Android no-connection alert.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EarnFreeStars : MonoBehaviour {
    

	private void Start ()
	{
		
		
	}


	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Invoke("CloseOffers",0.5f);
		}
	}

	public GameObject congratsPopUp;
	public Text starsText;

	public void CloseOffers()
	{
		SceneManager.UnloadScene("Offers");
	}

	public void ShowOffers()
	{   
		EtceteraAndroid.showAlert("NO INTERNET CONNECTION.","YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.","OK");
	}

	

	public void CloseThankYouPopUp()
	{
		congratsPopUp.SetActive(false);
	}

	public void ShowThankYou(int stars)
	{
		congratsPopUp.SetActive(true);
		starsText.text = "You have earned "+stars+" stars!";
	}

	
	// Ads Stuff

	public void ShowAd()
	{
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			// In the macOS editor each call adds 3 to the saved star total and refreshes the star
			// display if a UIManager exists, before the network check runs.
			GameConstants.collectedStars += 3;
			if(UIManager.ui != null)
			{
				UIManager.ui.UpdateStars();
			}
		}

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			Dictionary<string,string> evn = new Dictionary<string, string>();
			numOfAdsWatched++;
			evn.Add("Property", numOfAdsWatched.ToString());
		}
		else
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.","YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.","OK");
		}
	}

	public int numOfAdsWatched
	{
		get{ return PlayerPrefs.GetInt("numOfAdsWatched",0);}
		set{ PlayerPrefs.SetInt("numOfAdsWatched",value); PlayerPrefs.Save();}
	}

	

}
