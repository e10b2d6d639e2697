/*
 * Drives the game from the title screen into the chapter select and what opens from it, feeding
 * Host commands through Run and checking the active scene, side scenes, popup objects, prefs and
 * the statics on RALVENIXGameConstants. ToChapterSelect boots on the test's own folder and writes
 * the coin balance between Boot and the title tap, so the chapter select opens with that balance.
 * Statics such as LatestAppVersion, gameModePF and ChapterSelect.HasAskedForPermission are set
 * before a boot and some are put back afterwards, because they outlive a launch. Host.Stop
 * followed by another boot on the same folder shows what survives a relaunch.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Chapter select, the unlocks of challenge mode and free drive, promotions and the permission popup, level select and level start.</summary>
public class ChapterTests : GameTest
{
	/// <summary>A launch with the given coins, past the title screen into the chapter select.</summary>
	void ToChapterSelect(int coins, bool online = false)
	{
		Boot(online);
		// Written after Boot and before the title tap, so the chapter select that the tap opens
		// shows it: 120 coins display as "120".
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, coins);
		Run("tap Intro.TapToContinue", "frames 2");
	}

	/// <summary>
	/// A name with no loaded scene gives an invalid Scene whose isLoaded is false, so this answers
	/// false instead of throwing; Store and Settings are checked this way while ChapterSelect stays
	/// active.
	/// </summary>
	static bool Loaded(string scene)
	{
		return SceneManager.GetSceneByName(scene).isLoaded;
	}

	static string Active()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Looked up on each call, so after a "load ChapterSelect" the checks read the new instance and
	/// not one from an earlier load.
	/// </summary>
	static ChapterSelect Chapter()
	{
		return Object.FindObjectOfType<ChapterSelect>();
	}

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, so a missing or hidden
	/// button ends in a NullReferenceException that fails the test.
	/// </summary>
	static T LevelButton<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void ChapterSelectShowsTheBalanceSetsTheDefaultCarAndOpensEveryMode()
	{
		// The latest version matches the running one so the update popup stays hidden, and the two
		// garage flags are cleared since they are statics another test may have left set.
		RALVENIXGameConstants.LatestAppVersion = RALVENIXGameConstants.ApplicationVersion();
		RALVENIXGameConstants.GarageFromLevelSelect = RALVENIXGameConstants.GarageFromLevelEnd = false;
		ToChapterSelect(120);
		Assert.Equal("ChapterSelect", Active());
		Assert.Equal("120", Chapter().coinBalance.text);
		Assert.Equal("City_Sedan", P31Prefs.GetString("CurrentCar"));
		Assert.True(Chapter().ChallengeRequiredCoins.gameObject.activeSelf);
		Assert.Equal(RALVENIXGameConstants.UnlockChallenges_Coins.ToString(), Chapter().ChallengeRequiredCoins.text);
		Assert.False(Chapter().updateGamePopup.activeSelf);

		Run("tap ChapterSelect.OpenStore", "frames 1", "tap ChapterSelect.OpenSettings", "frames 1");
		Assert.True(Loaded("Store") && Loaded("Settings"));
		Assert.Equal("ChapterSelect", Active());

		// Each mode button makes its own level select active and sets gameModePF; BackButton
		// returns to the chapter select before the next mode is tried.
		Run("tap ChapterSelect.OpenCityDrive", "frames 2");
		Assert.Equal("LevelSelect", Active());
		Assert.Equal(GameModePF.CITY_DRIVING, RALVENIXGameConstants.gameModePF);
		Run("tap LevelSelect.BackButton", "frames 2", "tap ChapterSelect.OpenTrumpets", "frames 2");
		Assert.Equal("LevelSelect_Trumpets", Active());
		Assert.Equal(GameModePF.TRUMPETS, RALVENIXGameConstants.gameModePF);
		Run("tap LevelSelect.BackButton", "frames 2", "tap ChapterSelect.Garage", "frames 2");
		Assert.Equal("Garage", Active());
		// GarageFromChapterSelect is set on the way in and cleared by the back button, so a later
		// garage visit from elsewhere is not sent back here.
		Assert.True(RALVENIXGameConstants.GarageFromChapterSelect);
		Run("tap BaseGarage.BackToChapterSelectButton", "frames 2");
		Assert.Equal("ChapterSelect", Active());
		Assert.False(RALVENIXGameConstants.GarageFromChapterSelect);
		Run("tap ChapterSelect.BacktoIntro", "frames 2");
		Assert.Equal("Intro", Active());
		Assert.Equal(GameStates.INTRO, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void TheUpdatePopupShowsForANewerVersionAtMostThreeTimes()
	{
		// One above the running version counts as newer, so the popup is shown.
		RALVENIXGameConstants.LatestAppVersion = RALVENIXGameConstants.ApplicationVersion() + 1;
		ToChapterSelect(0);
		Assert.True(Chapter().updateGamePopup.activeSelf);
		Run("tap ChapterSelect.UpdateNow");
		Assert.True(Printed("[url] market://details?id="));
		Assert.False(Chapter().updateGamePopup.activeSelf);
		// Two reloads after the first showing make three; Count matches every printed line holding
		// the text, so three such [GA] lines are expected.
		Run("load ChapterSelect", "frames 2", "load ChapterSelect", "frames 2");
		Assert.Equal(3, Count("[GA] Update Popup Shown | Tapped"));
		Run("load ChapterSelect", "frames 2");
		Assert.False(Chapter().updateGamePopup.activeSelf);
		Assert.Equal(3, RALVENIXGameConstants.TimesUpdatePopupShown);
		RALVENIXGameConstants.LatestAppVersion = RALVENIXGameConstants.ApplicationVersion();
	}

	[Fact]
	public void AchievementsAskForSignInOnlineAndAlertOffline()
	{
		ToChapterSelect(0);
		Run("tap ChapterSelect.OpenAchievement");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[games] authenticate"));

		ToChapterSelect(0, online: true);
		// Clear empties the captured lines after the second, online launch, so the counts below
		// see only that launch.
		Clear();
		Run("tap ChapterSelect.OpenAchievement");
		Assert.Equal(1, Count("[games] authenticate"));
		Assert.False(Printed("[alert]"));
	}

	[Fact]
	public void ChallengeModeUnlocksWithCoinsOrShowsTheBalance()
	{
		// With a price of 100, for example, the first launch has 99 coins and the popup reads "You
		// only have 99 coins.".
		int price = RALVENIXGameConstants.UnlockChallenges_Coins;
		ToChapterSelect(price - 1);
		Run("tap ChapterSelect.OpenChallenge");
		Assert.True(Chapter().ChallengeLockedPopUp.activeSelf);
		Assert.False(Chapter().ChallengeUnLockedPopUp.activeSelf);
		Assert.Equal("You only have " + (price - 1) + " coins.", Chapter().totalCoinsChallenge.text);
		Assert.Equal("ChapterSelect", Active());
		Run("tap ChapterSelect.ChallengeLaterLocked");
		Assert.False(Chapter().ChallengeLockedPopUp.activeSelf);

		// Exactly the price is enough.
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, price);
		Run("tap ChapterSelect.OpenChallenge");
		Assert.True(Chapter().ChallengeUnLockedPopUp.activeSelf);
		Run("tap ChapterSelect.ChallengeUnlockNowUnlocked");
		// Unlocking costs the whole price, so a balance equal to it drops to 0.
		Assert.Equal(0, ScoreManager.GetCoinBalance());
		Assert.True(Chapter().ChallengeCongratsPopUp.activeSelf);
		Run("tap ChapterSelect.ChallengeDriveNowCongrats", "frames 2");
		Assert.Equal("LevelSelect_Challenge", Active());
		Assert.Equal(GameModePF.CHALLENGE, RALVENIXGameConstants.gameModePF);

		// The unlock is kept across launches: the button goes straight to the challenge levels.
		Host.Stop();
		// This boot reuses the folder Host.Stop left, so the unlock has to come from saved data;
		// starting at 0 coins shows that entering charges nothing.
		ToChapterSelect(0);
		Assert.False(Chapter().ChallengeRequiredCoins.gameObject.activeSelf);
		Run("tap ChapterSelect.OpenChallenge", "frames 2");
		Assert.Equal("LevelSelect_Challenge", Active());
		Assert.Equal(0, ScoreManager.GetCoinBalance());
	}

	[Fact]
	public void FreeDriveUnlocksWashingtonWithCoinsAndStartsTheCity()
	{
		int price = RALVENIXGameConstants.UnlockFreeDrive_Coins_W;
		// Starting 500 over the price leaves exactly 500 after the Washington unlock.
		ToChapterSelect(price + 500, online: true);
		Run("tap ChapterSelect.OpenFreeDrive");
		Assert.True(Chapter().TimePanel.activeSelf);
		FreeDriveUpdate w = LevelButton<FreeDriveUpdate>("FreeDrive_W"), ny = LevelButton<FreeDriveUpdate>("FreeDrive_NY");
		Assert.True(w.LockPanel.activeSelf && ny.LockPanel.activeSelf);
		Assert.Equal(price.ToString(), w.coinValue.text);
		Assert.Equal(RALVENIXGameConstants.UnlockFreeDrive_Coins_NY.ToString(), ny.coinValue.text);

		Run("tap ChapterSelect.OpenFreeDrive_W");
		Assert.True(Chapter().FreeDriveUnLockedPopUp.activeSelf);
		// Only Washington is unlocked: its lock panel hides, New York's stays, and the
		// congratulations text names Washington.
		Run("tap ChapterSelect.UnlockNowUnlocked");
		Assert.Equal(500, ScoreManager.GetCoinBalance());
		Assert.True(RALVENIXGameConstants.FreeDriveUnlocked_W);
		Assert.False(RALVENIXGameConstants.FreeDriveUnlocked_NY);
		Assert.False(w.LockPanel.activeSelf);
		Assert.True(ny.LockPanel.activeSelf);
		Assert.Equal("You have unlocked the Washington.", Chapter().congratsText.text);

		// DriveNowCongrats starts Washington free drive: WhiteHouse becomes active with
		// Level_free_Washington loaded beside it.
		Run("tap ChapterSelect.DriveNowCongrats", "wait 1");
		Assert.Equal("WhiteHouse", Active());
		Assert.True(Loaded("Level_free_Washington"));
		Assert.Equal(GameModePF.FREE_DRIVE, RALVENIXGameConstants.gameModePF);
		Assert.Equal("washington", RALVENIXGameConstants.freeDriveCity);
	}

	[Fact]
	public void FreeDriveNeedsTheInternetAndMoreThanThePriceOrTheLevels()
	{
		// Offline, even 5000 coins only bring up the no-internet popup, and the time panel stays
		// hidden.
		ToChapterSelect(5000);
		Run("tap ChapterSelect.OpenFreeDrive");
		Assert.True(Chapter().NoInternetPopup.activeSelf);
		Assert.False(Chapter().TimePanel.activeSelf);

		// Exactly the price is not enough: the locked popup tells both ways to unlock.
		ToChapterSelect(RALVENIXGameConstants.UnlockFreeDrive_Coins_NY, online: true);
		Run("tap ChapterSelect.OpenFreeDrive", "tap ChapterSelect.OpenFreeDrive_NY");
		Assert.True(Chapter().FreeDriveLockedPopUp.activeSelf);
		Assert.Contains("Complete " + RALVENIXGameConstants.UnlockFreeDrive_Level_NY + " Levels", Chapter().totalCoins.text);
		Run("tap ChapterSelect.StoreLocked", "frames 1");
		Assert.False(Chapter().FreeDriveLockedPopUp.activeSelf);
		Assert.True(Loaded("Store"));

		// Past the level threshold New York is open without coins.
		ToChapterSelect(0, online: true);
		// lastUnlockedLevel is a string; with a level count of 10, for example, it is set to "11".
		RALVENIXGameConstants.lastUnlockedLevel = (RALVENIXGameConstants.UnlockFreeDrive_Level_NY + 1).ToString();
		Run("tap ChapterSelect.OpenFreeDrive");
		Assert.False(LevelButton<FreeDriveUpdate>("FreeDrive_NY").LockPanel.activeSelf);
		Run("tap ChapterSelect.OpenFreeDrive_NY", "wait 1");
		Assert.Contains(Active(), new[] { "roadsigns", "roadsigns_dusk" });
		Assert.True(Loaded("Level_free_Roadsigns"));
		Assert.Equal(0, ScoreManager.GetCoinBalance());
	}

	[Fact]
	public void PromoButtonsAlertOfflineAndThePermissionPopupShowsOnce()
	{
		// Cleared first, since HasAskedForPermission is a static an earlier test may have set.
		ChapterSelect.HasAskedForPermission = false;
		ToChapterSelect(0);
		Assert.True(Chapter().permissionPopup.activeSelf);
		// Offline, each of the four promo taps prints one alert and no url line appears.
		Run("tap ChapterSelect.promoClick1", "tap ChapterSelect.promoClick2", "tap ChapterSelect.promoClick3", "tap ChapterSelect.promoClick4");
		Assert.Equal(4, Count("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[url]"));

		Run("tap ChapterSelect.RequestPermission");
		Assert.False(Chapter().permissionPopup.activeSelf);
		// The request line shows up only after the one-second wait, and just once.
		Run("wait 1");
		Assert.Equal(1, Count("[permission] request android.permission.ACCESS_COARSE_LOCATION (575757)"));
		Run("load ChapterSelect", "frames 2");
		Assert.False(Chapter().permissionPopup.activeSelf);

		// A new launch, online: the popup stays closed and a promo opens its store link.
		Host.Stop();
		// Resetting the static again shows that on a new launch the popup stays closed even with
		// HasAskedForPermission false.
		ChapterSelect.HasAskedForPermission = false;
		ToChapterSelect(0, online: true);
		Assert.False(Chapter().permissionPopup.activeSelf);
		Assert.False(Printed("[GA] Permission popup"));
		Run("tap ChapterSelect.promoClick2");
		Assert.True(Printed("[url] https://play.google.com/store/apps/details?id=com.ralnovan.highschooldt"));
	}

	[Fact]
	public void TheFirstLevelShowsItsIntroOnceAndLoadsBehindTheLoadingTips()
	{
		// Preset to 5 so the loading tip shown is a known one; once the tips appear the counter is
		// expected at 0.
		RALVENIXGameConstants.hintCounter = 5;
		ToChapterSelect(0);
		Run("tap ChapterSelect.OpenCityDrive", "frames 2");
		Assert.True(Loaded("DailyReward"));
		Assert.True(LevelButton<Button>("Level_1_1").interactable);
		Assert.False(LevelButton<Button>("Level_1_2").interactable);

		// Level 1 first shows the chapter intro panel, and the Loading scene is not loaded until
		// ChapterIntroYesSir is tapped.
		Run("tap LevelSelect.StartLevel Level_1_1", "frames 1");
		LevelSelect select = Object.FindObjectOfType<LevelSelect>();
		Assert.True(select.chapterIntroPanel.activeSelf);
		Assert.False(Loaded("Loading"));
		Run("tap LevelSelect.ChapterIntroYesSir", "frames 1");
		Assert.False(select.chapterIntroPanel.activeSelf);
		Assert.True(Loaded("Loading"));
		LoadingTips tips = Object.FindObjectOfType<LoadingTips>();
		Assert.Equal("Challenges are tough and tricky, but you can earn more coins as rewards and bonus.", tips.signText.text);
		Assert.Equal(0, RALVENIXGameConstants.hintCounter);

		// After a second WhiteHouse is active with Level_1_1 loaded and the state is GAME_PLAY;
		// three more seconds remove the LoadingScene object.
		Run("wait 1");
		Assert.Equal("WhiteHouse", Active());
		Assert.True(Loaded("Level_1_1"));
		Assert.Equal(GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
		Assert.StartsWith("LOADING...", tips.loadingPercentage.text);
		Run("wait 3");
		Assert.Null(Object.FindObjectOfType<LoadingScene>());

		// The intro panel is shown once: the next start of level 1 loads at once.
		Run("load LevelSelect", "frames 2", "tap LevelSelect.StartLevel Level_1_1", "wait 1");
		Assert.True(Loaded("Level_1_1"));
	}

	[Fact]
	public void LevelsPastTheGracePlaysNeedTheInternet()
	{
		RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
		Boot();
		// One past Grace_plays, e.g. level 4 when Grace_plays is 3, is the first level that needs
		// a connection.
		int first = RALVENIXGameConstants.Grace_plays + 1;
		Run("load LevelSelect", "frames 2", "tap LevelSelect.StartLevel Level_1_" + first, "wait 1");
		// Offline, the popup opens, the level select stays active, nothing loads and
		// isGracePlayPopUpShown is set.
		Assert.True(Object.FindObjectOfType<LevelSelect>().noInternetPopup.activeSelf);
		Assert.Equal("LevelSelect", Active());
		Assert.False(Loaded("Loading"));
		Assert.True(RALVENIXGameConstants.isGracePlayPopUpShown);

		// The last grace level still loads offline, on the road-signs city the list gives level 10.
		Run("tap LevelSelect.StartLevel Level_1_" + RALVENIXGameConstants.Grace_plays, "wait 1");
		// The grace level also clears isGracePlayPopUpShown set by the refused start.
		Assert.Contains(Active(), new[] { "roadsigns", "roadsigns_dusk" });
		Assert.True(Loaded("Level_1_" + RALVENIXGameConstants.Grace_plays));
		Assert.False(RALVENIXGameConstants.isGracePlayPopUpShown);

		// A new online boot on the same folder lets the same past-grace level load.
		Boot(online: true);
		Run("load LevelSelect", "frames 2", "tap LevelSelect.StartLevel Level_1_" + first, "wait 1");
		Assert.True(Loaded("Level_1_" + first));
	}

	[Fact]
	public void LevelButtonsShowStarsForCityDrivingAndChecksForChallenges()
	{
		Boot();
		RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_2", 1);
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_3", 1);
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_LEVELSTARS + "Level_1_2", 2);
		// With currentDay at 30 the DailyReward scene stays unloaded, unlike the fresh launch of
		// the first-level test.
		PlayerPrefs.SetInt("currentDay", 30);
		Run("load LevelSelect", "frames 2");
		Assert.False(Loaded("DailyReward"));
		LevelStatusCityDriving two = LevelButton<LevelStatusCityDriving>("Level_1_2"), three = LevelButton<LevelStatusCityDriving>("Level_1_3");
		// Level 2 has 2 stars, so star[1] shows StarON and star[2] StarOff; indices start at 0.
		Assert.Equal(two.StarON, two.star[1].GetComponent<Image>().sprite);
		Assert.Equal(two.StarOff, two.star[2].GetComponent<Image>().sprite);
		// The Animator is on for level 3, unlocked with no stars saved, and off for starred level
		// 2.
		Assert.False(two.GetComponent<Animator>().enabled);
		Assert.True(three.GetComponent<Animator>().enabled);
		Assert.False(three.LockImg.activeSelf);
		LevelStatusCityDriving four = LevelButton<LevelStatusCityDriving>("Level_1_4");
		// Level 4 has no unlock pref: its lock image shows, and its first star and number are
		// hidden.
		Assert.True(four.LockImg.activeSelf);
		Assert.False(four.star[0].activeSelf || four.LevelNo.gameObject.activeSelf);

		// In challenge mode, with Level_2_2 unlocked, Level_2_1 shows its check, Level_2_2 is open
		// without one, and Level_2_3 is locked.
		RALVENIXGameConstants.gameModePF = GameModePF.CHALLENGE;
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_2_2", 1);
		Run("load LevelSelect_Challenge", "frames 2");
		LevelStatusChallenge c1 = LevelButton<LevelStatusChallenge>("Level_2_1"), c2 = LevelButton<LevelStatusChallenge>("Level_2_2"), c3 = LevelButton<LevelStatusChallenge>("Level_2_3");
		Assert.True(c1.LevelCheck.activeSelf);
		Assert.False(c2.LevelCheck.activeSelf);
		Assert.True(c2.GetComponent<Button>().interactable);
		Assert.False(c3.GetComponent<Button>().interactable);
		Assert.True(c3.LockImg.activeSelf);
		RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
	}

	[Fact]
	public void TrumpetLevelsLoadTheScenesOfTheirConfigWithTheirIntro()
	{
		ToChapterSelect(0);
		// StartTrumpetLevel takes a bare number; level 3 loads Level_T_3 beside the roadsigns
		// scene.
		Run("tap ChapterSelect.OpenTrumpets", "frames 2", "tap LevelSelect.StartTrumpetLevel 3", "wait 1");
		Assert.Equal("roadsigns", Active());
		Assert.True(Loaded("Level_T_3"));
		// Level 3 is stored as TrumpCurrentLevel, and GameManager counts 3 as this level and 4 as
		// the next.
		Assert.Equal(3, PlayerPrefs.GetInt("TrumpCurrentLevel"));
		Assert.Equal(3, GameManager.gameManager.thisLevelNumber);
		Assert.Equal(4, GameManager.gameManager.nextLevelNumber);
		// The intro text comes from _levelsData[2], the entry at level number minus one.
		Assert.Equal(LoadAllLevelsData.instance.LD._levelsData[2].IntroText, Object.FindObjectOfType<InGameHUD>().levelIntroText.text);
		Assert.Contains("Times Square", Object.FindObjectOfType<InGameHUD>().levelIntroText.text);
	}
}
