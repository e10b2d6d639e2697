// The engine's part of the start: the level scenes and the prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each level-side scene name with a builder delegate. The builders are passed here, not
	/// called, so nothing is built yet. The counts 80, 25 and 10 and the prefixes "Level_1_",
	/// "Level_2_" and "Level_T_" match the level select menus in RegisterMenus. Those menus give
	/// their buttons the same names as the scenes.
	/// </summary>
	static void RegisterLevels()
	{
		Engine.RegisterScene("HUD", LevelHUD);
		Engine.RegisterScene("roadsigns", () => LevelEnvironment("RoadSigns"));
		// The plain and the dusk scene both build a root named "RoadSigns", so they differ only by
		// the scene name they are loaded under.
		Engine.RegisterScene("roadsigns_dusk", () => LevelEnvironment("RoadSigns"));
		Engine.RegisterScene("WhiteHouse", () => LevelEnvironment("WhiteHouse"));
		for (int i = 1; i <= 80; i++)
		{
			// A C# for loop shares one variable across every iteration. A lambda that captured i
			// would read its value after the loop ended, which is 81 for every city level. Copying
			// it into n gives each closure its own number, so Level_1_7 builds level 7.
			int n = i;
			Engine.RegisterScene("Level_1_" + n, () => LevelScene(GameModePF.CITY_DRIVING, n, null));
		}
		for (int i = 1; i <= 25; i++)
		{
			// Same copy as above. Without it, every challenge lambda would read 26.
			int n = i;
			Engine.RegisterScene("Level_2_" + n, () => LevelScene(GameModePF.CHALLENGE, n, null));
		}
		for (int i = 1; i <= 10; i++)
		{
			// Same copy again. Without it, every trumpet lambda would read 11.
			int n = i;
			Engine.RegisterScene("Level_T_" + n, () => LevelScene(GameModePF.TRUMPETS, n, null));
		}
		// Both free drive scenes pass level 1 and a city string. LevelScene keys the city gate and
		// the key number on "newyork" and "washington".
		Engine.RegisterScene("Level_free_Roadsigns", () => LevelScene(GameModePF.FREE_DRIVE, 1, "newyork"));
		Engine.RegisterScene("Level_free_Washington", () => LevelScene(GameModePF.FREE_DRIVE, 1, "washington"));
		Engine.RegisterScene("StarSpawn", () => LevelStars("StarSpawn"));
		Engine.RegisterScene("StarSpawn_washington", () => LevelStars("StarSpawn_washington"));
		Engine.RegisterScene("Loader", LevelLoader);
		Engine.RegisterScene("cityday", () => new GameObject("City"));
		Engine.RegisterScene("HS_TunnelPart", () => new GameObject("HS_Tunnel_Part"));

		// The catalogue is parsed once, at registration, and gives one car prefab per entry.
		// Entries are keyed by the strings "1" up to TotalCars, so a TotalCars of 3 reads keys
		// "1", "2" and "3".
		SimpleJSON.JSONNode catalogue = SimpleJSON.JSON.Parse(Resources.Load<TextAsset>("Android/car_data_dpt_android_1_1").text);
		for (int i = 1; i <= catalogue["TotalCars"].AsInt; i++)
		{
			// carName is declared inside the loop body, so each lambda captures its own copy. Each
			// "CarsPrefab/" path therefore builds its own car, not the last name read.
			string carName = catalogue[i.ToString()]["CarName"];
			Engine.RegisterPrefab("CarsPrefab/" + carName, () => LevelCar(carName));
		}
		Engine.RegisterPrefab("PapaTrump", LevelPapaTrump);
		Engine.RegisterPrefab("LevelIntroImage", LevelIntroImage);
	}

	/// <summary>
	/// Makes a named child under parent, active or not, and returns the T component added to it.
	/// Callers keep the component while its object stays in the hierarchy.
	/// </summary>
	static T LevelUI<T>(string name, Transform parent, bool active) where T : Component
	{
		return Child(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// A child carrying a BoxCollider set as a trigger. The spots, stars and road rules built below
	/// hang their components on these objects. Host's enter, stay and exit commands find such
	/// objects by name and send them the matching trigger message.
	/// </summary>
	static GameObject LevelTrigger(string name, Transform parent)
	{
		GameObject go = Child(name, parent, true);
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// Loads four sprites, each named the prefix followed by one name from the array, in array
	/// order. For example, "Happy_" joined with the first name gives index 0. This keeps LevelHUD's
	/// normal, happy and angry face sets aligned index by index. A sprite that fails to load leaves
	/// a null slot.
	/// </summary>
	static Sprite[] LevelSprites(string prefix)
	{
		string[] names = { "Katie", "Owen", "Beckie", "Lucas" };
		Sprite[] sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
			sprites[i] = Resources.Load<Sprite>(prefix + names[i]);
		return sprites;
	}

	/// <summary>A parking spot: four corner triggers, the marker the compass points at, a tick mark.</summary>
	static MainParker LevelSpot(string name, int number, bool checkpoint, GameObject cameraButton)
	{
		// The spot root. Its MainParker holds the parking number, the checkpoint flag and the
		// references set below.
		GameObject spot = new GameObject(name);
		MainParker parker = spot.AddComponent<MainParker>();
		parker.myParkingNumber = number;
		parker._checkpoint = checkpoint;
		// A checkpoint differs from a parking spot only by this text and the flag above.
		parker.notificationText = checkpoint ? "CHECKPOINT CLEARED!" : "WELL PARKED!";
		parker.cameraBtn = cameraButton;
		// Builds four triggers, ParkCheck1 to ParkCheck4, under the spot, each a ParkCheck with
		// checkForAi on.
		for (int i = 1; i <= 4; i++)
			LevelTrigger("ParkCheck" + i, spot.transform).AddComponent<ParkCheck>().checkForAi = true;
		parker.myCheckPoint = Child("CheckPoint", spot.transform, true);
		// The tag goes on the CheckPoint child, which LevelScene also hands to the compass as its
		// reference.
		parker.myCheckPoint.tag = "Checkpoint";
		// The tick mark stands apart from the spot, which is hidden once cleared.
		parker.tickMark = Child("TickMark_" + (number + 1), null, false);
		// Tick marks are numbered from one: spot 0 gets TickMark_1 and spot 2 gets TickMark_3.
		parker.tickMark.AddComponent<TickmarkScript>();
		return parker;
	}

	/// <summary>
	/// A level: the game manager, the spots, the car's spawn point, the intro pages, the camera and one trigger of
	/// each road rule. City levels 33, 56, 58 and 70 drop the president at three spots in turn; challenge levels
	/// pass a checkpoint first, but challenge level 10 parks two cars in turn. Free drive has no intro pages (the
	/// game manager loads the HUD itself) and counts as level 1, whose star times a park there reads.
	/// </summary>
	static void LevelScene(GameModePF mode, int n, string city)
	{
		// Only challenge level 10 is the two-car level. Every other level has one player car.
		bool multiCar = mode == GameModePF.CHALLENGE && n == 10;
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		// One CarCameras instance on the camera; TimeTrail, Tag and Compass all receive this same
		// instance below.
		CarCameras carCameras = camera.AddComponent<CarCameras>();
		LevelTrigger("CameraDuck", camera.transform).AddComponent<CameraDuck>();
		// Both triggers are children of the camera, so they move with it.
		LevelTrigger("Chaser", camera.transform).AddComponent<Chaser>();

		GameObject manager = new GameObject("Game Manager");
		// The game manager's AudioSource is added disabled; ControlMusic sits beside it.
		manager.AddComponent<AudioSource>().enabled = false;
		manager.AddComponent<ControlMusic>();
		GameManager gm = manager.AddComponent<GameManager>();
		gm.thisLevelNumber = n;
		// Set to the following number even for the last level, so city level 80 sets 81.
		gm.nextLevelNumber = n + 1;
		gm.isFirstLevel = mode == GameModePF.CITY_DRIVING && n == 1;
		gm.multiParkingLevel = multiCar;
		// gm.tt is set on every level, but its TimeTrail child is active only on the two-car
		// level.
		gm.tt = Child("TimeTrail", manager.transform, multiCar).AddComponent<TimeTrail>();
		gm.tt.cam = carCameras;
		gm.tt.tag = Child("Tag", gm.tt.transform, true).AddComponent<Tag>();
		gm.tt.tag.cam = carCameras;
		gm.secondParkingPopup = new GameObject("SecondParkingPopup");
		gm.page_1 = Child("Page_1", gm.secondParkingPopup.transform, false);
		gm.secondParkingPopupText = LevelUI<Text>("PopupText", gm.page_1.transform, true);
		Button popupOk = LevelUI<Button>("PopupOkButton", gm.page_1.transform, true);
		// Listeners run in the order added: the popup hides, then the HUD's on-screen panel shows.
		// UIManager.ui is read when the button is clicked, not when the level is built. That
		// matters because the HUD is a separate scene built by LevelHUD.
		popupOk.onClick.AddListener(() => gm.secondParkingPopup.SetActive(false));
		popupOk.onClick.AddListener(() => UIManager.ui.onScreenUIPanel.SetActive(true));
		// Hidden only after its page, text and button have been built under it.
		gm.secondParkingPopup.SetActive(false);

		GameObject cameraButton = new GameObject("CameraButton");
		cameraButton.AddComponent<Animator>();
		// One camera button object is shared by every spot of the level, handed to each through
		// LevelSpot.
		cameraButton.AddComponent<CamAutoStop>();
		// Worked cases: any challenge level gets 2 spots. City levels 33, 56, 58 and 70 get 3.
		// Every other level, free drive included, gets 1.
		int spots = mode == GameModePF.CHALLENGE ? 2 : mode == GameModePF.CITY_DRIVING && (n == 33 || n == 56 || n == 58 || n == 70) ? 3 : 1;
		gm.allParkings = new MainParker[spots];
		for (int i = 0; i < spots; i++)
		{
			// Spot numbers start at 0. Only the first spot of a challenge level other than 10 is a
			// checkpoint. So challenge level 4 has a checkpoint and then a parking spot, while
			// challenge 10 has two parking spots.
			gm.allParkings[i] = LevelSpot("Parking_" + (i + 1), i, i == 0 && mode == GameModePF.CHALLENGE && !multiCar, cameraButton);
			// On the three-spot levels, spots two and three show the reverse pointer; the first
			// spot never does.
			gm.allParkings[i].showReversePointer = i > 0 && spots == 3;
			gm.allParkings[i].refrence_for_compass = gm.allParkings[i].myCheckPoint;
		}

		AllCarsContainer container = new GameObject("AllCarsContainer").AddComponent<AllCarsContainer>();
		// allCars holds only the spawn point. The two-car level's cars go into gm.tt.cars instead,
		// though they are parented under this container.
		container.allCars = new GameObject[] { Child("SpawnPoint", container.transform, true) };
		if (multiCar)
		{
			gm.tt.cars = new GameObject[2];
			for (int i = 0; i < gm.tt.cars.Length; i++)
			{
				// Car 0 is City_Sedan and car 1 is Compact_Hatch, both loaded by the CarsPrefab
				// paths registered from the catalogue.
				gm.tt.cars[i] = (GameObject)Object.Instantiate(Resources.Load("CarsPrefab/" + (i == 0 ? "City_Sedan" : "Compact_Hatch")), container.transform);
				// Cars are placed 4 units apart along x at a height of 0.55: car 0 at (0, 0.55, 0)
				// and car 1 at (4, 0.55, 0).
				gm.tt.cars[i].transform.localPosition = new Vector3(4 * i, 0.55f, 0);
			}
		}

		Map map = new GameObject("Map").AddComponent<Map>();
		// gm.map stores the Map's object, not the Map component.
		gm.map = map.gameObject;
		map.playerMark = Child("PlayerMark", map.transform, true).transform;
		map.playerCam = Child("MapCamera", map.transform, true).transform;
		map.playerCam.gameObject.AddComponent<Camera>();
		gm.tempCompass = Child("Compass", camera.transform, true).AddComponent<Compass>();
		gm.tempCompass.cam = carCameras;

		// Free drive skips the intro HUD. Trumpet levels build it just as city and challenge
		// levels do.
		if (city == null)
		{
			InGameHUD hud = new GameObject("InGameHUD").AddComponent<InGameHUD>();
			hud.allPages = new GameObject[] { Child("Page_Intro", hud.transform, true), Child("Page_Controls", hud.transform, false) };
			hud.characterImage = LevelUI<Image>("CharacterImage", hud.allPages[0].transform, true);
			hud.levelIntroText = LevelUI<Text>("LevelIntroText", hud.allPages[0].transform, true);
			hud.okButton = LevelUI<Button>("OkButton", hud.allPages[1].transform, true);
			hud.LHC = LevelUI<Button>("LHC", hud.allPages[1].transform, true);
			hud.RHC = LevelUI<Button>("RHC", hud.allPages[1].transform, true);
			// The intro card prefab registered under LevelIntroImage at the end of RegisterLevels.
			hud.IntroImage = Resources.Load<GameObject>("LevelIntroImage");
			if (gm.isFirstLevel)
			{
				// The first play's tutorial, paged after the intro once the HUD is up; it shares the intro's side buttons.
				InGameHUD tutorial = new GameObject("TutorialHUD").AddComponent<InGameHUD>();
				tutorial.isTutorial = true;
				tutorial.allPages = new GameObject[] { Child("Tutorial_Steer", tutorial.transform, true), Child("Tutorial_Park", tutorial.transform, false) };
				// The tutorial holds the same three Button instances as the intro HUD; no new
				// buttons are made for it.
				tutorial.LHC = hud.LHC;
				tutorial.RHC = hud.RHC;
				tutorial.okButton = hud.okButton;
			}
		}

		// The road rules and the world of the level.
		LevelTrigger("DoubleLine", null).AddComponent<DoubleLine>();
		LevelTrigger("MinSpeedLimit", null).AddComponent<MinSpeedLimit>();
		// The first RestrictedArea carries a message and a Barrier child as its related object.
		// The second one below sets only signalDodge.
		RestrictedArea area = LevelTrigger("RestrictedArea", null).AddComponent<RestrictedArea>();
		area.msg = "That area is restricted. Turn back!";
		area.relatedObj = new GameObject[] { Child("Barrier", area.transform, true) };
		LevelTrigger("RestrictedSignal", null).AddComponent<RestrictedArea>().signalDodge = true;
		TrafficDetector signal = LevelTrigger("TrafficDetector", null).AddComponent<TrafficDetector>();
		// The signal's detector is its own object. The child below has detect on and points back
		// at this parent, so both hold the same detector object.
		signal.detector = signal.gameObject;
		TrafficDetector detect = LevelTrigger("TrafficDetect", signal.transform).AddComponent<TrafficDetector>();
		detect.detect = true;
		detect.detector = signal.gameObject;
		LevelTrigger("WrongSide", null).AddComponent<WrongSide>().msg = "You are driving on the wrong side!";
		LevelTrigger("BlinkerReward", null).AddComponent<BlinkerReward>();
		LevelTrigger("Obstacle", null).tag = "Obstacle";
		LevelTrigger("Wall", null).tag = "wall";
		// AiCar is a bare tagged trigger. The minimalMove added to it is what TriggerVehicle
		// receives as its aicar.
		GameObject aiCar = LevelTrigger("AiCar", null);
		aiCar.tag = "Obstacles";
		LevelTrigger("TriggerVehicle", null).AddComponent<SWS.TriggerVehicle>().aicar = aiCar.AddComponent<SWS.minimalMove>();
		// Only the New York free drive gets the gate to "cityday" and the seamless level manager.
		if (city == "newyork")
		{
			CityGate gate = LevelTrigger("CityGate", null).AddComponent<CityGate>();
			gate.levelToLoad = "cityday";
			LevelTrigger("SeamlessLevelManager", null).AddComponent<SeamlessLevelManager>().createCity = true;
		}
		// Every free drive level gets a Key: number 1 for "newyork", and number 2 for "washington"
		// or any other city string.
		if (city != null)
			LevelTrigger("Key", null).AddComponent<Key>().myNumber = city == "newyork" ? 1 : 2;
	}

	/// <summary>A city the levels are played in: traffic, signals, gates and street life.</summary>
	static void LevelEnvironment(string rootName)
	{
		GameObject root = new GameObject(rootName);
		Child("iTSManager", root.transform, true).AddComponent<ITSEnabler>();
		Child("trafficlights", root.transform, true);
		// The traffic container is a root of its own, not a child of the city root.
		GameObject traffic = new GameObject("TrafficCarsContainer");
		GameObject trafficCar = LevelTrigger("AiBehave", traffic.transform);
		trafficCar.tag = "Obstacles";
		// A single traffic car, tagged like the level's AiCar and already set moving.
		trafficCar.AddComponent<SWS.minimalMove>().moving = true;
		trafficCar.AddComponent<SWS.AiBehave>();
		GameObject gateObject = Child("Gateentry", root.transform, true);
		gateObject.AddComponent<Animator>();
		Gateentry gate = gateObject.AddComponent<Gateentry>();
		// One gate, marked right, which ToggleGates holds as its only gate.
		gate.isRight = true;
		LevelTrigger("ToggleGates", root.transform).AddComponent<ToggleGates>().gates = new Gateentry[] { gate };
		GatePassScript pass = LevelTrigger("GatePassScript", root.transform).AddComponent<GatePassScript>();
		pass.exitpass = Child("ExitStopper", root.transform, true);
		pass.exitpass.AddComponent<Animator>();
		// The exit stopper child, with its own Animator, is the pass's exitpass, and autoOpen is
		// on.
		pass.autoOpen = true;
		GameObject pedestrian = Child("MoveForward", root.transform, true);
		pedestrian.AddComponent<Animator>();
		pedestrian.AddComponent<MoveForward>().speed = 1.5f;
		GameObject bin = LevelTrigger("DisableOnTOuch", root.transform);
		bin.AddComponent<MeshRenderer>();
		bin.AddComponent<DisableOnTOuch>();
		Child("StreetSign", root.transform, true).AddComponent<AdjustPosition>();
		GameObject spot = Child("ParkedCarSpot", root.transform, true);
		// The placeholder child is what GenerateRandomCars receives as myCar.
		spot.AddComponent<GenerateRandomCars>().myCar = Child("ParkedCarPlaceholder", spot.transform, true);
	}

	/// <summary>The stars of free drive: each hides when the car touches it.</summary>
	static void LevelStars(string rootName)
	{
		GameObject root = new GameObject(rootName);
		// Ten stars spaced 20 units apart along x at a height of 1: Star_1 is at x 20 and Star_10
		// at x 200.
		for (int i = 1; i <= 10; i++)
		{
			GameObject star = LevelTrigger("Star_" + i, root.transform);
			star.transform.localPosition = new Vector3(20 * i, 1, 0);
			star.AddComponent<MeshRenderer>();
			star.AddComponent<DisableOnTOuch>();
		}
	}

	static void LevelLoader()
	{
		GameObject loader = new GameObject("Loader");
		loader.AddComponent<Canvas>();
		// The loader image's Animator is told to play "Loading" as soon as it is built.
		LevelUI<Image>("LoaderImage", loader.transform, true).gameObject.AddComponent<Animator>().Play("Loading");
	}

	/// <summary>The in-game HUD: controls, notices, lives, stars, revive and level-end panels, blinkers, ABS, the map panel.</summary>
	static void LevelHUD()
	{
		// A Canvas root holding the UIManager. Every panel and readout below is assigned to a
		// field on it.
		GameObject canvas = new GameObject("HUD");
		canvas.AddComponent<Canvas>();
		UIManager ui = canvas.AddComponent<UIManager>();
		Transform t = canvas.transform;
		ui.onScreenUIPanel = Child("OnScreenUI", t, true);
		// Readouts, controls, lives, stars and blinkers go under the on-screen panel, so they hide
		// together with it. The notice, revive and end panels sit beside it, directly under the
		// canvas.
		Transform controls = ui.onScreenUIPanel.transform;
		ui.notificationPanel = Child("NotificationPanel", t, false);
		ui.notificationText = LevelUI<Text>("NotificationText", ui.notificationPanel.transform, true);
		ui.instructorFace = LevelUI<Image>("InstructorFace", ui.notificationPanel.transform, true);
		ui.rewardPenaltyPanel = Child("RewardPenaltyPanel", t, false);
		ui.rewardPenaltyText = LevelUI<Text>("RewardPenaltyText", ui.rewardPenaltyPanel.transform, true);
		ui.rewardPenaltyCoinsText = LevelUI<Text>("RewardPenaltyCoinsText", ui.rewardPenaltyPanel.transform, true);
		ui.customNotificationPanel = Child("CustomNotificationPanel", t, false);
		ui.customNotificationText = LevelUI<Text>("CustomNotificationText", ui.customNotificationPanel.transform, true);
		ui.blinkersNotificationPanel = Child("BlinkersNotificationPanel", t, false);
		ui.revivePanel = Child("RevivePanel", t, false);
		ui.reviveCostText = LevelUI<Text>("ReviveCostText", ui.revivePanel.transform, true);
		ui.reviveCoinBalanceText = LevelUI<Text>("ReviveCoinBalanceText", ui.revivePanel.transform, true);
		ui.levelEndPanel = Child("LevelEndPanel", t, false);
		ui.feedbackPanel = Child("FeedbackPanel", t, false);
		ui.goodText = Child("GoodText", t, false);
		ui.speedText = LevelUI<Text>("SpeedText", controls, true);
		ui.timer = LevelUI<Text>("TimerText", controls, true);
		ui.distanceText = LevelUI<Text>("DistanceText", controls, true);
		ui.damageText = LevelUI<Text>("DamageText", controls, true);
		ui.starsText = LevelUI<Text>("StarsText", controls, true);
		ui.multiCarText = LevelUI<Text>("MultiCarText", controls, true);
		ui.normalFaces = LevelSprites("Normal_");
		ui.happyFaces = LevelSprites("Happy_");
		ui.angryFaces = LevelSprites("Angry_");
		// Six life icons, Life_1 to Life_6, all built active.
		ui.damageIcons = new GameObject[6];
		for (int i = 0; i < ui.damageIcons.Length; i++)
			ui.damageIcons[i] = Child("Life_" + (i + 1), controls, true);
		ui.starImages = new Image[3];
		for (int i = 0; i < ui.starImages.Length; i++)
			ui.starImages[i] = LevelUI<Image>("StarImage_" + (i + 1), controls, true);
		ui.steeringWheel = Child("SteeringWheel", controls, true);
		// The wheel and the steer buttons share one spot at (-300, -150), and only the wheel
		// starts active. The pedals mirror that spot at x 300.
		ui.steeringWheel.transform.localPosition = new Vector3(-300, -150, 0);
		ui.steeringWheel.AddComponent<Steering>();
		ui.steerButtons = Child("SteerButtons", controls, false);
		ui.steerButtons.transform.localPosition = new Vector3(-300, -150, 0);
		ui.pedals = Child("Pedals", controls, true);
		ui.pedals.transform.localPosition = new Vector3(300, -150, 0);
		ui.camButton2 = LevelUI<Button>("CamButton", controls, true);
		ui.camButton2.gameObject.AddComponent<Animator>();
		ui.camButton2.gameObject.AddComponent<CamAutoStop>();

		Blinkers left = LevelUI<Blinkers>("LeftBlinker", controls, true);
		Blinkers right = LevelUI<Blinkers>("RightBlinker", controls, true);
		left.myType = Blinkers.BlinkerType.Left;
		right.myType = Blinkers.BlinkerType.Right;
		// Each blinker points at the other one.
		left.otherBlinker = right;
		right.otherBlinker = left;
		left.myChild = Child("Indicator", left.transform, false);
		right.myChild = Child("Indicator", right.transform, false);
		Toggle abs = LevelUI<Toggle>("ABSToggle", controls, true);
		// Screenname marks this toggle as the in-game one.
		abs.gameObject.AddComponent<ABSToggle>().Screenname = "InGame";
		Slider drag = LevelUI<Slider>("ABSDragSlider", controls, true);
		ABSDragSlider dragSlider = drag.gameObject.AddComponent<ABSDragSlider>();
		dragSlider.DragValue = LevelUI<Text>("DragValue", drag.transform, true);

		ui.map = LevelUI<RawImage>("MapPanel", t, true).gameObject;
		// The same CheatButton component is built into the Store menu.
		LevelUI<Button>("CheatButton", t, true).gameObject.AddComponent<CheatButton>();
	}

	/// <summary>
	/// A car of the catalogue: the driving kit's controller and body, the car's looks (five paint materials, the
	/// last one the slider colour), blinker lights and an interior with the steering wheel. Its collider, tagged
	/// "Car", sits two levels below the root, where the road rules look for the car.
	/// </summary>
	static void LevelCar(string carName)
	{
		GameObject car = new GameObject(carName);
		// The car root carries the physics body (mass 1500) and the driving components.
		car.AddComponent<Rigidbody>().mass = 1500;
		car.AddComponent<VehicleControl>();
		car.AddComponent<CustomPlayerController>();
		car.AddComponent<AudioSource>();
		car.AddComponent<DisplayPointer>().pointingArrows = Child("PointingArrows", car.transform, false);
		Cars cars = car.AddComponent<Cars>();
		cars.carName = carName;
		// The collider object is a grandchild: root, then Colliders, then Body.
		GameObject body = Child("Body", Child("Colliders", car.transform, true).transform, true);
		body.tag = "Car";
		body.AddComponent<BoxCollider>();
		cars.body = Child("Model", car.transform, true).AddComponent<MeshRenderer>();
		cars.myMaterials = new Material[5];
		for (int i = 0; i < cars.myMaterials.Length; i++)
			cars.myMaterials[i] = Resources.Load<Material>(carName + "_Paint_" + (i + 1));
		// The body starts with the first of the five paint materials, carName followed by
		// "_Paint_1".
		cars.body.material = cars.myMaterials[0];
		cars.interior = Child("Interior", car.transform, true);
		cars.interior.AddComponent<MeshRenderer>();
		cars.steeringWheel = Child("SteeringWheel", cars.interior.transform, true).transform;
		// Two lights per side, front and rear, each built inactive.
		cars.leftBlinkerLights = new GameObject[] { Child("BlinkerFrontLeft", car.transform, false), Child("BlinkerRearLeft", car.transform, false) };
		cars.rightBlinkerLights = new GameObject[] { Child("BlinkerFrontRight", car.transform, false), Child("BlinkerRearRight", car.transform, false) };
	}

	/// <summary>The president who rides along: built inactive, he gets in when the game manager activates him as play starts.</summary>
	static void LevelPapaTrump()
	{
		GameObject root = new GameObject("PapaTrump");
		// The Animator sits on a Character child and is what PapaTrumpManager gets as
		// trumpCharacter.
		root.AddComponent<PapaTrumpManager>().trumpCharacter = Child("Character", root.transform, true).AddComponent<Animator>();
		root.SetActive(false);
	}

	/// <summary>The intro card of a trumpet level: its destination text and picture.</summary>
	static void LevelIntroImage()
	{
		LoadLevelIntroContent intro = new GameObject("IntroImage").AddComponent<LoadLevelIntroContent>();
		// The text and the raw image are both active children of the card.
		intro.IntroText = LevelUI<Text>("IntroText", intro.transform, true);
		intro.Image = LevelUI<RawImage>("Image", intro.transform, true);
	}
}
