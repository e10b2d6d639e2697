/*
 * Keeps one instance alive across scene loads and holds game-wide state: static fields, plus
 * static properties backed by saved preferences (mostly P31Prefs, some PlayerPrefs) whose setters
 * save at once. The surviving instance's Awake loads the tilt sensitivity, caps the frame rate at
 * 30, counts the session, fills the speeds table, picks a quality level from system memory and
 * computes the screen diagonal in inches from Android display metrics. IsAndroidPhone and
 * androidDevType classify the device by that diagonal. Other members show Android alerts, the rate
 * prompt and additively loaded unlock notice scenes.
 */
using UnityEngine;
using Prime31;

public class GameConstants : MonoBehaviour {

	public enum Scenes {

		MAIN_MENU,
		LEVEL_SELECT,
		CAR_SELECT,
		MODE_SELECT,
        FREE,
        INTRO

	};

	public Scenes currentScene;

	public enum Modes {	

		Licence_test,	
		Parking_garage,
		Car_test,
		City_test,
		Snow,
		Rain,
		Road_Signs,
		Free,
        New_City1,
        New_City2,
        New_City3

	};

	public Modes currentMode;

	public enum Scenario {

		Night,
		Day,
		open,
        None
	}

	public Scenario currentScenario;

	public static int gamesPlayed = 0;
	public static int InterstitFreq = 3;

	/// <summary>
	/// Static handle to the surviving instance; null until some GameConstants has run Awake.
	/// </summary>
	public static GameConstants constants;

	public static bool isAndroidPhone = false;

	public static int themeNumber = 0;

	public static int money;

	public static int totalStars = 0;

	public static string AppId = "YOUR_APP_ID";

	public int isBannerFromServer = 1;


	void Awake()
	{
		// The first instance survives scene loads. Later copies are destroyed and skip the rest of
		// Awake.
		if (constants == null)
        {
            DontDestroyOnLoad(gameObject);
			constants = this;
		} else if (constants != this) {
            Destroy(gameObject);  
            return;
		}

        // Defaults to 3.0 on a fresh install, replacing the 1.0 the static field starts with.
        tiltSensitivity = P31Prefs.GetFloat("sensitivity",3.0f);



        Application.targetFrameRate = 30;

        // The session count is incremented once per launch.
        P31Prefs.SetInt("sessioncount", P31Prefs.GetInt("sessioncount",0) + 1);

        // 34 entries, so valid indices are 0 to 33; carSpeeds below has 33.
        speeds = new int[] {2,2,3,2,
                            4,3,4,4,
                            3,3,3,2,
                            2,3,5,5,
                            4,3,3,3,
                            4,3,4,3,
                            5,4,5,5,
                            3,5,5,5,
                            5,5
                            };


        // IsAndroidPhone fills screenWidth, screenHeight and androidDevSize as a side effect; the
        // end of Awake computes the same values again.
        isAndroidPhone = IsAndroidPhone();
        print ("degrading quality settings... --------------------------------------------->>>>>");
        // More than 1025 MB of system memory selects level 5 on devices and level 0 in the Windows
        // editor; 1025 MB or less selects level 0 everywhere. The true argument applies expensive
        // changes such as anti-aliasing immediately.
        if (SystemInfo.systemMemorySize > 1025)
        {
            if(Application.platform==RuntimePlatform.WindowsEditor)
            QualitySettings.SetQualityLevel(0, true);
            else
            QualitySettings.SetQualityLevel(5, true);
        }
        else
        {
            QualitySettings.SetQualityLevel(0, true);
        }

        // Pixels divided by dots per inch gives inches: 1080 px at 400 dpi is 2.7 in wide and 1920
        // px at 400 dpi is 4.8 in tall, a diagonal of about 5.5 in.
        screenWidth = (float)(DisplayMetricsAndroid.WidthPixels) / DisplayMetricsAndroid.XDPI;
        screenHeight = (float) (DisplayMetricsAndroid.HeightPixels) / DisplayMetricsAndroid.YDPI;
        androidDevSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2.0f) + Mathf.Pow(screenHeight, 2.0f));
    }



    /// <summary>
    /// The star balance; reads default to 0 and each assignment saves at once.
    /// </summary>
    public static int collectedStars
    {
        get { return P31Prefs.GetInt("coll stars", 0); }
        set { P31Prefs.SetInt("coll stars", value); PlayerPrefs.Save(); }
    }


    public static int OfferwallStars
    {
        get { return P31Prefs.GetInt("offerwall stars", 0); }
        set { P31Prefs.SetInt("offerwall stars", value); PlayerPrefs.Save(); }
    }


	[HideInInspector] public Vector3 playerPos, playerRot;
	[HideInInspector] public bool keepPlayerStats;

	[HideInInspector] public Vector3 cameraPos, cameraRot;
	[HideInInspector] public Vector3 playerVelocity;


	public static int popupNumber;


    /// <summary>
    /// Every read adds the plays counted in the static gameplayCount since the last read to the
    /// saved count, writes the sum back and starts gameplayCount again from zero.
    /// </summary>
    public int _gamePlayCount

    {
        get
        {
            // Example: saved 10 and gameplayCount 2 returns 12, stores 12 and leaves gameplayCount
            // at 0, so a second read with no new plays also returns 12.
            int savedGamePlayCount = P31Prefs.GetInt("gameplaycount", 0) + gameplayCount;
            gameplayCount = 0;
            P31Prefs.SetInt("gameplaycount", savedGamePlayCount);
            return savedGamePlayCount;
        }
    }


 

	private bool externalLinkclicked;

	void Start () {
	
		authenticated = false;

		// Overwrites "userid" with the device's unique identifier on every start.
		PlayerPrefs.SetString( "userid", SystemInfo.deviceUniqueIdentifier);
	}


    [HideInInspector] public int[] starsRequiredToUnlockCars;


    [HideInInspector] public int[] speeds;
    [HideInInspector] public int[] healths;

	void OnDisable()
	{
	}

    private bool authenticated = false;

	/// <summary>
	/// Only sets the flag; Start puts it back to false each time it runs.
	/// </summary>
	void playerAuthenticated()
	{
		if(!authenticated)
		{

			authenticated = true;
		}

	}

	void OnEnable()
	{
		externalLinkclicked = false;
	}


	/// <summary>
	/// externalLinkclicked is true while the app is unfocused and false once focus returns or the
	/// object is enabled.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (focus == false)
			externalLinkclicked = true;
		else
		{
			externalLinkclicked = false;

		}
	}

    public static int camCounter
    {
        get { return PlayerPrefs.GetInt("cam", 0); }
        set { PlayerPrefs.SetInt("cam", value); ; PlayerPrefs.Save(); }
    }

    public static int tempCamCounter
    {
        get { return PlayerPrefs.GetInt("tempcam", 0); }
        set { PlayerPrefs.SetInt("tempcam", value); ; PlayerPrefs.Save(); }
    }

    public static bool isReviveOn = false;


    public static int RewardedStars
    {
        get { return P31Prefs.GetInt("rewardedStars",5); }
        set { P31Prefs.SetInt("rewardedStars", value); PlayerPrefs.Save(); }
    }

    public static string feedbackstring
    {
        get { return PlayerPrefs.GetString("feedbacktext", "LIKE THE GAME?\nTELL US MORE!"); }
        set { PlayerPrefs.SetString("feedbacktext", value); PlayerPrefs.Save(); }
    }


    private static float screenWidth, screenHeight;
    public static double androidDevSize;


    /// <summary>
    /// Recomputes the diagonal and returns true at 6.0 inches or less, so the 5.5 in example above
    /// is a phone and 7.0 in is not; it overwrites the shared static size fields too.
    /// </summary>
    public static bool IsAndroidPhone()
    {


        screenWidth = (float)(DisplayMetricsAndroid.WidthPixels) / DisplayMetricsAndroid.XDPI;
        screenHeight = (float)(DisplayMetricsAndroid.HeightPixels) / DisplayMetricsAndroid.YDPI;
        androidDevSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2.0f) + Mathf.Pow(screenHeight, 2.0f));


        if(androidDevSize > 6.0)
        {
            return false;
        }
        else
        {
            return true;
        }

    }



    /// <summary>
    /// The saved defaults of 5 and 15 match the static fields starRespawnTime and
    /// starSelfDestructTime below, but they are separate stores and nothing here copies one into
    /// the other.
    /// </summary>
    public static int StarsRespawnTime
    {
        get { return P31Prefs.GetInt("starRespawn", 5); }
        set { P31Prefs.SetInt("starRespawn", value); PlayerPrefs.Save(); }
    }



    public static int StarSelfDestructTime
    {
        get { return P31Prefs.GetInt("starSelfDestruct", 15); }
        set { P31Prefs.SetInt("starSelfDestruct", value); PlayerPrefs.Save(); }
    }


    /// <summary>
    /// Reads the androidDevSize last computed without recomputing it. 7.0 gives "androidTAB7inches"
    /// and 10.1 gives "androidTAB10inches"; exactly 6.0 or 8.0, and anything 11.0 or more, fall to
    /// "checkforkindle", even though IsAndroidPhone counts 6.0 as a phone. Before any computation
    /// the size is 0, giving "androidPhone".
    /// </summary>
    public static string androidDevType()
    {
        if (androidDevSize > 6.0 && androidDevSize < 8.0)
        {
            return "androidTAB7inches";
        }
        else if (androidDevSize > 8.0 && androidDevSize < 11.0)
        {
            return "androidTAB10inches";
        }
        else if (androidDevSize < 6.0)
        {
            return "androidPhone";
        }
        else
        {
            return "checkforkindle";
        }
    }


    
    /// <summary>
    /// 33 entries; carSpeedsReverse has the same length and differs only at index 13 (1.40 instead
    /// of 1) and index 18 (1.50 instead of 1.10).
    /// </summary>
    [HideInInspector]
    public static float[] carSpeeds =  {1, 1, 1.30f, 1f,
                                        1.70f, 1.30f, 1.60f, 1.60f,
                                        1.10f, 1.40f, 1.30f, 1f,
                                        1f, 1f, 2f, 2f,                            
                                        1.50f, 1.10f, 1.10f, 1.30f,
                                        1.20f, 1.30f, 1.90f, 1f,                                   
                                        2f, 1.90f, 2.10f, 2.10f,
                                        1.20f, 2.50f, 2.50f, 2.50f,
                                        2.50f,                                      
                                    };

    [HideInInspector]
    public static float[] carSpeedsReverse =  {1, 1, 1.30f, 1f,
                                        1.70f, 1.30f, 1.60f, 1.60f,
                                        1.10f, 1.40f, 1.30f, 1f,
                                        1f, 1.40f, 2f, 2f,                            
                                        1.50f, 1.10f, 1.50f, 1.30f,
                                        1.20f, 1.30f, 1.90f, 1f,                                   
                                        2f, 1.90f, 2.10f, 2.10f,
                                        1.20f, 2.50f, 2.50f, 2.50f,
                                        2.50f,
                                    };


    public static int restartCount=0;
    public static int maxRestartForNextEnable = 1;

    public static int starRespawnTime = 5;
    public static int starSelfDestructTime = 15;

    public static int rewardedStars = 5;

    public static bool lowEnd = true;

    public static bool highEnd = true;
    public static int dynamicRateUs = 0;


	public static string fromScreen = string.Empty;
	public static bool showtick = false;
	public static string curentmode = string.Empty;

    

    public static float tiltSensitivity = 1.0f;



    public int isReviveOnFromServer = 1;
     
    private AsyncOperation loadLevl;

    public static bool isIntroStarted;

    public static bool isURLOpened;
    public static bool isBadgeClcked;

    public static bool comingFromCarUnlockPopUp = false;

    public static int carCounterOverride = 0;

    public static string feedback_string = string.Empty;
    public static int dynamic_ads = 0;

    private bool isIPhone4;


    public string _currentMode = string.Empty;


    private bool restoredItem = false;


    public static bool isRestoring=false;


    public static int citydamage = 0;
    public static int signaldemage = 0;


    public static int gameplayCount =0;

    public static string newCarAvailable = "You have unlocked a new car!";
    public static string newChapterAvailabel = "You have unlocked a new chapter!";

    public static string currentNotificationText = string.Empty;

    public static int instructor
    {
        get { return P31Prefs.GetInt("instructor", -1); }
        set { P31Prefs.SetInt("instructor", value); ; PlayerPrefs.Save(); }
    }


    /// <summary>
    /// When unreachable it shows the alert itself before returning false, so callers need not alert
    /// again.
    /// </summary>
    public static bool isNetConnected()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return false;
        }
        else
        {
            return true;
        }
    }
   
    

    public static bool homeFromLevelEnd = false;


    /// <summary>
    /// Stored as 1 or 0 and read as true only for 1; true by default.
    /// </summary>
    public static bool dynamic_rateus
    {
        get { return P31Prefs.GetInt("dynamic_rateus", 1) == 1; }
        set { P31Prefs.SetInt("dynamic_rateus", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    /// <summary>
    /// Marks "OnceRatePopedUp" before asking for the review.
    /// </summary>
    public static void ShowRateUsPopUp()
    {
        Prime31.P31Prefs.SetInt("OnceRatePopedUp", 1);
            Debug.Log("rate is pop up cam,e hehehehehe");
        Prime31.EtceteraAndroid.askForReview(0, 1, 24, "Enjoyed Playing High School Driving Test ?","Please rate us!",false);
    }

    public static bool isBannerOnFromBack
    {
        get { return PlayerPrefs.GetInt("BannerOnBack", 1) == 1; }
        set { PlayerPrefs.SetInt("BannerOnBack", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static bool ShowNewxCarBlip
    {
        get { return PlayerPrefs.GetInt("ShowNewxCarBlip", 0) == 1; }
        set { PlayerPrefs.SetInt("ShowNewxCarBlip", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static bool ShowNewChapterBlip
    {
        get { return PlayerPrefs.GetInt("ShowNewChapterBlip", 1) == 1; }
        set { PlayerPrefs.SetInt("ShowNewChapterBlip", value ? 1 : 0); PlayerPrefs.Save(); }
    }
    



    public static bool ComboPurchased
        {
        get { return Prime31.P31Prefs.GetInt("Combo", 0) == 1; }
        set { Prime31.P31Prefs.SetInt("Combo", value ? 1 : 0); PlayerPrefs.Save(); }
    }


    public void RestorePurchases()
    {
    }

    private void OnRestorePurchasesFailed(string errMessage)
    {
    }

    private void OnRestorePurchasesComplete()
    {
        Debug.Log("Store Kit : Restoring complete1");
    }

    private void ComboPurchaseSuccess()
    {
        GameConstants.ComboPurchased = true;
    }




    /// <summary>
    /// Requests the additive scene load, then stores the text in the static
    /// currentNotificationText, where it stays after this call returns.
    /// </summary>
    public void ShowNotification(string str)
	{
		Application.LoadLevelAdditive ("CarUnlocked");
		currentNotificationText = str;
	}

	public void ShowNotificationChapter(string str)
	{
		Application.LoadLevelAdditive ("ChapterUnlocked");
		currentNotificationText = str;
	}




    /// <summary>
    /// The only effect is the no-connection alert from isNetConnected when offline.
    /// </summary>
    public void OnGameCenter()
    {

        if (isNetConnected())
        {
        }
    }

}
