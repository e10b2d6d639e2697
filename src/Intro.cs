/*
 * Runs the title screen. Awake stores the UnlockEveryCar inspector flag in P31Prefs. Start logs a
 * start event and whether the device is online, and asks for Play Games sign-in if the player is
 * not signed in, the shared constants have not yet recorded a request, and a network is reachable.
 * Escape toggles the exit panel, and each toggle creates or destroys a MoPub banner chosen by
 * phone or tablet size, keeping isExitGamePopupActive in step with the panel. Button handlers go
 * to the ChapterSelect scene, close the panel, quit, or open a store page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class Intro : MonoBehaviour
{
	public GameObject exitGamePanel;
    public bool UnlockEveryCar;


	void Awake()
	{
        // Written in Awake so the value is stored before any Start in this scene runs, and it
        // overwrites the saved value every time this scene loads.
        P31Prefs.setBool("UnlockEveryCar", UnlockEveryCar);
	}

	// Use this for initialization
	void Start()
    {
        GAHelper.LogEvent("Start Game", "Tapped");
        GAHelper.LogRichEvent("Start Game");

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEvent("Internet ON", "Tapped");
        }
        else
        {
            GAHelper.LogEvent("Internet OFF", "Tapped");
        }

        // HasBeenAskedToLogin is set before the network check, so an offline launch still uses up
        // the single sign-in request until that flag is cleared.
        if(!PlayGameServices.isSignedIn() && !RALVENIXGameConstants.HasBeenAskedToLogin)
        {
            RALVENIXGameConstants.HasBeenAskedToLogin = true;

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                PlayGameServices.authenticate();
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape toggles the panel: an open panel is closed and its banner destroyed, while a
			// closed panel is opened with a top-center banner. Create and destroy must use the
			// same phone or tablet ID.
			if(exitGamePanel.activeInHierarchy)
			{
				RALVENIXGameConstants.isExitGamePopupActive = false;
				exitGamePanel.SetActive(false);
                if (DeviceSize.isPhone())
                {
                    MoPub.destroyBanner(RALVENIXGameConstants.mopubExitAdPhoneID);
                }
                else
                {
                    MoPub.destroyBanner(RALVENIXGameConstants.mopubExitAdTabID);
                }

            }
			else
			{
				RALVENIXGameConstants.isExitGamePopupActive = true;
				exitGamePanel.SetActive(true);
                if (DeviceSize.isPhone())
                {
                    MoPub.createBanner(RALVENIXGameConstants.mopubExitAdPhoneID, MoPubAdPosition.TopCenter);
                }
                else
                {
                    MoPub.createBanner(RALVENIXGameConstants.mopubExitAdTabID, MoPubAdPosition.TopCenter);
                }

            }
		}
	}

	public void TapToContinue()
	{
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene ("ChapterSelect");
	}

	/// <summary>
	/// Same teardown as the Escape close path in Update; keep the two in step so no banner outlives
	/// the panel.
	/// </summary>
	public void ExitGameNo()
	{
		RALVENIXGameConstants.isExitGamePopupActive = false;
		exitGamePanel.SetActive(false);
        if (DeviceSize.isPhone())
        {
            MoPub.destroyBanner(RALVENIXGameConstants.mopubExitAdPhoneID);
        }
        else
        {
            MoPub.destroyBanner(RALVENIXGameConstants.mopubExitAdTabID);
        }
    }

	public void ExitGameYes()
	{
		Application.Quit();
	}
		
	public void CharacterSelectContinue()
	{
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene ("ChapterSelect");
	}

	public void StaticExitAd()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ralnovan.highschooldt&hl=en");
		}
		else
		{
			EtceteraAndroid.showAlert( "NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}
}
