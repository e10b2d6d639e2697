/*
 * Drives the pause screen. Awake shows the pause panel, turns off the GameManager audio source,
 * sets inPause and loads the saved music, sensitivity and drive-side choices into the controls.
 * Home, LevelSelect and Garage open one shared confirmation panel and set flags that Yes reads to
 * pick a scene, while No, RestartNo and Escape return to the pause panel. Resume and OpenSettings
 * unload the Pause scene and set the time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
	public static Pause pause = null;
	public GameObject reallyWantToQuitPanel;
	public GameObject reallyWantToRestartPanel;
	public static bool inPause;
	public Text areYouSureQuitText;
	public GameObject pausePanel;
	public GameObject pausePanelFreeDrive;
	public GameObject levelsButton;
	public bool OnClickedLevelHome;
	bool OnClickedGarage;
	public Slider sensitivitySlider;
	public Slider sensitivitySliderFreeDrive;
	public Button musicButton;
	public Sprite audioMuteButton;
	public Sprite audioOnButton;
	public Image CarOnGarageBtn;
	//Quit Text stuff
	public string[] quitTextOptions = new string[] { "", "" };

	/// <summary>
	/// The pressed drive-side button is made non-interactable to mark the current choice.
	/// </summary>
	public Button LHC, RHC;

	public Slider musicSlider;
	public Text musicValueText;

	void Awake()
	{
		// Listeners are removed here and added back at the end of Awake, so the slider values set
		// below trigger no ChangeSensitivity calls, saves or analytics events.
		sensitivitySliderFreeDrive.onValueChanged.RemoveAllListeners();
		sensitivitySlider.onValueChanged.RemoveAllListeners();

		pause = this;
		musicSlider.value = RALVENIXGameConstants.music;

		// With no saved MUSIC_STATE the on sprite shows; a stored 0 shows mute, and any other
		// value shows on.
		if (!PlayerPrefs.HasKey("MUSIC_STATE"))
		{
			musicButton.image.sprite = audioOnButton;

		}
		else
		{
			if (PlayerPrefs.GetInt("MUSIC_STATE") == 0)
			{
				musicButton.image.sprite = audioMuteButton;
			}
			else
			{
				musicButton.image.sprite = audioOnButton;
			}
		}

		GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
		inPause = true;
		pausePanel.SetActive(true);

		// Free drive hides the levels button and uses its own sensitivity slider.
		if (GameManager.gameManager.isFreeMode)
		{
			levelsButton.SetActive(false);
			sensitivitySliderFreeDrive.value = RALVENIXGameConstants.tiltSensitivity;
		}
		else
		{
			levelsButton.SetActive(true);
			sensitivitySlider.value = RALVENIXGameConstants.tiltSensitivity;
		}

		// Random.Range(1, 6) on ints gives 1 to 5, used as the name of a texture in Resources.
		CarOnGarageBtn.sprite = GetSpriteFromResources(Random.Range(1, 6) + "");

		// drive defaults to 2; only a stored 1 selects right-hand, and false skips the analytics
		// event.
		if (PlayerPrefs.GetInt("drive", 2) == 1)
		{
			SelectRHC(false);
		}
		else
		{
			SelectLHC(false);
		}

		sensitivitySliderFreeDrive.onValueChanged.AddListener(delegate { ChangeSensitivityFreeDrive(); });
		sensitivitySlider.onValueChanged.AddListener(delegate { ChangeSensitivity(); });
	}

	/// <summary>
	/// Pivot at the centre, at 100 pixels per unit.
	/// </summary>
	Sprite GetSpriteFromResources(string name)
	{
		// as Texture2D gives null when the asset is not a texture; the sprite Rect spans the whole
		// texture.
		Texture2D texture = Resources.Load(name) as Texture2D;

		return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height)
			, new Vector2(0.5f, 0.5f), 100.0f);
	}

	public void ChangeSensitivity()
	{
		// The slider value is truncated to an int, so 3.7 stores 3; the key joins sensitivity with
		// the CurrentCar pref, giving each car its own value.
		RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySlider.GetComponent<Slider>().value;

		PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), (float)RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();
		GAHelper.LogEvent("Tilt Sensitivity", "Tapped");
	}

	public void ChangeSensitivityFreeDrive()
	{
		RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySliderFreeDrive.GetComponent<Slider>().value;

		PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), (float)RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();
		GAHelper.LogEvent("Tilt Sensitivity", "Tapped");
	}

	void OnDestroy()
	{
	}

	private void OnDisable()
	{
		sensitivitySliderFreeDrive.onValueChanged.RemoveAllListeners();
		sensitivitySlider.onValueChanged.RemoveAllListeners();
	}

	/// <summary>
	/// Turns the GameManager audio back on, shows the on-screen UI, sets the time scale to 1 and
	/// unloads the Pause scene before clearing inPause.
	/// </summary>
	public void Resume()
	{
		UIManager.IsEscapePause = false;
		GAHelper.LogEvent("Pause", "Resume");
		GameManager.gameManager.GetComponent<AudioSource>().enabled = true;
		Time.timeScale = 1;
		print("ui name" + UIManager.ui.gameObject.name);
		UIManager.ui.onScreenUIPanel.gameObject.SetActive(true);
		SceneManager.UnloadScene("Pause");
		inPause = false;
	}

	/// <summary>
	/// Saves drive as 2 for left-hand, mirroring SelectRHC's 1, and passes the choice to
	/// GameManager and the UI when they exist; e false suppresses the analytics event.
	/// </summary>
	public void SelectLHC(bool e = true)
	{
		LHC.interactable = false;
		RHC.interactable = true;

		PlayerPrefs.SetInt("drive", 2);
		PlayerPrefs.Save();

		print("LeftHand");

		if (e)
		{
			GAHelper.LogEvent("Pause", "LHD");
		}
		if (GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			if (UIManager.ui != null)
			{
				UIManager.ui.UpdateDrive();
			}
		}
	}

	public void SelectRHC(bool e = true)
	{
		RHC.interactable = false;
		LHC.interactable = true;

		PlayerPrefs.SetInt("drive", 1);
		PlayerPrefs.Save();

		print("RightHand");

		if (e)
		{
			GAHelper.LogEvent("Pause", "RHD");
		}
		if (GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			if (UIManager.ui != null)
			{
				UIManager.ui.UpdateDrive();
			}
		}
	}

	public void Home()
	{
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true);
		print("here");
		OnClickedLevelHome = true;
		GAHelper.LogEvent("Pause", "Home");
	}

	/// <summary>
	/// Sets no flag, so Yes falls through to its level-select branch.
	/// </summary>
	public void LevelSelect()
	{
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true);
	}

	public void Garage()
	{
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true);
		OnClickedGarage = true;
	}

	/// <summary>
	/// Checks the flags in order: Home, then Garage, then level select. Each path resets the time
	/// scale and checks for an interstitial before loading, and in the level-select path only
	/// CITY_DRIVING and CHALLENGE have a scene to load.
	/// </summary>
	public void Yes()
	{
		Time.timeScale = 1;
		RALVENIXGameConstants.reviveCounter = 0;
		
		RALVENIXGameConstants.isTrumpAnimDone = false;
		if (OnClickedLevelHome)
		{
			GAHelper.LogEvent("Select Home", "Source", "Pause Screen", 1);
			if (RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE)
			{
				if (RALVENIXGameConstants.freeDriveCity == "washington")
				{
					GAHelper.LogEvent("FD - W - End", "Source", "Pause Screen - Home", 1);
				}
				else
				{
					GAHelper.LogEvent("FD - NY - End", "Source", "Pause Screen - Home", 1);
				}
			}

			OnClickedLevelHome = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;

			RALVENIXAdHelper.CheckForInterstitial();
			SceneManager.LoadScene("ChapterSelect");
		}
		else if (OnClickedGarage)
		{
			GAHelper.LogEvent("Open Garage","Source","Pause Screen",1);
			OnClickedGarage = false;
			RALVENIXAdHelper.CheckForInterstitial();
			RALVENIXGameConstants.GarageFromPause = true;
			SceneManager.LoadScene("Garage");
		}
		else
		{
			GAHelper.LogEvent("Select Levels", "Source", "Pause Screen", 1);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			RALVENIXAdHelper.CheckForInterstitial();
			if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				SceneManager.LoadScene("LevelSelect");
			}
			else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
			{
				SceneManager.LoadScene("LevelSelect_Challenge");
			}
		}
	}

	/// <summary>
	/// Cancelling clears both flags so a later Yes cannot act on an old choice, and reapplies the
	/// levels button visibility set in Awake.
	/// </summary>
	public void No()
	{
		pausePanel.SetActive(true);
		reallyWantToQuitPanel.SetActive(false);
		OnClickedLevelHome = false;
		OnClickedGarage = false;
		if (GameManager.gameManager.isFreeMode)
		{
			levelsButton.SetActive(false);
		}
		else
		{
			levelsButton.SetActive(true);
		}
	}

	public void Restart()
	{
		GAHelper.LogEvent("Pause", "Replay");
		pausePanel.SetActive(false);
		reallyWantToRestartPanel.SetActive(true);
	}

	public void RestartYes()
	{
		if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
		{
			RALVENIXGameConstants.isReplay = true;
			RALVENIXGameConstants.replayComingFrom = "Pause Screen";
		}
		else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
		{
		}
		// Levels restart through LevelDataManager by number as a string; free drive sets the
		// restart flags first and then restarts free drive.
		if (!GameManager.gameManager.isFreeMode)
		{
			LevelDataManager.instance.RestartLevel("" + GameManager.gameManager.thisLevelNumber);
		}
		else
		{
			RALVENIXGameConstants.isFreeDriveRestart = true;
			RALVENIXGameConstants.replayComingFrom = "Pause Screen";
			LevelDataManager.instance.RestartFreeDrive();
		}

		// Free drive also logs an end event whose name depends on whether freeDriveCity is
		// washington.
		if (RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE)
		{
			if (RALVENIXGameConstants.freeDriveCity == "washington")
			{
				GAHelper.LogEvent("FD - W - End", "Source", "Pause Screen - Replay", 1);
			}
			else
			{
				GAHelper.LogEvent("FD - NY - End", "Source", "Pause Screen - Replay", 1);
			}
		}

	}

	public void RestartNo()
	{
		pausePanel.SetActive(true);
		reallyWantToRestartPanel.SetActive(false);
		if (GameManager.gameManager.isFreeMode)
		{
			levelsButton.SetActive(false);
		}
		else
		{
			levelsButton.SetActive(true);
		}
	}

	/// <summary>
	/// Settings loads on top, so the on-screen UI is hidden and isSettingsFromPause is set before
	/// the Pause scene is unloaded with time set back to 1.
	/// </summary>
	public void OpenSettings()
	{
		GAHelper.LogEvent("Pause", "Settings	");
		GAHelper.LogEvent("Select Settings", "Source", "Pause Screen", 1);
		SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
		UIManager.ui.onScreenUIPanel.SetActive(false);
		RALVENIXGameConstants.isSettingsFromPause = true;

		if (GetLoadedSceneByName("Pause"))
		{
			SceneManager.UnloadScene("Pause");
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Scans the loaded scenes one by one; gives false when no scene has that name.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			if (SceneManager.GetSceneAt(i).name == name)
			{
				return true;
			}
		}
		return false;
	}
	void Update()
	{
		// Escape first closes an open confirmation panel back to the pause panel and clears the
		// flags; only when neither panel is open does it resume, and then only if
		// UIManager.IsEscapePause is set.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (reallyWantToQuitPanel.activeSelf || reallyWantToRestartPanel.activeSelf)
			{
				reallyWantToQuitPanel.SetActive(false);
				reallyWantToRestartPanel.SetActive(false);
				pausePanel.SetActive(true);
				OnClickedLevelHome = false;
				OnClickedGarage = false;
				if (GameManager.gameManager.isFreeMode)
				{
					levelsButton.SetActive(false);
				}
				else
				{
					levelsButton.SetActive(true);
				}
			}
			else if (UIManager.IsEscapePause)
			{
				Resume();
				UIManager.IsEscapePause = false;
			}
		}
	}

	/// <summary>
	/// Stores the slider value as the shared music level and asks every ControlMusic present to
	/// refresh its volume.
	/// </summary>
	public void UpdateMusic()
	{
		RALVENIXGameConstants.music = musicSlider.value;

		ControlMusic[] musicList = FindObjectsOfType<ControlMusic>();
		if (musicList.Length > 0)
		{
			for (int i = 0; i < musicList.Length; i++)
			{
				musicList[i].UpdateVolume();
			}
		}
	}

	public void toggleMusic()
	{
		// A missing MUSIC_STATE reads as on, as in Awake.
		if (PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0)
		{
			// A stored 0 becomes 1 with the on sprite; any other value becomes 0 with mute, and
			// then every ControlMusic refreshes.
			GAHelper.LogEvent("Pause", "Music - Off");
			PlayerPrefs.SetInt("MUSIC_STATE", 1);
			PlayerPrefs.Save();
			musicButton.image.sprite = audioOnButton;

		}
		else
		{
			musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("Pause", "Music - On");
			PlayerPrefs.SetInt("MUSIC_STATE", 0);
			PlayerPrefs.Save();
		}

		ControlMusic[] musicList = FindObjectsOfType<ControlMusic>();
		if (musicList.Length > 0)
		{
			for (int i = 0; i < musicList.Length; i++)
			{
				musicList[i].UpdateVolume();
			}
		}
	}
}
