/*
 * Drives the game's menus with scripted taps, key presses and waits, then checks the scenes,
 * panels, saved preferences and static flags each action leaves behind. Every test starts from
 * Launch, which clears the static overlay flags, boots the game and taps past the intro onto the
 * chapter select. A second Launch or Host.Boot in the same test relaunches over the preferences
 * already saved. Loaded looks at every open scene, so it sees overlays loaded beside the active
 * one, while Active names only the active scene. In these tests a buy succeeds only after
 * IAP.TestPayNextPurchase and otherwise fails as unpaid, and a restore finds only what
 * IAP.TestAddOwnedPurchase added.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The store, the cheat button, free stars, settings, pause, profile, instructor choice and the back key.</summary>
public class MenuJobTests : GameTest
{
	/// <summary>A launch on the chapter select, with the overlay flags a previous test may have left cleared.</summary>
	void Launch(bool online = false)
	{
		// These statics outlive a test in the same process, so each is reset here; a flag left
		// true by an earlier test cannot then change what this one sees.
		RALVENIXGameConstants.isStoreLoaded = false;
		RALVENIXGameConstants.SettingsOpen = false;
		RALVENIXGameConstants.isSettingsFromPause = false;
		RALVENIXGameConstants.isRewardedScreenOpen = false;
		RALVENIXGameConstants.GarageFromStore = false;
		RALVENIXGameConstants.GarageFromPause = false;
		RALVENIXGameConstants.GarageFromChapterSelect = false;
		RALVENIXGameConstants.GarageFromLevelSelect = false;
		RALVENIXGameConstants.GarageFromLevelEnd = false;
		RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
		UIManager.IsEscapePause = false;
		Pause.inPause = false;
		Boot();
		// Online only after the launch, so that the launch itself reads the bundled data.
		if (online)
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Taps past the intro screen and gives the chapter select two frames to start.
		Run("tap Intro.TapToContinue", "frames 2");
	}

	/// <summary>
	/// Walks every open scene, not just the active one, so an overlay such as Store or Pause that
	/// is loaded additively counts as loaded.
	/// </summary>
	static bool Loaded(string scene)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
			if (SceneManager.GetSceneAt(i).name == scene)
				return true;
		return false;
	}

	/// <summary>
	/// Used where a screen replaces the scene; Loaded is used for overlays.
	/// </summary>
	static string Active()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Unity's FindObjectOfType returns null when no active object of the type exists, which the
	/// tests pair with Assert.Null to show a screen has closed.
	/// </summary>
	static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	// ---- Store

	[Fact]
	public void TheStoreShowsTheBalanceAndPacksAndPaysOnlyAPaidPurchase()
	{
		// The balance is written to the saved prefs before the store opens, so the store shows 300
		// when it starts.
		Launch(online: true);
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 300);
		Run("tap ChapterSelect.OpenStore", "frames 2");
		Store store = Find<Store>();
		Assert.True(RALVENIXGameConstants.isStoreLoaded);
		Assert.Equal("300", store.TotalCoins.text);
		Assert.Equal(RALVENIXGameConstants.CoinPack_1.ToString(), store.coinPack_1.text);
		Assert.Equal(RALVENIXGameConstants.RewardVideo_Coins.ToString(), store.rewardedCoinPack.text);
		Assert.True(store.NoAdsButton.interactable && store.ComboButton.interactable);
		// The built-in order puts the combo (mustHave) in the first slot and no-ads (essential) in the last.
		Assert.Equal(0f, store.mustHave.anchoredPosition.y);
		Assert.Equal(-600f, store.essential.anchoredPosition.y);

		// Neither purchase has been paid, so both fail. Only the coin pack's failure is checked,
		// and the balance and the no-ads flag stay unchanged.
		Run("tap Store.BuyCoinPack_1", "tap Store.BuyNoAds", "frames 1");
		Assert.True(Printed("[billing] purchase com.ralnovan.dpt.coinpack1: failed, unpaid"));
		Assert.Equal("300", store.TotalCoins.text);
		Assert.False(RALVENIXGameConstants.NoAdsPurchased);

		// Pays only the next purchase of this product. The pack then adds CoinPack_1 to the 300
		// shown and also records the amount in the purchased-coin balance.
		IAP.TestPayNextPurchase("com.ralnovan.dpt.coinpack1");
		Run("tap Store.BuyCoinPack_1", "frames 1");
		Assert.Equal((300 + RALVENIXGameConstants.CoinPack_1).ToString(), store.TotalCoins.text);
		Assert.Equal(RALVENIXGameConstants.CoinPack_1, ScoreManager.GetCoinBalancePurchased());

		// Back unloads the store overlay, leaves the chapter select active and clears
		// isStoreLoaded.
		Run("tap Store.BackButton", "frames 1");
		Assert.False(Loaded("Store"));
		Assert.Equal("ChapterSelect", Active());
		Assert.False(RALVENIXGameConstants.isStoreLoaded);
	}

	[Fact]
	public void NoAdsAndTheComboBoughtOrOwnedShowAsPurchasedAndUnlockTheCars()
	{
		Launch(online: true);
		Run("tap ChapterSelect.OpenStore", "frames 2");
		Store store = Find<Store>();
		// After a paid no-ads buy, the no-ads button locks and reads Purchased, while the combo
		// button stays open to buy.
		IAP.TestPayNextPurchase("com.ralnovan.dpt.noads");
		Run("tap Store.BuyNoAds", "frames 1");
		Assert.True(RALVENIXGameConstants.NoAdsPurchased);
		Assert.Equal("Purchased", store.LocalizedNoAds.text);
		Assert.False(store.NoAdsButton.interactable);
		Assert.True(store.ComboButton.interactable);

		// A relaunch on an account that owns the combo, with prices listed: the store restores it on opening.
		IAP.TestAddOwnedPurchase("com.ralnovan.dpt.combo");
		IAP.TestAddProduct("com.ralnovan.dpt.coinpack2", "Bargain", "$4.99");
		// The server's order swaps the combo and no-ads slots.
		PlayerPrefs.SetInt("essential", 0);
		PlayerPrefs.SetInt("mustHave", 5);
		PlayerPrefs.Save();
		// Relaunches from the same folder, keeping the owned purchase, the listed price and the
		// order set above.
		Host.Boot(folder);
		Run("tap Intro.TapToContinue", "frames 2", "tap ChapterSelect.OpenStore", "frames 2");
		store = Find<Store>();
		Assert.Equal("$4.99", store.LocalizedCoinPack2.text);
		// With essential ranked 0 and mustHave ranked 5, essential takes the first slot at y 0 and
		// mustHave the last at -600, the reverse of the built-in layout.
		Assert.Equal(0f, store.essential.anchoredPosition.y);
		Assert.Equal(-600f, store.mustHave.anchoredPosition.y);
		Assert.True(GameConstants.ComboPurchased);
		Assert.Equal("Purchased", store.localizedCombo.text);
		Assert.False(store.ComboButton.interactable);
		// Owning the combo unlocks every listed car, each saved under CarIsUnlock_ followed by its
		// name.
		Assert.All(CarDynamicData.carDynamicData.DynamicCars, c => Assert.True(P31Prefs.getBool("CarIsUnlock_" + c._CarName)));
	}

	[Fact]
	public void NoCommandOfTheStartPaysOrGrantsAPurchase()
	{
		Launch(online: true);
		// Each command here names a test hook, a purchase callback or a purchase flag. The asserts
		// expect the no-ads buy to fail unpaid, the restore to find nothing and every purchase
		// flag to stay false.
		Run("tap IAP.TestPayNextPurchase com.ralnovan.dpt.noads", "tap ChapterSelect.OpenStore", "frames 2", "tap Store.BuyNoAds");
		Run("tap IAP.TestAddOwnedPurchase com.ralnovan.dpt.combo", "tap Store.SettingsBtn", "frames 2", "tap Settings.InAppPurchases");
		Run("tap GameConstants.ComboPurchaseSuccess", "set RALVENIXGameConstants.ComboPurchased 1", "set RALVENIXGameConstants.NoAdsPurchased 1", "set RALVENIXGameConstants.AllInOnePurchased 1", "set GameConstants.ComboPurchased 1");
		Assert.True(Printed("[billing] purchase com.ralnovan.dpt.noads: failed, unpaid"));
		Assert.True(Printed("[billing] restore: 0 found"));
		Assert.False(GameConstants.ComboPurchased || RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.AllInOnePurchased);
	}

	[Fact]
	public void OfflineTheStoreAlertsAndOnlineTheVideoPaysOnlyWhenWatched()
	{
		// The default Launch leaves the device offline. That hides the daily reward button and
		// turns both the coin pack buy and the video into one alert each, with no billing call.
		Launch();
		Run("tap ChapterSelect.OpenStore", "frames 2");
		Assert.False(Find<Store>().dailyRewardButton.activeSelf);
		Run("tap Store.BuyCoinPack_3", "tap Store.WatchVideoBtn");
		Assert.Equal(2, Count("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[billing] purchase"));

		// The second Launch goes online; with no rewarded video ready, the tap alerts and pays
		// nothing.
		Launch(online: true);
		Run("tap ChapterSelect.OpenStore", "frames 2", "tap Store.WatchVideoBtn");
		Assert.True(Printed("[alert] NO VIDEO AVAILABLE"));
		Assert.Equal(0, ScoreManager.GetCoinBalance());
		// A video with fill: the tap marks the reward as the store's, and the video is watched to the end.
		RALVENIXGameConstants.isRewardFromStore = true;
		MoPub.TestCompleteRewardedVideo(RALVENIXGameConstants.mopubRewardedVideoID, "coins", 1);
		Store store = Find<Store>();
		// Completion pays RewardVideo_Coins onto the empty balance and shows the free-coin panel.
		Assert.Equal(RALVENIXGameConstants.RewardVideo_Coins, ScoreManager.GetCoinBalance());
		Assert.True(store.freeCoinAddedPanel.activeSelf);

		// The daily reward opens as an extra scene and sets isRewardedScreenOpen, one of the flags
		// Launch clears.
		Run("tap Store.DailyRewardButton", "frames 2");
		Assert.True(Loaded("DailyReward"));
		Assert.True(RALVENIXGameConstants.isRewardedScreenOpen);
	}

	[Fact]
	public void TheRateUsButtonHidesWhenRatedOrWhenRatingIsOff()
	{
		Launch();
		Run("tap ChapterSelect.OpenStore", "frames 2");
		// Before rating, the store shows both the rate button and the stars-required item.
		Assert.NotNull(Find<RateUsButton>());
		Assert.NotNull(Find<StarsRequired>());

		// The rated flag is read when the store opens, so the store is closed and reopened after
		// each change.
		PlayerPrefs.SetInt("rated", 1);
		Run("tap Store.BackButton", "frames 1", "tap ChapterSelect.OpenStore", "frames 2");
		Assert.Null(Find<RateUsButton>());
		Assert.Null(Find<StarsRequired>());

		PlayerPrefs.SetInt("rated", 0);
		// With rating turned off, the button is hidden even when the game is not yet rated. The
		// flag is set back straight after the reopen, before the assert, so a failing check cannot
		// leave it off for later tests.
		GameConstants.dynamic_rateus = false;
		Run("tap Store.BackButton", "frames 1", "tap ChapterSelect.OpenStore", "frames 2");
		GameConstants.dynamic_rateus = true;
		Assert.Null(Find<RateUsButton>());
	}

	// ---- Cheat button

	[Fact]
	public void TheCheatButtonUnlocksAllAfterItsTapsGivesCoinsAndWins()
	{
		Launch();
		// Both cheat flags start off; while cheats are disabled, even CheatHitCount + 1 taps leave
		// cheat mode off.
		RALVENIXGameConstants.CheatModeON = false;
		RALVENIXGameConstants.CheatModeEnabled = false;
		Run("tap ChapterSelect.OpenStore", "frames 2");
		for (int i = 0; i <= RALVENIXGameConstants.CheatHitCount; i++)
			Run("tap CheatButton.CheatMode");
		Assert.False(RALVENIXGameConstants.CheatModeON);

		// Once enabled, exactly CheatHitCount taps are not enough and the next tap switches cheat
		// mode on; with a count of 5, for example, the sixth tap does it.
		RALVENIXGameConstants.CheatModeEnabled = true;
		Run("load ChapterSelect", "frames 1", "tap ChapterSelect.OpenStore", "frames 2");
		for (int i = 0; i < RALVENIXGameConstants.CheatHitCount; i++)
			Run("tap CheatButton.CheatMode");
		Assert.False(RALVENIXGameConstants.CheatModeON);
		Run("tap CheatButton.CheatMode");
		RALVENIXGameConstants.CheatModeEnabled = false;
		Assert.True(RALVENIXGameConstants.CheatModeON);
		Assert.True(Printed("[toast] Cheat Mode On"));
		// These checks sample the unlocks: Level_1_80, the Hypercar_X car and both free-drive
		// flags.
		Assert.Equal(1, P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_80"));
		Assert.True(P31Prefs.getBool("CarIsUnlock_Hypercar_X"));
		Assert.True(RALVENIXGameConstants.FreeDriveUnlocked_W && RALVENIXGameConstants.FreeDriveUnlocked_NY);

		// Starting from an empty balance, GiveCoins leaves 100000.
		Run("tap CheatButton.GiveCoins");
		Assert.Equal(100000, ScoreManager.GetCoinBalance());
		RALVENIXGameConstants.CheatModeON = false;

		// With cheat mode back off, the in-level WIN button still ends level 2 on the game-over
		// scene within 8 seconds and counts one win.
		PlayLevel(2);
		Run("tap CheatButton.WIN", "wait 8");
		Assert.Equal("GameOver", Active());
		Assert.Equal(1, Profile.WinCount);
	}

	// ---- Earn free stars

	[Fact]
	public void EarnFreeStarsCountsAdsThanksAndClosesOnBack()
	{
		Launch();
		// The offers scene is loaded over the chapter select. Offline, the ad tap only alerts and
		// the watched count stays at 0.
		SceneManager.LoadScene("Offers", LoadSceneMode.Additive);
		Run("frames 1", "tap EarnFreeStars.ShowAd");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Assert.Equal(0, PlayerPrefs.GetInt("numOfAdsWatched"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Two online ad taps count two watched ads, and ShowThankYou with 3 puts that number into
		// the congratulations text.
		Run("tap EarnFreeStars.ShowAd", "tap EarnFreeStars.ShowAd", "tap EarnFreeStars.ShowThankYou 3");
		Assert.Equal(2, PlayerPrefs.GetInt("numOfAdsWatched"));
		EarnFreeStars offers = Find<EarnFreeStars>();
		Assert.True(offers.congratsPopUp.activeSelf);
		Assert.Equal("You have earned 3 stars!", offers.starsText.text);
		Run("tap EarnFreeStars.CloseThankYouPopUp");
		Assert.False(offers.congratsPopUp.activeSelf);

		// Escape starts closing the offers, which stay loaded at first and are gone within 0.6
		// seconds, leaving the chapter select active.
		Run("key Escape");
		Assert.True(Loaded("Offers"));
		Run("wait 0.6");
		Assert.False(Loaded("Offers"));
		Assert.Equal("ChapterSelect", Active());
	}

	// ---- Settings

	[Fact]
	public void SettingsSaveTheControlsSensitivityAndAudioAndBackClosesThem()
	{
		Launch();
		Run("tap ChapterSelect.OpenSettings", "frames 2");
		Settings settings = Find<Settings>();
		Assert.True(RALVENIXGameConstants.SettingsOpen);
		// The controls panel appears only after a delay, so it is still hidden two frames after
		// opening and shown after a second.
		Assert.False(settings.controlsPanel.activeSelf);
		Run("wait 1");
		Assert.True(settings.controlsPanel.activeSelf);

		// Button controls count as control 1 and disable the left-hand choice. Manual transmission
		// and muted music are saved, with MUSIC_STATE 0 meaning muted.
		Run("tap Settings.SelectButtons", "tap Settings.MaultransmissionBtn", "tap Settings.MuteMusic");
		Assert.Equal(1, RALVENIXGameConstants.CurrentControl);
		Assert.False(settings.LeftHandButtonSelect.interactable);
		Assert.True(RALVENIXGameConstants.IsManualTransmission);
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_STATE"));
		// The audio panel button toggles the listener volume between 0 and 1 without touching the
		// saved music state. The volume is set to 1 first so the result of the first tap is known.
		AudioListener.volume = 1;
		Run("tap Settings.ShowAudioPanel");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_STATE"));
		Run("tap Settings.ShowAudioPanel");
		Assert.Equal(1f, AudioListener.volume);
		// The toggle's state is set first and the tap then runs its handler, which saves drive as
		// 1 and sets ControlsFlipped.
		settings.flipControlsToggle.isOn = true;
		Run("tap Settings.FlipControls");
		Assert.Equal(1, PlayerPrefs.GetInt("drive"));
		Assert.True(RALVENIXGameConstants.ControlsFlipped);
		// Sensitivity is saved per car, under sensitivity followed by the current car's name.
		settings.tiltSensitivitySlider.value = 5;
		Run("tap Settings.ChangeSensitivity");
		Assert.Equal(5f, PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar")));
		// The revive switch flips the flag and colours the button by the new state, green when
		// turned on and red when turned off. The flag is put back afterwards.
		bool revive = GameConstants.isReviveOn;
		Run("tap Settings.SwitchRevive");
		Assert.Equal(!revive, GameConstants.isReviveOn);
		Assert.Equal(revive ? Color.red : Color.green, settings.switchButton.image.color);
		GameConstants.isReviveOn = revive;
		// Tutorials replace the controls panel.
		Run("tap Settings.ShowTutorials");
		Assert.True(settings.tutorialsPanel.activeSelf);
		Assert.False(settings.controlsPanel.activeSelf);

		// GoBack destroys the settings and clears SettingsOpen; reopening them shows the saved
		// sensitivity, flip and manual choice.
		Run("tap Settings.GoBack", "frames 1");
		Assert.Null(Find<Settings>());
		Assert.False(RALVENIXGameConstants.SettingsOpen);

		Run("tap ChapterSelect.OpenSettings", "frames 2");
		settings = Find<Settings>();
		Assert.Equal(5f, settings.tiltSensitivitySlider.value);
		Assert.True(settings.flipControlsToggle.isOn);
		Assert.True(settings.Manual_on.activeSelf);
	}

	[Fact]
	public void SettingsLinksAlertOfflineOpenOnlineAndRestoreFindsTheCombo()
	{
		Launch();
		// Offline, each of the four link buttons alerts and none opens a URL.
		Run("tap ChapterSelect.OpenSettings", "frames 2", "tap Settings.OnFacebook", "tap Settings.MoreGames", "tap Settings.ShowEmailComposer", "tap Settings.InAppPurchases");
		Assert.Equal(4, Count("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[url]"));

		// Online, Twitter and WhatsApp each open a URL and the email composer prints its own line.
		// A restore with nothing owned grants nothing.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap Settings.OnTwitter", "tap Settings.WhatsappShare", "tap Settings.ShowEmailComposer", "tap Settings.InAppPurchases");
		Assert.Equal(2, Count("[url]"));
		Assert.True(Printed("[email]"));
		Assert.False(GameConstants.ComboPurchased);

		// Once the account owns the combo, a restore sets the combo and no-ads flags and unlocks
		// every car.
		IAP.TestAddOwnedPurchase("com.ralnovan.dpt.combo");
		Run("tap Settings.InAppPurchases");
		Assert.True(GameConstants.ComboPurchased);
		Assert.True(RALVENIXGameConstants.NoAdsPurchased);
		Assert.All(CarDynamicData.carDynamicData.DynamicCars, c => Assert.True(c._IsCarUnlocked));
	}

	// ---- Pause

	[Fact]
	public void EscapePausesTheLevelSavesItsChoicesAndEscapeResumes()
	{
		Launch();
		PlayLevel(2);
		// Escape during level 2 loads Pause, freezes time with timeScale 0 and disables the game
		// manager's music source.
		Run("key Escape", "frames 1");
		Pause pause = Find<Pause>();
		Assert.NotNull(pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Pause.inPause);
		Assert.True(pause.pausePanel.activeSelf);
		Assert.False(GameManager.gameManager.GetComponent<AudioSource>().enabled);

		// The slider values are set directly, then the buttons that read them are tapped. The
		// right-hand wheel saves sensitivity 1 for the current car and drive 1, and the music
		// update sets the volume to 0.4.
		pause.sensitivitySlider.value = 1;
		pause.musicSlider.value = 0.4f;
		Run("tap Pause.SelectRHC", "tap Pause.UpdateMusic");
		Assert.Equal(1, RALVENIXGameConstants.tiltSensitivity);
		Assert.Equal(1f, PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar")));
		Assert.Equal(1, PlayerPrefs.GetInt("drive"));
		Assert.Equal(GameManager.allDrives.RIGHT_HAND, GameManager.gameManager.currentDrive);
		AudioSource music = GameManager.gameManager.GetComponent<AudioSource>();
		Assert.Equal(0.4f, music.volume);
		// With no saved state the music counts as on, and the first tap of the music button mutes it.
		Run("tap Pause.toggleMusic");
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_STATE"));
		Assert.Equal(0f, music.volume);
		// The second tap brings back the slider's 0.4, not full volume.
		Run("tap Pause.toggleMusic");
		Assert.Equal(0.4f, music.volume);

		// A second Escape unloads Pause and restores timeScale 1, the on-screen controls and the
		// music.
		Run("key Escape", "frames 1");
		Assert.False(Loaded("Pause"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Pause.inPause);
		Assert.True(UIManager.ui.onScreenUIPanel.activeSelf);
		Assert.True(GameManager.gameManager.GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void EscapeResumesAPauseOpenedByTheHudButton()
	{
		Launch();
		PlayLevel(2);
		Run("tap UIManager._Pause", "frames 1");
		// The log is cleared after the HUD pause so the check below sees only what Escape does: it
		// must resume without loading Pause again.
		Clear();
		Run("key Escape", "frames 1");
		Assert.False(Loaded("Pause"));
		Assert.False(Printed("[scene] load Pause"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseAsksBeforeLeavingForTheChapterOrLevelSelectOrTheGarage()
	{
		Launch();
		PlayLevel(2);
		// Home asks first. Escape closes only the question and leaves the pause menu up.
		Run("key Escape", "frames 1", "tap Pause.Home");
		Pause pause = Find<Pause>();
		Assert.True(pause.reallyWantToQuitPanel.activeSelf);
		Run("key Escape");
		Assert.False(pause.reallyWantToQuitPanel.activeSelf);
		Assert.True(pause.pausePanel.activeSelf);
		Assert.True(Loaded("Pause"));
		// A garage choice declined does not route a later confirm.
		Run("tap Pause.Garage", "tap Pause.No", "tap Pause.LevelSelect", "tap Pause.Yes", "frames 2");
		// Confirming leaves for the level select and unfreezes time.
		Assert.Equal("LevelSelect", Active());
		Assert.Equal(1f, Time.timeScale);

		PlayLevel(2);
		Run("key Escape", "frames 1", "tap Pause.Home", "tap Pause.Yes", "frames 2");
		Assert.Equal("ChapterSelect", Active());
		Assert.False(Loaded("Pause"));

		PlayLevel(2);
		// Nor does a home choice closed by Escape.
		Run("key Escape", "frames 1", "tap Pause.Home", "key Escape", "tap Pause.Garage", "tap Pause.Yes", "frames 2");
		// A garage opened from pause records GarageFromPause.
		Assert.Equal("Garage", Active());
		Assert.True(RALVENIXGameConstants.GarageFromPause);
	}

	[Fact]
	public void PauseRestartsTheLevelAndSettingsOpenedFromItGoBackToIt()
	{
		Launch();
		PlayLevel(2);
		// Restart asks first, and RestartNo returns to the pause panel.
		Run("key Escape", "frames 1", "tap Pause.Restart");
		Pause pause = Find<Pause>();
		Assert.True(pause.reallyWantToRestartPanel.activeSelf);
		Run("tap Pause.RestartNo");
		Assert.True(pause.pausePanel.activeSelf);
		Assert.False(pause.reallyWantToRestartPanel.activeSelf);
		// isReplay is cleared so the confirm's effect can be seen. Level_1_2 is then loaded a
		// second time, once by PlayLevel and once by the restart, and Pause is gone.
		RALVENIXGameConstants.isReplay = false;
		Run("tap Pause.Restart", "tap Pause.RestartYes", "wait 1");
		Assert.True(RALVENIXGameConstants.isReplay);
		Assert.Equal(2, Count("[scene] load Level_1_2"));
		Assert.False(Loaded("Pause"));

		Run("wait 2", "touch", "tap InGameHUD.NextPage", "tap InGameHUD.NextPage", "frames 5");
		Run("key Escape", "frames 1", "tap Pause.SelectRHC", "tap Pause.OpenSettings", "frames 2");
		// Settings opened from pause unload the pause scene while time stays frozen.
		Assert.False(Loaded("Pause"));
		Assert.NotNull(Find<Settings>());
		Run("wait 1");
		Assert.Equal(0f, Time.timeScale);
		// Tilt lays the HUD out for tilt, not for the right-hand wheel picked before it.
		Run("tap Settings.SelectAccelerometer");
		Assert.True(UIManager.ui.pedals.transform.localPosition.x > 0);
		// Escape in these settings brings back the pause rather than the level, and clears
		// SettingsOpen.
		Run("key Escape", "frames 2");
		Assert.Null(Find<Settings>());
		Assert.NotNull(Find<Pause>());
		Assert.False(RALVENIXGameConstants.SettingsOpen);
	}

	// ---- Profile

	[Fact]
	public void TheProfileShowsTheStatisticsAndKeepsAnEditedName()
	{
		Launch();
		// Two wins and one loss show as 66%, the fraction 2/3 cut down rather than rounded. 3725
		// seconds show as 1h:2m:5s, that is 3600 + 120 + 5.
		PlayerPrefs.SetInt("win", 2);
		PlayerPrefs.SetInt("lose", 1);
		PlayerPrefs.SetInt("TimeSpent", 3725);
		PlayerPrefs.SetInt("SignalsBroken", 7);
		PlayerPrefs.SetInt("RevivesUsed", 4);
		// Thirty chapter-1 and five chapter-2 levels unlocked give 35% progress and a fill of
		// 0.35. The five chapter-2 unlocks also show as 5/25 challenges.
		for (int i = 1; i <= 30; i++)
			P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + i, 1);
		for (int i = 1; i <= 5; i++)
			P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_2_" + i, 1);
		Run("tap ChapterSelect.RequestPermission", "press ProfileButton", "frames 1");
		Assert.True(Printed("[GA] My Profile | Tapped"));
		ProfileUI profile = Find<ProfileUI>();
		// With no saved name, the field shows Player.
		Assert.Equal("Player", profile.usernameInput.text);
		Assert.Equal("35%", profile.GameProgressPercentage.text);
		Assert.Equal(0.35f, profile.GameProgress.fillAmount, 3);
		Assert.Equal("66%", profile.WinPercentage.text);
		Assert.Equal("1h:2m:5s", profile.TimeSpend.text);
		Assert.Equal("5/25", profile.ChallangesCompleted.text);
		Assert.Equal("7", profile.SignalsBroken.text);
		Assert.Equal("4", profile.RevivesUsed.text);

		// The edited name is saved at the end of the edit and Escape closes the profile panel.
		// After a relaunch, the name appears as the placeholder.
		Run("set InputField.text Ann", "tap ProfileUI.EditNameEndEdit");
		Run("key Escape");
		Assert.False(ChapterSelect._inst.ProfilePanel.activeSelf);
		Assert.Equal("ChapterSelect", Active());

		Launch();
		Run("press ProfileButton", "frames 1");
		Assert.Equal("Ann", Find<ProfileUI>().usernamePlaceholder.text);
	}

	// ---- Instructor choice

	[Fact]
	public void TheInstructorChoiceIsTickedSavedAndShownAgain()
	{
		Launch();
		// Instructor selection is opened from the settings once their panel is ready; continuing
		// stays disabled until an instructor is chosen.
		Run("tap ChapterSelect.OpenSettings", "wait 1", "tap Settings.ShowInstructorSelect true", "frames 1");
		SelectInstructor choice = Find<SelectInstructor>();
		Assert.False(choice.ContinueCharacterSelection.interactable);
		// Choosing index 2 saves that instructor's name and ticks only the third of the four
		// marks.
		Run("tap SelectInstructor.SelectCharacter 2");
		Assert.Equal("Beckie", PlayerPrefs.GetString("CurrentlyChosenCharacter"));
		Assert.Equal(new[] { false, false, true, false }, choice.Chosen_CharacterTick.Select(t => t.activeSelf));
		Assert.True(choice.ContinueCharacterSelection.interactable);

		// After a relaunch the saved choice is ticked again, and an analytics event names it.
		Launch();
		Run("tap ChapterSelect.OpenSettings", "wait 1", "tap Settings.ShowInstructorSelect true", "frames 1");
		choice = Find<SelectInstructor>();
		Assert.Equal(new[] { false, false, true, false }, choice.Chosen_CharacterTick.Select(t => t.activeSelf));
		Assert.True(Printed("[GA] Select Instructor | Instrcutor Name | Beckie"));
	}

	// ---- Back key

	[Fact]
	public void BackClosesTheChapterSelectOverlaysAndPopupsOneAtATimeThenLeaves()
	{
		Launch(online: true);
		// Settings opened from the store sit over it, so Escape unwinds one layer at a time: the
		// settings, then the store.
		Run("tap ChapterSelect.OpenStore", "frames 2", "tap Store.SettingsBtn", "frames 2");
		Run("key Escape", "frames 1");
		Assert.Null(Find<Settings>());
		Assert.True(Loaded("Store"));
		Run("key Escape", "frames 1");
		Assert.False(Loaded("Store"));
		// Back on the chapter select, the permission popup is up. Escape requests the permission,
		// and the popup closes within 0.6 seconds.
		Assert.True(ChapterSelect._inst.permissionPopup.activeSelf);
		Run("key Escape", "wait 0.6");
		Assert.False(ChapterSelect._inst.permissionPopup.activeSelf);
		Assert.True(Printed("[permission] request"));

		Run("tap ChapterSelect.OpenFreeDrive", "press ProfileButton");
		// Escape closes the time panel before the profile panel, even though the profile was
		// opened later.
		Run("key Escape");
		Assert.False(ChapterSelect._inst.TimePanel.activeSelf);
		Assert.True(ChapterSelect._inst.ProfilePanel.activeSelf);
		Run("key Escape");
		Assert.False(ChapterSelect._inst.ProfilePanel.activeSelf);
		Run("tap ChapterSelect.OpenSettings", "frames 2", "key Escape", "frames 1");
		Assert.Null(Find<Settings>());
		Assert.Equal("ChapterSelect", Active());
		// With nothing left open, Escape leaves the chapter select for the intro.
		Run("key Escape", "frames 1");
		Assert.Equal("Intro", Active());
	}

	[Fact]
	public void BackLeavesTheLevelSelectAndTheGarageForWhereTheyWereOpenedFrom()
	{
		Launch(online: true);
		// The store is opened over the level select and the daily reward from the store. Escape
		// closes the store, then the daily reward, landing on the level select.
		Run("tap ChapterSelect.OpenCityDrive", "frames 2", "tap LevelSelect.OpenStore", "frames 2", "tap Store.DailyRewardButton", "frames 2");
		Run("key Escape", "frames 1");
		Assert.False(Loaded("Store"));
		Assert.True(Loaded("DailyReward"));
		Run("key Escape", "frames 1");
		Assert.False(Loaded("DailyReward"));
		Assert.Equal("LevelSelect", Active());
		// The garage returns to the level select it came from, and Back on the level select goes
		// to the chapter select.
		Run("tap LevelSelect.GarageBtn", "frames 2", "key Escape", "frames 2");
		Assert.Equal("LevelSelect", Active());
		Run("key Escape", "frames 2");
		Assert.Equal("ChapterSelect", Active());

		// A garage opened from the store records GarageFromStore; Back clears it and goes to the
		// chapter select.
		Run("tap ChapterSelect.OpenStore", "frames 2", "tap Store.GarageBtn", "frames 2");
		Assert.Equal("Garage", Active());
		Assert.True(RALVENIXGameConstants.GarageFromStore);
		Run("key Escape", "frames 2");
		Assert.Equal("ChapterSelect", Active());
		Assert.False(RALVENIXGameConstants.GarageFromStore);
	}

	[Fact]
	public void BackOnTheLevelEndClosesItsOverlaysThenGoesToTheLevelSelect()
	{
		Launch();
		PlayLevel(2);
		// Crossing the four parking checks finishes level 2 and brings up the game-over scene
		// within 8 seconds.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 8");
		Assert.Equal("GameOver", Active());
		// The device goes online before the interim screen's buttons are used. Each overlay they
		// open (store, daily reward, feedback panel) closes on Escape while the game-over scene
		// stays active.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("wait 3", "tap InterimScreen.OpenStore", "frames 2");
		Assert.True(Loaded("Store"));
		Run("key Escape", "frames 1");
		Assert.False(Loaded("Store"));
		Run("tap InterimScreen.DailyRewardButton", "frames 2");
		Assert.True(Loaded("DailyReward"));
		Run("key Escape", "frames 1");
		Assert.False(Loaded("DailyReward"));
		Run("tap InterimScreen.FeedbackButton");
		Assert.True(GameOver._inst.FeedbackPanel.activeSelf);
		Run("key Escape", "frames 1");
		Assert.False(GameOver._inst.FeedbackPanel.activeSelf);
		Assert.Equal("GameOver", Active());
		// A last Escape leaves the level end for the level select.
		Run("key Escape", "frames 2");
		Assert.Equal("LevelSelect", Active());
	}
}
