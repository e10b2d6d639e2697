/* The Game Manager handles all physics and scores for the game. It also controls processes such as
 * starting, pausing, and so on
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;

/// <summary>
/// Owns one level run in this scene: it spawns the player's car, drives a per-frame state machine
/// in Update, enforces the order in which parking spots must be cleared, and on a win turns the
/// finish time into stars and coins stored through P31Prefs. Awake sets the static gameManager,
/// Start prepares the level and spawns the car, and Parked is the entry point that spots call when
/// the car reaches them.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Awake sets this to the newest instance. Start itself reads thisLevelNumber through it, so it
	/// already refers to this object before any frame runs.
	/// </summary>
	public static GameManager gameManager = null;

	/// <summary>
	/// Update switches on these values every frame. WAITING leaves on the first touch or click.
	/// INGAME handles steering and timers. GAMEWIN and GAMELOSE do their work and move on to OTHER
	/// or REVIVE. Update has no case for PAUSED, so while in it this script does nothing per frame.
	/// </summary>
	public enum AllGameStates {
		WAITING,
		INGAME,
		PAUSED,
		GAMEWIN,
		GAMELOSE,
		REVIVE,
		OTHER
	};
	public AllGameStates currentGameState =	AllGameStates.WAITING;			// Exposed state machine variable used to handle the current state
	/// <summary>
	/// In INGAME this counts up: whole seconds since level load minus timeToStartGame, set only
	/// after isTrumpAnimDone becomes true. settimer instead sets it to maxTimeInSeconds minus the
	/// elapsed timer, so it counts down there.
	/// </summary>
	[HideInInspector]public int timeRemaining = 0;
	/// <summary>
	/// Subtracted from whole seconds since load. For example, 50.7 s since load with a value of 10
	/// gives a timeRemaining of 40.
	/// </summary>
	[HideInInspector]public int timeToStartGame;
	public enum allDrives{LEFT_HAND, RIGHT_HAND, ACCELEROMETER, BUTTONS, BUTTONS_RIGHT};
	public allDrives currentDrive = allDrives.LEFT_HAND;				// Exposed enum used to set game to be left or right handed (Or other control Methods)
	/// <summary>
	/// Update reads this, not currentDrive, to pick the steering input. ACCELEROMETER uses device
	/// tilt, BUTTONS uses buttonSensitivity, and STEERING (the final else branch) reads the
	/// on-screen wheel angle.
	/// </summary>
	public enum allDrivesLocal{STEERING,BUTTONS, ACCELEROMETER};
	public allDrivesLocal currentDriveLocal = allDrivesLocal.STEERING;
	/// <summary>
	/// InstantiateCar and the asset-bundle spawn replace this with the chosen car's _Health. Start
	/// then copies it into currentDamage.
	/// </summary>
	public int maxDamage = 3;											// Int declaring initial state of the player lives (regardless of what color they are)
	/// <summary>
	/// Starting value for the countdown in settimer. In CHALLENGE mode, Start replaces it with a
	/// stored value for levels 2, 5, 8, 12, 15, 18, 22 and 24. Other levels keep the inspector
	/// value.
	/// </summary>
	public int maxTimeInSeconds = 120;
	/// <summary>
	/// The initial 5 is replaced in Start by maxDamage, or by 1 when isAccuracyTest is set. A win
	/// in Parked restores it to maxDamage if it has reached 0.
	/// </summary>
	[HideInInspector]public int currentDamage = 5;
	public bool isFirstLevel = false;
	public int notificationTime = 5;	
	/// <summary>
	/// Rigidbody of the spawned car. Every INGAME frame sets its drag to 0. REVIVE and the time-out
	/// path raise the drag to freeze the car, and OTHER raises it to bring the car to a halt.
	/// </summary>
	[HideInInspector]public Rigidbody myCarRigidbody;
	
	/// <summary>
	/// Spots in the order they must be cleared. Index 0 is the first target, and Awake and Start
	/// index it, so the array must have at least one entry. A spot counts as done when its
	/// MainParker component is disabled, and the level is won once all of them are disabled.
	/// </summary>
	public MainParker[] allParkings;

	/// <summary>
	/// Placed 5 units above the current target spot, at the first spot in Start and at each next
	/// spot in Parked.
	/// </summary>
	public Transform arrow;
	public string startupText;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads. Start resets it to false. A win, the
	/// time-out loss and TimeUp set it to true.
	/// </summary>
	public static bool levelEnd = false;
	
	public bool manualSelect;
	public int carCounter = 0;
	
	public GameObject pointercompass;
	
	/// <summary>
	/// Default minimum speed. In CHALLENGE mode, Start replaces it for levels 4, 9, 14, 19 and 23.
	/// </summary>
	[HideInInspector]
	public int minSpeedLimit=140;
	
	private GameObject tempObject;
	[HideInInspector] public GameObject currentParkingspot;
	private GameObject temp_ref_obj;
	/// <summary>
	/// Set by InstantiateCar, InstantiateAssetBundleCar, chagecarfortimetrial and SwitchCar. It
	/// stays null until a bundle car is spawned, which is why Update checks it before steering.
	/// </summary>
	[HideInInspector] public VehicleControl myCar;
	[HideInInspector] public Steering steer;
	[HideInInspector] public Cars curCar;
	private int currentCarNumber = 0;
	public bool isRaining = false;
	
	/// <summary>
	/// When isTimetrial is set, Update shows timeRemaining as a plain number and moves to REVIVE
	/// once it reaches 0 or less.
	/// </summary>
	public bool hasTimer = false;
	public bool isTimetrial = false;
	public TimeTrail tt;
	private int successCount=0;
	
	private string _Text ="STAY TUNED TO EXPLORE MORE OF CITY WITH YOUR FRIENDS!";
	public Sprite character;
	public Image AssignCharater;
	private AllCarsContainer carsContainer;
	[HideInInspector]
	public int carNumber;
	[HideInInspector]
	public int starCollectedInFreeDrive;
	/// <summary>
	/// Serializable, so Unity shows and saves it as a nested block in this component's inspector.
	/// Each bool pairs with the sprite array that follows it in declaration order.
	/// </summary>
	[System.Serializable]
	public class characterSlect{
		public bool justin = true;
		public bool olivia;
		public bool micheal;
		public bool Mia;
		public Sprite[] sp_justin;
		public Sprite[] sp_olivia;
		public Sprite[] sp_micheal;
		public Sprite[] sp_mia;
	
	}
	
	public characterSlect CompanionSelect;
	
	enum DOWNLOAD_ASSET_TYPE
	{
		PACK_1,      // Package 1 asset
		PACK_2,      // Package 2 asset
		PACK_3,		//Package 3 asset
		ASSET_TYPE_NONE
	} 
	
	private DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;
	
	/// <summary>
	/// The inspector value is overwritten in Awake, which sets it to true only when gameModePF is
	/// FREE_DRIVE.
	/// </summary>
	public bool isFreeMode = false;
	
	[HideInInspector]
	private float reviveStartTimer = 0;
	[HideInInspector]
	public bool ignoredRule = false;
	
	public bool headlightsON = false;
	private LevelPackManager levelPackManager;
	private bool revived = false;
	
	[HideInInspector] public bool addedNewHud = false;
	[HideInInspector] public int HudCounter = 0;
	[HideInInspector] public bool hasStartButton = false;
	
	public Sprite normalInstructorImage;
	public Sprite happyInstructorImage;
	public Sprite angryInstructorImage;
	
	public GameObject map;
	
	/// <summary>
	/// thisLevelNumber is 1-based. It is used as level minus one to index the per-level
	/// PlayerPrefsX arrays, and it forms part of the star and unlock keys. nextLevelNumber is the
	/// level unlocked on a win.
	/// </summary>
	public bool hasInstructor = false;
	public int thisLevelNumber;
	public int nextLevelNumber;
	/// <summary>
	/// When set, InstantiateCar spawns nothing. The car is instead supplied through SwitchCar or
	/// chagecarfortimetrial, and Parked tells TimeTrail to switch cars after each spot.
	/// </summary>
	public bool multiParkingLevel = false;
	
	[HideInInspector] public int coinsDeductedForSeatBelt = 0;
	[HideInInspector] public int coinsDeductedForBlinker = 0;
	[HideInInspector] public int coinsDeductedForRoadsigns = 0;
	[HideInInspector] public int totalCreditsDeducted = 0;
	
	[HideInInspector] public int coinsAddedForBlinkers = 0;
	[HideInInspector] public int coinsAddedForSeatBelt = 0;
	[HideInInspector] public int coinsAddedForRoadSigns = 0;
	[HideInInspector] public int totalCreditsEarned = 0;
	
	public bool isChallengeLevel = false;
	
	/// <summary>
	/// Steering input for BUTTONS mode. Update multiplies it by 10, lerps from zero toward it, and
	/// scales the result by the tilt sensitivity.
	/// </summary>
	[HideInInspector]public float buttonSensitivity = 0;
	[HideInInspector]public bool timerStarted = false;
	
	public static int totalCoinsEarnedInThisLevel = 0;
	
	public bool isSpeedLimitLevel=false;
	
	[HideInInspector]
	public int oldCoinsBalance = 0;
	
	private float startTime = 0;
	public static string timeString;
	private float guiTime = 0;
	
	private int min = 0;
	private int sec = 0;
	private int frac = 0;
	
	
	public GameObject secondParkingPopup;
	public GameObject page_1;
	public UnityEngine.UI.Text secondParkingPopupText;
	
	/// <summary>
	/// The PapaTrumpManager found under the car's PapaTrump child. On a win its trumpCharacter
	/// animator receives the GetOut bool.
	/// </summary>
	private PapaTrumpManager trumpManager;
	
	/// <summary>
	/// Instance of the "PapaTrump" resource, parented to the car at a fixed local offset so it
	/// moves with the car. Destroying the car destroys it too.
	/// </summary>
	private GameObject PtrumpManager;
	
	/// <summary>
	/// Runs before any Start in the scene. It registers the singleton, sets up the music source,
	/// clears per-level loss flags, and in free-drive mode loads the HUD on top and starts the free
	/// camera.
	/// </summary>
	void Awake () {
		gameManager = this;
		
		if(AudioManager.aud != null)
		{
			// With only one clip the AudioSource keeps the clip set in the inspector. Random.Range
			// with int bounds excludes the maximum, so the index runs from 0 to Length-1.
			if(AudioManager.aud.BGAudio.Length > 1)
			GetComponent<AudioSource>().clip = AudioManager.aud.BGAudio[UnityEngine.Random.Range(0, AudioManager.aud.BGAudio.Length)];
		}
		// A spatial blend of 0 makes the music fully 2D, so its volume does not depend on where
		// the camera is.
		GetComponent<AudioSource>().spatialBlend = 0;
		
		// These static flags outlive scene loads, so they are cleared at the start of every level
		// before anything can set them.
		RALVENIXGameConstants.gameOverByPedestrian = false;
		RALVENIXGameConstants.levelOverByTimeOver = false;
		
		gameObject.AddComponent<ControlMusic>();
		
		isFreeMode = RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE;
		
		if(isFreeMode)
		{
			RALVENIXGameConstants.isPlayingFreeDrive = true;
			// Additive mode keeps the level scene loaded and adds the HUD scene alongside it.
			SceneManager.LoadScene("HUD", LoadSceneMode.Additive);
			Camera.main.GetComponent<CarCameras>().StartFreeCam();
		}else
		{
			RALVENIXGameConstants.isPlayingFreeDrive = false;
		}
		
		// Needs at least one entry in allParkings. Start assigns the same spot again later.
		currentParkingspot = allParkings[0].gameObject;
		
		if(GameConstants.constants != null)
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
		
		// When not set in the inspector, FindObjectOfType returns the first active Compass or
		// null. Later uses check for null.
		if(tempCompass == null)
		{
			tempCompass = FindObjectOfType<Compass>();
		}
	}
	
	/// <summary>
	/// Takes the same steps as the win branch of Parked and the editor shortcut. Update's GAMEWIN
	/// case then computes the rewards on the next frame.
	/// </summary>
	public void Winthegame()
	{
		UIManager.ui.HideGoodText();
		GameData.levelWon = true;
		currentGameState = AllGameStates.GAMEWIN;
		levelEnd = true;
	}
	
	public bool isTrumpLoaded = false;
	
	/// <summary>
	/// Leaves only the first spot active. Parked activates each following spot as the previous one
	/// is cleared. With a single spot the loop body never runs.
	/// </summary>
	void InitCheckpoints()
	{
		//Disable all the other parking spots
		allParkings[0].gameObject.SetActive(true);
		for(int i=1;i<allParkings.Length;i++)
		{
			allParkings[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// levelStartTime holds wall-clock time taken in Start.
	/// </summary>
	public System.DateTime levelStartTime;
	public System.DateTime levelOverTime;
	
	/// <summary>
	/// City-driving thresholds in seconds, compared with the upward-counting timeRemaining.
	/// Reaching _1 loses by time out. Going above _3 shows 2 stars, and going above _2 shows 1
	/// star. Start fills them from stored arrays or uses the defaults 180, 44 and 24.
	/// </summary>
	private int cityDrivingTimer_1 = 0;
	private	int cityDrivingTimer_2 = 0;
	private	int cityDrivingTimer_3 = 0;
	
	
	public bool timeOver = false;
	
	public bool isStartingOnPavement = false;
	public bool isEndingOnPavement = false;
	
	public bool isStartingPointOnLeft = false;
	public bool isEndingPointOnLeft = false;

	private string persistentPath;
	
	public Compass tempCompass;
	
	private GameObject temp;
	private int carIndex;
	private bool comboPurchased;
	/// <summary>
	/// When set, Start lowers currentDamage to 1.
	/// </summary>
	public bool isAccuracyTest;
	[HideInInspector] public int currentParkingNumber;
	private int starsCount;
	[HideInInspector] public bool gotHitwithAi;
	public int NoOfcheckpoints;
	
	/// <summary>
	/// The order matters. carsContainer must be found before InstantiateCar, which uses its first
	/// car's pose. currentDamage is copied from maxDamage only after the spawn, because the spawn
	/// writes the car's health into maxDamage. Challenge overrides come first so that
	/// maxTimeInSeconds and minSpeedLimit are final before play begins.
	/// </summary>
	void Start () {
		
		levelStartTime = System.DateTime.Now;
		
		InitCheckpoints();
		LevelPackManager.Instance.Initialize();
		 carsContainer = FindObjectOfType<AllCarsContainer>();
		// Keeps the previous camCounter in tempCamCounter and starts this level at 0. The GAMEWIN
		// case reads camCounter to log which camera view was in use.
		GameConstants.tempCamCounter = GameConstants.camCounter;
		GameConstants.camCounter=0;
		
		//Analytics
		if(RALVENIXGameConstants.gameModePF != GameModePF.CITY_DRIVING && gameManager.isFreeMode)
		{
			if(RALVENIXGameConstants.freeDriveCity == "washington")
			{
				GAHelper.LogEvent("FD - W - Start", "Opening Coin Balance", ScoreManager.GetCoinBalance().ToString(),1);
			}else if(RALVENIXGameConstants.freeDriveCity == "newyork")
			{
				GAHelper.LogEvent("FD - NY - Start", "Opening Coin Balance", ScoreManager.GetCoinBalance().ToString(),1);
			}
		}
		
		
		// Only the listed level numbers are overridden. The if statements are independent, but at
		// most one can match a given level.
		if(RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
		{
			if(thisLevelNumber == 2)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_2;
			}
			
			if(thisLevelNumber == 5)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_5;
			}
			
			if(thisLevelNumber == 8)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_8;
			}
			
			if(thisLevelNumber == 12)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_12;
			}
			
			if(thisLevelNumber == 15)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_15;
			}
			
			if(thisLevelNumber == 18)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_18;
			}
			
			if(thisLevelNumber == 22)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_22;
			}
			
			if(thisLevelNumber == 24)
			{
				maxTimeInSeconds = RALVENIXGameConstants.Challenges_Timer_Level_24;
			}
			
			
			
			if(thisLevelNumber == 4)
			{	
				minSpeedLimit = RALVENIXGameConstants.Minimum_Speed_Level_4;
			}
			
			if(thisLevelNumber == 9)
			{
				minSpeedLimit = RALVENIXGameConstants.Minimum_Speed_Level_9;
			}
			
			if(thisLevelNumber == 14)
			{
				minSpeedLimit = RALVENIXGameConstants.Minimum_Speed_Level_14;
			}
			
			if(thisLevelNumber == 19)
			{
				minSpeedLimit = RALVENIXGameConstants.Minimum_Speed_Level_19;
			}
			
			if(thisLevelNumber == 23)
			{
				minSpeedLimit = RALVENIXGameConstants.Minimum_Speed_Level_23;
			}
		}
		
		// Adds the star-collection scene for the chosen city. Any other city value loads nothing.
		if(isFreeMode)
		{
			if(RALVENIXGameConstants.freeDriveCity == "newyork")
			{
				Application.LoadLevelAdditive("StarSpawn");
			}else if(RALVENIXGameConstants.freeDriveCity == "washington")
			{
				Application.LoadLevelAdditive("StarSpawn_washington");
			}
			
		}
		
		timeOver = false;
		
		
		InstantiateCar();
		print("Max damage "+maxDamage);
		
		// A car from a pack is spawned later, by InstantiateAssetBundleCar.
		if(isRaining && myCar != null)
			GameObject.Find("Rain").transform.parent = myCar.transform;
		
		GameObject TrafficCarsContainer = GameObject.Find("TrafficCarsContainer");
		GameObject trafficlights = GameObject.Find("trafficlights");
		GameObject oldCameraObj = GameObject.Find("Camera");
		GameObject itsManager = GameObject.Find("iTSManager");
		
		
		if(trafficlights == null)
		{
			trafficlights = GameObject.Find("trafficlights (1)");
		}
		
		// CreateScene makes an empty runtime scene named "traffic". The traffic container then
		// belongs to that scene instead of the level scene.
		if(TrafficCarsContainer != null)
		{
			Scene s = SceneManager.CreateScene("traffic");
			SceneManager.MoveGameObjectToScene(TrafficCarsContainer, s);
		}
		
		print(maxDamage + " health");
		
		comboPurchased = GameConstants.ComboPurchased;
		// Must follow InstantiateCar, which sets maxDamage from the spawned car's _Health.
		currentDamage = maxDamage;
		
		levelEnd = false;
		
			// Time.timeScale is global and survives scene loads, so this undoes any pause carried
			// over from before. Both branches set the same value.
			if(isFirstLevel)
			{
				Time.timeScale = 1.0f;
			}else
			{
				Time.timeScale = 1.0f;
			}
		
		// A spot at y = 2 puts the arrow at y = 7, directly above it.
		if(arrow!= null)
			arrow.position = new Vector3(allParkings[0].transform.position.x,allParkings[0].transform.position.y+5,allParkings[0].transform.position.z);
		
		if(RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE)
		{
			if(RALVENIXGameConstants.freeDriveCity == "washington")
			{
				GAHelper.LogEvent("Start Screen - FD - W", "Tapped");
				GAHelper.LogRichEvent("Start Screen - FD - W");
			}else
			{
				GAHelper.LogEvent("Start Screen - FD - NY", "Tapped");
				GAHelper.LogRichEvent("Start Screen - FD - NY");
			}
		}
		
		// Persistent count of level starts, increased by 1 every time a level starts.
		int tempPlays=P31Prefs.GetInt("playcount", 0);
		P31Prefs.SetInt("playcount", tempPlays+1);
		
		#region flurry
		
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
	
		currentCarNumber = P31Prefs.GetInt("Car",0);
		if(myCar != null)
			flurryParams.Add("Vehicle ",myCar.GetComponent<Cars>().carName);
		
		#endregion
		
		// A Pause scene can still be loaded additively from before. It is unloaded here and normal
		// time is restored.
		if(GetLoadedSceneByName("Pause"))
		{
			SceneManager.UnloadScene("Pause");
			Time.timeScale = 1;
		}
		
		starsCount = 0;
		gotHitwithAi = false;
		
		// Calls StartAudio after 2 s, which then enables this object's music AudioSource.
		Invoke("StartAudio", 2);
		
		
		// Takes the steering control from the UI if one exists. The STEERING branch of Update
		// tries again while it is null.
		if(UIManager.ui != null)
			steer = UIManager.ui.steering;
		
		
		currentParkingspot = allParkings[0].gameObject;
		
		if(isAccuracyTest)
		{
			currentDamage = 1;
		}
		
		GameConstants.citydamage = 0;
		GameConstants.signaldemage = 0;
		
		
		GameConstants.gameplayCount++;
		
		// Finds the map by name and hides it at the start of play.
		if(GameObject.Find("Map") != null)
		{
			map = GameObject.Find("Map");
			map.SetActive(false);
		}
		
		#region RALVENIXGameConstants
		
		
		// Static counter of level starts. It is logged at exactly 10, 20, 30, 40, 50 and 60, and
		// on every start above 60 with the label "61". A count of 35 logs nothing.
		RALVENIXGameConstants.GamePlayCounter += 1 ;
		
		if(RALVENIXGameConstants.GamePlayCounter >= 10)
		{
			if(RALVENIXGameConstants.GamePlayCounter == 10)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","10",1);
			}else if(RALVENIXGameConstants.GamePlayCounter == 20)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","20",1);
			}else if(RALVENIXGameConstants.GamePlayCounter == 30)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","30",1);
			}else if(RALVENIXGameConstants.GamePlayCounter == 40)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","40",1);
			}else if(RALVENIXGameConstants.GamePlayCounter == 50)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","50",1);
			}else if(RALVENIXGameConstants.GamePlayCounter == 60)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","60",1);
			}else if(RALVENIXGameConstants.GamePlayCounter > 60)
			{
				GAHelper.LogEvent("Gameplays","Gameplay Count","61",1);
			}
		}
		
		RALVENIXGameConstants.currentStarCount = 0;
		RALVENIXGameConstants.isTrumpAnimDone = false;
		#endregion
		
		// Consumes the restart flag once, so the next start is not also logged as a replay.
		if(isFreeMode && RALVENIXGameConstants.isFreeDriveRestart == true)
		{
			RALVENIXGameConstants.isFreeDriveRestart = false;
			if(RALVENIXGameConstants.freeDriveCity == "washington")
			{
				GAHelper.LogEvent("FD - W Replay Level ", "Source", RALVENIXGameConstants.replayComingFrom, 1);
			}else
			{
				GAHelper.LogEvent("FD - NY Replay Level ", "Source", RALVENIXGameConstants.replayComingFrom, 1);
			}
			
			Camera.main.GetComponent<CarCameras>().CamReady();
		}
		
		
	timeString=string.Empty;
	startTime=Time.time;
		
			// Each stored array holds one value per level, indexed by level minus one. Level 3
			// reads index 2. When dynamic data has not been loaded, the fixed defaults of 180, 44
			// and 24 seconds apply.
			if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				if(RALVENIXGameConstants.isLevelDynamicDataLoaded)
				{
				
					int[] city_driving_star_1_time = PlayerPrefsX.GetIntArray("city_driving_star_1_time");
					int[] city_driving_star_2_time = PlayerPrefsX.GetIntArray("city_driving_star_2_time");
					int[] city_driving_star_3_time = PlayerPrefsX.GetIntArray("city_driving_star_3_time");
				
					cityDrivingTimer_1 = city_driving_star_1_time[gameManager.thisLevelNumber-1];
					cityDrivingTimer_2 = city_driving_star_2_time[gameManager.thisLevelNumber-1];
					cityDrivingTimer_3 = city_driving_star_3_time[gameManager.thisLevelNumber-1];
				}else
				{
					cityDrivingTimer_1 = 180;
					cityDrivingTimer_2 = 44;
					cityDrivingTimer_3 = 24;
				}
			}
		
		
		
	}

	/// <summary>
	/// Moves to the next entry of SortedDynamicCars and wraps around. With 4 cars, index 3 becomes
	/// 4 and then wraps to 0. The new name is saved as CurrentCar, the old car object is destroyed
	/// (its PapaTrump child goes with it), the car is spawned again and the camera is pointed at
	/// it.
	/// </summary>
	public void ChangeCarCheat()
	{
		carIndex++;
		if(carIndex > CarDynamicData.carDynamicData.SortedDynamicCars.Count-1)
		{
			carIndex = 0;
		}
		
		P31Prefs.SetString("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars[carIndex]._CarName);
		Destroy(temp);
		InstantiateCar();
		Camera.main.GetComponent<CarCameras>().RefreshVehicle();
	}
	
	/// <summary>
	/// Spawns the car named by the CurrentCar pref, falling back to the default car when the pref
	/// is empty. A plain car is loaded from Resources at "CarsPrefab/&lt;name&gt;" at the pose of
	/// the first car in carsContainer. An asset-bundle car is handed to LevelPackManager when its
	/// file exists, and myCar stays unset here in that case. Each spawned car gets its speed and
	/// health from the list and a PapaTrump child.
	/// </summary>
	private void InstantiateCar()
	{		
		
		if(!multiParkingLevel)
		{
			carNumber = P31Prefs.GetInt("Car",0);
			
			if(P31Prefs.GetString("CurrentCar") == null || P31Prefs.GetString("CurrentCar") == string.Empty)
			{
				P31Prefs.SetString("CurrentCar",RALVENIXGameConstants.defaultCar);
			}
			
			Debug.Log("CurrentCar "+P31Prefs.GetString("CurrentCar"));
			
		// Starts at 1 and is increased only for entries that do not match, because a match breaks
		// out of the loop first. With 3 cars and a match at index 1 it ends at 2. With no match it
		// ends at 4, which is greater than 3 and triggers the fallback below.
		int tempCount=1;
		
		for(int i=0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			
			
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == P31Prefs.GetString("CurrentCar"))
			{
				
				if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle) 
				{
					// The bundle is expected as a file named after the car directly under
					// persistentDataPath. Whether that file exists decides between loading it and
					// falling back.
					persistentPath = Application.persistentDataPath +"/"+ P31Prefs.GetString("CurrentCar");
					if(System.IO.File.Exists(persistentPath))
					{
						RALVENIXGameConstants.isCacheingFromGarage = false;
						LevelPackManager.Instance.LoadBundle(P31Prefs.GetString("CurrentCar"));
						
						
					}else
					{
						// With the bundle file missing, the pref switches to the default car.
						// Later lookups by CurrentCar, such as the car payoff on a win, then match
						// the car actually spawned.
						P31Prefs.SetString("CurrentCar",RALVENIXGameConstants.defaultCar);
							temp = Instantiate(UnityEngine.Resources.Load("CarsPrefab/"+P31Prefs.GetString("CurrentCar")), carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
							temp.transform.parent = carsContainer.gameObject.transform;
							// Raises the car 0.55 units above the spawn point. A spawn at y = 1.0
							// ends up at y = 1.55.
							temp.transform.position = new Vector3(temp.transform.position.x,temp.transform.position.y + 0.55f,temp.transform.position.z);
							
							temp.SetActive(true);
							myCar = temp.GetComponent<VehicleControl>();
							curCar = temp.GetComponent<Cars>();
							myCarRigidbody = myCar.GetComponent<Rigidbody>();
							
							maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.defaultCar)._Health;
							myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.defaultCar)._Speed;
							print("Max damage "+maxDamage);
						
						
						// Second argument is the parent, so the PapaTrump instance follows the
						// car. Its local offset places it at the same spot on every car.
						PtrumpManager = Instantiate(UnityEngine.Resources.Load("PapaTrump"), temp.transform) as GameObject;
						PtrumpManager.transform.localPosition = new Vector3(3.09f,-0.7f,-0.38f);
						trumpManager = PtrumpManager.GetComponentInChildren<PapaTrumpManager>();
						
						
					}
					// Ends the scan on the matching entry, so tempCount stays at or below the list
					// length and no fallback runs.
					break;
				}else
				{
					
						temp = Instantiate(UnityEngine.Resources.Load("CarsPrefab/"+P31Prefs.GetString("CurrentCar")), carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
						temp.transform.parent = carsContainer.gameObject.transform;
						temp.transform.position = new Vector3(temp.transform.position.x,temp.transform.position.y + 0.55f,temp.transform.position.z);
						
						temp.SetActive(true);
						myCar = temp.GetComponent<VehicleControl>();
						curCar = temp.GetComponent<Cars>();
						myCarRigidbody = myCar.GetComponent<Rigidbody>();
				
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
						maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						
						print("Max damage "+maxDamage);
						PtrumpManager = Instantiate(UnityEngine.Resources.Load("PapaTrump"), temp.transform) as GameObject;
						PtrumpManager.transform.localPosition = new Vector3(3.09f,-0.7f,-0.38f);
						trumpManager = PtrumpManager.GetComponentInChildren<PapaTrumpManager>();
						break;
				}
				
			}
			
			tempCount++;
		}
		
		
		Debug.Log("tempCount "+tempCount);
		// Runs only when no entry matched the pref. It spawns the default car, then a second scan
		// takes the default car's health and speed. If the default name is not in the list,
		// maxDamage and maxSpeed keep their previous values.
		if(tempCount > CarDynamicData.carDynamicData.DynamicCars.Length)
		{
			Debug.Log("Car Not found");
			P31Prefs.SetString("CurrentCar",RALVENIXGameConstants.defaultCar);
			
			
			temp = Instantiate(UnityEngine.Resources.Load("CarsPrefab/"+P31Prefs.GetString("CurrentCar")), carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
			temp.transform.parent = carsContainer.gameObject.transform;
			temp.transform.position = new Vector3(temp.transform.position.x,temp.transform.position.y + 0.55f,temp.transform.position.z);
			
			temp.SetActive(true);
			myCar = temp.GetComponent<VehicleControl>();
			curCar = temp.GetComponent<Cars>();
			myCarRigidbody = myCar.GetComponent<Rigidbody>();
			
			for(int i=0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
				{
			
			
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == P31Prefs.GetString("CurrentCar"))
			{
							maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
							}
						}
				
							print("Max damage "+maxDamage);
						
						
						PtrumpManager = Instantiate(UnityEngine.Resources.Load("PapaTrump"), temp.transform) as GameObject;
						PtrumpManager.transform.localPosition = new Vector3(3.09f,-0.7f,-0.38f);
						trumpManager = PtrumpManager.GetComponentInChildren<PapaTrumpManager>();
			
		}
		}
	}
	
	/// <summary>
	/// The coroutine runs on this component, so it ends if this GameObject is destroyed or
	/// deactivated.
	/// </summary>
	public void InstantiateAssetBundleCarDependency(AssetBundleRequest request)
	{
		StartCoroutine(LevelPackManager.Instance.LoadDependencyForInGame(request));
	}
	
	/// <summary>
	/// The bundle counterpart of the Resources spawn. It uses the same pose and 0.55 lift, the Rain
	/// parenting, the PapaTrump child, and the stats looked up by the CurrentCar name.
	/// currentDamage is set again here so the health found now also reaches it, whatever Start
	/// copied earlier.
	/// </summary>
	public void InstantiateAssetBundleCar(AssetBundleRequest request)
	{
		temp = Instantiate(request.asset, carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.transform.position = new Vector3(temp.transform.position.x,temp.transform.position.y + 0.55f,temp.transform.position.z);
		
		temp.SetActive(true);
		myCar = temp.GetComponent<VehicleControl>();
		curCar = temp.GetComponent<Cars>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		
		// Start parents Rain to the car only when myCar already exists, so a bundle car gets it
		// here instead.
		if(isRaining)
			GameObject.Find("Rain").transform.parent = myCar.transform;
		
		PtrumpManager = Instantiate(UnityEngine.Resources.Load("PapaTrump"), temp.transform) as GameObject;
		PtrumpManager.transform.localPosition = new Vector3(3.09f,-0.7f,-0.38f);
		trumpManager = PtrumpManager.GetComponentInChildren<PapaTrumpManager>();
		
		for(int i=0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
				{
			
			
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == P31Prefs.GetString("CurrentCar"))
			{
							maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
							}
						}
						
		currentDamage = maxDamage;
		
						print("Max damage "+maxDamage);
	}
	
	IEnumerator DelayInstantiateAssetBundleCar(AssetBundleRequest request)
	{
		yield return new WaitForSeconds(0.5f);
		temp = Instantiate(request.asset, carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.transform.position = new Vector3(temp.transform.position.x,temp.transform.position.y + 0.55f,temp.transform.position.z);
		
		temp.SetActive(true);
		myCar = temp.GetComponent<VehicleControl>();
		curCar = temp.GetComponent<Cars>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		
		for(int i=0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
				{
			
			
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == P31Prefs.GetString("CurrentCar"))
			{
							maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
							}
						}
						
		currentDamage = maxDamage;
		
						print("Max damage "+maxDamage);
		
		
	}
	
	/// <summary>
	/// The bool test on a Unity object is false when it is null or destroyed, so this does nothing
	/// before the car has its PapaTrump child.
	/// </summary>
	public void StartTrumpInAnim() 
	{
	if(PtrumpManager)
	PtrumpManager.SetActive(true);
	}
	
	void PapaTrumpStart() 
	{
		if(PtrumpManager)
		{
			PtrumpManager.SetActive(true);
			isTrumpLoaded = true;
			
			
			CancelInvoke("PapaTrumpStart");
		}
	}
	
	/// <summary>
	/// Scheduled once from Start. CancelInvoke drops any other pending calls to this method before
	/// the AudioSource is enabled.
	/// </summary>
	void StartAudio()
	{
		CancelInvoke("StartAudio");
		GetComponent<AudioSource>().enabled = true;
	}
	
	/// <summary>
	/// Per-frame state machine. INGAME does the steering, speed display, timers and time-out
	/// checks. GAMEWIN and GAMELOSE do their one-off work and leave their state in the same frame.
	/// REVIVE and OTHER keep the car's drag high.
	/// </summary>
	void Update () 
	{ 
		
		switch(currentGameState)
		{
			case AllGameStates.WAITING:
				// Steering, timer display and time-out checks do not run until the first touch or
				// left mouse click.
				if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{
					currentGameState = AllGameStates.INGAME;
				}
				break;
				
			case AllGameStates.INGAME:
				// The flag stops repeated Escape presses from pausing again while it stays set.
				// The null check on UIManager.ui comes after the flag test, so the flag is read
				// first.
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					if(!UIManager.IsEscapePause && UIManager.ui != null)
					{
						UIManager.ui._Pause();
						UIManager.IsEscapePause = true;
					}
				}
				
					if(currentDriveLocal == GameManager.allDrivesLocal.ACCELEROMETER)
					{
						if(myCar != null)
						{
							// Multiplying x by its own absolute value keeps the sign but squares
							// the size, which gives finer control on small tilts: 0.5 becomes 0.25
							// and -0.5 becomes -0.25. With a sensitivity entry of 1, a tilt of 0.5
							// steers 0.25 × 1 × 2 = 0.5.
							myCar.CarSteer(Input.acceleration.x * Mathf.Abs(Input.acceleration.x) * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]*2);
						}
						
						if(curCar != null && curCar.steeringWheel)
						{
							// The visible wheel turns on its local z axis by -steer × 200 degrees.
							// A steer of 0.5 gives -100.
							curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,curCar.steeringWheel.localEulerAngles.y,-myCar.steer * 200);
						}
					}else if(currentDriveLocal == GameManager.allDrivesLocal.BUTTONS)
					{
						if(myCar != null)
						{
							int tempTiltSensitivity =0; 
							
							if(RALVENIXGameConstants.tiltSensitivity >= 4)
							{
								tempTiltSensitivity = 4;
							}else
							{
								tempTiltSensitivity = RALVENIXGameConstants.tiltSensitivity;
							}
							
							// Mathf.Lerp clamps t to the range 0 to 1, so while 2 × deltaTime is
							// at most 1 the result is buttonSensitivity × 20 × deltaTime. At
							// deltaTime 0.02 and buttonSensitivity 1 that is 0.4, before the
							// sensitivity factor is applied.
							myCar.CarSteer(Mathf.Lerp(0, buttonSensitivity*10, 2*Time.deltaTime)* RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]);
							
							if(curCar != null && curCar.steeringWheel)
							{
								curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,curCar.steeringWheel.localEulerAngles.y,-myCar.steer * 200);
							}
							
							if(myCar.steer*200 > 180 && curCar != null && curCar.steeringWheel)
							{
								curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,curCar.steeringWheel.localEulerAngles.y,200);
							}
							
							if(myCar.steer*200 < -180 && curCar != null && curCar.steeringWheel)
							{
								curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,curCar.steeringWheel.localEulerAngles.y,-200);
							}
						}
					}else
					{
						// The STEERING case. If Start found no Steering component, it is fetched
						// from the UI wheel here. The wheel's angle is scaled by the tilt
						// sensitivity.
						if(steer == null && UIManager.ui != null)
						{
							steer = UIManager.ui.steeringWheel.GetComponent<Steering>();
						}
						
						if(myCar != null && steer != null)
						{
							myCar.CarSteer(steer.GetAngle()* RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]);
						}
						
						if(curCar != null && curCar.steeringWheel)
						{
							curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,curCar.steeringWheel.localEulerAngles.y,-myCar.steer * 200);
						}
					}
					
					
					// Runs every INGAME frame, so it also undoes the high drag that the REVIVE
					// freeze leaves behind.
					if(myCarRigidbody != null) {
						myCarRigidbody.drag = 0;										// TEMPORARY FIX FOR WHEN CAR HAS BEEN HIT AND CAN"T ACCELERATE
						myCarRigidbody.angularDrag = 0;
					}
					
					
					// Editor-only shortcut. Left Shift wins the level at once, using the same
					// steps as Winthegame.
					if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
						if(Input.GetKeyDown(KeyCode.LeftShift)) {
							UIManager.ui.HideGoodText();
							GameData.levelWon = true;
							currentGameState = AllGameStates.GAMEWIN;
							levelEnd = true;
						}
					}
					// Convert.ToInt16 rounds to the nearest integer, with halves going to the even
					// value.
					if(UIManager.ui != null && myCar!= null)
						UIManager.ui.UpdateSpeed(Convert.ToInt16(myCar.speed));
					
					// isTrumpAnimDone is cleared in Start. Until it becomes true, timeRemaining
					// keeps its last value and the city time-out and star checks below do not
					// apply.
					if(RALVENIXGameConstants.isTrumpAnimDone)
					{
				timeRemaining = ((int)Time.timeSinceLevelLoad - timeToStartGame);
					}
			
			
			
			Debug.Log("timeRemaining "+timeRemaining);
			
			if(UIManager.ui != null && RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				// Builds minutes:seconds from timeRemaining and hundredths from the fraction of
				// timeSinceLevelLoad, then drops the hours field when splitting on ':'. With
				// timeRemaining 75 and 80.437 s since load, "00:01:15:43" becomes "01:15:43". A
				// fraction of 0.05 shows as 5, with no leading zero.
				TimeSpan moment=TimeSpan.FromSeconds(timeRemaining);
				double levelSeconds=Time.timeSinceLevelLoad;
				
				
				double numToFraction = levelSeconds-Math.Truncate(levelSeconds);
				numToFraction = (int)(numToFraction*100);
				
				string value=String.Format("{0:D2}:{1:D2}:{2:D2}", moment.Hours, moment.Minutes, moment.Seconds);
				string withFraction=value+":"+numToFraction;
				string[] splittedValue=withFraction.Split(':');
				
				UIManager.ui.timer.text=splittedValue[1]+":"+splittedValue[2]+":"+splittedValue[3];
			}
			
			// Levels 1 and 2 are skipped. Both checks run each frame, so the later call wins. With
			// thresholds 24 and 44, 30 s shows 2 stars, and 50 s shows 2 and then 1.
			if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && RALVENIXGameConstants.isTrumpAnimDone && gameManager.thisLevelNumber != 1 && gameManager.thisLevelNumber != 2)
			{
				if(timeRemaining > cityDrivingTimer_3 && UIManager.ui != null)
				{
					UIManager.ui.UpdateStarCityDrive(2);
				}
				
				if(timeRemaining > cityDrivingTimer_2 && UIManager.ui != null)
				{
					UIManager.ui.UpdateStarCityDrive(1);
				}
			}
			
			// Sets timeOver, which sends the GAMELOSE case straight to the GameOver scene instead
			// of offering a revive.
			if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && RALVENIXGameConstants.isTrumpAnimDone && timeRemaining >= cityDrivingTimer_1)
			{
				timeOver = true;
				RALVENIXGameConstants.levelOverByTimeOver = true;
				currentGameState = AllGameStates.GAMELOSE;
				print ("death from here");
				
				GAHelper.LogEvent("DP Lose Level "+thisLevelNumber, "Reason to Lose", "Time Out",1);
			}
			
			if(UIManager.ui != null&&isTimetrial)
				UIManager.ui.timer.text=timeRemaining.ToString();
			
			// Freezes the car with zero velocity and heavy drag, releases the pedals, records when
			// the revive window began and shows the revive panel.
			if(timeRemaining <= 0&&isTimetrial&&!revived)
			{
				print("should show revive screen");
				Time.timeScale=1;
				if(myCarRigidbody != null)
				{
					myCarRigidbody.velocity = Vector3.zero;											// HACK KEEP PLAYER STILL WHILE IN REVIVE (this is a terrible hack)
					myCarRigidbody.angularVelocity = Vector3.zero;
					myCarRigidbody.drag = 250;											// TEMPORARY FIX FOR WHEN CAR HAS BEEN HIT AND CAN"T ACCELERATE
					myCarRigidbody.angularDrag = 200;
					
					
					UIManager.ui.Accelerator(0);
					UIManager.ui.Brake(0);
				}
				
				reviveStartTimer = Time.timeSinceLevelLoad;
				
				UIManager.ui.ShowRevivePanel(true);
				currentGameState = AllGameStates.REVIVE;
				
				UIManager.ui.HideNotificationPanel();
			}
			
				break;
				
			// Both branches below leave this state, to REVIVE or to OTHER, so the achievement
			// unlock and analytics run once each time the state is entered.
			case AllGameStates.GAMELOSE:
			
				GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Wrecked_Controller);
				
				// Takes the coin balance before the level's result changes it.
				oldCoinsBalance = ScoreManager.GetCoinBalance();
				
				
				Debug.Log("Current Damage ------------------------------------ "+currentDamage);
				
				if(UIManager.ui != null && UIManager.ui.map != null)
				{
					UIManager.ui.map.SetActive(false);
				}
				
				if(isFreeMode)
				{
					// A reviveCounter from 1 to 4 logs the matching Revive_Coins value, and
					// anything above 4 logs Revive_Coins_5. A counter of 0 logs nothing.
					if(RALVENIXGameConstants.freeDriveCity == "washington")
					{
						if(RALVENIXGameConstants.reviveCounter == 1)
						{
							GAHelper.LogEvent("FD - W ", "Revive", RALVENIXGameConstants.Revive_Coins_1.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 2)
						{
							GAHelper.LogEvent("FD - W ", "Revive", RALVENIXGameConstants.Revive_Coins_2.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 3)
						{
							GAHelper.LogEvent("FD - W ", "Revive", RALVENIXGameConstants.Revive_Coins_3.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 4)
						{
							GAHelper.LogEvent("FD - W ", "Revive", RALVENIXGameConstants.Revive_Coins_4.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter > 4)
						{
							GAHelper.LogEvent("FD - W ", "Revive", RALVENIXGameConstants.Revive_Coins_5.ToString(), 1);
						}
					}else if(RALVENIXGameConstants.freeDriveCity == "newyork")
					{
						if(RALVENIXGameConstants.reviveCounter == 1)
						{
							GAHelper.LogEvent("FD - NY ", "Revive", RALVENIXGameConstants.Revive_Coins_1.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 2)
						{
							GAHelper.LogEvent("FD - NY ", "Revive", RALVENIXGameConstants.Revive_Coins_2.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 3)
						{
							GAHelper.LogEvent("FD - NY ", "Revive", RALVENIXGameConstants.Revive_Coins_3.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 4)
						{
							GAHelper.LogEvent("FD - NY ", "Revive", RALVENIXGameConstants.Revive_Coins_4.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter > 4)
						{
							GAHelper.LogEvent("FD - NY ", "Revive", RALVENIXGameConstants.Revive_Coins_5.ToString(), 1);
						}
					}
				}
				
				
					// A loss that is not a time out offers a revive. The car is frozen and the
					// panel is shown only if REVIVE is not already the state, so it is not opened
					// twice.
					if(timeOver == false)
					{
						print("should show revive screen");
						Time.timeScale=1;
						if(myCarRigidbody != null)
						{
							myCarRigidbody.velocity = Vector3.zero;											// HACK KEEP PLAYER STILL WHILE IN REVIVE (this is a terrible hack)
							myCarRigidbody.angularVelocity = Vector3.zero;
							myCarRigidbody.drag = 250;											// TEMPORARY FIX FOR WHEN CAR HAS BEEN HIT AND CAN"T ACCELERATE
							myCarRigidbody.angularDrag = 200;
							
							
							UIManager.ui.Accelerator(0);
							UIManager.ui.Brake(0);
						}
						
						reviveStartTimer = Time.timeSinceLevelLoad;
						if(currentGameState!= AllGameStates.REVIVE)
						{
							UIManager.ui.ShowRevivePanel(true);	
						}
						
						currentGameState = AllGameStates.REVIVE;
						
						UIManager.ui.HideNotificationPanel();
					}else if(timeOver == true)
					{
						if(UIManager.ui)
						{
							UIManager.ui.ShowRevivePanel(false);
						}
						levelEnd = true;
						
						myCar.GetComponent<AudioSource>().enabled = false;
						UIManager.ui.HideOnScreenUI();
						UIManager.ui.HideNotificationPanel();
						
						RALVENIXGameConstants.Level_win_lose = false;
						
						UIManager.ui.UpdateStars(0);
						
						if(GameObject.Find("Rate us Button") != null)
						{
							GameObject.Find("Rate us Button").SetActive(false);
						}
						
						Profile.LoseCount = Profile.LoseCount + 1;
						myCar.UpdateDistance();
						
						currentGameState = AllGameStates.OTHER;
						RALVENIXGameConstants.Level_win_lose = false;
						SceneManager.LoadScene("GameOver");
					}
				
				break;
				
			// Runs for one frame. At the end it sets OTHER, so the rewards are granted once per
			// win.
			case AllGameStates.GAMEWIN:
				if(UIManager.ui.map != null)
				{
					UIManager.ui.map.SetActive(false);
				}
				oldCoinsBalance = ScoreManager.GetCoinBalance();
				
				// The if statements are separate, but each level number matches at most one
				// achievement.
				if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
				{
					if(thisLevelNumber == 1)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Novice_Driver);
					}if(thisLevelNumber == 20)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Consistent_Driver);
					}if(thisLevelNumber == 40)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Skilled_Driver);
					}if(thisLevelNumber == 60)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Great_Driver);
					}if(thisLevelNumber == 80)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_King_of_the_Road);
					}
				}
				
				
				
					RALVENIXGameConstants.Level_win_lose = true;
					RALVENIXGameConstants.gameOverByPedestrian = false;
					RALVENIXGameConstants.levelOverByTimeOver = false;
					
					Debug.Log("currentDamage "+currentDamage);
					Debug.Log("coin Balance: " + ScoreManager.GetCoinBalance());
					
					int[] city_driving_star_1_time = PlayerPrefsX.GetIntArray("city_driving_star_1_time");
					int[] city_driving_star_2_time = PlayerPrefsX.GetIntArray("city_driving_star_2_time");
					int[] city_driving_star_3_time = PlayerPrefsX.GetIntArray("city_driving_star_3_time");
					
					// timeRemaining counts up in time trial, so a lower value is better. With
					// star-3 time 24 and star-2 time 44, a finish at 30 s gives 2 stars and one at
					// 20 s gives 3. Each threshold array is indexed by level number minus one; a
					// level they do not hold is rated by the times Start settled on.
					bool storedTimes = gameManager.thisLevelNumber > 0 && gameManager.thisLevelNumber <= city_driving_star_2_time.Length && gameManager.thisLevelNumber <= city_driving_star_3_time.Length;
					int starTime2 = storedTimes ? city_driving_star_2_time[gameManager.thisLevelNumber-1] : cityDrivingTimer_2;
					int starTime3 = storedTimes ? city_driving_star_3_time[gameManager.thisLevelNumber-1] : cityDrivingTimer_3;
					if(timeRemaining <= starTime3)
					{
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_The_Starry_Ride);
							RALVENIXGameConstants.currentStarCount = 3;
					}else if(timeRemaining > starTime3 && timeRemaining <= starTime2)
					{
							RALVENIXGameConstants.currentStarCount = 2;
					}else
					{
							RALVENIXGameConstants.currentStarCount = 1;
					}
					
					// Levels 1 and 2 always get 3 stars, whatever the time.
					if(gameManager.thisLevelNumber == 1 || gameManager.thisLevelNumber == 2)
					{
						RALVENIXGameConstants.currentStarCount = 3;
					}
					
					
					
					// The best star count saved for this level, under KEY_LEVELSTARS + "Level_1_"
					// + level number, or 0 if the level has never been saved.
					int oldStarCount = 0;
					
					if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
					{
						oldStarCount = P31Prefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS+"Level_1_"+gameManager.thisLevelNumber, 0);
					}
					
					Debug.Log("oldStarCount: " + oldStarCount);
					Debug.Log("currentStarCount " + RALVENIXGameConstants.currentStarCount);
					
					if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
					{
					
							// Beating any level at or past a city's threshold unlocks free drive
							// for that city.
							if(thisLevelNumber >= RALVENIXGameConstants.UnlockFreeDrive_Level_W)
							{
								RALVENIXGameConstants.FreeDriveUnlocked_W = true;
							}
							
							if(thisLevelNumber >= RALVENIXGameConstants.UnlockFreeDrive_Level_NY)
							{
								RALVENIXGameConstants.FreeDriveUnlocked_NY = true;
							}
							
							RALVENIXGameConstants.lastUnlockedLevel = gameManager.nextLevelNumber.ToString();
							
							
							
							
							int tempTotalCreditsEarned = 0;
							
							int[] city_driving_star_1 = PlayerPrefsX.GetIntArray("city_driving_star_1");
							int[] city_driving_star_2 = PlayerPrefsX.GetIntArray("city_driving_star_2");
							int[] city_driving_star_3 = PlayerPrefsX.GetIntArray("city_driving_star_3");
							
							int[] city_driving_bonus = PlayerPrefsX.GetIntArray("city_driving_bonus");
							
							// Star coins are paid only for stars not earned before, while bonus
							// coins equal the current stars times the level's bonus on every win.
							// With an old count of 1 and a new count of 3, star coins of 20 and
							// 30, and a bonus of 5, the win pays 50 + 15 = 65. With old 2 and new
							// 2, it pays only the bonus of 10.
							if(oldStarCount == 0)
							{
								RALVENIXGameConstants.bonusCoinsEarned = RALVENIXGameConstants.currentStarCount*city_driving_bonus[gameManager.thisLevelNumber-1];
								switch(RALVENIXGameConstants.currentStarCount)
								{
									case 3:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_1[gameManager.thisLevelNumber-1]+city_driving_star_2[gameManager.thisLevelNumber-1]+city_driving_star_3[gameManager.thisLevelNumber-1];
										break;
									case 2:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_1[gameManager.thisLevelNumber-1]+city_driving_star_2[gameManager.thisLevelNumber-1];
										break;
									case 1:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_1[gameManager.thisLevelNumber-1];
										break;
									default:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_1[gameManager.thisLevelNumber-1];
										break;
								}
							}else if(oldStarCount == 1)
							{
								RALVENIXGameConstants.bonusCoinsEarned = RALVENIXGameConstants.currentStarCount*city_driving_bonus[gameManager.thisLevelNumber-1];
								switch(RALVENIXGameConstants.currentStarCount)
								{
									case 3:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_2[gameManager.thisLevelNumber-1]+city_driving_star_3[gameManager.thisLevelNumber-1];
										break;
									case 2:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_2[gameManager.thisLevelNumber-1];
										break;
									case 1:
										RALVENIXGameConstants.rewardedCoinsEarned = 0;
										break;
									default:
										RALVENIXGameConstants.rewardedCoinsEarned = 0;
										break;
								}
							}else if(oldStarCount == 2)
							{
								RALVENIXGameConstants.bonusCoinsEarned = RALVENIXGameConstants.currentStarCount*city_driving_bonus[gameManager.thisLevelNumber-1];
								switch(RALVENIXGameConstants.currentStarCount)
								{
									case 3:
										RALVENIXGameConstants.rewardedCoinsEarned = city_driving_star_3[gameManager.thisLevelNumber-1];
										break;
									case 2:
										RALVENIXGameConstants.rewardedCoinsEarned = 0;
										break;
									case 1:
										RALVENIXGameConstants.rewardedCoinsEarned = 0;
										break;
									default:
										RALVENIXGameConstants.rewardedCoinsEarned = 0;
										break;
								}
							}else
							{
								RALVENIXGameConstants.rewardedCoinsEarned = 0;
								RALVENIXGameConstants.bonusCoinsEarned = RALVENIXGameConstants.currentStarCount*city_driving_bonus[gameManager.thisLevelNumber-1];
							}
							
							Debug.Log("bonusCoinsEarned "+RALVENIXGameConstants.bonusCoinsEarned);
							Debug.Log("rewardedCoinsEarned "+RALVENIXGameConstants.rewardedCoinsEarned);
							
							tempTotalCreditsEarned = RALVENIXGameConstants.bonusCoinsEarned+RALVENIXGameConstants.rewardedCoinsEarned;
							
							// The balance is written twice: first with star and bonus coins here,
							// then with the car payoff below.
							P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + tempTotalCreditsEarned);
							RALVENIXGameConstants.TotalCreditsEarned += tempTotalCreditsEarned;
							
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Coins Earned", RALVENIXGameConstants.TotalCreditsEarned.ToString(),1);
						
							Debug.Log("TotalCreditsEarned: " + RALVENIXGameConstants.TotalCreditsEarned);
							Debug.Log("coin Balance: " + ScoreManager.GetCoinBalance());
							
								// The payoff is the CarPayOff of the entry whose name matches the
								// CurrentCar pref.
								int tempCarPayOff = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == P31Prefs.GetString("CurrentCar")).CarPayOff;
								RALVENIXGameConstants.carPayoffEarned = tempCarPayOff;
							
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Car Pay Off", tempCarPayOff.ToString(),1);
							
							P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + tempCarPayOff);
							
							GAHelper.LogEvent("Total Coins Earned", "Levels", (tempTotalCreditsEarned+tempCarPayOff).ToString(),1);
							GAHelper.LogEvent("Coins Earned levelwise", "DP : "+thisLevelNumber.ToString() + " Coins Earned", (tempTotalCreditsEarned+tempCarPayOff).ToString(), 1);
							
							// A lower result never replaces a better saved one. An equal result
							// simply rewrites the same value.
							if(RALVENIXGameConstants.currentStarCount >= oldStarCount)
							{
								P31Prefs.SetInt(RALVENIXGameConstants.KEY_LEVELSTARS+"Level_1_"+gameManager.thisLevelNumber, RALVENIXGameConstants.currentStarCount);
							}
						}
						
						
					
					
					if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
					{
						GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Star", RALVENIXGameConstants.currentStarCount.ToString(),1);
						
						// Only the exact counts 1 to 5 log here. A count above 5 logs no revive
						// entry.
						if(RALVENIXGameConstants.reviveCounter == 1)
						{
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Revive", RALVENIXGameConstants.Revive_Coins_1.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 2)
						{
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Revive", RALVENIXGameConstants.Revive_Coins_2.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 3)
						{
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Revive", RALVENIXGameConstants.Revive_Coins_3.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 4)
						{
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Revive", RALVENIXGameConstants.Revive_Coins_4.ToString(), 1);
						}else if(RALVENIXGameConstants.reviveCounter == 5)
						{
							GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Revive", RALVENIXGameConstants.Revive_Coins_5.ToString(), 1);
						}
						
						GAHelper.LogEvent("DP Win Level "+thisLevelNumber, "Closing Coin Balance", ScoreManager.GetCoinBalance().ToString(),1);
					}
				
				UIManager.ui.bGameWon = true;
				
				// Unlocks the next level under a mode-specific key prefix and records the chapter
				// status. For example, city level 7 next gives "city_driving_7" and the key
				// KEY_ISLEVELUNLOCKED + "Level_1_7".
				if(RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
				{
					P31Prefs.SetString("ChapterLevelStatus", "city_driving_"+gameManager.nextLevelNumber);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED+"Level_1_"+gameManager.nextLevelNumber, 1);
				}else if(RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
				{
					P31Prefs.SetString("ChapterLevelStatus", "challenge_"+gameManager.nextLevelNumber);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED+"Level_2_"+gameManager.nextLevelNumber, 1);
				}else if(RALVENIXGameConstants.gameModePF == GameModePF.TRUMPETS)
				{
					P31Prefs.SetString("ChapterLevelStatus", "trumpets"+gameManager.nextLevelNumber);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED+"Level_T_"+gameManager.nextLevelNumber, 1);
				}
				
				Debug.Log("coin Balance: " + ScoreManager.GetCoinBalance());
				Debug.Log("game win "+P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED+"Level_1_"+gameManager.nextLevelNumber, 0));
				
				SaveUnlockedCars();
				UIManager.ui.HideNotificationPanel();
				
				Dictionary<string, string> flurryParams = new Dictionary<string, string>();
				flurryParams.Add("Vehicle ", FindObjectOfType<Cars>().carName.ToString());
				
				// Maps camCounter to a view label. For 3, 4 and 0 the label also depends on
				// isBackCam, and combinations not listed add no entry.
				if(GameConstants.camCounter == 1)
				{
					flurryParams.Add("Camera view ", "Dash view");
				}
				else if(GameConstants.camCounter == 2)
				{
					flurryParams.Add("Camera view ", "Bonnet view");
				}
				else if(GameConstants.camCounter == 3 && Camera.main.GetComponent<CarCameras>().isBackCam == true)
				{
					flurryParams.Add("Camera view ", "Third person view");
				}
				else if(GameConstants.camCounter == 4 && Camera.main.GetComponent<CarCameras>().isBackCam == false)
				{
					flurryParams.Add("Camera view ", "Reverse view");
				}
				else if(GameConstants.camCounter == 0 && Camera.main.GetComponent<CarCameras>().isBackCam == true)
				{
					flurryParams.Add("Camera view ", "Third person view");
				}
				else if(GameConstants.camCounter == 0 && Camera.main.GetComponent<CarCameras>().isBackCam == false)
				{
					flurryParams.Add("Camera view ", "Reverse view");
				}
				
				
				UIManager.ui.HideOnScreenUI();
				Profile.WinCount = Profile.WinCount + 1;
				myCar.UpdateDistance();
				Profile.profile.LogAllValues();
				
				currentGameState = AllGameStates.OTHER;
				RALVENIXGameConstants.Level_win_lose = true;
				
				// Sets the GetOut parameter on the PapaTrump character's animator.
				if(trumpManager != null)
				{
					trumpManager.trumpCharacter.SetBool("GetOut",true);
				}
				
				break;
				
				// Keeps the drag at 250 or more, raising it by 100 per second whenever it is
				// lower.
				case AllGameStates.REVIVE:
				Time.timeScale=1;
				if(myCarRigidbody.drag < 250)
				{
					myCarRigidbody.drag += Time.deltaTime*100;
					myCarRigidbody.angularDrag += Time.deltaTime*100;
				}
				
				Time.timeScale=1;
				
				// Gives 3 seconds in REVIVE before the loss. Entered at 42.0 s, the level is lost
				// from 45.0 s onward, unless something leaves REVIVE first.
				if(Time.timeSinceLevelLoad > reviveStartTimer + 3)
				{
					RALVENIXGameConstants.Level_win_lose = false;
					Profile.LoseCount = Profile.LoseCount + 1;
					
					currentGameState = AllGameStates.GAMELOSE;
					print ("death from here");
					SceneManager.LoadScene("GameOver");
				}
				break;
				
				// After a win the drag is still 0 from INGAME. It climbs by 100 per second and
				// reaches 250 after about 2.5 s, bringing the car to a halt.
				case AllGameStates.OTHER:
				if(myCarRigidbody.drag < 250)
				{
					myCarRigidbody.drag += Time.deltaTime*100;
					myCarRigidbody.angularDrag += Time.deltaTime*100;
				}
				break;
		}
	}
	
	
	
	/// <summary>
	/// Adds one to the persistent achievement counter and returns a dictionary holding the new
	/// value. A stored 4 becomes 5 and is returned as "5".
	/// </summary>
	public Dictionary<string,string> achievementcount()
	{
		int tempach=P31Prefs.GetInt("achievementcount",0);
		P31Prefs.SetInt("achievementcount", tempach+1);
		Dictionary<string, string> Params = new Dictionary<string, string>();
		Params.Add("Properties:", P31Prefs.GetInt("achievementcount",0).ToString());
		return Params;
	}
	
	/// <summary>
	/// Unity calls this both when the app is paused and when it resumes. Either way the accelerator
	/// is released.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(UIManager.ui != null)
		{
			UIManager.ui.Accelerator(0);
		}
	}
	
	string GetCollectedStarsRange(int tempCollectedStars)
	{
		if(tempCollectedStars == 0)
		{
			return "0";
		}else if(tempCollectedStars >= 1 && tempCollectedStars <= 3)
		{
			return "1 - 3";
		}else if(tempCollectedStars >= 4 && tempCollectedStars <= 6)
		{
			return "4 - 6";
		}else if(tempCollectedStars >= 7 && tempCollectedStars <= 9)
		{
			return "7 - 9";
		}else if(tempCollectedStars >= 10 && tempCollectedStars <= 15)
		{
			return "10 - 15";
		}else if(tempCollectedStars >= 16 && tempCollectedStars <= 20)
		{
			return "16 - 20";
		}else if(tempCollectedStars >= 21 && tempCollectedStars <= 25)
		{
			return "21 - 25";
		}else if(tempCollectedStars >= 26 && tempCollectedStars <= 30)
		{
			return "26 - 30";
		}else if(tempCollectedStars >= 31 && tempCollectedStars <= 35)
		{
			return "31 - 35";
		}else if(tempCollectedStars >= 36 && tempCollectedStars <= 40)
		{
			return "36 - 40";
		}else
		{
			return "40+";
		}
	}
	
	int totalstarsachieved()
	{
		int countStars=0;
		
		return countStars;
	}
	
	/// <summary>
	/// Called when the car reaches spot parkingNumber, and it only acts in INGAME. A parking spot
	/// counts when the car is nearly still, while a checkpoint counts at any speed. A spot clears
	/// only if it is the first one or the previous spot is already cleared. Clearing a spot
	/// activates the next one and hides the current one. Once every MainParker is disabled, the
	/// level is won.
	/// </summary>
	public void Parked(int parkingNumber, string message, bool isCheckpoint)
	{
		currentParkingNumber = parkingNumber;
		
		bool gotGoal=true;
		if(currentGameState == AllGameStates.INGAME)
		{
			// Velocity magnitude is in world units per second, so the car must be moving slower
			// than 0.2 units per second.
			if(myCarRigidbody.velocity.magnitude < 0.2f && isCheckpoint == false)
			{
				// Enforces the order. Reaching spot 2 while spot 1 is still enabled clears
				// nothing.
				if(parkingNumber == 0)
		  		{
					allParkings[parkingNumber].enabled=false;
					UIManager.ui.ShowGoodText();
				}
				else if(!allParkings[parkingNumber-1].enabled)
				{
					allParkings[parkingNumber].enabled=false;
					UIManager.ui.ShowGoodText();
				}
				
				if(message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message,true);
				}
				
				// Advances only when there is a later spot, this one has just been cleared, and
				// the next one is not yet cleared.
				if(parkingNumber < allParkings.Length-1  
					&& allParkings[parkingNumber].enabled == false
					&& allParkings[parkingNumber + 1].enabled)
				{
					if(arrow!= null)
						arrow.position = new Vector3(allParkings[parkingNumber + 1].transform.position.x,allParkings[parkingNumber + 1].transform.position.y+5,allParkings[parkingNumber + 1].transform.position.z);
					
					
					
					// On these four levels, every spot after the first also hides the on-screen UI
					// and opens a popup with a fixed message.
					if(parkingNumber > 0 && thisLevelNumber ==  33)
					{
						UIManager.ui.onScreenUIPanel.SetActive(false);
						secondParkingPopup.gameObject.SetActive(true);
						page_1.gameObject.SetActive(true);
						secondParkingPopupText.text = "A president's work is never done! Drive me to the White House.";
						
					}else if(parkingNumber > 0 && thisLevelNumber ==  56)
					{
						UIManager.ui.onScreenUIPanel.SetActive(false);
						secondParkingPopup.gameObject.SetActive(true);
						page_1.gameObject.SetActive(true);
						secondParkingPopupText.text = "I challenged Joe Biden to an arm wrestling contest at Franklin Square. Get me there while I’m so pumped.";
					}else if(parkingNumber > 0 && thisLevelNumber ==  58)
					{
						UIManager.ui.onScreenUIPanel.SetActive(false);
						secondParkingPopup.gameObject.SetActive(true);
						page_1.gameObject.SetActive(true);
						secondParkingPopupText.text = "I’m meeting Ted Cruz at the Ritz-Carlton to remind him that I’m president and he’s not.";
					}else if(parkingNumber > 0 && thisLevelNumber ==  70)
					{
						UIManager.ui.onScreenUIPanel.SetActive(false);
						secondParkingPopup.gameObject.SetActive(true);
						page_1.gameObject.SetActive(true);
						secondParkingPopupText.text = "To the Hay Adams so I can judge a beauty pageant. Hopefully there are no fatties there!";
					}
					
					allParkings[parkingNumber + 1].gameObject.SetActive(true);
					Debug.Log(allParkings[parkingNumber + 1].gameObject.name + "active");
					currentParkingspot=allParkings[parkingNumber + 1].gameObject;
					// Disabling and re-enabling the component calls its OnDisable and OnEnable,
					// where defined. By this point currentParkingspot already holds the new spot.
					if(tempCompass != null)
					{
						tempCompass.enabled = false;
						tempCompass.enabled = true;
					}
					
					if(multiParkingLevel)
					{
						FindObjectOfType<TimeTrail>().carchanging(currentParkingNumber+1);
					}
					
					// With showReversePointer set, the pointer aims at the spot's
					// refrence_for_compass, or at the spot itself when that is null.
					temp_ref_obj = allParkings[parkingNumber + 1].GetComponent<MainParker>().refrence_for_compass;
					if(allParkings[parkingNumber + 1].GetComponent<MainParker>().showReversePointer)
					{
						if(temp_ref_obj != null)
						{
							_displayPointer(temp_ref_obj.transform);
						}else
						{
							
							Debug.Log("No tranform object has been found for compass");
							_displayPointer(allParkings[parkingNumber + 1].gameObject.transform);
						}
					}
					
					if(parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}
					
					
					
				}
				
				
				
			}else if(isCheckpoint)
			{
				if(tempCompass != null)
				{
					tempCompass.enabled = false;
					tempCompass.enabled = true;
				}
				
				if(parkingNumber == 0)
		  		{
					allParkings[parkingNumber].enabled=false;
					
				}
				else if(!allParkings[parkingNumber-1].enabled)
				{
					allParkings[parkingNumber].enabled=false;
				}
				
				if(multiParkingLevel)
				{
					FindObjectOfType<TimeTrail>().carchanging(currentParkingNumber+1);
				}
				
				if(message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message,true);
				}
				
				if(parkingNumber < allParkings.Length-1  
					&& allParkings[parkingNumber].enabled == false
					&& allParkings[parkingNumber + 1].enabled)
				{
					if(arrow!= null)
						arrow.position = new Vector3(allParkings[parkingNumber + 1].transform.position.x,allParkings[parkingNumber + 1].transform.position.y+5,allParkings[parkingNumber + 1].transform.position.z);
					
					allParkings[parkingNumber + 1].gameObject.SetActive(true);
					Debug.Log(allParkings[parkingNumber + 1].gameObject.name + "active");
					
					if((parkingNumber == (allParkings.Length-2)) && allParkings.Length > 2)
					{
						allParkings[allParkings.Length-1].gameObject.SetActive(true);
						Debug.Log(allParkings[allParkings.Length-1].gameObject + "active");
					}
					
					
					
					currentParkingspot=allParkings[parkingNumber + 1].gameObject;
					
					
					
					if(parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}
					
					
					
				}
			}
			
			
			// gotGoal stays true only when no spot's MainParker is still enabled.
			for(int countParkings=0;countParkings<allParkings.Length;countParkings++)
			{
				if(allParkings[countParkings].enabled)
				{
					gotGoal=false;
				}
			}
			
			if(gotGoal)//Trigger LevelWon
			{
				
				// A win with no damage left restores it to maxDamage.
				if(currentDamage == 0)
				{
					currentDamage = maxDamage;
				}
				
				UIManager.ui.HideGoodText();
				GameData.levelWon = true;
				currentGameState = AllGameStates.GAMEWIN;
				levelEnd = true;
			}
			
		}
		
		
	}
	/// <summary>
	/// Seconds accumulated by settimer while timerStarted is set.
	/// </summary>
	[HideInInspector]
	public float timer;
	
	/// <summary>
	/// Must be called every frame to advance. With 120 s available and timer at 35.7, the cast
	/// drops the fraction and gives 120 - 35 = 85.
	/// </summary>
	public void settimer()
	{
		if(timerStarted)
		{
			timer=timer+Time.deltaTime;
		}
		Debug.Log("timer :"+timer);
		timeRemaining = maxTimeInSeconds - (int)timer;
	}
	
	public void gamecomplete()
	{
		Next();
	}
	
	/// <summary>
	/// Loads the "Loading" scene on top of the current scenes without unloading them.
	/// </summary>
	public void Next()
	{
		Application.LoadLevelAdditive("Loading");
	}
	
	IEnumerator StartLevelDelayed1() {
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevelAdditive(gameManager.nextLevelNumber);
	}
	
	/// <summary>
	/// LoadScene in single mode replaces all loaded scenes once loading finishes, so levelEnd is
	/// still set in this frame.
	/// </summary>
	public void TimeUp()
	{
		GameData.reasonToLose="Time Up";
		
		SceneManager.LoadScene("GameOver");
		levelEnd = true;
	}
	
	/// <summary>
	/// With manualSelect, the pointer goes to the car at index carCounter. Otherwise it goes to
	/// the player's car.
	/// </summary>
	public void _displayPointer(Transform obj) {
		Debug.Log("it came to display");
		if(!manualSelect)
		{
			myCar.SendMessage("EnablePointer",obj);
		}else
		{
			carsContainer.allCars[carCounter].SendMessage("EnablePointer",obj);
		}
	}
	
	/// <summary>
	/// PlayerPrefs.Save writes any pending PlayerPrefs changes to disk.
	/// </summary>
	public void SaveUnlockedCars()
	{
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Changes only the references that steering and the revive freeze use. curCar and its steering
	/// wheel stay as they were.
	/// </summary>
	public void chagecarfortimetrial(GameObject car)
	{
		myCar = car.GetComponent<VehicleControl>();
		myCarRigidbody = car.GetComponent<Rigidbody>();
	}
	
	string GetDuration()
	{
		if(Time.timeSinceLevelLoad >= 0 && Time.timeSinceLevelLoad <= 30)
		{
			return "0 - 30";
		}else if(Time.timeSinceLevelLoad >= 31 && Time.timeSinceLevelLoad <= 60)
		{
			return "31 - 60";
		}else if(Time.timeSinceLevelLoad >= 61 && Time.timeSinceLevelLoad <= 90)
		{
			return "61 - 90";
		}else if(Time.timeSinceLevelLoad >= 91 && Time.timeSinceLevelLoad <= 120)
		{
			return "91 - 120";
		}else if(Time.timeSinceLevelLoad >= 121 && Time.timeSinceLevelLoad <= 150)
		{
			return "121 - 150";
		}else if(Time.timeSinceLevelLoad >= 151 && Time.timeSinceLevelLoad <= 180)
		{
			return "151 - 180";
		}else if(Time.timeSinceLevelLoad >= 181 && Time.timeSinceLevelLoad <= 210)
		{
			return "181 - 210";
		}else if(Time.timeSinceLevelLoad >= 211 && Time.timeSinceLevelLoad <= 240)
		{
			return "211 - 240";
		}else if(Time.timeSinceLevelLoad >= 241 && Time.timeSinceLevelLoad <= 270)
		{
			return "241 - 270";
		}else if(Time.timeSinceLevelLoad >= 270 && Time.timeSinceLevelLoad <= 300)
		{
			return "270 - 300";
		}else
		{
			return "300+";
		}
	}
	
	/// <summary>
	/// A linear search over every loaded scene, using an exact, case-sensitive name match.
	/// </summary>
	public bool GetLoadedSceneByName(string name) {
        for (int i = 0; i < SceneManager.sceneCount; i++) {
            if (SceneManager.GetSceneAt(i).name == name)
                return true;
        }
        return false;
    }
	
	/// <summary>
	/// Takes car num from TimeTrail, parents it under the cars container, activates it and resets
	/// its scale to 1. The local temp hides the field of the same name, so ChangeCarCheat's
	/// Destroy(temp) does not reach this car.
	/// </summary>
	public void SwitchCar(int num)
	{
		carNumber = PlayerPrefs.GetInt("Car",0);
		
		GameObject temp = FindObjectOfType<TimeTrail>().cars[num];
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.SetActive(true);
		temp.transform.localScale = Vector3.one;
		myCar=temp.GetComponent<VehicleControl>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		
	}
}
