/*
 * Plays single levels through scripted taps, trigger enters and exits, and waits, then checks the
 * game manager, the HUD and stored progress. Tests start through PlayLevel, PlayChallenge or a
 * free-drive start. They then call Park, which enters the four corner checks of the active spot
 * and waits half a second. Lives are read from currentDamage, which starts at the car's health and
 * counts down. Expected values therefore come from the car's dynamic data and the per-level prefs
 * arrays of star times and rewards, not fixed numbers. BootWith sets the coin balance and clears
 * isReviveOn after the launch.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level: its start, parking, road rules, losing and reviving, winning, multi-car levels, the world and free drive.</summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// Read on each use rather than cached, so after a new Boot or PlayLevel it returns the manager
	/// that is current then.
	/// </summary>
	static GameManager Gm
	{
		get { return GameManager.gameManager; }
	}

	static string ActiveScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	static bool Active(string name)
	{
		// GameObject.Find returns only active objects, so this is false both for a missing object
		// and for one set inactive.
		return GameObject.Find(name) != null;
	}

	/// <summary>A launch with the coins given and the revive switch off, as a fresh install has it.</summary>
	void BootWith(int coins, bool online = false)
	{
		Boot(online);
		// Set after Boot so that the launch's own setup runs first and this value is the one the
		// level sees.
		GameConstants.isReviveOn = false;
		// Coins are set after Boot too; passing 0 makes every coin cost unaffordable.
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, coins);
	}

	/// <summary>From the chapter select into a challenge level, past its intro pages, driving.</summary>
	void PlayChallenge(int level)
	{
		// The challenge key is set before the chapter select loads so the challenge list can be
		// opened.
		PlayerPrefs.SetInt("IsChallengeUnlocked", 1);
		// The touch starts the level, the two NextPage taps page through its intro, and five
		// frames let driving begin.
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenChallenge", "frames 2", "tap LevelSelect.StartLevel Level_2_" + level, "wait 2", "touch", "tap InGameHUD.NextPage", "tap InGameHUD.NextPage", "frames 5");
	}

	/// <summary>The car, stopped, covers the four corners of the active spot.</summary>
	void Park()
	{
		// The half-second wait lets the spot register the stopped car before the next step.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 0.5");
	}

	// Start
	[Fact]
	public void ALevelStartsWithTheChosenCarOnATouchAndPausesOnEscape()
	{
		Boot();
		// School_Bus is chosen so that health and top speed can be compared with its own dynamic
		// data rather than the default car's.
		P31Prefs.SetString("CurrentCar", "School_Bus");
		RALVENIXGameConstants.tiltSensitivity = 1;
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenCityDrive", "frames 2", "tap LevelSelect.StartLevel Level_1_3", "wait 2");
		_DynamicCarProperties bus = CarDynamicData.carDynamicData.SortedDynamicCars.Find(c => c._CarName == "School_Bus");
		Assert.Equal("School_Bus", Gm.curCar.carName);
		Assert.Equal(bus._Health, Gm.currentDamage);
		Assert.Equal((float)bus._Speed, Gm.myCar.maxSpeed);
		Assert.Equal(GameManager.AllGameStates.WAITING, Gm.currentGameState);

		// SelectRHC between the intro pages puts the wheel on the right and the pedals on the
		// left, as the positions below check.
		Run("touch", "tap InGameHUD.NextPage", "tap InGameHUD.SelectRHC", "tap InGameHUD.NextPage", "frames 2");
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);
		Assert.True(UIManager.ui.steeringWheel.transform.localPosition.x > 0);
		Assert.True(UIManager.ui.pedals.transform.localPosition.x < 0);
		Run("set Steering.wheelAngle 100", "frames 1");
		// With tiltSensitivity 1 and a wheel angle of 100, steer is expected to be 0.5 times
		// sensitivity[1], to three decimals.
		Assert.Equal(0.5f * RALVENIXGameConstants.sensitivity[1], Gm.myCar.steer, 3);

		Run("key Escape");
		// Escape stops time and loads the Pause scene.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Printed("[scene] load Pause"));
	}

	[Fact]
	public void TheClockStartsWhenTheIntroPagesEndHoweverLongTheyWait()
	{
		Boot();
		// After a level played to its end, as after a fresh launch.
		PlayLevel(2);
		Park();
		// Index 2 of the star-1 time array is Level_1_3's; waiting 5 seconds past it before the
		// touch would cost stars if the clock had started, yet 3 stars are earned below.
		Run("wait 4", "load ChapterSelect", "frames 2", "tap ChapterSelect.OpenCityDrive", "frames 2", "tap LevelSelect.StartLevel Level_1_3", "wait " + (PlayerPrefsX.GetIntArray("city_driving_star_1_time")[2] + 5), "touch", "frames 5", "tap InGameHUD.NextPage", "tap InGameHUD.NextPage", "frames 5");
		Park();
		Assert.Equal(3, RALVENIXGameConstants.currentStarCount);
	}

	[Fact]
	public void TheFirstPlayOfLevelOneShowsTheTutorialAfterItsIntroAndAReplayDoesNot()
	{
		Boot();
		PlayerPrefs.SetInt("chapterIntroPanel", 1);
		PlayLevel(1);
		Assert.True(Printed("[scene] load HUD"));
		Assert.True(Active("Tutorial_Steer"));
		Run("tap InGameHUD.NextPage", "tap InGameHUD.NextPage");
		Assert.True(Printed("[GA] Static Tutorial 1 (1st time game play | Tapped"));
		// A replay of level 1 shows no tutorial HUD.
		PlayLevel(1);
		Assert.False(Active("TutorialHUD"));
	}

	[Fact]
	public void ACarFromAPackDrivesOnlyOnceItsPackIsOnTheDeviceAndTheDefaultCarStandsInUntilThen()
	{
		Boot();
		P31Prefs.SetString("CurrentCar", "Electric_Roadster");
		PlayLevel(3);
		// While the car's pack file is absent, defaultCar drives instead, so its health and speed
		// are the expected ones.
		_DynamicCarProperties sedan = CarDynamicData.carDynamicData.SortedDynamicCars.Find(c => c._CarName == RALVENIXGameConstants.defaultCar);
		Assert.Equal(RALVENIXGameConstants.defaultCar, Gm.curCar.carName);
		Assert.Equal(sedan._Health, Gm.currentDamage);
		Assert.Equal((float)sedan._Speed, Gm.myCar.maxSpeed);

		// The pack as a finished download leaves it in the data folder.
		System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "Electric_Roadster"), "CarsPrefab/Electric_Roadster\n");
		Boot();
		P31Prefs.SetString("CurrentCar", "Electric_Roadster");
		PlayLevel(3);
		_DynamicCarProperties roadster = CarDynamicData.carDynamicData.SortedDynamicCars.Find(c => c._CarName == "Electric_Roadster");
		Assert.Equal("Electric_Roadster", Gm.curCar.carName);
		Assert.Equal(roadster._Health, Gm.currentDamage);
		Assert.Equal((float)roadster._Speed, Gm.myCar.maxSpeed);
	}

	[Fact]
	public void ButtonsAndTiltSteerWhenChosenInsteadOfTheWheel()
	{
		Boot();
		// Control 1 shows the steer buttons in place of the wheel; 2, set below, selects tilt.
		RALVENIXGameConstants.CurrentControl = 1;
		PlayLevel(3);
		Assert.False(UIManager.ui.steeringWheel.activeSelf);
		Assert.True(UIManager.ui.steerButtons.activeSelf);
		// Argument -1 steers left, giving negative steer.
		Run("tap UIManager.SteerButton -1", "frames 1");
		Assert.True(Gm.myCar.steer < 0);

		RALVENIXGameConstants.CurrentControl = 2;
		// UpdateDrive applies the changed CurrentControl in the middle of the level.
		Run("tap UIManager.UpdateDrive");
		// An acceleration x of 0.5 gives steer of 0.5 times the current sensitivity step.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Run("frames 1");
		Assert.Equal(0.5f * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity], Gm.myCar.steer, 3);
	}

	// The challenge level's own minimum speed at the speed sign.
	[Fact]
	public void TheSpeedSignTakesALifeOnlyBelowTheChallengeLevelsMinimumSpeed()
	{
		BootWith(0);
		PlayChallenge(4);
		float limit = RALVENIXGameConstants.Minimum_Speed_Level_4;
		// Dividing km/h by 3.6 gives metres per second; for a 40 km/h limit, 0.75 × 40 / 3.6 ≈
		// 8.33. At 75% of the level's minimum no life is lost, at 25% one is, and the sign then
		// goes inactive.
		Gm.myCarRigidbody.velocity = new Vector3(0, 0, (limit * 0.75f) / 3.6f);
		Run("stay MinSpeedLimit");
		Assert.Equal(Gm.maxDamage, Gm.currentDamage);

		Run("exit MinSpeedLimit");
		Gm.myCarRigidbody.velocity = new Vector3(0, 0, (limit * 0.25f) / 3.6f);
		Run("stay MinSpeedLimit", "frames 1");
		Assert.Equal(Gm.maxDamage - 1, Gm.currentDamage);
		Assert.False(Active("MinSpeedLimit"));
	}

	// Parking
	[Fact]
	public void TheSpotsAreParkedInTurnAndTheLastOneWins()
	{
		Boot(online: true);
		// Level 33 has three spots in turn; each Park moves currentParkingspot on and hides the
		// spot just used.
		PlayLevel(33);
		Park();
		Assert.Equal("Parking_2", Gm.currentParkingspot.name);
		Assert.False(Active("Parking_1"));
		Assert.True(Gm.myCar.GetComponent<DisplayPointer>().pointingArrows.activeSelf);

		Park();
		Assert.Equal("Parking_3", Gm.currentParkingspot.name);
		// At the second spot a popup keeps the on-screen UI hidden while the state stays INGAME,
		// until its OK button is pressed.
		Assert.Equal("A president's work is never done! Drive me to the White House.", Gm.secondParkingPopupText.text);
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);
		Assert.False(UIManager.ui.onScreenUIPanel.activeSelf);
		Run("press PopupOkButton");
		Assert.False(Gm.secondParkingPopup.activeSelf);
		Assert.True(UIManager.ui.onScreenUIPanel.activeSelf);

		Park();
		// After the last spot, four seconds bring the GameOver scene.
		Run("wait 4");
		Assert.Equal("GameOver", ActiveScene);
	}

	[Fact]
	public void AFullParkNeedsAllFourCornersAStopAndTheRightHeading()
	{
		Boot();
		PlayLevel(3);
		// The spot takes only a car facing about 180 degrees, as a reverse-parking spot is set up in its scene.
		Run("set MainParker.checkDirection2 true");
		// Three corners alone, and then the fourth with the wrong heading, leave the state INGAME.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "wait 0.5");
		Run("enter ParkCheck4", "wait 0.5");
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);

		// Re-entering the fourth corner with the wrong heading gives the reverse-only notice
		// instead of a park.
		Run("exit ParkCheck4", "enter ParkCheck4");
		Assert.Equal("HEY! YOU NEED TO PARK IN REVERSE ONLY.", UIManager.ui.notificationText.text);

		// Facing 180 degrees but moving at 3 units a second is still no park; stopping next
		// completes it, with state OTHER and bGameWon set.
		Gm.myCar.transform.eulerAngles = new Vector3(0, 180, 0);
		Gm.myCarRigidbody.velocity = new Vector3(0, 0, 3);
		Run("exit ParkCheck4", "enter ParkCheck4", "wait 0.5");
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);

		Gm.myCarRigidbody.velocity = Vector3.zero;
		Run("wait 0.5");
		Assert.Equal(GameManager.AllGameStates.OTHER, Gm.currentGameState);
		Assert.True(UIManager.ui.bGameWon);
	}

	[Fact]
	public void ACheckpointTicksAndOpensTheSpotAfterIt()
	{
		Boot();
		PlayChallenge(1);
		// On this challenge level ParkCheck2 alone clears a checkpoint: the spot moves to
		// Parking_2 and a tick shows for under 2.5 seconds.
		Run("enter ParkCheck2");
		Assert.Equal("Parking_2", Gm.currentParkingspot.name);
		Assert.True(Active("TickMark_1"));
		Assert.Equal("CHECKPOINT CLEARED!", UIManager.ui.notificationText.text);
		Run("wait 2.5");
		Assert.False(Active("TickMark_1"));

		Park();
		Assert.Equal(GameManager.AllGameStates.OTHER, Gm.currentGameState);
	}

	[Fact]
	public void TheAiCarReachingTheSpotFirstLosesTheLevel()
	{
		BootWith(0);
		PlayLevel(3);
		// The AI car, not the player's, touches a corner of the spot.
		GameObject.Find("ParkCheck1").SendMessage("OnTriggerEnter", GameObject.Find("AiCar").GetComponent<Collider>());
		// The loss is not immediate: the state is still INGAME after 1 second, the revive panel
		// shows by 2, and the end screen comes 3.5 seconds later.
		Run("wait 1");
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);
		Run("wait 1");
		Assert.True(UIManager.ui.revivePanel.activeSelf);
		Run("wait 3.5");
		Assert.Equal("GameOver", ActiveScene);
	}

	// Road rules
	[Fact]
	public void BreakingSignalsCostsLivesAndTheLastLifeLosesTheLevel()
	{
		BootWith(0);
		PlayLevel(3);
		int lives = Gm.currentDamage;
		// TrafficDetector alone costs nothing; only after TrafficDetect has been entered does it
		// take a life.
		Run("enter TrafficDetector");
		Assert.Equal(lives, Gm.currentDamage);
		Run("enter TrafficDetect", "enter TrafficDetector");
		Assert.Equal(lives - 1, Gm.currentDamage);
		Assert.Equal((lives - 1).ToString(), UIManager.ui.damageText.text);

		// The loop starts at 1 because one life is already lost, so it takes the rest to 0; the
		// REVIVE state comes one frame later.
		for (int i = 1; i < lives; i++)
			Run("enter RestrictedSignal");
		Assert.Equal(0, Gm.currentDamage);
		Run("frames 1");
		Assert.Equal(GameManager.AllGameStates.REVIVE, Gm.currentGameState);
	}

	[Fact]
	public void TheDoubleLineTakesCoinsOnceAndTheWarningsTakeNoLife()
	{
		// Five coins over the penalty: the double line charges once even when entered twice,
		// leaving 5.
		BootWith(RALVENIXGameConstants.RoadSignsCoinsPenalty + 5);
		PlayLevel(3);
		int lives = Gm.currentDamage;
		Run("enter DoubleLine", "enter DoubleLine");
		Assert.Equal(5, ScoreManager.GetCoinBalance());
		Assert.Equal("-" + RALVENIXGameConstants.RoadSignsCoinsPenalty, UIManager.ui.rewardPenaltyCoinsText.text);

		Run("enter RestrictedArea");
		Assert.False(Active("Barrier"));
		Assert.Equal("That area is restricted. Turn back!", UIManager.ui.notificationText.text);
		Run("enter WrongSide");
		Assert.Equal("You are driving on the wrong side!", UIManager.ui.notificationText.text);
		Assert.Equal(lives, Gm.currentDamage);

		// With 5 coins under the penalty, the balance stops at 0 rather than going negative.
		BootWith(RALVENIXGameConstants.RoadSignsCoinsPenalty - 5);
		PlayLevel(3);
		Run("enter DoubleLine");
		Assert.Equal(0, ScoreManager.GetCoinBalance());
	}

	// Losing and reviving
	[Fact]
	public void ALostLevelCanBeRevivedWithCoinsAtARisingCost()
	{
		// Ten coins above the first revive cost: reviving leaves 10, too few for the second,
		// higher cost.
		BootWith(RALVENIXGameConstants.Revive_Coins_1 + 10);
		PlayLevel(3);
		int lives = Gm.currentDamage;
		for (int i = 0; i < lives; i++)
			Run("enter RestrictedSignal");
		Run("frames 1");
		Assert.True(UIManager.ui.revivePanel.activeSelf);
		Assert.Equal(RALVENIXGameConstants.Revive_Coins_1.ToString(), UIManager.ui.reviveCostText.text);

		Run("tap UIManager.Revive", "frames 1");
		Assert.Equal(10, ScoreManager.GetCoinBalance());
		Assert.Equal(Gm.maxDamage, Gm.currentDamage);
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);
		Assert.False(UIManager.ui.revivePanel.activeSelf);

		// The revive restored maxDamage lives, so that many signals empty them again.
		for (int i = 0; i < Gm.maxDamage; i++)
			Run("enter RestrictedSignal");
		// The failed revive leaves the balance at 10, and the level ends 3.5 seconds later.
		Run("frames 1", "tap UIManager.Revive");
		Assert.Equal(RALVENIXGameConstants.Revive_Coins_2.ToString(), UIManager.ui.reviveCostText.text);
		Assert.Equal("NOT ENOUGH COINS TO REVIVE!", UIManager.ui.customNotificationText.text);
		Assert.Equal(10, ScoreManager.GetCoinBalance());
		Run("wait 3.5");
		Assert.Equal("GameOver", ActiveScene);
	}

	[Fact]
	public void ALossThroughTheReviveWindowCountsAgainstTheWinPercentage()
	{
		BootWith(0);
		// One stored win plus this loss makes 1 of 2 games, a ratio of 50.
		PlayerPrefs.SetInt("win", 1);
		PlayLevel(2);
		for (int i = Gm.currentDamage; i > 0; i--)
			Run("enter RestrictedSignal");
		Run("wait 4");
		Assert.Equal("GameOver", ActiveScene);
		Assert.Equal(1, Profile.LoseCount);
		Assert.Equal(50, Profile.GetWinRatio());
	}

	[Fact]
	public void RunningOutOfTimeEndsTheLevelWithoutARevive()
	{
		BootWith(0);
		PlayLevel(3);
		// Three seconds past level 3's star-1 time, the level ends by time out without the revive
		// screen.
		Run("wait " + (PlayerPrefsX.GetIntArray("city_driving_star_1_time")[2] + 3));
		Assert.False(Printed("should show revive screen"));
		Assert.True(Printed("[GA] DP Lose Level 3 | Reason to Lose | Time Out"));
		Assert.Equal("GameOver", ActiveScene);
		Assert.Equal(1, Profile.LoseCount);
	}

	// Winning
	[Fact]
	public void ASlowerWinEarnsFewerStarsAndABetterOneOnlyTheStarsNotYetPaid()
	{
		BootWith(0);
		PlayLevel(3);
		// Index 2 of each per-level array belongs to level 3.
		int[] star1 = PlayerPrefsX.GetIntArray("city_driving_star_1"), star2 = PlayerPrefsX.GetIntArray("city_driving_star_2"), star3 = PlayerPrefsX.GetIntArray("city_driving_star_3");
		int bonus = PlayerPrefsX.GetIntArray("city_driving_bonus")[2];
		int payoff = CarDynamicData.carDynamicData.SortedDynamicCars.Find(c => c._CarName == Gm.curCar.carName).CarPayOff;
		// Waiting 5 seconds past the third star's time leaves 2 stars, as the star images show.
		Run("wait " + (PlayerPrefsX.GetIntArray("city_driving_star_3_time")[2] + 5));
		Assert.Equal(UIManager.ui.starOff, UIManager.ui.starImages[2].sprite);
		Assert.Equal(UIManager.ui.starOn, UIManager.ui.starImages[1].sprite);
		Park();
		Assert.Equal(2, ScoreManager.GetStarsFor(3));
		// Two stars pay star1 plus star2 rewards, twice the bonus and the car's payoff; for
		// example, 10 + 20 + 2×5 + 15 = 55.
		Assert.Equal(star1[2] + star2[2] + 2 * bonus + payoff, ScoreManager.GetCoinBalance());
		Assert.Equal(1, Profile.WinCount);
		Assert.Equal(1, P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_4", 0));

		int coins = ScoreManager.GetCoinBalance();
		Boot();
		PlayLevel(3);
		Park();
		Assert.Equal(3, ScoreManager.GetStarsFor(3));
		// The faster replay pays only the third star's reward on top, plus three times the bonus
		// and the payoff again.
		Assert.Equal(coins + star3[2] + 3 * bonus + payoff, ScoreManager.GetCoinBalance());

		Boot();
		PlayLevel(3);
		// A slower third play keeps the best result of 3 stars.
		Run("wait " + (PlayerPrefsX.GetIntArray("city_driving_star_2_time")[2] + 5));
		Park();
		Assert.Equal(3, ScoreManager.GetStarsFor(3));
	}

	[Fact]
	public void WinningLevelTenOpensFreeDriveInWashingtonOnly()
	{
		Boot();
		// Both thresholds are set so that winning level 10 meets only the W one.
		RALVENIXGameConstants.UnlockFreeDrive_Level_W = 10;
		RALVENIXGameConstants.UnlockFreeDrive_Level_NY = 20;
		PlayLevel(10);
		Park();
		Assert.True(RALVENIXGameConstants.FreeDriveUnlocked_W);
		Assert.False(RALVENIXGameConstants.FreeDriveUnlocked_NY);
	}

	// Multi-car levels, blinkers and ABS
	[Fact]
	public void AMultiCarLevelHandsTheWheelToTheNextCarAndUnlocksTheNextChallenge()
	{
		Boot();
		PlayChallenge(10);
		// The first car starts under control, and the second starts inactive with a mass of
		// 3,000,000.
		GameObject first = Gm.tt.cars[0], second = Gm.tt.cars[1];
		Assert.Equal(first.GetComponent<VehicleControl>(), Gm.myCar);
		Assert.False(second.GetComponent<VehicleControl>().active);
		Assert.Equal(3000000f, second.GetComponent<Rigidbody>().mass);
		// The car-change key hands the wheel on in turn, and back to the first after the last.
		Run("key R", "frames 1");
		Assert.Equal(second.GetComponent<VehicleControl>(), Gm.myCar);
		Run("key R", "frames 1");
		Assert.Equal(first.GetComponent<VehicleControl>(), Gm.myCar);

		// Parking the first spot hands control and the camera to the second car and deactivates
		// the first; parking again wins the level.
		Park();
		Assert.Equal(second.GetComponent<VehicleControl>(), Gm.myCar);
		Assert.Equal(second.transform, Camera.main.GetComponent<CarCameras>().target);
		Assert.False(first.GetComponent<VehicleControl>().active);

		Park();
		Assert.Equal(GameManager.AllGameStates.OTHER, Gm.currentGameState);
		// Winning challenge 10 unlocks challenge 11 but not city level 11.
		Assert.Equal(1, P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_2_11", 0));
		Assert.Equal(0, P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_11", 0));
	}

	[Fact]
	public void BlinkersSignalOneSideAtATimeAndSwitchOffAfterSevenSeconds()
	{
		Boot();
		PlayLevel(3);
		Blinkers left = GameObject.Find("LeftBlinker").GetComponent<Blinkers>();
		Blinkers right = GameObject.Find("RightBlinker").GetComponent<Blinkers>();
		Cars car = Gm.curCar;
		BlinkerReward reward = GameObject.Find("BlinkerReward").GetComponent<BlinkerReward>();
		// The left blinker is started, and staying in the reward trigger sets leftBlinkerStarted
		// and shows the notice.
		left.StartBlinker();
		Run("enter BlinkerReward", "stay BlinkerReward", "frames 1");
		Assert.True(Gm.myCar.isLeftBlinkerOn);
		Assert.True(car.leftBlinkerLights[0].activeSelf);
		Assert.True(reward.leftBlinkerStarted);
		Assert.True(UIManager.ui.blinkersNotificationPanel.activeSelf);

		// Starting the right blinker switches the left one off, so only one side signals at a
		// time.
		right.StartBlinker();
		Run("wait 0.5");
		Assert.False(Gm.myCar.isLeftBlinkerOn);
		Assert.False(left.myChild.activeSelf);
		Assert.True(Gm.myCar.isRightBlinkerOn);
		// One collider of the car leaves the trigger while another stays in it.
		Run("exit BlinkerReward", "stay BlinkerReward");
		Assert.True(reward.rightBlinkerStarted);
		// Seven seconds later the blinker stops by itself and its lights go off.
		Run("wait 7");
		Assert.False(Gm.myCar.isRightBlinkerOn);
		Assert.False(right.myChild.activeSelf);
		Assert.False(car.rightBlinkerLights[0].activeSelf);

		// Turned off and on again, the blinker runs seven seconds from the new start.
		left.StartBlinker();
		Run("wait 2");
		left.StartBlinker();
		Run("wait 1");
		left.StartBlinker();
		Run("wait 4.5");
		Assert.True(Gm.myCar.isLeftBlinkerOn);
		Assert.True(left.myChild.activeSelf);
	}

	[Fact]
	public void ABSFollowsItsToggleAndTurnsOffWithFullDrag()
	{
		Boot();
		PlayLevel(3);
		Toggle toggle = GameObject.Find("ABSToggle").GetComponent<Toggle>();
		Slider drag = GameObject.Find("ABSDragSlider").GetComponent<Slider>();
		// ABS starts on; setting isOn raises the toggle's change event at once, so the constant
		// changes without waiting a frame.
		Assert.True(toggle.isOn);
		toggle.isOn = false;
		Assert.False(RALVENIXGameConstants.ABSOn);
		Assert.True(Printed("[GA] ABS | Tap OFF | Source : InGame"));
		toggle.isOn = true;
		Assert.True(RALVENIXGameConstants.ABSOn);

		// A drag of 0.99 turns ABS off and is copied into dragfactor; a drag of 0.5 turns it back
		// on and is shown with two decimals.
		drag.value = 0.99f;
		Assert.False(RALVENIXGameConstants.ABSOn);
		Assert.Equal(0.99f, CarDynamicData.carDynamicData.dragfactor, 3);
		drag.value = 0.5f;
		Assert.True(RALVENIXGameConstants.ABSOn);
		Assert.Equal("0.50", GameObject.Find("DragValue").GetComponent<Text>().text);
	}

	// The world around the car
	[Fact]
	public void TheCityAroundTheCarOpensGatesStopsTrafficAndLoadsTheNextArea()
	{
		Boot(online: true);
		// Free mode starts in the newyork area, and the touch begins driving.
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.StartFreeModeScene newyork", "wait 2", "touch");
		Animator gate = GameObject.Find("Gateentry").GetComponent<Animator>();
		Animator barrier = GameObject.Find("ExitStopper").GetComponent<Animator>();
		// Gate and barrier animate while the car is in the pass trigger; leaving it returns the
		// barrier to idel.
		Run("enter ToggleGates", "enter GatePassScript");
		Assert.Equal("openright", gate.playingState);
		Assert.Equal("Exit_Stoper_Animation", barrier.playingState);
		Run("exit GatePassScript");
		Assert.Equal("idel", barrier.playingState);

		SWS.minimalMove traffic = GameObject.Find("AiBehave").GetComponent<SWS.minimalMove>();
		// Traffic stops while the car is in the zone and is back at speed 5 within 1.2 seconds of
		// leaving.
		Run("enter AiBehave");
		Assert.Equal(0f, traffic.speed);
		Run("exit AiBehave", "wait 1.2");
		Assert.Equal(5f, traffic.speed);
		SWS.minimalMove aiCar = GameObject.Find("AiCar").GetComponent<SWS.minimalMove>();
		// TriggerVehicle starts the AI car and then goes inactive, so it fires once.
		Run("enter TriggerVehicle");
		Assert.True(aiCar.moving);
		Assert.False(Active("TriggerVehicle"));

		Transform parkedSpot = GameObject.Find("ParkedCarSpot").transform;
		// Exactly one cloned car is placed at the parked spot.
		Assert.Equal(1, parkedSpot.childCount);
		Assert.EndsWith("(Clone)", parkedSpot.GetChild(0).name);
		Assert.True(Active("HS_Tunnel_Part"));
		// The city gate shows the loader within half a second and the city about two seconds
		// later.
		Run("enter CityGate", "wait 0.5");
		Assert.True(Active("LoaderImage"));
		Run("wait 2");
		Assert.True(Active("City"));
		Assert.False(Active("LoaderImage"));

		// A collected key is still gone after a relaunch, so the pickup is stored.
		Run("enter Key", "frames 1");
		Assert.False(Active("Key"));
		Boot(online: true);
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.StartFreeModeScene newyork", "wait 2");
		Assert.False(Active("Key"));
	}

	[Fact]
	public void TrafficIsSwitchedOffOnTheLevelsThatListIt()
	{
		Boot();
		// Level 3 runs without the traffic manager, and level 2 with it.
		PlayLevel(3);
		Assert.False(Active("iTSManager"));
		Boot();
		PlayLevel(2);
		Assert.True(Active("iTSManager"));
	}

	[Fact]
	public void TheCameraDucksForAnObstacleAndStopsAtAWall()
	{
		Boot();
		PlayLevel(3);
		CarCameras cam = Camera.main.GetComponent<CarCameras>();
		// The obstacle pulls the camera in to distance 6; leaving restores about 13.33, with
		// height between 6.4 and 7.
		Run("enter CameraDuck Obstacle", "wait 1");
		Assert.Equal(6f, cam.distance);
		Run("exit CameraDuck Obstacle", "wait 1");
		Assert.Equal(13.33f, cam.distance, 2);
		Assert.InRange(cam.height, 6.4f, 7f);
		// A wall freezes camera updates until the car leaves it.
		Run("enter Chaser Wall");
		Assert.True(cam.stopCameraUpdate);
		Run("exit Chaser Wall");
		Assert.False(cam.stopCameraUpdate);
	}

	// Free drive
	[Fact]
	public void FreeDriveOpensItsHudAndStarsAndRestartsFromPause()
	{
		Boot(online: true);
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.StartFreeModeScene washington", "wait 2");
		// Free mode loads its HUD, a star scene named for the area and the free camera.
		Assert.True(Gm.isFreeMode);
		Assert.True(UIManager.ui != null);
		Assert.True(SceneManager.GetSceneByName("StarSpawn_washington").isLoaded);
		Assert.Equal(CarCameras.CameraMode.Free, Camera.main.GetComponent<CarCameras>().mode);
		Run("touch", "enter Star_1");
		// Collecting a star hides its mesh.
		Assert.False(GameObject.Find("Star_1").GetComponent<MeshRenderer>().enabled);

		// Cleared so the load and replay lines below must come from the restart.
		Clear();
		Run("key Escape", "frames 2", "tap Pause.Restart", "tap Pause.RestartYes", "wait 3");
		Assert.True(Printed("[scene] load Level_free_Washington"));
		Assert.True(Printed("[GA] FD - W Replay Level  | Source | Pause Screen"));
		// After the restart, time runs at 1 and the camera is ready; a touch then puts the game in
		// INGAME.
		Assert.True(Camera.main.GetComponent<CarCameras>().isReady);
		Assert.Equal(1f, Time.timeScale);
		Run("touch");
		Assert.Equal(GameManager.AllGameStates.INGAME, Gm.currentGameState);
	}
}
