/*
 * Runs the in-game intro and tutorial page sequence and the driving-side and transmission choices.
 * Awake leaves only the first page shown and hides a tutorial HUD once the tutorial is done. Start
 * sets up banners, default controls and the level intro for the current game mode. NextPage
 * advances through allPages, shows the controls page only once ever, and on the last page hides
 * the HUD and starts the level. The two static flags are kept in prefs, so they last across
 * sessions.
 */
using UnityEngine;
using Prime31;
using UnityEngine.UI;

public class InGameHUD : MonoBehaviour {
	public GameObject[] allPages;
	int pageCounter;

	public bool isTutorial;
	public GameObject tutorialObj;


	public Button LHC, RHC;	

	public GameObject Manual_on, Manual_off;
	public Button okButton;
	
	public Sprite[] characterImages;
	public string[] levelIntroTexts;
	
	public Image characterImage;
	public Text levelIntroText;
	public Animator trumpUI;

	public GameObject IntroImage;
	
	void Awake () {
		
		// After the loop only page 0 is active, matching pageCounter's start value of 0.
		for(int i=0;i<allPages.Length;i++) {
			allPages[i].SetActive(false);
			allPages[0].SetActive(true);
		}
		if(isTutorial && tutorialCompleted) {
			gameObject.SetActive(false);
		}
		
		if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && trumpUI != null)
		{
			trumpUI.gameObject.SetActive(true);
		}
		
	}

	// Use this for initialization
	void Start () {
		
		MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
		
		// On a first play of level 1, left-hand controls are applied silently; SelectLHC1 is
		// SelectLHC without the print and analytics event.
		if(GameManager.gameManager.thisLevelNumber == 1 && !RALVENIXGameConstants.isReplay){
			
			SelectLHC1 ();
		}
		
		if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && trumpUI != null)
		{
			trumpUI.gameObject.SetActive(true);
		}
		
		if(RALVENIXGameConstants.gameModePF == GameModePF.TRUMPETS) {
			
			LoadLevelIntroContent introContent = Instantiate (IntroImage).GetComponent<LoadLevelIntroContent>();

			introContent.IntroText = levelIntroText;
			introContent.LoadText ();

			if(trumpUI != null)
			{
				trumpUI.gameObject.SetActive(true);
			}
		}
		if(!GameManager.gameManager.isFreeMode && RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING) {
			
			// show a random image
			if(characterImages.Length > 0)
				characterImage.sprite = characterImages[UnityEngine.Random.Range(0, characterImages.Length)];
			
			// and display this level's intro
			if(levelIntroTexts.Length > 0) {
				Debug.Log ("thisLevelNumber "+GameManager.gameManager.thisLevelNumber);
				// Level numbers start at 1, so level 1 reads entry 0, and the array needs at least
				// thisLevelNumber entries.
				levelIntroText.text = levelIntroTexts[GameManager.gameManager.thisLevelNumber-1];
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NextPage() {
		if(isTutorial)
		{
			// Any page advance in tutorial mode marks the tutorial done, so a later Awake hides
			// this HUD.
			tutorialCompleted = true;
		}
		pageCounter ++;
		for(int i=0;i<allPages.Length;i++) {
			allPages[i].SetActive(false);
			
			if(i == pageCounter) {
				// Once controlsSelected is set, a page named with "Controls" is skipped by
				// recursing. Example: with pages Intro, Controls, Go, the call that reaches index
				// 1 advances to 2 and shows Go.
				if(allPages[i].name.Contains("Controls")) {
			
					if(controlsSelected == false) {
						controlsSelected = true;

					}
					else{
						// The recursive call finishes the whole advance, including the
						// end-of-pages check, so this call must return at once.
						NextPage();
						return;
					}
				}
				
				allPages[i].SetActive(true);				
			}
		}
		
		print("page counter "+pageCounter);
		// no more pages to show so lets disable the entire component
		if(pageCounter == allPages.Length) {

			gameObject.SetActive(false);
			if(RALVENIXGameConstants.IsInGameBannerOn == 1)
			{
				MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
			}

			if(GameManager.gameManager.thisLevelNumber == 1 && RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && isTutorial){
				GAHelper.LogEvent("Static Tutorial 1 (1st time game play", "Tapped");
			}
			

			if(!isTutorial)
			{

				// Only a non-tutorial HUD loads the HUD scene and starts the level, with its
				// replay and start analytics.
				Application.LoadLevelAdditive("HUD");

				GameManager.gameManager.StartTrumpInAnim();
				if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
				{
					if(RALVENIXGameConstants.isReplay)
					{
						RALVENIXGameConstants.isReplay = false;
						GAHelper.LogEvent ("DP Replay Level "+GameManager.gameManager.thisLevelNumber.ToString (), "Source" ,RALVENIXGameConstants.replayComingFrom, 1);
					}
					GAHelper.LogEvent ("DP Start Level "+GameManager.gameManager.thisLevelNumber.ToString () ," Opening Coin Balance",ScoreManager.GetCoinBalance().ToString (),1);
					GAHelper.LogEvent ("Start Screen - DP","Tapped");
					GAHelper.LogRichEvent ("Start Screen - DP");
				}
			}
		} else if(UIManager.ui) {
			UIManager.ui.onScreenUIPanel.SetActive(true);
		}


	}
	
	public void ShowTutorial() {
		Camera.main.GetComponent<CarCameras>().StartCam();
		allPages[0].SetActive(true);

	}

	public void StartGame() {
		tutorialCompleted = true;
		Camera.main.GetComponent<CarCameras>().StartCam();
		Destroy(gameObject);
		gameObject.SetActive(false);

	}
	
	/// <summary>
	/// Persisted flag, read by Awake and set by NextPage and StartGame; each write is saved at
	/// once.
	/// </summary>
	public static bool tutorialCompleted {
		get {
			return P31Prefs.getBool("tutorialCompleted");
		}
		set {
			
			P31Prefs.setBool("tutorialCompleted", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Persisted flag that lets NextPage show the controls page only once.
	/// </summary>
	public static bool controlsSelected {
		get {
			return P31Prefs.getBool("ControlsSelected");
		}
		set {
			
			P31Prefs.setBool("ControlsSelected", value);
			PlayerPrefs.Save();
		}
	}

	public void SelectLHC(){


		// The chosen side's button is disabled so it reads as selected, and the other side is
		// re-enabled.
		LHC.interactable = false;
		RHC.interactable = true;  


		
		// The "drive" pref stores 2 for left-hand and 1 for right-hand controls.
		P31Prefs.SetInt("drive",2);
		PlayerPrefs.Save ();


		print ("LeftHand");

		GAHelper.LogEvent ("Controls Selected - Touch - LHD (InGame menu)","Tapped");


		// The live drive is updated only when a GameManager exists, and the UI refreshes only when
		// a UIManager exists too.
		if(GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			
			if(UIManager.ui != null) {

				UIManager.ui.UpdateDrive();
			}
		}

		// OK stays unusable until a side is chosen.
		okButton.interactable = true;
	}
	public void SelectLHC1(){

		LHC.interactable = false;
		RHC.interactable = true;  
		P31Prefs.SetInt("drive",2);
		PlayerPrefs.Save ();

		
		if(GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			
			if(UIManager.ui != null) {
				
				UIManager.ui.UpdateDrive();
			}
		}
		
		okButton.interactable = true;
	}
	public void SelectRHC(){
		RHC.interactable = false;
		LHC.interactable = true;

		P31Prefs.SetInt("drive",1);
		PlayerPrefs.Save ();

	
		print("RightHand");

		GAHelper.LogEvent ("Controls Selected - Touch - RHD (InGame menu)","Tapped");


		if(GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			
			if(UIManager.ui != null) {
				UIManager.ui.UpdateDrive();
			}
		}

		okButton.interactable = true;

	}

	public void MaultransmissionBtn(){


		// Toggles the manual-transmission flag and swaps which on/off indicator is visible.
		if(!RALVENIXGameConstants.IsManualTransmission)
		{
			RALVENIXGameConstants.IsManualTransmission=true;
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
		}
		else
		{
			RALVENIXGameConstants.IsManualTransmission=false;
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
		}


		if(GameManager.gameManager != null && UIManager.ui != null) {
			UIManager.ui.UpdateDrive();
		}

	}


}
