/*
 * Plays levels to their end and checks the level-end screen: its stars and caption after a win or
 * a loss, which offer popup each visit shows, and buying cars and packs with coins or through the
 * store. It also covers the rate-us prompt, the buttons into other scenes, and the new car and new
 * chapter popups. Win and Revisit are the usual entry points. Win parks in all four corners and
 * waits for the GameOver scene, and Revisit taps ShowEndScreen so the screen makes its choice
 * again as a new visit. Tests set the offer state directly in static constants and prefs before a
 * visit to steer which popup appears.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level-end screen (InterimScreen in GameOver) and the new car and new chapter popups.</summary>
public class LevelEndTests : GameTest
{
	/// <summary>
	/// Read on each use rather than captured once, so it returns whichever instance is current at
	/// that moment.
	/// </summary>
	static InterimScreen Interim
	{
		get { return InterimScreen.instance; }
	}

	/// <summary>Plays a city-driving level and parks in its spot: the win leads to the level-end screen.</summary>
	void Win(int level)
	{
		PlayLevel(level);
		// The eight-second wait lets the win play out and the GameOver scene load before the scene
		// check.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 8");
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
	}

	/// <summary>The level-end screen shown again, as a new visit.</summary>
	void Revisit()
	{
		// Two frames let the screen finish choosing and showing its popups before a test reads
		// them.
		Run("tap InterimScreen.ShowEndScreen", "frames 2");
	}

	/// <summary>The upsell order the game ships with, whatever an earlier test's server data left.</summary>
	static void ShippedUpsellOrder()
	{
		// Eight entries that alternate store items and cars; the popup indexes and counter values
		// used later, such as 7 for the last entry, depend on this order.
		RALVENIXGameConstants.GetInterimScreenUpsellOrder = new[] { "IAP:essential", "CAR:Jeep_Compass", "IAP:budget", "CAR:Dodge_Charger", "IAP:mustHave", "CAR:GMC_Yukov", "IAP:bargain", "CAR:Mclaren_MP4" };
	}

	static int Shown(GameObject[] popups)
	{
		// Maps each popup to its index if active and to -1 otherwise; Single throws unless exactly
		// one is active, so the check fails both when none and when several show. For example,
		// flags false, true, false give 1.
		return popups.Select((p, i) => p.activeSelf ? i : -1).Single(i => i >= 0);
	}

	static string ShownCar()
	{
		// Single throws unless exactly one Cars object exists in the loaded scenes, so the check
		// fails when no car or more than one is on display.
		return Object.FindObjectsOfType<Cars>().Single().carName;
	}

	[Fact]
	public void AWinShowsThreeStarsAndAnOfferAndNextGoesOn()
	{
		Boot();
		Win(2);
		Assert.All(Interim.star, s => Assert.True(s.activeSelf));
		Assert.All(Interim.star, s => Assert.Same(Interim.StarON, s.GetComponent<Image>().sprite));
		Assert.Equal("SUPERB!", Interim.captionText.text);
		Assert.True(Interim.comboPromoPopup.activeSelf);
		// Index 0 is the first combo popup, whose text is checked next.
		Assert.Equal(0, Shown(Interim.comboPromoPopups));
		Assert.Equal("Get rid of all ads!", Interim.comboInfoTexts[0].text);
		Assert.True(GameOver._inst.NextButton.activeSelf);

		Run("tap GameOver.NextLevel", "wait 2");
		Assert.True(Printed("[scene] load Level_1_3"));
		Assert.Equal(3, GameManager.gameManager.thisLevelNumber);
	}

	[Fact]
	public void ALossShowsNoStarsNoNextAndNoCarOfferAndReplayRestartsTheLevel()
	{
		Boot();
		// The same coins and InterimOption that make a win offer a car for coins in later tests;
		// after a loss that offer must still stay hidden.
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1000);
		PlayerPrefs.SetInt("InterimOption", 3);
		PlayLevel(4);
		Run("tap UIManager.GiveUp", "frames 2");
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
		Assert.All(Interim.star, s => Assert.False(s.activeSelf));
		Assert.Equal("", Interim.captionText.text);
		Assert.False(GameOver._inst.NextButton.activeSelf);
		Assert.False(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.True(Interim.comboPromoPopup.activeSelf);
		Assert.Equal(1, Profile.LoseCount);

		// Cleared before Replay so the scene-load check below can only match what Replay triggers.
		Clear();
		Run("tap InterimScreen.Replay", "wait 2");
		Assert.True(Printed("[scene] load Level_1_4"));
		Assert.Equal(4, GameManager.gameManager.thisLevelNumber);
	}

	[Fact]
	public void FromLevelThreeEachVisitShowsTheNextUnboughtOfferThenTheStorePacks()
	{
		Boot();
		ShippedUpsellOrder();
		// Fixing the pack size makes the popup text checked below read 1,000 coins.
		RALVENIXGameConstants.CoinPack_1 = 1000;
		// On this first visit from level 3, entry 0 of the list, IAP:essential, shows as combo
		// popup 0 and no car popup appears.
		Win(3);
		Assert.Equal(0, Shown(Interim.comboPromoPopups));
		Assert.False(Interim.randomGarageCarPopup.activeSelf);

		Revisit();
		// Second visit: entry 1, CAR:Jeep_Compass, shows the garage car popup in place of any
		// combo popup.
		Assert.True(Interim.randomGarageCarPopup.activeSelf);
		Assert.False(Interim.comboPromoPopup.activeSelf);
		Assert.Equal("Jeep_Compass", ShownCar());

		Revisit();
		// Third visit: entry 2, IAP:budget, maps to combo popup 1.
		Assert.Equal(1, Shown(Interim.comboPromoPopups));
		Assert.Equal("Don’t miss out!\nBuy 1,000 coin pack.", Interim.comboInfoTexts[1].text);

		// A car the player owns is passed over for the next offer.
		P31Prefs.setBool("CarIsUnlock_Dodge_Charger", true);
		// Entry 3 is an owned car, so it is passed over and entry 4, IAP:mustHave, shows as combo
		// popup 5 with no car spawned.
		Revisit();
		Assert.Equal(5, Shown(Interim.comboPromoPopups));
		Assert.Empty(Object.FindObjectsOfType<Cars>());

		// The last offer is owned: the list is done and the store packs take over in the same visit.
		RALVENIXGameConstants.InterimScreenUpsellOrderCounter = 7;
		P31Prefs.setBool("CarIsUnlock_Mclaren_MP4", true);
		RALVENIXGameConstants.NoAdsPurchased = true;
		Revisit();
		Assert.Equal(1, Shown(Interim.comboPromoPopups));
		Assert.Equal(0, RALVENIXGameConstants.InterimScreenUpsellOrderCounter);
		Assert.Equal(2, RALVENIXGameConstants.InterimScreenComboUpsellCounter);
		Assert.Equal(3, PlayerPrefs.GetInt("InterimOption"));
	}

	[Fact]
	public void ThePromotedCarIsBoughtWithCoinsAndTheNextLevelStarts()
	{
		Boot();
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1000);
		PlayerPrefs.SetInt("InterimOption", 3);
		Win(3);
		// With 1000 coins the bus is the car offered, and exactly 1000 coins are expected to be
		// taken when it is bought.
		Assert.True(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.False(Interim.comboPromoPopup.activeSelf);
		Assert.Equal("Minibird_Bus", ShownCar());
		int balance = ScoreManager.GetCoinBalance();

		// DriveNow buys and selects the car, then starts the next level, 1_4 after 1_3.
		Run("tap InterimScreen.DriveNow", "wait 2");
		Assert.Equal(balance - 1000, ScoreManager.GetCoinBalance());
		Assert.True(P31Prefs.getBool("CarIsUnlock_Minibird_Bus"));
		Assert.Equal("Minibird_Bus", PlayerPrefs.GetString("CurrentCar"));
		Assert.True(Printed("[scene] load Level_1_4"));
	}

	[Fact]
	public void WithTheComboBoughtNoCarIsOfferedForCoins()
	{
		Boot();
		// Only the combo flag differs from the test above, so it alone keeps the coin car popup
		// hidden.
		GameConstants.ComboPurchased = true;
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1000);
		PlayerPrefs.SetInt("InterimOption", 3);
		Win(3);
		Assert.False(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.True(Interim.comboPromoPopup.activeSelf);
	}

	[Fact]
	public void TheCarOfferAlternatesWithTheStorePacksAndComesOncePerCar()
	{
		Boot();
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1000);
		PlayerPrefs.SetInt("InterimOption", 3);
		Win(3);
		Assert.Equal("Minibird_Bus", ShownCar());

		// Enough coins for a dearer car, but a car offer is followed by a store pack.
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1300);
		Revisit();
		Assert.False(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.Equal(0, Shown(Interim.comboPromoPopups));
		// On the visit after that pack, the 1300 balance yields Sports_Coupe.
		Revisit();
		Assert.True(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.Equal("Sports_Coupe", ShownCar());
		Revisit();
		Assert.Equal(1, Shown(Interim.comboPromoPopups));

		// The dearest affordable car was offered already: a store pack instead.
		Revisit();
		Assert.False(Interim.GarageCarCoinPromoPopup.activeSelf);
		Assert.Equal(2, Shown(Interim.comboPromoPopups));
	}

	[Fact]
	public void OffersBoughtInThePopupsGrantOnlyWhatTheStoreHasPaid()
	{
		Boot();
		ShippedUpsellOrder();
		Win(3);
		// The game starts offline here, so the buy tap alerts and no billing line is logged.
		Run("tap InterimScreen.BuyIAPInterimScreen");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[billing] purchase"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap InterimScreen.BuyIAPInterimScreen");
		// With no payment queued the purchase fails and nothing is granted; the no-ads button and
		// the store button stay usable.
		Assert.True(Printed("[billing] purchase com.ralnovan.dpt.noads: failed"));
		Assert.False(RALVENIXGameConstants.NoAdsPurchased);
		Assert.True(GameOver._inst.NoAdsButton.activeSelf);
		Assert.True(Interim.storePurchaseBtn.interactable);

		// A payment is queued for this product so the next buy tap succeeds, hiding the no-ads
		// button and disabling the store button.
		IAP.TestPayNextPurchase("com.ralnovan.dpt.noads");
		Run("tap InterimScreen.BuyIAPInterimScreen");
		Assert.True(RALVENIXGameConstants.NoAdsPurchased);
		Assert.False(GameOver._inst.NoAdsButton.activeSelf);
		Assert.False(Interim.storePurchaseBtn.interactable);
		Assert.Equal("Purchased", Interim.comboBtnText.text);

		// The car offer: unpaid, the car stays locked; paid, it is the player's.
		Revisit();
		Assert.Equal("Jeep_Compass", ShownCar());
		Run("tap InterimScreen.IAPPurchaseButton");
		Assert.True(Printed("[billing] purchase com.ralnovan.dpt.car.jeep_compass: failed"));
		Assert.False(P31Prefs.getBool("CarIsUnlock_Jeep_Compass"));
		IAP.TestPayNextPurchase("com.ralnovan.dpt.car.jeep_compass");
		Run("tap InterimScreen.IAPPurchaseButton");
		Assert.True(P31Prefs.getBool("CarIsUnlock_Jeep_Compass"));
		Assert.Equal("Jeep_Compass", PlayerPrefs.GetString("CurrentCar"));
		Assert.Equal("PURCHASED", Interim.randomPopupBtnText.text);

		// A coin pack: paid, its coins are added to both balances.
		Revisit();
		Assert.Equal(1, Shown(Interim.comboPromoPopups));
		int balance = ScoreManager.GetCoinBalance();
		IAP.TestPayNextPurchase("com.ralnovan.dpt.coinpack1");
		Run("tap InterimScreen.BuyIAPInterimScreen");
		// The pack's coins go into both the overall balance and the purchased balance; the
		// purchased one starts at 0 here, so it equals one pack.
		Assert.Equal(balance + RALVENIXGameConstants.CoinPack_1, ScoreManager.GetCoinBalance());
		Assert.Equal(RALVENIXGameConstants.CoinPack_1, ScoreManager.GetCoinBalancePurchased());
		Assert.Equal(ScoreManager.GetCoinBalance().ToString(), Interim.coinBalanceText.text);
	}

	[Fact]
	public void TheRateUsPromptComesOnTheThirdVisitOfTheDayAndOnlyOnce()
	{
		Boot();
		// With this threshold at 1 the prompt becomes due within the run: not on the win's own
		// screen, but on the next visit.
		RALVENIXGameConstants.RateUs_3_StarCountDay_1 = 1;
		Win(2);
		Assert.False(Interim.rateUsPanel.activeSelf);
		Revisit();
		Assert.True(Interim.rateUsPanel.activeSelf);
		Assert.False(Interim.carCamera.activeSelf);
		Run("tap InterimScreen.RateUsPopupLater");
		Assert.False(Interim.rateUsPanel.activeSelf);
		Assert.True(Interim.carCamera.activeSelf);
		// After Later, a further visit does not bring the prompt back.
		Revisit();
		Assert.False(Interim.rateUsPanel.activeSelf);

		// Offline, RateGame opens the no-internet popup and leaves RateUsDone false; online, it
		// opens the store link and sets RateUsDone.
		Run("tap InterimScreen.RateGame");
		Assert.True(Interim.noInternetPopup.activeSelf);
		Assert.False(RALVENIXGameConstants.RateUsDone);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap InterimScreen.RateGame");
		Assert.True(Printed("[url] market://details?id=com.ralnovan.drivingpresidenttrump"));
		Assert.True(RALVENIXGameConstants.RateUsDone);
	}

	[Fact]
	public void TheScreenOpensFeedbackStoreDailyRewardAndGarage()
	{
		Boot();
		Win(2);
		Revisit();
		// Right after the screen appears, these taps do nothing: no alert is logged and the scene
		// stays GameOver.
		Run("tap InterimScreen.FeedbackButton", "tap InterimScreen.OpenGarage true", "frames 1");
		Assert.False(Printed("[alert]"));
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);

		// After four more seconds the buttons respond, with the offline alert first.
		Run("wait 4", "tap InterimScreen.FeedbackButton");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Assert.False(Interim.feedbackPanel.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap InterimScreen.FeedbackButton");
		Assert.True(Interim.feedbackPanel.activeSelf);
		Assert.False(Interim.carCamera.activeSelf);

		// Store and DailyReward load as added scenes, so they are checked with isLoaded rather
		// than as the active scene.
		Run("tap InterimScreen.OpenStore", "frames 2");
		Assert.True(SceneManager.GetSceneByName("Store").isLoaded);
		Assert.Equal("Interim Screen", RALVENIXGameConstants.storeComingFrom);
		Run("tap InterimScreen.DailyRewardButton", "frames 2");
		Assert.True(SceneManager.GetSceneByName("DailyReward").isLoaded);
		Assert.True(RALVENIXGameConstants.isRewardedScreenOpen);

		// Cleared first so the true value checked below can only come from the OpenGarage tap.
		RALVENIXGameConstants.GarageFromLevelEnd = false;
		Run("tap InterimScreen.OpenGarage true", "frames 2");
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
		Assert.True(RALVENIXGameConstants.GarageFromLevelEnd);
	}

	[Fact]
	public void TheNewCarPopupOpensTheGarageAtTheUnlockedCar()
	{
		Boot();
		RALVENIXGameConstants.CarUnlockBlip = false;
		// With popup number 8 set, the garage reached through TryNow is expected to show
		// Minibird_Bus.
		RALVENIXGameConstants.CarUnlockPopUpNumber = 8;
		Run("load ChapterSelect", "frames 2", "tap GameConstants.ShowNotification " + GameConstants.newCarAvailable, "frames 2");
		Assert.True(SceneManager.GetSceneByName("CarUnlocked").isLoaded);
		Assert.True(NewCarUnlocked.instance.CarUnlockPopUpActive);
		// The logged count numbers each showing; this is the first.
		Assert.True(Printed("[GA] Car Popup | Shown | 1"));

		Run("tap NewCarUnlocked.TryNow", "frames 2");
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
		Assert.True(RALVENIXGameConstants.GarageFromCarUnlock);
		Assert.Equal("Minibird_Bus", ShownCar());
	}

	[Fact]
	public void LaterClosesTheCarAndChapterPopupsAndViewNowOpensTheChapters()
	{
		Boot();
		RALVENIXGameConstants.CarUnlockBlip = false;
		Run("load ChapterSelect", "frames 2", "tap GameConstants.ShowNotification " + GameConstants.newCarAvailable, "frames 2");
		// Time is stopped before OK so the check below proves that OK sets timeScale back to 1.
		Time.timeScale = 0;
		Run("tap NewCarUnlocked.OK", "frames 1");
		Assert.True(NewCarUnlocked.instance == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(RALVENIXGameConstants.CarUnlockBlip);
		Run("tap GameConstants.ShowNotification " + GameConstants.newCarAvailable, "frames 2");
		Assert.True(NewCarUnlocked.instance != null);
		// The second showing logs count 2, and the earlier OK was counted as Later 1.
		Assert.True(Printed("[GA] Car Popup | Shown | 2"));
		Assert.True(Printed("[GA] Car Popup | Later | 1"));

		Run("tap GameConstants.ShowNotificationChapter " + GameConstants.newChapterAvailabel, "frames 2");
		Assert.True(Printed("[GA] Chapter Unlock Popup - Shown"));
		Time.timeScale = 0;
		Run("tap NewChapterUnlocked.Later", "frames 1");
		Assert.Null(Object.FindObjectOfType<NewChapterUnlocked>());
		Assert.Equal(1f, Time.timeScale);
		Run("tap GameConstants.ShowNotificationChapter " + GameConstants.newChapterAvailabel, "frames 2");
		// Cleared so only the scene load from ViewNow can match below.
		Clear();
		Run("tap NewChapterUnlocked.ViewNow", "frames 2");
		Assert.True(Printed("[scene] load ChapterSelect"));
	}
}
