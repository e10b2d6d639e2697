/*
 * Runs a settings screen for a driving game. When it starts, it loads the saved control, music,
 * tilt and transmission choices into its buttons, sliders and toggles, and button handlers change
 * them afterwards. Each choice is held in up to three places: PlayerPrefs keys such as "drive" and
 * "MUSIC_STATE", static fields on the shared constants class, and, while a game scene is running,
 * GameManager's current drive, which UIManager.UpdateDrive then applies to the screen. Start reads
 * the stored "drive" side and the current control index to choose which selection buttons to
 * disable, because a non-interactable button marks the active choice; FlipControls then rewrites
 * that side from the flip toggle. GoBack closes the screen by destroying its own object, and
 * OnDisable then sets banner visibility from the active scene's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Text;

public class Settings : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened Settings instance and lets other
	/// scripts reach the open screen.
	/// </summary>
	public static Settings settings;
	public GameObject controlsPanel;
	public GameObject tutorialsPanel;
	public GameObject audioPanel;
	public Slider volumeController;
	/// <summary>
	/// Touch-control selectors. Each select handler makes the button for the chosen scheme
	/// non-interactable and the others interactable, so a disabled button is how the current choice
	/// is shown.
	/// </summary>
	public Button LHC, RHC;
	public Button LeftHandButtonSelect;
	public Button RightHandButtonSelect;
	public Button RHCTilt, LHCTilt;
	public Button audioButton;
	public Button musicButton;
	public Sprite audioMuteButton, audioOnButton;
	public Slider tiltSensitivitySlider;
	public Button switchButton;
	public Text reviveCountText;
	public GameObject restoreButton;

	public GameObject selectInstructorPanel, Manual_on, Manual_off;
	public Button ControlPanelButton, TutorialPanelButton;
	public Sprite Control_yellow, Control_white, Tutorial_yellow, Tutorial_white;
	public Text SelectInstructor_p1, SelectInstructor_p2;

	public GameObject icloudText;

	public GameObject leftHandPanel, rightHandPanel, tiltPanel;
	public Toggle flipControlsToggle;
	/// <summary>
	/// Switched between "control" and "help" by ShowControlsPanel and ShowTutorials; Start seeds it
	/// with "control".
	/// </summary>
	string currentPanel = string.Empty;
	public Button okButton;
	/// <summary>
	/// When true, Start skips restoring button states from the saved side and instead enables RHC,
	/// RightHandButtonSelect and RHCTilt, and GoBack does nothing.
	/// </summary>
	public bool isTutorial = false;
	private bool externalLinkclicked = false;
	private bool isShowingSharePanel = false;

	public Image buttonControlsImage,steeringCongrolImage,tiltCongrolImage;
	public Sprite leftButton, rightButton, leftSteering, rightSteering, leftTilt, rightTilt;
	public Slider musicSlider;
    /// <summary>
    /// Runs before any Start, so other objects' Start methods can already find this screen through
    /// the static field.
    /// </summary>
    void Awake() 
    {
        settings = this;
    }

	void Start()
	{
		currentPanel = "control";
		musicSlider.value = RALVENIXGameConstants.music;
		restoreButton.SetActive(false);

		if (GameConstants.isReviveOn) {
			switchButton.image.color = Color.green;
		} else {
			switchButton.image.color = Color.red;
		}

		// Opening over the pause overlay resumes it, silences the GameManager's audio source and
		// marks the game as paused. This branch assumes GameManager.gameManager is set whenever
		// Pause.pause is, because it does not null-check it.
		if (Pause.pause != null) {
			Pause.pause.Resume ();

			// mute the main music
			GameManager.gameManager.GetComponent<AudioSource> ().enabled = false;

			// ShowControlsPanel reads this flag and sets Time.timeScale to 0 while settings sit
			// over the pause screen.
			Pause.inPause = true;
		}
			
		// Invoke counts scaled time, so the 0.7 s delay does not pass while Time.timeScale is 0.
		// ShowControlsPanel cancels any pending call itself, so an earlier tap does not make it
		// run twice.
		Invoke ("ShowControlsPanel", 0.7f);
		if(	GameManager.gameManager != null)
		{
			// In the OTHER state, the level-end panel is hidden while settings are open, and
			// GoBack shows it again. UIManager.ui is used here without a null check.
			if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER) {
				print ("from here");
				UIManager.ui.levelEndPanel.SetActive (false);

			}
			if (UIManager.ui != null) { 
				UIManager.ui.HideOnScreenUI ();
			}
		}
		else
		{
			switch (GameConstants.fromScreen)
			{
				case "levels":
				break;

				case "modes":
				break;
			}

		}

		// The "drive" key reads 2 when it is missing. 1 pairs with the flip toggle on and 2 with
		// it off; 3 and 4 only make LHC and RHC interactable. CurrentControl is 0 after
		// SelectLHC/SelectRHC, 1 after SelectButtons/SelectButtonsRight and 2 after
		// SelectAccelerometer. For example, drive 1 with control 0 disables LHC and leaves the
		// other three enabled.
		if(PlayerPrefs.GetInt("drive",2) == 1 && !isTutorial)//lft SIDE///////////////////////////
		{
			if (RALVENIXGameConstants.CurrentControl == 0) {
				this.LHC.interactable = false;
				this.RHC.interactable = true;	
				this.LeftHandButtonSelect.interactable=true;
				this.RightHandButtonSelect.interactable=true;

			
			}
			else if (RALVENIXGameConstants.CurrentControl == 1) {
				this.LHC.interactable = true;
				this.RHC.interactable = true;	
				this.LeftHandButtonSelect.interactable=false;
				this.RightHandButtonSelect.interactable=true;

		
			}
			else if (RALVENIXGameConstants.CurrentControl == 2) {
				this.LHC.interactable = true;
				this.RHC.interactable = true;
				this.LeftHandButtonSelect.interactable=true;
				this.RightHandButtonSelect.interactable=true;
				
			}

			// Setting isOn here only primes the toggle; the explicit FlipControls call below is
			// what applies it.
			flipControlsToggle.isOn=true;

		}
		else if(PlayerPrefs.GetInt("drive",2) == 2 && !isTutorial)//rt Side///////////////////////////
		{
			if (RALVENIXGameConstants.CurrentControl == 0) {
				this.RHC.interactable = false;
				this.LHC.interactable = true;
				this.LeftHandButtonSelect.interactable=true;
				this.RightHandButtonSelect.interactable=true;

			
			}
			else if (RALVENIXGameConstants.CurrentControl == 1) {
				this.RHC.interactable = true;
				this.LHC.interactable = true;	
				this.LeftHandButtonSelect.interactable=true;
				this.RightHandButtonSelect.interactable=false;
				
			}
			else if (RALVENIXGameConstants.CurrentControl == 2) {
				this.LHC.interactable = true;
				this.RHC.interactable = true;
				this.LeftHandButtonSelect.interactable=true;
				this.RightHandButtonSelect.interactable=true;
				
			}

			flipControlsToggle.isOn=false;
		}
		else if (PlayerPrefs.GetInt ("drive", 2) == 3 && !isTutorial) {
			this.RHC.interactable = true;
			this.LHC.interactable = true;
		}
		else if (PlayerPrefs.GetInt ("drive", 2) == 4 && !isTutorial) {
			this.RHC.interactable = true;
			this.LHC.interactable = true;
		}

		// FlipControls writes "drive" back from the toggle, so a stored 3 or 4 is replaced by 1 or
		// 2 according to the toggle's state in the scene. For example, drive 3 with the toggle off
		// ends as drive 2.
		this.FlipControls ();

		// A missing "MUSIC_STATE" key and any value other than 0 both show the music-on sprite;
		// only 0 shows it muted.
		if (!PlayerPrefs.HasKey ("MUSIC_STATE")) {
			this.musicButton.image.sprite = audioOnButton;
		} else if (PlayerPrefs.GetInt ("MUSIC_STATE") == 0) {
			this.musicButton.image.sprite = audioMuteButton;
		} else {
			this.musicButton.image.sprite = audioOnButton;
		}
		// tiltSensitivity is an int, so the slider starts on a whole number.
		tiltSensitivitySlider.GetComponent<Slider> ().value = RALVENIXGameConstants.tiltSensitivity;
		isShowingSharePanel = false;
		// Manual_on and Manual_off are always shown as opposites, matching what
		// MaultransmissionBtn sets.
		if (!RALVENIXGameConstants.IsManualTransmission) {
			Manual_on.SetActive (false);
			Manual_off.SetActive (true);
		} else {
			Manual_on.SetActive (true);
			Manual_off.SetActive (false);
		}
		GAHelper.LogEvent ("Open Control", "Tapped");
		// The banner id is chosen by device size; OnDisable makes the same call with true for some
		// scenes.
		MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
		// Stays true until GoBack clears it.
		RALVENIXGameConstants.SettingsOpen = true;
		icloudText.SetActive (false);
		// The OK button is optional and stays disabled until SelectAccelerometer, SelectRHC or
		// SelectButtonsRight enables it.
		if (null != okButton) {
			okButton.interactable = false;
		}
		// Runs last so that in a tutorial these three buttons end up interactable, whatever the
		// steps above set.
		if (isTutorial) {
			this.RHC.interactable = true;
			this.RightHandButtonSelect.interactable=true;
			RHCTilt.interactable = true;
		}

	}
	/// <summary>
	/// Runs when the object is disabled or destroyed, including after GoBack's Destroy. In the
	/// GameOver, Store and LevelSelect scenes it calls showBanner with true. In the three driving
	/// scenes, IsInGameBannerOn 1 passes true and 0 passes false; any other value makes no call.
	/// </summary>
	void OnDisable()
	{
		if (SceneManager.GetActiveScene ().name == "GameOver" || SceneManager.GetActiveScene ().name == "Store" || SceneManager.GetActiveScene ().name == "LevelSelect") {
			MoPub.showBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
		}

		if(SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk" || SceneManager.GetActiveScene().name == "WhiteHouse")
		{
			if(RALVENIXGameConstants.IsInGameBannerOn == 1)
			{
				if (DeviceSize.isPhone())
				{
					Debug.Log ("Banner show");
					MoPub.showBanner (RALVENIXGameConstants.mopubBannerPhoneID, true);
				}
				else
				{
					Debug.Log ("Banner show");
					MoPub.showBanner (RALVENIXGameConstants.mopubBannerTabID, true);
				}
			}
		}
		// Repeats the same scene test, this time for the case where the in-game banner is off.
		if(SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk" || SceneManager.GetActiveScene().name == "WhiteHouse")
		{
			if(RALVENIXGameConstants.IsInGameBannerOn == 0)
			{
				if (DeviceSize.isPhone())
				{
					MoPub.showBanner (RALVENIXGameConstants.mopubBannerPhoneID, false);
				}
				else
				{
					MoPub.showBanner (RALVENIXGameConstants.mopubBannerTabID, false);
				}
			}
		}

	}

	/// <summary>
	/// Toggles manual transmission, keeping the on and off markers opposite. The in-game drive UI
	/// is refreshed only when both GameManager and UIManager exist.
	/// </summary>
	public void MaultransmissionBtn()
	{
		if(!RALVENIXGameConstants.IsManualTransmission)
		{
			RALVENIXGameConstants.IsManualTransmission = true;
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
			GAHelper.LogEvent("Controls Selected - Touch - MD (Settings menu) - ON", "Tapped");
		}
		else
		{
			RALVENIXGameConstants.IsManualTransmission = false;
			GAHelper.LogEvent("Controls Selected - Touch - MD (Settings menu) - OFF", "Tapped");
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
		}

		if(GameManager.gameManager != null && UIManager.ui != null)
			UIManager.ui.UpdateDrive();
	}
	/// <summary>
	/// Escape, the Android back key, closes the screen as GoBack does. The tab highlight checks the
	/// panels in order (controls, tutorials, instructor) and the first active one wins; if none is
	/// active, the sprites and colours stay as they were.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GoBack ();
		}
		if (controlsPanel.activeInHierarchy == true) {
			ControlPanelButton.image.sprite = Control_white;
			TutorialPanelButton.image.sprite = Tutorial_yellow;
			// The yellow colour (0.96, 0.85, 0) marks the instructor tab as not selected, and
			// white marks it as shown; the tab sprites follow the same white-for-selected rule.
			SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f, 1.0f);
			SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f, 1.0f);
		} else if (tutorialsPanel.activeInHierarchy == true) {
			ControlPanelButton.image.sprite = Control_yellow;
			TutorialPanelButton.image.sprite = Tutorial_white;
			SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f, 1.0f);
			SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0.0f, 1.0f);
		} else if (selectInstructorPanel.activeInHierarchy == true) {
			SelectInstructor_p1.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1.0f);
			SelectInstructor_p2.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1.0f);
			ControlPanelButton.image.sprite = Control_yellow;
			TutorialPanelButton.image.sprite = Tutorial_yellow;
		}
	}

	/// <summary>
	/// Does nothing in a tutorial. Otherwise the order is: clear SettingsOpen, show the level-end
	/// panel again for the OTHER state, reload Pause if settings were opened from it, then destroy
	/// this screen.
	/// </summary>
	public void GoBack()
	{
		if (!isTutorial)
		{
			RALVENIXGameConstants.SettingsOpen = false;
			if(GameManager.gameManager != null)
			{
				if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER) {
					print ("from here");
					UIManager.ui.levelEndPanel.SetActive (true);
				}
			}

			if (RALVENIXGameConstants.isSettingsFromPause) {
				RALVENIXGameConstants.isSettingsFromPause = false;
				if(GameManager.gameManager != null && GameManager.gameManager.currentGameState != GameManager.AllGameStates.OTHER)
				{
					// Loads the Pause scene on top of the current one. It is skipped in the OTHER
					// state and when no game is running, so menus do not get a pause overlay.
					Application.LoadLevelAdditive("Pause");
				}
			}

			// Destruction completes at the end of the frame and triggers OnDisable's banner
			// handling.
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Hides the instructor panel and shows only the controls panel. When a game is running and
	/// inPause is set, it also freezes the game by setting timeScale to 0.
	/// </summary>
	public void ShowControlsPanel()
	{
		ShowInstructorSelect (false);

		var dict = new Dictionary<string, string>();

		if(GameManager.gameManager != null)
		{
			if (Pause.inPause == true) {
				dict.Add ("Property", "pause screen");
				Debug.Log ("pause mein aaya");
				Time.timeScale = 0;
			} else if (UIManager.ui != null && UIManager.ui.bGameWon == true)
				dict.Add ("Property", "level win");
			else
				dict.Add ("Property", "level Lose");
		}
		else
		{
			dict.Add("Property", "level select");
		}
		// The first call after Start moves currentPanel from "control" to "help"; ShowTutorials
		// moves it back.
		if (currentPanel == "control") {
			currentPanel = "help";
			Debug.Log ("open control");
		}

		controlsPanel.SetActive (true);
		tutorialsPanel.SetActive (false);
		audioPanel.SetActive (false);
		showads ();
		// Cancelling the pending call means a tap before the 0.7 s delay in Start does not cause a
		// second run.
		CancelInvoke ("ShowControlsPanel");
	}

	void showads()
	{
	}

	void Hideads()
	{
	}

	/// <summary>
	/// A timeScale of 0.1 or less counts as the pause screen; otherwise bGameWon picks win or lose,
	/// and UIManager.ui is read without a null check. Every branch moves currentPanel from "help"
	/// back to "control" before the tutorials panel is shown.
	/// </summary>
	public void ShowTutorials()
	{
		isShowingSharePanel = false;
		ShowInstructorSelect (false);
		
		if(GameManager.gameManager != null)
		{
			if ( Time.timeScale <= 0.1f) {
				var dict = new Dictionary<string, string> ();
				dict.Add ("Property", "Pause screen");
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");
				}
				print("from pause screen static tutorial");
			}
			else if(UIManager.ui.bGameWon == true)
			{
				var dict = new Dictionary<string, string>();
				dict.Add("Property", "Win Screen");
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");
				}
			}
            else
            {
				var dict = new Dictionary<string, string>();
				dict.Add("Property", "Lose Screen");
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");
				}
			}
		}
        else
        {
			var dict = new Dictionary<string, string>();
			dict.Add("Property", "Settings");
			if (currentPanel == "help") {
				currentPanel = "control";
				Debug.Log ("static tutorial");
			}
		}

		Hideads ();
		controlsPanel.SetActive (false);
		tutorialsPanel.SetActive (true);
		audioPanel.SetActive (false);
		GAHelper.LogEvent ("Select Tutorial", "Tapped");
	}
	/// <summary>
	/// Toggles the master volume between exactly 0 and 1; any non-zero volume, for example 0.4,
	/// counts as on and becomes 0. It writes both "Volume" and "MUSIC_STATE", so the music-state
	/// key follows this toggle, but the music button's sprite is not changed here.
	/// </summary>
	public void ShowAudioPanel()
	{
		if(AudioListener.volume == 0)
		{

			AudioListener.volume = 1;
			audioButton.image.sprite = audioOnButton;
			GAHelper.LogEvent ("Sound ON", "Tapped");
			PlayerPrefs.SetInt("Volume",1);
			PlayerPrefs.SetInt("MUSIC_STATE",1);

		}
		else
		{
			AudioListener.volume = 0;
			audioButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("Sound OFF", "Tapped");
			PlayerPrefs.SetInt("Volume",0);
			PlayerPrefs.SetInt("MUSIC_STATE",0);
		}
		PlayerPrefs.Save ();
	}

	public void ShowSharePanel()
	{
		controlsPanel.SetActive(false);
		tutorialsPanel.SetActive(false);
		audioPanel.SetActive(false);
	}
	
	/// <summary>
	/// Applies the slider straight to the master volume and stores it as a float under "Volume".
	/// </summary>
	public void ChangeAudioVolume()
	{
			AudioListener.volume = volumeController.GetComponent<Slider>().value;
			PlayerPrefs.SetFloat("Volume",volumeController.GetComponent<Slider>().value);
		print ("volume");
			PlayerPrefs.Save ();
	}
		
	
	/// <summary>
	/// Passing true hides the tutorials and controls panels but not the audio panel; passing false
	/// only hides the instructor panel.
	/// </summary>
	public void ShowInstructorSelect(bool show)
	{
		if (show)
		{
			tutorialsPanel.SetActive (false);
			controlsPanel.SetActive (false);
			selectInstructorPanel.SetActive (true);
		}
		else
		{
			selectInstructorPanel.SetActive (false);
		}
	}

	#region ButtonColourSelection
	/// <summary>
	/// Saves drive 1 without touching the flip toggle, sets touch control (0) and, in a game, a
	/// left-hand drive. UIManager.ui is not null-checked here.
	/// </summary>
	public void SelectLHC()
	{
		this.LHC.interactable = false;
		this.RHC.interactable = true;
		this.LeftHandButtonSelect.interactable=true;
		this.RightHandButtonSelect.interactable=true;
			PlayerPrefs.SetInt("drive",1);
			PlayerPrefs.Save();
			RALVENIXGameConstants.CurrentControl = 0;
			GAHelper.LogEvent ("Controls Selected - Touch - LHD (Settings menu)", "Tapped");
			if(GameManager.gameManager != null)
			{
				GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
				UIManager.ui.UpdateDrive();
			}
	}

	/// <summary>
	/// Sets tilt control (2) only in memory; the Save call flushes whatever earlier PlayerPrefs
	/// writes are pending, because this method writes no key.
	/// </summary>
	public void SelectAccelerometer()
	{

		this.LHC.interactable = true;
		this.RHC.interactable = true;
		this.LeftHandButtonSelect.interactable=true;
		this.RightHandButtonSelect.interactable=true;
		RHCTilt.interactable = false;
		
		PlayerPrefs.Save ();
		RALVENIXGameConstants.CurrentControl = 2;
		if(GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.ACCELEROMETER;

			if (UIManager.ui != null){
				UIManager.ui.UpdateDrive();
            }
		}


		if (null != okButton) {
			okButton.interactable = true;
		}
	}

	/// <summary>
	/// Touch control (0) with a right-hand drive; unlike SelectLHC, it leaves the "drive" key
	/// unchanged.
	/// </summary>
	public void SelectRHC()
	{
		this.RHC.interactable =false;
		this.LHC.interactable = true;
		this.LeftHandButtonSelect.interactable=true;
		this.RightHandButtonSelect.interactable=true;
		RHCTilt.interactable = true;

		PlayerPrefs.Save();
			RALVENIXGameConstants.CurrentControl = 0;
			GAHelper.LogEvent ("Controls Selected - Touch - RHD (Settings menu)", "Tapped");
			if(GameManager.gameManager != null)
			{
				GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
				if (UIManager.ui != null)
					UIManager.ui.UpdateDrive();
			}

		if (null != okButton) {
			okButton.interactable = true;
		}
	}
	#endregion ButtonColourSelection

	/// <summary>
	/// When offline, shows an alert instead of opening the external page.
	/// </summary>
	public void MoreGames()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
		else
		{
			if (!externalLinkclicked) {
				externalLinkclicked = true;
			}
			Application.OpenURL("http://www.moregames.example/?utm_source=game&utm_medium=driving_president_trump_android&utm_campaign=android_more_games");
		}
	}

	/// <summary>
	/// The first tap while signed out only starts sign-in; once signed in, a tap opens the
	/// achievements screen. An offline device gets the alert.
	/// </summary>
	public void OnGameCenter()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(!Prime31.PlayGameServices.isSignedIn())
			{
				Prime31.PlayGameServices.authenticate();
			}
			else
			{
				Prime31.PlayGameServices.showAchievements();
			}
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}
	void OnEnable()
	{
		externalLinkclicked = false;
	}
	
	void OnApplicationFocus(bool focus)
	{
		if (!focus) {
			externalLinkclicked = true;
		} else {
			externalLinkclicked = false;
		}
	}

	/// <summary>
	/// The cast truncates the slider value toward zero, so 3.7 becomes 3. The value is saved per
	/// car under "sensitivity" followed by the current car's name.
	/// </summary>
	public void ChangeSensitivity()
	{
		RALVENIXGameConstants.tiltSensitivity = (int)tiltSensitivitySlider.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat("sensitivity"+PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();
		GAHelper.LogEvent ("Tilt Sensitivity", "Tapped");
	}

	/// <summary>
	/// Button control (1) with a left-hand drive in a running game. UIManager.ui is not
	/// null-checked.
	/// </summary>
	public void SelectButtons()
	{
		this.LHC.interactable = true;
		this.RHC.interactable = true;
		this.LeftHandButtonSelect.interactable=false;
		this.RightHandButtonSelect.interactable=true;
		RHCTilt.interactable = true;
		GAHelper.LogEvent ("Controls Selected - Buttons - RHD (Settings menu)", "Tapped");
		PlayerPrefs.Save();
		RALVENIXGameConstants.CurrentControl = 1;
		if(GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			UIManager.ui.UpdateDrive();
		}
	}

	/// <summary>
	/// Button control (1) with a right-hand drive; it also enables the optional OK button.
	/// </summary>
	public void SelectButtonsRight()
	{
		this.LHC.interactable = true;
		this.RHC.interactable = true;
		this.LeftHandButtonSelect.interactable=true;
		this.RightHandButtonSelect.interactable=false;
		RHCTilt.interactable = true;

		PlayerPrefs.Save();
		RALVENIXGameConstants.CurrentControl = 1;
		if(GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			if (UIManager.ui != null)
				UIManager.ui.UpdateDrive ();
		}


		if (null != okButton) {
			okButton.interactable = true;
		}
	}

	/// <summary>
	/// Flips the revive flag and uses the same colours as Start: green for on, red for off.
	/// </summary>
	public void SwitchRevive()
	{
		GameConstants.isReviveOn = !GameConstants.isReviveOn;
		if (GameConstants.isReviveOn) {
			switchButton.image.color = Color.green;
		} else {
			switchButton.image.color = Color.red;
		}
		print (" is revive on " + GameConstants.isReviveOn);
	}



	/// <summary>
	/// Starts a restore while online. For each product id the callback receives, a car whose IAP id
	/// matches is marked unlocked both in saved prefs, under "CarIsUnlock_" plus its name, and on
	/// the in-memory car data.
	/// </summary>
	public void InAppPurchases()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{

			Prime31.IAP.restoreCompletedTransactions((string productId) =>
				{
					_DynamicCarProperties[] dcarProp = CarDynamicData.carDynamicData.DynamicCars;

					for(int i = 0; i<dcarProp.Length; i++)
					{
						if(productId == dcarProp[i]._IAP_id)
						{
							Prime31.P31Prefs.setBool("CarIsUnlock_"+dcarProp[i]._CarName, true);
							PlayerPrefs.Save();
							dcarProp[i]._IsCarUnlocked = true;
							// The coin and IAP unlock flags are cleared together with setting the
							// car as unlocked.
							dcarProp[i]._UnlockByCoin = false;
							dcarProp[i]._UnlockByIAP = false;
						}
					}

					// The combo product unlocks every car and also counts as no-ads.
					if(productId == "com.ralnovan.dpt.combo")
					{
						for(int i = 0; i<dcarProp.Length; i++)
						{
							Prime31.P31Prefs.setBool("CarIsUnlock_"+dcarProp[i]._CarName, true);
							PlayerPrefs.Save();
							dcarProp[i]._IsCarUnlocked = true;
							dcarProp[i]._UnlockByCoin = false;
							dcarProp[i]._UnlockByIAP = false;
						}
						RALVENIXGameConstants.ComboPurchased = true;
						RALVENIXGameConstants.NoAdsPurchased = true;
						// Both the banner and the exit ad for the current device size are removed.
						MoPub.destroyBanner (DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
						MoPub.destroyBanner (DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					}

					// The no-ads product removes the same two ads but unlocks no car.
					if(productId == "com.ralnovan.dpt.noads")
					{
						RALVENIXGameConstants.NoAdsPurchased = true;
						MoPub.destroyBanner (DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
						MoPub.destroyBanner (DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					}
				});
		}
		else if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			string[] buttonTitles = new string[] {"OK"};
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	void OnRestorePurchasesFailed( string errMessage )
	{
	}
	void OnRestorePurchasesComplete()
	{
		Debug.Log ("Store Kit : Restoring complete1");
	}


	/// <summary>
	/// Opens the share page with the feed parameter this method passes, or shows the offline alert.
	/// </summary>
	public void OnFacebook()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
		else
		{
			if (!externalLinkclicked) {
				externalLinkclicked = true;
			}
			Application.OpenURL("http://s01.appsharer.example/appsharer/index.php?appID=com.ralnovan.highschooldt&feed=FB&source=android");
		}
	}

	public void OnTwitter()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
		else
		{
			if (!externalLinkclicked) {
				externalLinkclicked = true;
			}
			Application.OpenURL("http://s01.appsharer.example/appsharer/index.php?appID=com.ralnovan.highschooldt&feed=Tweet&source=android");
		}
	}

	/// <summary>
	/// Builds the message body in one StringBuilder and opens the composer with no recipient filled
	/// in.
	/// </summary>
	public void ShowEmailComposer()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
		else
		{
			if (!externalLinkclicked) {
				externalLinkclicked = true;
			}

			StringBuilder strBuf = new StringBuilder();
			strBuf.Append("Hey!\n\n");
			strBuf.Append("You are now talking to an official license holder! No, really. I’ve learnt all the techniques and I’m a pro with the city roads.\n\n");
			strBuf.Append("So whether it’s driving around with my BFF or dashing for concerts last minute, I can do it all!\n\n");
			strBuf.Append("I’m so loving this freedom!\n\n");
			strBuf.Append("Why don’t you hit the city roads and experience the fun yourself! Get Car Driving and Parking School @RalnoVan from the play store NOW!\n\n");
			strBuf.Append("http://bit.ly/highsdt_andr\n\n");

			Prime31.EtceteraAndroid.showEmailComposer(string.Empty, "Prove that you’re ready for the road!", strBuf.ToString(), false);
		}
	}

	/// <summary>
	/// Opens the messaging app's URL scheme with prefilled text, and logs the share only when
	/// online.
	/// </summary>
	public void WhatsappShare()
	{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
			else
			{
				GAHelper.LogEvent ("Share", "Tapped");

				if (!externalLinkclicked) {
					externalLinkclicked = true;
				}

				Application.OpenURL("whatsapp://send?text=" + "Hey You! It’s time to make America great again. You’ve got an all-important job of driving President TRUMP around. Get on the duty. Download Driving President Trump from the Play Store NOW! http://bit.ly/dpt_andr" + "\n");
			}
		}
		

	/// <summary>
	/// These three selectors always leave exactly one of the right-hand, left-hand and tilt panels
	/// visible.
	/// </summary>
	public void SelectRightHandControls()
	{
		rightHandPanel.SetActive(true);
		leftHandPanel.SetActive(false);
		tiltPanel.SetActive (false);
	}

	public void SelectLeftHandControls()
	{
		rightHandPanel.SetActive(false);
		leftHandPanel.SetActive(true);
		tiltPanel.SetActive (false);
	}

	public void SelectTiltControls()
	{
		rightHandPanel.SetActive(false);
		leftHandPanel.SetActive(false);
		tiltPanel.SetActive (true);
	}

	/// <summary>
	/// The toggle picks the left or right sprite set, writes "drive" as 1 or 2 and sets
	/// ControlsFlipped. It then marks RHC, RightHandButtonSelect and RHCTilt from CurrentControl;
	/// for example, toggle on with control 2 disables RHCTilt only. This method does not call
	/// PlayerPrefs.Save.
	/// </summary>
	public void FlipControls()
	{
		

		if(flipControlsToggle.isOn)
		{
			buttonControlsImage.sprite=leftButton;
			steeringCongrolImage.sprite=leftSteering;
			tiltCongrolImage.sprite = leftTilt;
			PlayerPrefs.SetInt("drive",1);
			RALVENIXGameConstants.ControlsFlipped = true;
			// Reading the key back straight after setting it returns the value just written, so
			// this branch depends only on isTutorial.
			if(PlayerPrefs.GetInt("drive",2) == 1 && !isTutorial)
			{
				if (RALVENIXGameConstants.CurrentControl == 0) {
					this.RHC.interactable = false;
					RightHandButtonSelect.interactable=true;
					RHCTilt.interactable = true;
					GAHelper.LogEvent ("Controls Selected - Touch - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 1 && !isTutorial) {
					this.RHC.interactable = true;
					RightHandButtonSelect.interactable=false;
					RHCTilt.interactable = true;
					GAHelper.LogEvent ("Controls Selected - Buttons - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 2 && !isTutorial) {
					this.RHC.interactable = true;
					RightHandButtonSelect.interactable=true;
					RHCTilt.interactable = false;
					GAHelper.LogEvent ("Controls Selected - Tilt LHD(Settings menu)", "Tapped");

				}
			}
		}
		else
		{
			buttonControlsImage.sprite=rightButton;
			steeringCongrolImage.sprite=rightSteering;
			tiltCongrolImage.sprite = rightTilt;
			PlayerPrefs.SetInt("drive",2);
			RALVENIXGameConstants.ControlsFlipped = false;
			if(PlayerPrefs.GetInt("drive",2) == 2)
			{
				if (RALVENIXGameConstants.CurrentControl == 0 && !isTutorial) {
					this.RHC.interactable = false;
					RightHandButtonSelect.interactable=true;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1 && !isTutorial) {
					this.RHC.interactable = true;
					RightHandButtonSelect.interactable=false;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 2 && !isTutorial) {
					this.RHC.interactable = true;
					RightHandButtonSelect.interactable=true;
					RHCTilt.interactable = false;
				}
			}

		}
		// Lets a running game pick up the changed side or control straight away.
		if (UIManager.ui != null)
		{
			UIManager.ui.UpdateDrive();
		}
	}

	/// <summary>
	/// Stores the slider value in the static music field without saving it to PlayerPrefs, then
	/// tells each ControlMusic to recompute its volume.
	/// </summary>
	public void UpdateMusic()
	{
		print ("musicSlider.value::::"+musicSlider.value);
		RALVENIXGameConstants.music = musicSlider.value;
		// FindObjectsOfType returns only active objects, so inactive music sources are not updated
		// here.
		ControlMusic[] controlMusicArray = FindObjectsOfType<ControlMusic> ();
		if (controlMusicArray.Length > 0) {
			for (int i = 0; i < controlMusicArray.Length; i++) {
				controlMusicArray [i].UpdateVolume ();
			}
		}
		GAHelper.LogEvent ("Music - Volume", "Tapped");
	}

	// on music button click
	public void MuteMusic()
	{
		// A missing "MUSIC_STATE" key reads as on, as Start shows it, so the first tap mutes.
		if (PlayerPrefs.GetInt ("MUSIC_STATE", 1) == 0) {
			GAHelper.LogEvent ("Music - Off", "Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 1);
			PlayerPrefs.Save ();
			this.musicButton.image.sprite = audioOnButton;
		} else {
			this.musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("Music - On", "Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 0);
			PlayerPrefs.Save ();

		}
		// Runs after the new state has been saved, so each active ControlMusic recomputes its
		// volume after the change.
		ControlMusic[] controlMusicArray = FindObjectsOfType<ControlMusic> ();

		if (controlMusicArray.Length > 0) {
			for (int i = 0; i < controlMusicArray.Length; i++) {

				controlMusicArray [i].UpdateVolume ();
			}
		}
	}
}
