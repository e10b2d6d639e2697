/*
 * Holds game-wide values of three kinds: fixed keys and achievement ids, assignable tuning and
 * ad-unit values with built-in defaults, and run-time flags that scenes share as plain static
 * fields. Saved settings are properties that read a PlayerPrefs, P31Prefs or PlayerPrefsX key with
 * a default on each get, and most setters write and save at once. Two per-car array properties pad
 * what they load to TotalCars, and one of them caches its array until the next write. A few
 * methods derive the chapter name, the app version and daily reward availability from these
 * values.
 */
using System;
using System.Globalization;
using UnityEngine;
using Prime31;

/// <summary>
/// Game-wide constants, run state and saved state. Saved values are properties on PlayerPrefs
/// keys; the server tuning in RALVENIXDynamic overwrites the assignable defaults.
/// </summary>
public static class RALVENIXGameConstants
{
	#region Keys

	public const string KEY_COINBALANCE = "coinbalance";
	public const string KEY_COINSBALANCEPURCHASED = "coinsbalancepurchased";
	public const string KEY_ISLEVELUNLOCKED = "islevelunlocked_";
	public const string KEY_LEVELSTARS = "levelstars_";
	public const string KEY_LEVELRETRYCOUNT = "levelretrycount_";

	#endregion

	#region Server and ads

	/// <summary>
	/// Server addresses and the game id are static fields, not constants, so code can replace them
	/// while the game runs.
	/// </summary>
	public static string dynamicDataLink = "http://config.example/dpt/android/dynamic_data.json";
	public static string CarsDynamicDataURL = "http://config.example/dpt/android/car_dynamic_data.json";
	public static string DrivingPresidentDynamicLevelDataURL = "http://config.example/dpt/android/level_data.json";
	public static string game_Id = "dpt_android_1_1";

	/// <summary>
	/// Ad units come in phone and tablet pairs; RALVENIXAdHelper picks the interstitial of the pair
	/// by DeviceSize.isPhone, while the rewarded video uses a single id.
	/// </summary>
	public static string mopubBannerPhoneID = "dpt-banner-phone";
	public static string mopubBannerTabID = "dpt-banner-tablet";
	public static string mopubExitAdPhoneID = "dpt-exit-phone";
	public static string mopubExitAdTabID = "dpt-exit-tablet";
	public static string mopubInterstitialPhoneID = "dpt-interstitial-phone";
	public static string mopubInterstitialTabID = "dpt-interstitial-tablet";
	public static string mopubRewardedVideoID = "dpt-rewarded-video";

	/// <summary>
	/// Achievement ids are constants, so unlike the ad ids above nothing can reassign them at run
	/// time.
	/// </summary>
	public const string ACH_Novice_Driver = "achievement_novice_driver";
	public const string ACH_Consistent_Driver = "achievement_consistent_driver";
	public const string ACH_Skilled_Driver = "achievement_skilled_driver";
	public const string ACH_Great_Driver = "achievement_great_driver";
	public const string ACH_King_of_the_Road = "achievement_king_of_the_road";
	public const string ACH_The_Starry_Ride = "achievement_the_starry_ride";
	public const string ACH_Wrecked_Controller = "achievement_wrecked_controller";
	public const string ACH_Car_Collector = "achievement_car_collector";
	public const string ACH_Drive_Them_All = "achievement_drive_them_all";
	public const string ACH_Filthy_Rich = "achievement_filthy_rich";
	public const string ACH_Hot_Wheels = "achievement_hot_wheels";
	public const string ACH_Power_Player = "achievement_power_player";

	#endregion

	#region Tuning

	/// <summary>
	/// How many CheckForInterstitial calls make one chance to show; with 3, a show is tried on
	/// calls 3, 6, 9 and so on. Because the test is &gt;=, a value of 1 or less makes every call a
	/// chance.
	/// </summary>
	public static int InterstitialTimer = 3;
	public static int IsInGameBannerOn = 1;
	public static float LatestAppVersion = 1.5f;

	public static int CoinPack_1 = 1000;
	public static int CoinPack_2 = 2500;
	public static int CoinPack_3 = 6000;
	public static int CoinPack_4 = 15000;
	/// <summary>
	/// Added on top of the saved coin balance by RALVENIXAdHelper each time a rewarded video grants
	/// its reward.
	/// </summary>
	public static int RewardVideo_Coins = 50;
	public static int colorsliderunlock_coins = 500;
	public static int UnlockChallenges_Coins = 1500;
	public static int RoadSignsCoinsPenalty = 10;

	public static int UnlockFreeDrive_Coins_W = 2000;
	public static int UnlockFreeDrive_Level_W = 10;
	public static int UnlockFreeDrive_Coins_NY = 3000;
	public static int UnlockFreeDrive_Level_NY = 20;

	public static int Revive_Coins_1 = 50;
	public static int Revive_Coins_2 = 100;
	public static int Revive_Coins_3 = 150;
	public static int Revive_Coins_4 = 200;
	public static int Revive_Coins_5 = 250;

	public static int FreeDrive_Coin_Collection = 10;
	public static int FreeDrive_Destruct_Time = 15;
	public static int FreeDrive_Coin_Spawn = 5;

	public static int AssetBundleDownloadCarCount = 10;
	public static int GlobalRetryCount = 3;
	public static int Grace_plays = 10;
	public static string Grace_plays_message = "Connect to the internet to play more levels.";
	public static int InterimScreenCarPriceRange = 2000;

	public static int Challenges_Timer_Level_2 = 120;
	public static int Challenges_Timer_Level_5 = 150;
	public static int Challenges_Timer_Level_8 = 150;
	public static int Challenges_Timer_Level_12 = 180;
	public static int Challenges_Timer_Level_15 = 180;
	public static int Challenges_Timer_Level_18 = 200;
	public static int Challenges_Timer_Level_22 = 220;
	public static int Challenges_Timer_Level_24 = 240;

	public static int Minimum_Speed_Level_4 = 30;
	public static int Minimum_Speed_Level_9 = 35;
	public static int Minimum_Speed_Level_14 = 40;
	public static int Minimum_Speed_Level_19 = 45;
	public static int Minimum_Speed_Level_23 = 50;

	public static bool CheatModeEnabled = false;
	public static int CheatHitCount = 10;

	public static string defaultCar = "City_Sedan";

	/// <summary>
	/// Multipliers indexed by tiltSensitivity, with valid indexes 0 to 5; the default index 3, used
	/// when nothing is saved, picks 1f.
	/// </summary>
	public static float[] sensitivity = { 0.25f, 0.5f, 0.75f, 1f, 1.25f, 1.5f };

	public static string[] originalStoreOrder = { "mustHave", "bestBuy", "hotDeal", "bargain", "budget", "essential" };

	public static string[] InterimScreenUpsellOrder = { "IAP:essential", "CAR:Jeep_Compass", "IAP:budget", "CAR:Dodge_Charger", "IAP:mustHave", "CAR:GMC_Yukov", "IAP:bargain", "CAR:Mclaren_MP4" };
	/// <summary>
	/// Refers to the same array as InterimScreenUpsellOrder, not a copy, since static fields
	/// initialise in text order; writing an element through either name changes both, but assigning
	/// a new array to one leaves the other as it was.
	/// </summary>
	public static string[] GetInterimScreenUpsellOrder = InterimScreenUpsellOrder;

	/// <summary>
	/// Garage numbers 1 to 21, each once, with six of them moved to the front; readonly fixes only
	/// the reference, and being private the array is read only through GetInterimScreenGarageOrder.
	/// </summary>
	static readonly int[] InterimScreenGarageOrder = { 5, 8, 10, 13, 16, 18, 1, 2, 3, 4, 6, 7, 9, 11, 12, 14, 15, 17, 19, 20, 21 };

	/// <summary>
	/// Thirty reward amounts as strings, one per day of the 30 that DailyRewardAvailable allows;
	/// the alternate table has the same length, so one day index works in either.
	/// </summary>
	public static string[] dailyRewards = {
		"100", "100", "150", "150", "200", "200", "300", "100", "100", "150",
		"150", "200", "200", "400", "100", "100", "150", "150", "200", "200",
		"500", "100", "100", "150", "150", "200", "200", "600", "250", "1000"
	};
	public static string[] dailyRewards_alternate = {
		"50", "50", "100", "100", "150", "150", "200", "50", "50", "100",
		"100", "150", "150", "250", "50", "50", "100", "100", "150", "150",
		"300", "50", "50", "100", "100", "150", "150", "400", "200", "500"
	};

	/// <summary>
	/// Minimum length of the per-car saved arrays below: shorter loads are padded up to it, longer
	/// ones keep their length.
	/// </summary>
	public const int TotalCars = 45;

	#endregion

	#region Run state

	public static GameModePF gameModePF = GameModePF.CITY_DRIVING;
	public static GameStates gameState = GameStates.INTRO;
	/// <summary>
	/// GetCurrentChapterName matches only the exact lower-case "washington" for the W chapter; any
	/// other value, including different letter case, gives the NY chapter name.
	/// </summary>
	public static string freeDriveCity = string.Empty;

	public static int Last_Current_Index = 0;
	public static int CarUnlockPopUpNumber = 0;
	public static bool CarUnlockBlip = false;
	public static int startLevelNo = 1;
	/// <summary>
	/// GameOver.NextLevel resets it to 0 before loading either the next level or level select.
	/// </summary>
	public static int reviveCounter = 0;
	public static int currentStarCount = 0;
	public static int bonusCoinsEarned = 0;
	public static int rewardedCoinsEarned = 0;
	public static int carPayoffEarned = 0;
	/// <summary>
	/// True means the last level was won; GameOver's Next button follows this value when that
	/// screen starts.
	/// </summary>
	public static bool Level_win_lose = false;
	public static bool gameOverByPedestrian = false;
	public static bool levelOverByTimeOver = false;
	/// <summary>
	/// Cleared when PapaTrumpManager is enabled and set after its getInTime wait, at the same
	/// moment GameManager.timeToStartGame is recorded when a GameManager exists.
	/// </summary>
	public static bool isTrumpAnimDone = false;
	public static bool isReplay = false;
	public static bool isFreeDriveRestart = false;
	public static bool isPlayingFreeDrive = false;
	public static string replayComingFrom = string.Empty;
	public static string garageComingFrom = string.Empty;
	public static string storeComingFrom = string.Empty;
	public static string storePreviousScene = string.Empty;

	public static bool GarageFromLevelSelect = false;
	public static bool GarageFromLevelEnd = false;
	public static bool GarageFromPause = false;
	public static bool GarageFromStore = false;
	public static bool GarageFromChapterSelect = false;
	public static bool GarageFromCarUnlock = false;
	public static bool ChapterSelectFromFDPopup = false;

	public static bool SettingsOpen = false;
	public static bool isSettingsFromPause = false;
	public static bool isStoreLoaded = false;
	public static bool isExitGamePopupActive = false;
	public static bool isRewardedScreenOpen = false;
	public static bool isRewardAvailable = false;
	/// <summary>
	/// Cleared by RALVENIXAdHelper when a rewarded video closes or fails to play; while set and a
	/// store exists, a granted reward also refreshes the store's coin text and shows its free-coin
	/// panel.
	/// </summary>
	public static bool isRewardFromStore = false;
	public static bool ShowingDailyRewardsFromFreeGift = false;
	public static bool isGracePlayPopUpShown = false;

	public static bool isCarsDynamicDataLoaded = false;
	public static bool isLevelDynamicDataLoaded = false;
	public static bool isCacheingFromGarage = false;
	public static bool stopAutoDownload = false;
	public static int DownloadingTextCount = 0;
	public static int hintCounter = 0;
	public static bool CheatModeON = false;

	public static string Coin_Pack_1_IAP = string.Empty;
	public static string Coin_Pack_2_IAP = string.Empty;
	public static string Coin_Pack_3_IAP = string.Empty;
	public static string Coin_Pack_4_IAP = string.Empty;
	public static string Combo_Pack_IAP = string.Empty;
	public static string No_Ads_IAP = string.Empty;

	#endregion

	#region Saved state

	/// <summary>
	/// Saved flags stored as ints read true only for exactly 1, so a missing key or any other
	/// stored number reads as false.
	/// </summary>
	public static bool HasBeenAskedToLogin
	{
		get { return PlayerPrefs.GetInt("HasBeenAskedToLogin", 0) == 1; }
		set { PlayerPrefs.SetInt("HasBeenAskedToLogin", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Read-only here and read through P31Prefs, unlike the PlayerPrefs counters below; a missing
	/// key reads as 0.
	/// </summary>
	public static int SessionCounter
	{
		get { return P31Prefs.GetInt("sessioncount", 0); }
	}

	public static int GamePlayCounter
	{
		get { return PlayerPrefs.GetInt("GamePlayCounter", 0); }
		set { PlayerPrefs.SetInt("GamePlayCounter", value); PlayerPrefs.Save(); }
	}

	public static int StoreAccessCounter
	{
		get { return PlayerPrefs.GetInt("StoreAccessCounter", 0); }
		set { PlayerPrefs.SetInt("StoreAccessCounter", value); PlayerPrefs.Save(); }
	}

	public static int TimesUpdatePopupShown
	{
		get { return PlayerPrefs.GetInt("TimesUpdatePopupShown", 0); }
		set { PlayerPrefs.SetInt("TimesUpdatePopupShown", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Kept as a string with "1" when unset; GetCurrentChapterFormattedString prints it unchanged,
	/// so a fresh install in city driving shows "DP : 1".
	/// </summary>
	public static string lastUnlockedLevel
	{
		get { return PlayerPrefs.GetString("lastUnlockedLevel", "1"); }
		set { PlayerPrefs.SetString("lastUnlockedLevel", value); PlayerPrefs.Save(); }
	}

	public static int TotalCreditsEarned
	{
		get { return PlayerPrefs.GetInt("TotalCreditsEarned", 0); }
		set { PlayerPrefs.SetInt("TotalCreditsEarned", value); PlayerPrefs.Save(); }
	}

	public static int TotalCreditsUsed
	{
		get { return PlayerPrefs.GetInt("TotalCreditsUsed", 0); }
		set { PlayerPrefs.SetInt("TotalCreditsUsed", value); PlayerPrefs.Save(); }
	}

	public static int AdditionalGiveAwayCoins
	{
		get { return PlayerPrefs.GetInt("AdditionalGiveAwayCoins", 0); }
		set { PlayerPrefs.SetInt("AdditionalGiveAwayCoins", value); PlayerPrefs.Save(); }
	}

	public static float dynamicVersionDynamicCars
	{
		get { return PlayerPrefs.GetFloat("dynamicVersionDynamicCars", 0f); }
		set { PlayerPrefs.SetFloat("dynamicVersionDynamicCars", value); PlayerPrefs.Save(); }
	}

	public static float dynamicVersionCityDriving
	{
		get { return PlayerPrefs.GetFloat("dynamicVersionCityDriving", 0f); }
		set { PlayerPrefs.SetFloat("dynamicVersionCityDriving", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Delegates to GameConstants instead of a key here, so where and when it is saved follow that
	/// class.
	/// </summary>
	public static bool ComboPurchased
	{
		get { return GameConstants.ComboPurchased; }
		set { GameConstants.ComboPurchased = value; }
	}

	/// <summary>
	/// RALVENIXAdHelper reads this on every interstitial decision, so once it is true
	/// CheckForInterstitial stops counting and neither dismissal nor Init requests another
	/// interstitial; rewarded videos do not check it.
	/// </summary>
	public static bool NoAdsPurchased
	{
		get { return P31Prefs.getBool("NoAds"); }
		set { P31Prefs.setBool("NoAds", value); PlayerPrefs.Save(); }
	}

	public static bool AllInOnePurchased
	{
		get { return P31Prefs.getBool("AllInOne"); }
		set { P31Prefs.setBool("AllInOne", value); PlayerPrefs.Save(); }
	}

	public static bool BestBuyPurchased
	{
		get { return P31Prefs.getBool("BestBuy"); }
		set { P31Prefs.setBool("BestBuy", value); PlayerPrefs.Save(); }
	}

	public static bool IsColorPickerPurchased
	{
		get { return P31Prefs.getBool("ColorPicker"); }
		set { P31Prefs.setBool("ColorPicker", value); PlayerPrefs.Save(); }
	}

	public static bool UnlockEveryCar
	{
		get { return P31Prefs.getBool("UnlockEveryCar"); }
	}

	public static bool FreeDriveUnlocked_W
	{
		get { return P31Prefs.getBool("FreeDriveUnlocked_W"); }
		set { P31Prefs.setBool("FreeDriveUnlocked_W", value); PlayerPrefs.Save(); }
	}

	public static bool FreeDriveUnlocked_NY
	{
		get { return P31Prefs.getBool("FreeDriveUnlocked_NY"); }
		set { P31Prefs.setBool("FreeDriveUnlocked_NY", value); PlayerPrefs.Save(); }
	}

	public static string CurrentlyChosenCharacter
	{
		get { return PlayerPrefs.GetString("CurrentlyChosenCharacter", "Katie"); }
		set { PlayerPrefs.SetString("CurrentlyChosenCharacter", value); PlayerPrefs.Save(); }
	}

	public static int CurrentControl
	{
		get { return PlayerPrefs.GetInt("CurrentControl", 0); }
		set { PlayerPrefs.SetInt("CurrentControl", value); PlayerPrefs.Save(); }
	}

	public static bool ControlsFlipped
	{
		get { return PlayerPrefs.GetInt("ControlsFlipped", 0) == 1; }
		set { PlayerPrefs.SetInt("ControlsFlipped", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool IsManualTransmission
	{
		get { return PlayerPrefs.GetInt("IsManualTransmission", 0) == 1; }
		set { PlayerPrefs.SetInt("IsManualTransmission", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Unlike the other switches it defaults to 1 when unset, so ABS reads as on until turned off.
	/// </summary>
	public static bool ABSOn
	{
		get { return PlayerPrefs.GetInt("ABSOn", 1) == 1; }
		set { PlayerPrefs.SetInt("ABSOn", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static float music
	{
		get { return PlayerPrefs.GetFloat("music", 1f); }
		set { PlayerPrefs.SetFloat("music", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// An index into sensitivity, kept per car under "sensitivity" plus the current car name.
	/// </summary>
	public static int tiltSensitivity
	{
		// Saved as a float and truncated on read, 3 when unset; for a current car of City_Sedan
		// the key is sensitivityCity_Sedan. The key is rebuilt on every access, so a get before
		// and a set after a car change touch different cars' values.
		get { return (int)PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), 3f); }
		set { PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), value); PlayerPrefs.Save(); }
	}

	public static bool RateUsDone
	{
		get { return PlayerPrefs.GetInt("rated", 0) == 1; }
		set { PlayerPrefs.SetInt("rated", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static int RateUsGameWinCounter
	{
		get { return PlayerPrefs.GetInt("RateUsGameWinCounter", 0); }
		set { PlayerPrefs.SetInt("RateUsGameWinCounter", value); PlayerPrefs.Save(); }
	}

	public static int RateUs_3_StarCountDay_1
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_1", 0); }
		set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_1", value); PlayerPrefs.Save(); }
	}

	public static int RateUs_3_StarCountDay_2
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_2", 0); }
		set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_2", value); PlayerPrefs.Save(); }
	}

	public static int RateUs_3_StarCountDay_3
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_3", 0); }
		set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_3", value); PlayerPrefs.Save(); }
	}

	public static bool RateUs_3_StarPopupShownDay_1
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_1", 0) == 1; }
		set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_1", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool RateUs_3_StarPopupShownDay_2
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_2", 0) == 1; }
		set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_2", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool RateUs_3_StarPopupShownDay_3
	{
		get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_3", 0) == 1; }
		set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_3", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static int InterimScreenUpsellOrderCounter
	{
		get { return PlayerPrefs.GetInt("InterimScreenUpsellOrderCounter", 0); }
		set { PlayerPrefs.SetInt("InterimScreenUpsellOrderCounter", value); PlayerPrefs.Save(); }
	}

	public static int InterimScreenComboUpsellCounter
	{
		get { return PlayerPrefs.GetInt("InterimScreenComboUpsellCounter", 0); }
		set { PlayerPrefs.SetInt("InterimScreenComboUpsellCounter", value); PlayerPrefs.Save(); }
	}

	public static int InterimScreenGarageCarCounter
	{
		get { return PlayerPrefs.GetInt("InterimScreenGarageCarCounter", 0); }
		set { PlayerPrefs.SetInt("InterimScreenGarageCarCounter", value); PlayerPrefs.Save(); }
	}

	public static int InterimScreenCarIAPTextCount
	{
		get { return PlayerPrefs.GetInt("InterimScreenCarIAPTextCount", 0); }
		set { PlayerPrefs.SetInt("InterimScreenCarIAPTextCount", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// The store packs in upsell order; RALVENIXDynamic deletes the saved order and writes the
	/// server's, so a missing key means the built-in order.
	/// </summary>
	public static string[] IntermScreenStoreUpsellOrder
	{
		get
		{
			string[] order = PlayerPrefsX.GetStringArray("IntermScreenStoreUpsellOrder");
			// Any empty result falls back, not only a missing key; the fallback is a new array on
			// each read, so changing its elements saves nothing.
			if (order.Length == 0)
			{
				// The built-in order is originalStoreOrder reversed, from essential up to
				// mustHave.
				order = new string[] { "essential", "budget", "bargain", "hotDeal", "bestBuy", "mustHave" };
			}
			return order;
		}
		set { PlayerPrefsX.SetStringArray("IntermScreenStoreUpsellOrder", value); PlayerPrefs.Save(); }
	}

	static bool[] carUnlockPopUpShown;

	/// <summary>
	/// One flag per car in garage order, loaded once and shared by its readers; a save reloads it.
	/// </summary>
	public static bool[] isCarUnlockPopUpShown
	{
		get
		{
			// Every reader gets this same array, so changing an element through the getter changes
			// the shared copy at once but reaches storage only when an array is passed to the
			// setter.
			if (carUnlockPopUpShown != null)
				return carUnlockPopUpShown;
			bool[] shown = PlayerPrefsX.GetBoolArray("isCarUnlockPopUpShown");
			// Saved arrays shorter than TotalCars are padded with false; for example 40 saved
			// flags become 45, the last 5 false, while a longer array keeps all its entries.
			if (shown.Length < TotalCars)
			{
				Array.Resize(ref shown, TotalCars);
			}
			return carUnlockPopUpShown = shown;
		}
		// Clears the cache before writing, so the next get loads what was written, padded to
		// TotalCars.
		set { carUnlockPopUpShown = null; PlayerPrefsX.SetBoolArray("isCarUnlockPopUpShown", value); }
	}

	public static int[] CarWithinRangePopupShownForCar
	{
		get
		{
			// Not cached: each get reads storage into a new array padded with 0 to TotalCars, so
			// changes stick only when the array is assigned back.
			int[] shown = PlayerPrefsX.GetIntArray("CarWithinRangePopupShownForCar");
			if (shown.Length < TotalCars)
			{
				Array.Resize(ref shown, TotalCars);
			}
			return shown;
		}
		set { PlayerPrefsX.SetIntArray("CarWithinRangePopupShownForCar", value); PlayerPrefs.Save(); }
	}

	#endregion

	#region Methods

	public static float ApplicationVersion()
	{
		// InvariantCulture makes "1.5" parse as 1.5 even where the device locale uses a decimal
		// comma; a version with two dots, such as "1.5.2", throws FormatException.
		return float.Parse(GameData.gameVersion, CultureInfo.InvariantCulture);
	}

	public static int GetGameplays()
	{
		return GamePlayCounter;
	}

	/// <summary>
	/// The daily rewards run for 30 days, counted by the daily reward screen in "currentDay".
	/// </summary>
	public static bool DailyRewardAvailable()
	{
		// An unset currentDay reads as 0, so a new player has a reward; days 0 through 29 qualify
		// and day 30 or more ends the run.
		return PlayerPrefs.GetInt("currentDay") < 30;
	}

	/// <summary>
	/// The garage number (1-based) of the car the level-end screen offers at this turn.
	/// </summary>
	public static int GetInterimScreenGarageOrder(int index)
	{
		// Valid indexes are 0 to 20; any other index throws IndexOutOfRangeException.
		return InterimScreenGarageOrder[index];
	}

	public static string GetCurrentChapterName()
	{
		// Any mode without a case, CITY_DRIVING included, falls to the default name DP.
		switch (gameModePF)
		{
		case GameModePF.CHALLENGE:
			return "Challenge";
		case GameModePF.TRUMPETS:
			return "Trumpets";
		case GameModePF.FREE_DRIVE:
			return freeDriveCity == "washington" ? "FD - W" : "FD - NY";
		default:
			return "DP";
		}
	}

	public static string GetCurrentChapterFormattedString()
	{
		// For example, challenge mode with lastUnlockedLevel "7" gives "Challenge : 7".
		return string.Format("{0} : {1}", GetCurrentChapterName(), lastUnlockedLevel);
	}

	#endregion
}
