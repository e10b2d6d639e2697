/*
 * Runs the level select screen for three game modes. Awake may add the DailyReward scene and
 * starts loading level data. Start counts unlocked levels per mode from P31Prefs and scrolls the
 * level strip so the newest unlocked levels are in view. StartLevel parses the level name, applies
 * a grace-play network check and adds the Loading scene. A coroutine then waits 0.1 seconds,
 * replaces every scene with an environment scene and adds the level scene on top. Other handlers
 * open the store, garage, settings or chapter select, and Update keeps the coin label and car blip
 * current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Prime31;

using System.Collections;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{

	public  Text coinBalance;

	public GameObject CarUnlockBlip;

	public Image CarOnGarageBtn;

    private int cityDrivingUnlockLevelCount;
    private int challengeUnlockLevelCount;
    private int trumpetsUnlockLevelCount;

    public GameObject chapterIntroPanel;

    public GameObject requiredCarLevelPanel;
    public Text requiredCarText;

    public GameObject levelCarUnlockedPanel;
    public Text unlockedCarText;

    private bool islevelCarUnlocked;

    string tempLevelNo;

    string Trumpet_LevelScene;
    string Trumpet_EnvironmentScene;


	public GameObject noInternetPopup;
	// Use this for initialization

	void Awake()
	{
        // A currentDay below 30 adds the DailyReward scene on top of this one, and that includes
        // the default 0 returned when the key is missing.
        if (PlayerPrefs.GetInt("currentDay") < 30)
        {
            SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive);
        }

        // Cleared before loading so a true value left over from an earlier visit to this screen
        // does not carry over.
        RALVENIXGameConstants.isLevelDynamicDataLoaded = false;
        LoadDynamicData.dynamicData.LoadLevelData();
    }

    void Start ()
    {
        coinBalance.text = ScoreManager.GetCoinBalance().ToString ();
        // Integer Random.Range excludes its upper bound, so this picks a Resources texture named 1
        // to 6. If the texture is missing, GetSpriteFromResources throws when it reads t.width.
        CarOnGarageBtn.sprite = GetSpriteFromResources (UnityEngine.Random.Range (1, 7).ToString  ());

		// An open Pause scene is unloaded and the time scale restored; timeScale is then set to 1
		// again on every entry.
		if (GetLoadedSceneByName ("Pause")) {
			SceneManager.UnloadScene ("Pause");
			Time.timeScale = 1;
		}

		Time.timeScale = 1;



        // The three loops check levels 1 to 80 for city driving, 1 to 25 for challenge and 1 to 10
        // for trumpets. Each count adds 1 per level whose unlock key holds 1, and a missing key
        // counts as 0.
        for (int i = 1; i < 81; i++)
        {
            if(P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_"+i, 0) == 1)
            {
                cityDrivingUnlockLevelCount++;
                Debug.Log("cityDrivingLevelCount "+ cityDrivingUnlockLevelCount);
            }
        }

        for (int i = 1; i < 26; i++)
        {
            if (P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_2_" + i, 0) == 1)
            {
                challengeUnlockLevelCount++;
                Debug.Log("challengeLevelCount " + challengeUnlockLevelCount);
            }
        }

        for (int i = 1; i < 11; i++)
        {
            if (P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_T_" + i, 0) == 1)
            {
                trumpetsUnlockLevelCount++;
                Debug.Log("trumpetsUnlockLevelCount " + trumpetsUnlockLevelCount);
            }
        }

        // Each mode turns its unlocked count into an x offset. Below a threshold the strip stays
        // at its start. In a middle band it shifts 85 units left for each level past the fourth.
        // Near the end it snaps to the far edge. Example: 20 city levels give 3211.236 - (16 * 85)
        // = 1851.236.
        if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
        {
            if (cityDrivingUnlockLevelCount >= 9 && cityDrivingUnlockLevelCount < 68)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(3211.236f - ((cityDrivingUnlockLevelCount - 4) * 85), 37, 0);
            }
            else if (cityDrivingUnlockLevelCount < 9)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(3211.236f, 37, 0);
            }
            else if (cityDrivingUnlockLevelCount >= 68 && cityDrivingUnlockLevelCount < 74)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(-2641.335f, 37 , 0);
            }
            else if (cityDrivingUnlockLevelCount >= 74)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(-3211.236f, 37, 0);
            }
        }
        else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
        {
            if (challengeUnlockLevelCount >= 9 && challengeUnlockLevelCount < 19)
            {
                // Example: 12 challenge levels give 758 - (8 * 85) = 78.
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(758 - ((challengeUnlockLevelCount - 4) * 85), 37, 0);
            }
            else if (challengeUnlockLevelCount < 9)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(758, 37, 0);
            }
            else if (challengeUnlockLevelCount >= 19)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(- 758, 37, 0);
            }
        }
        else if (RALVENIXGameConstants.gameModePF == GameModePF.TRUMPETS)
        {
            // Example: 7 trumpet levels give 100 - (3 * 85) = -155. A count of 10 matches neither
            // branch, so the strip keeps its position from the scene.
            if (trumpetsUnlockLevelCount >= 5 && trumpetsUnlockLevelCount < 10)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(100 - ((trumpetsUnlockLevelCount - 4) * 85), 37, 0);
            }
            else if (trumpetsUnlockLevelCount < 5)
            {
                GameObject.Find("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3(100, 37, 0);
            }           
        }
    }



	/// <summary>
	/// Scans every loaded scene by name and returns true on the first match, false when none match.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int sceneLoadedCounter = 0; sceneLoadedCounter < SceneManager.sceneCount; sceneLoadedCounter++)
		{
			if (SceneManager.GetSceneAt (sceneLoadedCounter).name == name)
			{
				return true;
			}
		}

		return false;
	}   

    /// <summary>
    /// Wraps the whole texture in a sprite with a centered pivot at 100 pixels per unit.
    /// </summary>
    private Sprite GetSpriteFromResources(string name)
    {
        Texture2D t = Resources.Load(name) as Texture2D;

        Sprite sprite = Sprite.Create
            (
                t,
                new Rect(0f, 0f, t.width, t.height),
                new Vector2(0.5f, 0.5f),
                100f
            );

        return sprite;
    }

    // Update is called once per frame
    void Update () 
	{
		// Polled every frame, so coin changes made while Store or another additive scene is open
		// show up without reloading this scene.
		coinBalance.text = ScoreManager.GetCoinBalance().ToString ();

		if (RALVENIXGameConstants.CarUnlockBlip)
		{
			CarUnlockBlip.SetActive(true);
		}
		else
		{
			CarUnlockBlip.SetActive(false);
		}
	}

	// Start Level
	public void StartLevel(string levelNo)
	{
        RALVENIXGameConstants.reviveCounter = 0;
		print ("Level number " + levelNo);

		//added for start loading scene
		print ("added loading scene");

        // Splits a name like Level_1_12 into Alpha_1 "Level_", Numeric_1 "1", Alpha_2 "_" and
        // Numeric_2 "12". The name needs two digit groups, because an empty Numeric_2 makes
        // Convert.ToInt32 throw.
        var alpha_match = "(?<Alpha_1>[a-zA-Z_]*)(?<Numeric_1>[0-9]*)(?<Alpha_2>[a-zA-Z_]*)(?<Numeric_2>[0-9]*)";
        var regex = new System.Text.RegularExpressions.Regex(alpha_match);
        var levelNoMatch = regex.Match(levelNo);

        string alpha_1 = levelNoMatch.Groups["Alpha_1"].Value;
        string num_1 = levelNoMatch.Groups["Numeric_1"].Value;
        string alpha_2 = levelNoMatch.Groups["Alpha_2"].Value;
        string num_2 = levelNoMatch.Groups["Numeric_2"].Value;

        Debug.Log("alpha " + alpha_1);
        Debug.Log("num " + num_1);
        Debug.Log("alpha " + alpha_2);
        Debug.Log("num " + num_2);

        RALVENIXGameConstants.startLevelNo = Convert.ToInt32(num_2);

        // The retry key uses only the trailing number, so Level_1_5 and Level_2_5 share one retry
        // counter.
        P31Prefs.SetInt(RALVENIXGameConstants.KEY_LEVELRETRYCOUNT + "Level" + RALVENIXGameConstants.startLevelNo, 0);
        PlayerPrefs.Save();

        // Levels numbered above Grace_plays need a network connection. Offline, only the popup is
        // shown and events logged. The isGracePlayPopUpShown flag then makes the next start with a
        // connection log a follow-up event once.
        if(RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays)
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                noInternetPopup.SetActive(true);

                GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString());
                GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString());
                GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Day ", DateMaster.instance.returnDays().ToString());
                RALVENIXGameConstants.isGracePlayPopUpShown = true;     
            }
            else
            {
                if (RALVENIXGameConstants.isGracePlayPopUpShown)
                {
                    RALVENIXGameConstants.isGracePlayPopUpShown = false;

                    GAHelper.LogEvent("Graceplay online post Popup", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString());
                    GAHelper.LogEvent("Graceplay online post Popup", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString());
                    GAHelper.LogEvent("Graceplay online post Popup", "DP:Day ", DateMaster.instance.returnDays().ToString());
                }

                // The chapter intro panel appears only the first time Level_1_1 is chosen, and
                // ChapterIntroYesSir starts the level from there. Any other start adds Loading and
                // runs StartSceneCo.
                if (levelNo == "Level_1_1" && PlayerPrefs.GetInt("chapterIntroPanel", 0) == 0)
                {
                    PlayerPrefs.SetInt("chapterIntroPanel", 1);
                    chapterIntroPanel.gameObject.SetActive(true);
                }
                else
                {
                    SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
                    RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
                    StartCoroutine("StartSceneCo", levelNo);
                }
            }
        }
        else
        {
			if (RALVENIXGameConstants.isGracePlayPopUpShown)
			{
				RALVENIXGameConstants.isGracePlayPopUpShown = false;

				GAHelper.LogEvent("Graceplay online post Popup","DP:Level ",RALVENIXGameConstants.lastUnlockedLevel.ToString());
				GAHelper.LogEvent("Graceplay online post Popup","DP:Session ",RALVENIXGameConstants.SessionCounter.ToString());
				GAHelper.LogEvent("Graceplay online post Popup","DP:Day ",DateMaster.instance.returnDays().ToString());
			}

            if (levelNo == "Level_1_1" && PlayerPrefs.GetInt("chapterIntroPanel", 0) == 0)
            {
                PlayerPrefs.SetInt("chapterIntroPanel", 1);
                chapterIntroPanel.gameObject.SetActive(true);
            }
            else
            {
                SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
                RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
                StartCoroutine("StartSceneCo", levelNo);
            }
        }
	}

	IEnumerator StartSceneCo(string levelno)
	{
        // Drawn before the delay; it matters only for the listed road-sign levels, where 0 and 1
        // choose the day or dusk scene with equal odds.
        int randomMap = UnityEngine.Random.Range(0, 2);

		yield return new WaitForSeconds (0.1f);

		// The listed city-driving levels use a road-sign environment, and every other name uses
		// WhiteHouse. The single-mode load replaces Loading and this screen before the level scene
		// is added on top.
		if(levelno=="Level_1_3"||levelno=="Level_1_5"||levelno=="Level_1_7"||levelno=="Level_1_10"||levelno=="Level_1_11"||levelno=="Level_1_13"||levelno=="Level_1_15"||levelno=="Level_1_16"||
			levelno=="Level_1_20"||levelno=="Level_1_23"||levelno=="Level_1_24"||levelno=="Level_1_25"||levelno=="Level_1_28"||levelno=="Level_1_29"||levelno=="Level_1_31"||levelno=="Level_1_32"||
			levelno=="Level_1_34"||levelno=="Level_1_38"||levelno=="Level_1_39"||levelno=="Level_1_41"||levelno=="Level_1_44"||levelno=="Level_1_46"||levelno=="Level_1_47"||levelno=="Level_1_49"||
			levelno=="Level_1_52"||levelno=="Level_1_53"||levelno=="Level_1_54"||levelno=="Level_1_57"||levelno=="Level_1_59"||levelno=="Level_1_60"||levelno=="Level_1_62"||
			levelno=="Level_1_66"||levelno=="Level_1_67"||levelno=="Level_1_68"||levelno=="Level_1_71"||levelno=="Level_1_73"||levelno=="Level_1_76"||levelno=="Level_1_78"||levelno=="Level_1_80")
		{
            if(randomMap == 0)
            {
                SceneManager.LoadScene("roadsigns");        //MainScene
            }
            else
            {
                SceneManager.LoadScene("roadsigns_dusk");   //Dusk scene
            }
		}
		else
		{
			SceneManager.LoadScene ("WhiteHouse");
		}

        SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	/// <summary>
	/// LevelNo is 1-based. The destination name at LevelNo - 1 in the loaded level data selects the
	/// LevelConfig with the same DestinationName. If the data instance is missing or the index is
	/// past the end, levelName stays empty.
	/// </summary>
	public void StartTrumpetLevel(int LevelNo)
	{
        string levelName = string.Empty;
        if (LoadAllLevelsData.instance && (LevelNo - 1) < LoadAllLevelsData.instance.LD._levelsData.Length)
        {
            levelName = LoadAllLevelsData.instance.LD._levelsData[LevelNo - 1].DestinationName;
        }

        LevelConfig[] levelsArr = Resources.LoadAll<LevelConfig>("LevelData");

        for (int i = 0; i < levelsArr.Length; i++)
        {
            if (levelsArr[i].DestinationName == levelName)
            {
                Trumpet_LevelScene = levelsArr[i].GetLevelScene();
                Trumpet_EnvironmentScene = levelsArr[i].GetEnvironmentScene();

                break;
            }
        }


        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;

        // Saved immediately so the chosen trumpet level is on disk before the scene change.
        PlayerPrefs.SetInt("TrumpCurrentLevel", LevelNo);
        PlayerPrefs.Save();

        StartCoroutine(StartTrumpetSceneCo());
    }

    /// <summary>
    /// Both scene names must be set by StartTrumpetLevel first. The environment load replaces
    /// Loading and this screen, and the level scene is added on top.
    /// </summary>
    IEnumerator StartTrumpetSceneCo()
    {
        yield return new WaitForSeconds(0.1f);

        SceneManager.LoadScene(Trumpet_EnvironmentScene);
        SceneManager.LoadScene(Trumpet_LevelScene, LoadSceneMode.Additive);
    }

    public void LevelCarUnlockedPanelPopup()
    {
        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
        StartCoroutine("StartSceneCo", tempLevelNo);
    }
    /// <summary>
    /// No pref is written here, because StartLevel already set the chapterIntroPanel key before
    /// opening the panel.
    /// </summary>
    public void ChapterIntroYesSir()
    {
        chapterIntroPanel.gameObject.SetActive(false);
        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
        StartCoroutine("StartSceneCo", "Level_1_1");
    }

    public void OpenGarageForRequiredCarLevel()
    {
        SceneManager.LoadScene("Garage");
    }

    /// <summary>
    /// Unlike StartLevel, skips name parsing, the retry reset and the grace-play check, and always
    /// uses the WhiteHouse environment.
    /// </summary>
    public void StartLevelWhiteHouse(string levelNo)
	{
		SceneManager.LoadScene("Loading", LoadSceneMode.Additive);

		//added for start loading scene
		print ("added loading scene");
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
	
		StartCoroutine("StartSceneWhiteHouse",levelNo);

	}

	IEnumerator StartSceneWhiteHouse(string levelno)
	{
		yield return new WaitForSeconds (0.1f);

		SceneManager.LoadScene ("WhiteHouse");

		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}



	//Store Button

	public void OpenStore()
	{
		GAHelper.LogEvent ("Open Store", "Source", "Level Select", 1);

		RALVENIXGameConstants.gameState = GameStates.STORE;
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
	}

    public void BackButton()
    {
        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
        SceneManager.LoadScene("ChapterSelect");
    }

    public void GarageBtn()
	{
		GAHelper.LogEvent ("Open Garage", "Source", "Level Select", 1);

		// Set before the load so the flag is already in place when the Garage scene starts.
		RALVENIXGameConstants.GarageFromLevelSelect = true;
		SceneManager.LoadScene("Garage");
	}
	
	public void SettingsBtn()
	{
		// Added on top, so this screen and its Update keep running behind the settings.
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
	}
}
