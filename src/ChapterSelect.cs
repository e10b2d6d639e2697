/*
 * Runs a chapter-select menu screen. Start syncs the coin label, picks a current car on first run,
 * may show a location-permission popup, loads cached promo images and can open the free-drive
 * panel at once. Button handlers either load another scene or open one of several popups. The
 * popups gate challenge mode and two free-drive cities behind a coin price or, for cities, level
 * progress. freedrivecity holds the last city button pressed, so the shared unlock, later and
 * congrats handlers act on that city. Spending coins writes the reduced balance to prefs and sets
 * an unlock flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ChapterSelect : MonoBehaviour
{
    public Text coinBalance;
    public GameObject permissionPopup;
    /// <summary>
    /// Static, so it keeps its value across scene reloads within one process; the rationale branch
    /// in Start can therefore show the popup at most once per run.
    /// </summary>
    public static bool HasAskedForPermission = false;
    public Image CharacterImginPermission;

    public Button PromoBtn_1;
    public Button PromoBtn_2;
    public Button PromoBtn_3;

    Sprite happyFace;

    public GameObject FreeDriveLockedPopUp;
    public GameObject FreeDriveUnLockedPopUp;
    public GameObject CongratsPopUp;

    public GameObject ChallengeLockedPopUp;
    public GameObject ChallengeUnLockedPopUp;
    public GameObject ChallengeCongratsPopUp;

    /// <summary>
    /// Receives the locked free-drive message built in OpenFreeDrive_W or OpenFreeDrive_NY, naming
    /// the city's coin price and level requirement.
    /// </summary>
    public Text totalCoins;
    /// <summary>
    /// Receives the "You only have N coins." line when challenge mode is locked and the balance is
    /// below the price.
    /// </summary>
    public Text totalCoinsChallenge;
    public Text freeDriveCoinsUnlock;
    public Text freeDriveUnlockText;
    public Text congratsText;

    /// <summary>
    /// Hidden by UnlockNowUnlocked once either city is unlocked with the unlock popup.
    /// </summary>
    public Text FreeDriveRequiredCoins;
    public Text ChallengeRequiredCoins;

    /// <summary>
    /// Holds the first instance whose Awake ran; later instances leave it unchanged.
    /// </summary>
    public static ChapterSelect _inst;


    /// <summary>
    /// Opened by OpenFreeDrive when online; may be left unassigned, which the null check there
    /// allows.
    /// </summary>
    public GameObject TimePanel;
    public GameObject ProfilePanel;

    //Cross Promotion
    public UnityEngine.UI.RawImage alsoPlayImg01;
    public UnityEngine.UI.RawImage alsoPlayImg02;
    public UnityEngine.UI.RawImage alsoPlayImg03;
    public UnityEngine.UI.RawImage alsoPlayImg04;

    public GameObject updateGamePopup;
    public GameObject NoInternetPopup;

    public Text FreedriveCoinValue_W;
    public Text FreedriveCoinValue_NY;
    /// <summary>
    /// Either "W" or "NY". It defaults to "W", so the shared popup handlers act on Washington if
    /// they run before any city button has been pressed.
    /// </summary>
    private string freedrivecity = "W";

    void Awake()
    {
        if (_inst == null)
            _inst = this;
    }

    void Start()
    {

        // Runs first, so the update popup can appear before the permission popup is considered.
        ShowUpdatePopup();

        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
        // Only the key's presence matters, not its stored value. While the key is absent, the
        // challenge price label is shown.
        if (!PlayerPrefs.HasKey("IsChallengeUnlocked"))
        {
            ChallengeRequiredCoins.gameObject.SetActive(true);
            ChallengeRequiredCoins.text = RALVENIXGameConstants.UnlockChallenges_Coins.ToString();
        }
        else
        {
            ChallengeRequiredCoins.gameObject.SetActive(false);
        }

        string name = RALVENIXGameConstants.CurrentlyChosenCharacter;
        // Runs only when no current car is stored. It picks the car whose _CarNumbInGarage is 1,
        // and because the loop never breaks, the last such car wins if several match.
        if (!PlayerPrefs.HasKey("CurrentCar"))
        {
			for(int i =0;i<CarDynamicData.carDynamicData.DynamicCars.Length;i++)
			{
				if(CarDynamicData.carDynamicData.DynamicCars[i]._CarNumbInGarage==1)
				{
                    Prime31.P31Prefs.SetString("CurrentCar",CarDynamicData.carDynamicData.DynamicCars[i]._CarName);
					Debug.Log("CurrentCar "+Prime31.P31Prefs.GetString("CurrentCar"));
				}
			}

            PlayerPrefs.Save();
            RALVENIXGameConstants.Last_Current_Index = 0;

        }

        // permissionRequested is true when the permission is not yet granted.
        string locationPermission = "android.permission.ACCESS_COARSE_LOCATION";
        bool permissionRequested = !Prime31.EtceteraAndroid.checkSelfPermission(locationPermission);
        // First branch: the permission is not granted and has never been asked about. The
        // persisted LocationPermissionAsked key stops this branch from firing on any later launch.
        if (permissionRequested && !PlayerPrefs.HasKey("LocationPermissionAsked"))
        {
            GAHelper.LogEvent("Permission popup", "Tapped");
            PlayerPrefs.SetInt("LocationPermissionAsked", 1);
            HasAskedForPermission = true;
            permissionPopup.SetActive(true);
        }
        else if (permissionRequested &&
          Prime31.EtceteraAndroid.shouldShowRequestPermissionRationale(locationPermission)
          && HasAskedForPermission == false)
        {
            GAHelper.LogEvent("Permission popup", "Tapped");
            HasAskedForPermission = true;
            permissionPopup.SetActive(true);
        }

        // A Pause scene can still be loaded additively when this screen opens; it is unloaded here
        // so its objects do not remain.
        if (GetLoadedSceneByName("Pause"))
        {
            SceneManager.UnloadScene("Pause");
            Time.timeScale = 1f;
        }
        // Time scale is reset whether or not a Pause scene was found, so the menu never stays
        // frozen at 0.
        Time.timeScale = 1f;

        // Each promo slot is read from its cached file only when its loaded flag is set. If a flag
        // is set but the file is missing, ReadAllBytes throws and the rest of Start does not run.
        // LoadImage resizes the 250x250 texture to the decoded image's own size.
        if (DynamicAlsoPlay.AlsoPlay_1_Loaded)
        {
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/alsoPlayImg_1.alsoplay");
            Texture2D tex = new Texture2D(250, 250, TextureFormat.ARGB32, false);
            tex.LoadImage(fileData);
            alsoPlayImg01.texture = tex;
        }
        if (DynamicAlsoPlay.AlsoPlay_2_Loaded)
        {
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/alsoPlayImg_2.alsoplay");
            Texture2D tex = new Texture2D(250, 250, TextureFormat.ARGB32, false);
            tex.LoadImage(fileData);
            alsoPlayImg02.texture = tex;
        }
        if (DynamicAlsoPlay.AlsoPlay_3_Loaded)
        {
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/alsoPlayImg_3.alsoplay");
            Texture2D tex = new Texture2D(250, 250, TextureFormat.ARGB32, false);
            tex.LoadImage(fileData);
            alsoPlayImg03.texture = tex;
        }
        if (DynamicAlsoPlay.AlsoPlay_4_Loaded)
        {
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/alsoPlayImg_4.alsoplay");
            Texture2D tex = new Texture2D(250, 250, TextureFormat.ARGB32, false);
            tex.LoadImage(fileData);
            alsoPlayImg04.texture = tex;
        }

        // The flag is cleared before OpenFreeDrive runs, so a later visit to this scene does not
        // reopen the panel.
        if (RALVENIXGameConstants.ChapterSelectFromFDPopup)
        {
            RALVENIXGameConstants.ChapterSelectFromFDPopup = false;
            OpenFreeDrive();
        }
    }

    /// <summary>
    /// Hides the custom explanation popup, then requests the native permission half a second later.
    /// Invoke finds the method by its string name, so renaming ShowNativePermissionPopup breaks
    /// this call without a compile error.
    /// </summary>
    public void RequestPermission()
    {
        permissionPopup.SetActive(false);
        Invoke("ShowNativePermissionPopup", 0.5f);
    }

    void ShowNativePermissionPopup()
    {
        string[] permission = new string[1];
        permission[0] = "android.permission.ACCESS_COARSE_LOCATION";
        Prime31.EtceteraAndroid.requestPermissions(permission, 575757);
    }

    void Update()
    {
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
    }

    /// <summary>
    /// Scans every currently loaded scene with an exact, case-sensitive name match and returns
    /// false when none match.
    /// </summary>
    public bool GetLoadedSceneByName(string name)
    {
        for (int I = 0; I < SceneManager.sceneCount; I++)
        {
            Scene scene = SceneManager.GetSceneAt(I);
            if (scene.name == name)
            {
                return true;
            }
        }
        return false;

    }
    /// <summary>
    /// The pivot is the sprite's centre. Resources.Load returns null for a missing name, and
    /// texture.width would then throw.
    /// </summary>
    Sprite GetSpriteFromResources(string name)
    {
        Texture2D texture = Resources.Load(name) as Texture2D;
        // The rect spans the whole texture. With 100 pixels per unit, a 200x200 texture becomes a
        // sprite 2 world units wide.
        Sprite image = Sprite.Create(texture,
                new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f), 100);

        return image;
    }

    /// <summary>
    /// Sets the static game state and mode, then loads LevelSelect in single mode, which replaces
    /// this scene.
    /// </summary>
    public void OpenCityDrive()
    {

        GAHelper.LogEvent("Select DP ", "Tapped");
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
        RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
        SceneManager.LoadScene("LevelSelect");
    }

    public void OpenTrumpets()
    {
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
        RALVENIXGameConstants.gameModePF = GameModePF.TRUMPETS;
        SceneManager.LoadScene("LevelSelect_Trumpets");
    }

    /// <summary>
    /// Once IsChallengeUnlocked exists, the button goes straight to the challenge level select.
    /// Before that it shows one of two popups, and the other is hidden so both are never visible
    /// together.
    /// </summary>
    public void OpenChallenge()
    {
        if (!PlayerPrefs.HasKey("IsChallengeUnlocked"))
        {
            // Uses >=, so a balance equal to the price already counts as enough. For example,
            // balance 500 and price 500 show the unlock popup.
            if (ScoreManager.GetCoinBalance() >= RALVENIXGameConstants.UnlockChallenges_Coins) //can unlock
            {
                ChallengeUnLockedPopUp.SetActive(true);
                ChallengeLockedPopUp.SetActive(false);
            }
            else
            {
                ChallengeLockedPopUp.SetActive(true);
                ChallengeUnLockedPopUp.SetActive(false);
                totalCoinsChallenge.text = "You only have " + ScoreManager.GetCoinBalance().ToString() + " coins.";
            }
        }
        else
        {
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.gameModePF = GameModePF.CHALLENGE;
            SceneManager.LoadScene("LevelSelect_Challenge");
        }
    }

    //Free Drive
    public void OpenFreeDrive()
    {
        // When offline it shows NoInternetPopup and returns before the panel opens and before the
        // analytics event is logged.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoInternetPopup.SetActive(true);
            return;
        }
        if (TimePanel != null)
        {
            TimePanel.gameObject.SetActive(true);
        }
        GAHelper.LogEvent("Select FD", "Tapped");

    }
    /// <summary>
    /// Coins are checked before level progress, so a player who meets both conditions still gets
    /// the paid unlock popup. The level route unlocks at no cost and starts the city at once.
    /// </summary>
    public void OpenFreeDrive_W()
    {
        freedrivecity = "W";
        if (!RALVENIXGameConstants.FreeDriveUnlocked_W)
        {
            int lastLevel = 0;
            // lastUnlockedLevel is stored as a string. If it cannot be parsed, TryParse leaves
            // lastLevel at 0 and the level route cannot succeed.
            int.TryParse(RALVENIXGameConstants.lastUnlockedLevel, out lastLevel);
            Debug.Log("LastLevel " + lastLevel);
            // Uses strict >, so a balance equal to the price falls through to the level check. For
            // example, price 1000 and balance 1000 do not show the unlock popup.
            if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockFreeDrive_Coins_W)
            {
                freeDriveUnlockText.text = "You have enough coins to unlock Washington";
                freeDriveCoinsUnlock.text = "Unlock this with " + RALVENIXGameConstants.UnlockFreeDrive_Coins_W.ToString() + " Coins";
                FreeDriveUnLockedPopUp.SetActive(true);
                FreeDriveLockedPopUp.SetActive(false);
            }
            else if (lastLevel >= (RALVENIXGameConstants.UnlockFreeDrive_Level_W + 1))
            {
                RALVENIXGameConstants.FreeDriveUnlocked_W = true;
                StartFreeModeScene("washington");
                GAHelper.LogEvent("Select FD - W", "Tapped");
            }
            else
            {
                FreeDriveLockedPopUp.SetActive(true);
                FreeDriveUnLockedPopUp.SetActive(false);
                totalCoins.text = "Unlock Washington with " + RALVENIXGameConstants.UnlockFreeDrive_Coins_W + " coins" + "\n" + "or" + "\n" + "Complete " + RALVENIXGameConstants.UnlockFreeDrive_Level_W + " Levels of " + "\n" + "Driving President Chapter";
                GAHelper.LogEvent("Unlock Free Mode - W - Locked Shown", "Tapped");
            }
        }
        else
        {
            print("added loading scene");
            StartFreeModeScene("washington");
            GAHelper.LogEvent("Select FD - W", "Tapped");
        }
    }
    /// <summary>
    /// Same decision order as OpenFreeDrive_W, using the New York price, level threshold and unlock
    /// flag.
    /// </summary>
    public void OpenFreeDrive_NY()
    {
        freedrivecity = "NY";
        if (!RALVENIXGameConstants.FreeDriveUnlocked_NY)
        {
            int lastLevel = 0;
            int.TryParse(RALVENIXGameConstants.lastUnlockedLevel, out lastLevel);
            Debug.Log("LastLevel " + lastLevel);
            if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockFreeDrive_Coins_NY)
            {
                freeDriveUnlockText.text = "You have enough coins to unlock New York";
                freeDriveCoinsUnlock.text = "Unlock this with " + RALVENIXGameConstants.UnlockFreeDrive_Coins_NY.ToString() + " Coins";
                FreeDriveUnLockedPopUp.SetActive(true);
                FreeDriveLockedPopUp.SetActive(false);
            }
            else if (lastLevel >= (RALVENIXGameConstants.UnlockFreeDrive_Level_NY + 1))
            {
                RALVENIXGameConstants.FreeDriveUnlocked_NY = true;
                StartFreeModeScene("newyork");
                GAHelper.LogEvent("Select FD - NY", "Tapped");
            }
            else
            {
                FreeDriveLockedPopUp.SetActive(true);
                FreeDriveUnLockedPopUp.SetActive(false);
                totalCoins.text = "Unlock New York with " + RALVENIXGameConstants.UnlockFreeDrive_Coins_NY + " coins" + "\n" + "or" + "\n" + "Complete " + RALVENIXGameConstants.UnlockFreeDrive_Level_NY + " Levels of " + "\n" + "Driving President Chapter";
                GAHelper.LogEvent("Unlock Free Mode - NY - Locked Shown", "Tapped");
            }
        }
        else
        {
            print("added loading scene");
            StartFreeModeScene("newyork");
            GAHelper.LogEvent("Select FD - NY", "Tapped");
        }
    }
    public void OpenFreeDriveOld()
    {
    }



    /// <summary>
    /// Any city other than "washington" is logged as New York. The Loading scene is added on top of
    /// this one, and the coroutine is started by its string name, so renaming StartSceneCo breaks
    /// it without a compile error.
    /// </summary>
    public void StartFreeModeScene(string city)
    {
        if (city == "washington")
        {
            GAHelper.LogEvent("Select FD - W", "Tapped");
        }
        else
        {
            GAHelper.LogEvent("Select FD - NY", "Tapped");
        }
        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        StartCoroutine("StartSceneCo", city);
    }
    /// <summary>
    /// The short wait gives the additively loaded Loading scene time to activate before the
    /// single-mode load below replaces every open scene.
    /// </summary>
    IEnumerator StartSceneCo(string city)
    {
        yield return new WaitForSeconds(0.1f);
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
        RALVENIXGameConstants.gameModePF = GameModePF.FREE_DRIVE;
        RALVENIXGameConstants.freeDriveCity = city;
        if (city == "newyork")
        {
            // Random.Range with int arguments excludes the upper bound, so the value is 0 or 1 and
            // picks one of the two map variants.
            int randomeMap = UnityEngine.Random.Range(0, 2);
            if (randomeMap == 0)
            {
                // The map loads in single mode and replaces all scenes, including this menu; the
                // level logic scene is then layered on top additively.
                SceneManager.LoadScene("roadsigns");
            }
            else
            {
                SceneManager.LoadScene("roadsigns_dusk");
            }
            SceneManager.LoadScene("Level_free_Roadsigns", LoadSceneMode.Additive);
        }
        else if (city == "washington")
        {
            SceneManager.LoadScene("WhiteHouse");
            SceneManager.LoadScene("Level_free_Washington", LoadSceneMode.Additive);
        }
    }


    /// <summary>
    /// Loads the store additively, so this menu stays loaded beneath it.
    /// </summary>
    public void OpenStore()
    {
        GAHelper.LogEvent("Open Store", "Source", "Chapter Select", 1L);
        RALVENIXGameConstants.gameState = GameStates.STORE;
        SceneManager.LoadScene("Store", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Sets GarageFromChapterSelect before the single-mode load replaces this scene.
    /// </summary>
    public void Garage()
    {
        RALVENIXGameConstants.GarageFromChapterSelect = true;
        GAHelper.LogEvent("Open Garage", "Source", "Chapter Select", 1L);
        RALVENIXGameConstants.gameState = GameStates.GARAGE;
        SceneManager.LoadScene("Garage");
    }

    public void OpenProfile()
    {
        GAHelper.LogEvent("My Profile", "Tapped");
    }
    /// <summary>
    /// Offline, it shows a native alert. Online but not signed in, it starts sign-in instead of
    /// showing achievements, so the list appears only on a call made while authenticated.
    /// </summary>
    public void OpenAchievement()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GameServicesHelper.isAuthenticated())
            {
                GameServicesHelper.showAchievements();
            }
            else
            {
                GameServicesHelper.SignIn(true);
            }
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    /// <summary>
    /// Loads Settings additively on top of this menu.
    /// </summary>
    public void OpenSettings()
    {
        GAHelper.LogEvent("Select Settings", "Source", "Home Screen", 1L);
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    public void BacktoIntro()
    {
        RALVENIXGameConstants.gameState = GameStates.INTRO;
        SceneManager.LoadScene("Intro");
    }

    //Interstitial

    public void Request()
    {
        print("Request Interstitial");
    }

    public void Show()
    {
        print("Show Interstitial");
    }


    public void ChallengeLaterUnlocked()
    {
        ChallengeUnLockedPopUp.SetActive(false);
    }

    /// <summary>
    /// Reaches here only through the popup that OpenChallenge shows when balance &gt;= price, so
    /// the price is deducted without checking again. For example, balance 1200 and price 500 leave
    /// 700.
    /// </summary>
    public void ChallengeUnlockNowUnlocked()
    {
        Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockChallenges_Coins);
        // TotalCreditsUsed is a running total across all purchases, and it is what the following
        // event reports.
        RALVENIXGameConstants.TotalCreditsUsed += RALVENIXGameConstants.UnlockChallenges_Coins;

        GAHelper.LogEvent("Total Coins Used ", "Coins", RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1L);
        Prime31.P31Prefs.setBool("IsChallengeUnlocked", true);
        PlayerPrefs.Save();
        ChallengeUnLockedPopUp.SetActive(false);
        ChallengeLockedPopUp.SetActive(false);
        ChallengeCongratsPopUp.SetActive(true);
        // Refreshed at once so the label matches in this frame; Update would otherwise change it
        // on the next frame.
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

    }

    public void ChallengeLaterLocked()
    {
        ChallengeLockedPopUp.SetActive(false);
    }

    public void ChallengeLaterCongrats()
    {
        ChallengeCongratsPopUp.SetActive(false);
    }
    public void ChallengeDriveNowCongrats()
    {
        ChallengeCongratsPopUp.SetActive(false);

        print("added loading scene");
        RALVENIXGameConstants.gameModePF = GameModePF.CHALLENGE;

        SceneManager.LoadScene("LevelSelect_Challenge");
    }

    /// <summary>
    /// freedrivecity decides which city appears in the event name.
    /// </summary>
    public void LaterUnlocked()
    {
        FreeDriveUnLockedPopUp.SetActive(false);

        GAHelper.LogEvent("Unlock Free Mode " + freedrivecity + " - Locked Shown", "Later");

    }

    public void UnlockNowUnlocked()
    {
        // The tag is "Bought" when purchased coins reach the Washington price, otherwise "Earned",
        // and that comparison is made for either city. For example, 300 purchased coins against a
        // price of 1000 give "Earned".
        string BoughtorEarned = "Bought";
        if (ScoreManager.GetCoinBalancePurchased() >= RALVENIXGameConstants.UnlockFreeDrive_Coins_W)
        {
            BoughtorEarned = "Bought";
        }
        else
        {
            BoughtorEarned = "Earned";
        }
        if (freedrivecity == "W")
        {
            // The charge is skipped only when lastUnlockedLevel equals UnlockFreeDrive_Level_W + 1
            // as text. With Level_W at 5, "6" skips the charge, while "7" is still charged.
            if (RALVENIXGameConstants.lastUnlockedLevel != (RALVENIXGameConstants.UnlockFreeDrive_Level_W + 1).ToString())
            {
                Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFreeDrive_Coins_W);
                RALVENIXGameConstants.TotalCreditsUsed += RALVENIXGameConstants.UnlockFreeDrive_Coins_W;
                GAHelper.LogEvent("Unlock Free Drive - W ", BoughtorEarned + " Coins", RALVENIXGameConstants.UnlockFreeDrive_Coins_W.ToString(), 1L);
                GAHelper.LogEvent("Spend Coins ", "FD - W " + BoughtorEarned, RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1L);

            }
            GAHelper.LogEvent("Unlock Free Drive - W", "Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel, 1L);
            GAHelper.LogEvent("Unlock Free Mode - W - Locked Shown", "Unlock Now");
            congratsText.text = "You have unlocked the Washington.";
            RALVENIXGameConstants.FreeDriveUnlocked_W = true;
        }
        else
        {
            // Same text comparison as Washington, using the New York level threshold and price.
            if (RALVENIXGameConstants.lastUnlockedLevel != (RALVENIXGameConstants.UnlockFreeDrive_Level_NY + 1).ToString())
            {
                Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFreeDrive_Coins_NY);
                RALVENIXGameConstants.TotalCreditsUsed += RALVENIXGameConstants.UnlockFreeDrive_Coins_NY;
                GAHelper.LogEvent("Unlock Free Drive - NY ", BoughtorEarned + " Coins", RALVENIXGameConstants.UnlockFreeDrive_Coins_NY.ToString(), 1L);
                GAHelper.LogEvent("Spend Coins ", "FD - NY " + BoughtorEarned, RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1L);
            }
            GAHelper.LogEvent("Unlock Free Drive - NY", "Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel, 1L);
            GAHelper.LogEvent("Unlock Free Mode - NY - Locked Shown", "Unlock Now");
            congratsText.text = "You have unlocked the New York.";
            RALVENIXGameConstants.FreeDriveUnlocked_NY = true;
        }

        // FindObjectsOfType returns only active FreeDriveUpdate objects; each is told to refresh
        // its lock display after the flag changes. The if (panel) check uses Unity's overloaded
        // bool to skip destroyed objects.
        var freeDrivePanels = FindObjectsOfType<FreeDriveUpdate>();
        foreach (var panel in freeDrivePanels)
        {
            if (panel)
            {
                panel.UpdateLockPatch();
            }
        }
        FreeDriveUnLockedPopUp.SetActive(false);
        FreeDriveLockedPopUp.SetActive(false);
        CongratsPopUp.SetActive(true);
        FreeDriveRequiredCoins.gameObject.SetActive(false);
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
    }

    /// <summary>
    /// Closes the locked popup and logs "Later" under the city that was last selected.
    /// </summary>
    public void LaterLocked()
    {
        FreeDriveLockedPopUp.SetActive(false);

        GAHelper.LogEvent("Unlock Free Mode " + freedrivecity + " - Locked Shown", "Later");

    }
    /// <summary>
    /// All six unlock popups are closed before the store opens on top, so none remain visible when
    /// the store is closed.
    /// </summary>
    public void StoreLocked()
    {
        FreeDriveUnLockedPopUp.SetActive(false);
        FreeDriveLockedPopUp.SetActive(false);
        CongratsPopUp.SetActive(false);
        ChallengeUnLockedPopUp.SetActive(false);
        ChallengeLockedPopUp.SetActive(false);
        ChallengeCongratsPopUp.SetActive(false);
        OpenStore();
        GAHelper.LogEvent("Unlock Free Mode " + freedrivecity + "- Locked Shown", "Buy Coins");
    }

    /// <summary>
    /// Closes the congratulations popup and logs "Later" for the city that was just unlocked.
    /// </summary>
    public void LaterCongrats()
    {
        CongratsPopUp.SetActive(false);

        GAHelper.LogEvent("Unlocked Free Mode " + freedrivecity, "Later");


    }
    /// <summary>
    /// freedrivecity "W" maps to "washington"; any other value maps to "newyork".
    /// </summary>
    public void DriveNowCongrats()
    {
        CongratsPopUp.SetActive(false);
        print("added loading scene");
        GAHelper.LogEvent("Select Free Ride " + freedrivecity, "Tapped");
        GAHelper.LogEvent("Unlocked Free Mode " + freedrivecity, "Drive Now");
        if (freedrivecity == "W")
        {

            StartFreeModeScene("washington");
        }
        else
        {
            StartFreeModeScene("newyork");
        }
    }
    /// <summary>
    /// Opens the link saved under the slot's pref key, or the built-in fallback when the key is
    /// absent. The image-URL event is sent only when a saved link exists, because GetString without
    /// a default returns an empty string for a missing key.
    /// </summary>
    public void promoClick1()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_1", "https://play.google.com/store/apps/details?id=com.ralnovan.drivingacademy&referrer=utm_source%3Dalso_play%26utm_campaign%3Din_DPT"));
            if (PlayerPrefs.GetString("also_play_click_url_1") != "")
            {
                GAHelper.LogEvent("Cross promotion - 1", "Image URL", PlayerPrefs.GetString("also_play_click_url_1"), 1L);
            }
            GAHelper.LogEvent("Cross promotion - 1", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 1", "Day", DateMaster.instance.returnDays().ToString(), 1L);
            // The level is reported with a fixed "DP 1-" prefix before lastUnlockedLevel.
            GAHelper.LogEvent("Cross promotion - 1", "Last unlocked level", "DP 1-" + RALVENIXGameConstants.lastUnlockedLevel, 1L);
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    /// <summary>
    /// Same flow as promoClick1, using slot 2's pref key, fallback link and event names.
    /// </summary>
    public void promoClick2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_2", "https://play.google.com/store/apps/details?id=com.ralnovan.highschooldt&referrer=utm_source%3Dalso_play%26utm_campaign%3DHSDT_in_DPT"));
            if (PlayerPrefs.GetString("also_play_click_url_2") != "")
            {
                GAHelper.LogEvent("Cross promotion - 2", "Image URL", PlayerPrefs.GetString("also_play_click_url_2"), 1L);
            }
            GAHelper.LogEvent("Cross promotion - 2", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 2", "Day", DateMaster.instance.returnDays().ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 2", "Last unlocked level", "DP 1-" + RALVENIXGameConstants.lastUnlockedLevel, 1L);
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    /// <summary>
    /// Same flow as promoClick1, using slot 3's pref key, fallback link and event names.
    /// </summary>
    public void promoClick3()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_3", "https://play.google.com/store/apps/details?id=com.ralnovan.parkingfrenzy&referrer=utm_source%3Dcross_pns%26utm_campaign%3DPF_in_DPT"));
            if (PlayerPrefs.GetString("also_play_click_url_3") != "")
            {
                GAHelper.LogEvent("Cross promotion - 3", "Image URL", PlayerPrefs.GetString("also_play_click_url_3"), 1L);
            }
            GAHelper.LogEvent("Cross promotion - 3", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 3", "Day", DateMaster.instance.returnDays().ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 3", "Last unlocked level", "DP 1-" + RALVENIXGameConstants.lastUnlockedLevel, 1L);
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Same flow as promoClick1, using slot 4's pref key, fallback link and event names.
    /// </summary>
    public void promoClick4()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_4", "https://play.google.com/store/apps/details?id=com.ralnovan.conceptcars&referrer=utm_source%3Dalso_play%26utm_campaign%3DCC_in_DPT"));
            if (PlayerPrefs.GetString("also_play_click_url_4") != "")
            {
                GAHelper.LogEvent("Cross promotion - 4", "Image URL", PlayerPrefs.GetString("also_play_click_url_4"), 1L);
            }
            GAHelper.LogEvent("Cross promotion - 4", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 4", "Day", DateMaster.instance.returnDays().ToString(), 1L);
            GAHelper.LogEvent("Cross promotion - 4", "Last unlocked level", "DP 1-" + RALVENIXGameConstants.lastUnlockedLevel, 1L);
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Logs the tap, opens the app's listing through a market: URI on the device's store app, then
    /// closes the popup.
    /// </summary>
    public void UpdateNow()
    {
        GAHelper.LogEvent("Update Popup Shown", "Now", "tap", 1L);
        Application.OpenURL("market://details?id=com.ralnovan.drivingpresidenttrump");
        updateGamePopup.SetActive(false);
    }
    /// <summary>
    /// Shows only while the running version is below the latest known version and the popup has
    /// been shown fewer than 3 times. The counter rises on each showing, so with a counter of 2 it
    /// shows once more, reaches 3, and later calls skip it.
    /// </summary>
    public void ShowUpdatePopup()
    {
        Debug.Log("Update " + RALVENIXGameConstants.ApplicationVersion() + " " + RALVENIXGameConstants.LatestAppVersion + " " + RALVENIXGameConstants.TimesUpdatePopupShown);
        if (RALVENIXGameConstants.ApplicationVersion() < RALVENIXGameConstants.LatestAppVersion && RALVENIXGameConstants.TimesUpdatePopupShown < 3)
        {
            updateGamePopup.SetActive(true);
            RALVENIXGameConstants.TimesUpdatePopupShown++;
            GAHelper.LogEvent("Update Popup Shown", "Tapped");
        }
    }
    /// <summary>
    /// Logs the choice and closes the popup; TimesUpdatePopupShown is left unchanged.
    /// </summary>
    public void UpdateLater()
    {
        GAHelper.LogEvent("Update Popup Shown", "Later", "tap", 1L);
        updateGamePopup.SetActive(false);
    }
}
