/*
 * Drives the garage, reached from the chapter select, level select, pause, level end, store and
 * new-car popup, and checks the car BaseGarage._inst shows, its labels and buttons, the coin
 * balance, and the prefs and statics that record purchases, paint and the way back. Each test
 * calls Fresh before Boot, since the route flags are statics that would carry one test's way in
 * into the next. Car positions count from 0 in the statics and from 1 on screen: index 2 is
 * Yellow_Cab, shown as car "3". In-app buys succeed here once IAP.TestPayNextPurchase names the
 * product; without it the billing log reports a failed, unpaid purchase and nothing is granted.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage: browsing the cars, buying one with coins or by in-app purchase, painting it, and leaving the way it was opened.</summary>
public class GarageTests : GameTest
{
	/// <summary>
	/// Read anew on each use, so after a relaunch the checks see whatever _inst holds then.
	/// </summary>
	static BaseGarage G
	{
		get { return BaseGarage._inst; }
	}

	static string Active()
	{
		return SceneManager.GetActiveScene().name;
	}

	static Cars Shown()
	{
		return G.CurrentVisibleCar.GetComponent<Cars>();
	}

	/// <summary>
	/// Writes the balance straight to prefs; a value set mid-test is used by the next purchase tap.
	/// </summary>
	static void Coins(int coins)
	{
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, coins);
	}

	/// <summary>The garage flags and mode are statics that outlive a launch; each test starts from the chapter select's state.</summary>
	static void Fresh()
	{
		RALVENIXGameConstants.GarageFromLevelSelect = false;
		RALVENIXGameConstants.GarageFromLevelEnd = false;
		RALVENIXGameConstants.GarageFromPause = false;
		RALVENIXGameConstants.GarageFromStore = false;
		RALVENIXGameConstants.GarageFromChapterSelect = false;
		RALVENIXGameConstants.GarageFromCarUnlock = false;
		RALVENIXGameConstants.CarUnlockBlip = false;
		// The mode is reset too, since the free drive and level routes change it.
		RALVENIXGameConstants.gameModePF = GameModePF.CITY_DRIVING;
	}

	void OpenGarage()
	{
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.Garage", "frames 3");
	}

	/// <summary>
	/// All taps go first and a single frame follows, so checks see the garage after its last
	/// update.
	/// </summary>
	void Next(int times)
	{
		for (int i = 0; i < times; i++)
			Run("tap BaseGarage._Next");
		Run("frames 1");
	}

	[Fact]
	public void BrowsingShowsEachCarWithItsStatsAndLockButtons()
	{
		Fresh();
		Boot();
		OpenGarage();
		Assert.Equal("City_Sedan", Shown().carName);
		Assert.Same(G.carSpawnPoint.parent, Shown().transform.parent);
		Assert.Equal("80mph", G.CarSpeed.text);
		Assert.Equal("1", G.CarNumber.text);
		// Positions show from 1 against a total of 45, and the first car cannot go back.
		Assert.Equal("/ 45", G.TotalCarNumber.text);
		Assert.Equal(CarDynamicData.hexToColor("F1C40F"), G.ColorButton_1.GetComponent<Image>().color);
		Assert.True(G.SelectCurrentCar.gameObject.activeSelf);
		Assert.Equal("DRIVING", G.SelectCurrentCar.GetComponentInChildren<Text>(true).text);
		Assert.False(G.PreviousButton.interactable);

		// Two steps reach the third car, Yellow_Cab, locked and sold for 300 coins, so the driving
		// button gives way to the coin button.
		Next(2);
		Assert.Equal("Yellow_Cab", Shown().carName);
		Assert.Equal("3", G.CarNumber.text);
		Assert.Equal("6Coins", G.CarPayOff.text);
		Assert.True(G.CoinsButton.gameObject.activeSelf);
		Assert.Equal("300", G.CoinButtonText.text);
		Assert.False(G.SelectCurrentCar.gameObject.activeSelf);
		Assert.True(G.PreviousButton.interactable);

		// The fifth car, Jeep_Compass, is sold only by in-app purchase, and viewing it logs a [GA]
		// line with its 1-based position 5.
		Next(2);
		Assert.Equal("Jeep_Compass", Shown().carName);
		Assert.True(G.IAPButton.gameObject.activeSelf);
		Assert.False(G.CoinsButton.gameObject.activeSelf);
		Assert.True(Printed("[GA] View Car 5 | Car Name | Jeep_Compass"));

		Run("tap BaseGarage._Previous", "frames 1");
		Assert.Equal("Family_Wagon", Shown().carName);
		Assert.Equal("450", G.CoinButtonText.text);
	}

	[Fact]
	public void ACarBoughtWithCoinsIsDrivenAndKeptAndTooFewCoinsOfferTheStore()
	{
		Fresh();
		Boot();
		// 350 coins pay the 300 of Yellow_Cab and leave 50, and the bought car becomes the current
		// one at once.
		Coins(350);
		OpenGarage();
		Next(2);
		Run("tap BaseGarage.CoinPurchaseButton", "wait 0.5");
		Assert.Equal(50, ScoreManager.GetCoinBalance());
		Assert.Equal("50", G.coinBalance.text);
		Assert.Equal("Yellow_Cab", PlayerPrefs.GetString("CurrentCar"));
		Assert.True(G.SelectCurrentCar.gameObject.activeSelf);
		Assert.False(G.CoinsButton.gameObject.activeSelf);
		Assert.Equal("DRIVING", G.SelectCurrentCar.GetComponentInChildren<Text>(true).text);

		Next(1);
		// Family_Wagon costs 450, more than 50, so the locked popup opens, the balance stays and
		// no unlock pref is written.
		Run("tap BaseGarage.CoinPurchaseButton");
		Assert.True(G.CarLockedPopUp.activeSelf);
		Assert.Equal(50, ScoreManager.GetCoinBalance());
		Assert.False(P31Prefs.getBool("CarIsUnlock_Family_Wagon"));
		Run("tap BaseGarage.CarPopUpStore", "frames 2");
		Assert.False(G.CarLockedPopUp.activeSelf);
		Assert.True(SceneManager.GetSceneByName("Store").isLoaded);
		Assert.Equal("Garage", Active());

		Host.Stop();
		// After a relaunch the garage opens on saved index 2, Yellow_Cab, already marked as
		// driving.
		Boot();
		OpenGarage();
		Assert.Equal(2, RALVENIXGameConstants.Last_Current_Index);
		Assert.Equal("Yellow_Cab", Shown().carName);
		Assert.True(G.SelectCurrentCar.gameObject.activeSelf);
	}

	[Fact]
	public void APaintIsKeptPerCarAndThePickerIsBoughtWithCoins()
	{
		Fresh();
		Boot();
		OpenGarage();
		// Colour 2 paints the body E67E22 and is kept for this car across a next and back step.
		Run("tap BaseGarage.ColorButton_MultipleColor_func 2");
		Assert.Equal(CarDynamicData.hexToColor("E67E22"), Shown().body.material.color);
		Run("tap BaseGarage._Next", "frames 1", "tap BaseGarage._Previous", "frames 1");
		Assert.Equal(CarDynamicData.hexToColor("E67E22"), Shown().body.material.color);

		Run("tap BaseGarage.ColorButton_MultipleColor_func 4");
		// Colour 4 needs the picker, which is bought with coins; at 0 coins the purchase shows the
		// not-enough popup and sets nothing.
		Assert.True(G.ColorSliderPurchase.activeSelf);
		Run("tap BaseGarage.ColorSliderPurchaseButton");
		Assert.True(G.NotEnoughCoinsSlider.activeSelf);
		Assert.False(RALVENIXGameConstants.IsColorPickerPurchased);
		Run("tap BaseGarage.LaterColorSlider");

		Coins(600);
		// With 600 coins the picker is bought and 100 remain, so it costs 500.
		Run("tap BaseGarage.ColorSliderPurchaseButton", "frames 1");
		Assert.True(RALVENIXGameConstants.IsColorPickerPurchased);
		Assert.Equal(100, ScoreManager.GetCoinBalance());
		Assert.True(G.ColorSliderParent.activeSelf);
		// Setting value runs Slider's Set, which fires onValueChanged when the value changes; 2.5
		// is expected to give red and blue of 0.5 with the old alpha.
		G.ColorSlider.value = 2.5f;
		Color painted = Shown().body.material.color;
		Assert.Equal(new Color(0.5f, 0, 0.5f, painted.a), painted);

		Host.Stop();
		Boot();
		OpenGarage();
		Assert.Equal(2.5f, G.ColorSlider.value);
		Assert.Equal(new Color(0.5f, 0, 0.5f, 1), Shown().body.material.color);
	}

	[Fact]
	public void ACarSelectedInTheGarageOpenedFromLevelSelectReturnsThere()
	{
		Fresh();
		Boot();
		// Opened from the level select, picking the second car makes it current and returns there,
		// clearing GarageFromLevelSelect.
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenCityDrive", "frames 2", "tap LevelSelect.GarageBtn", "frames 3");
		Next(1);
		Run("tap BaseGarage.SelectCar", "frames 2");
		Assert.Equal("Compact_Hatch", PlayerPrefs.GetString("CurrentCar"));
		Assert.Equal("LevelSelect", Active());
		Assert.False(RALVENIXGameConstants.GarageFromLevelSelect);

		// Back also returns to the level select, while the same button on a chapter-select visit
		// returns to the chapter select, so the level-select route was not left set.
		Run("tap LevelSelect.GarageBtn", "frames 3", "tap BaseGarage.BackToChapterSelectButton", "frames 2");
		Assert.Equal("LevelSelect", Active());
		Run("tap LevelSelect.BackButton", "frames 2", "tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.BackToChapterSelectButton", "frames 2");
		Assert.Equal("ChapterSelect", Active());
	}

	[Fact]
	public void FromALevelTheGarageReplaysItFromPauseAndGoesOnFromTheLevelEnd()
	{
		Fresh();
		Boot();
		PlayLevel(2);
		// Opened from pause, SelectCar reloads Level_1_2 and clears GarageFromPause.
		Run("key Escape", "frames 2", "tap Pause.Garage", "tap Pause.Yes", "frames 3");
		Assert.Equal("Garage", Active());
		Run("tap BaseGarage.SelectCar", "wait 1");
		Assert.True(SceneManager.GetSceneByName("Level_1_2").isLoaded);
		Assert.False(RALVENIXGameConstants.GarageFromPause);

		Run("wait 2", "touch", "tap InGameHUD.NextPage", "tap InGameHUD.NextPage", "frames 5");
		// Entering the four ParkCheck triggers and waiting 12 seconds ends on GameOver.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 12");
		Assert.Equal("GameOver", Active());
		// From the level end, SelectCar loads the next level, Level_1_3, and clears
		// GarageFromLevelEnd.
		Run("tap InterimScreen.OpenGarage false", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.True(SceneManager.GetSceneByName("Level_1_3").isLoaded);
		Assert.False(RALVENIXGameConstants.GarageFromLevelEnd);
	}

	[Fact]
	public void AfterFreeDriveOrTheLastLevelTheLevelEndGarageLeavesNoRouteBehind()
	{
		Fresh();
		Boot(online: true);
		// Washington is unlocked by setting the static directly, and giving up reaches GameOver.
		RALVENIXGameConstants.FreeDriveUnlocked_W = true;
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenFreeDrive_W", "wait 2", "touch", "frames 5", "tap UIManager.GiveUp", "wait 5");
		Assert.Equal("GameOver", Active());
		Run("tap InterimScreen.OpenGarage false", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.True(SceneManager.GetSceneByName("Level_free_Washington").isLoaded);
		// The mode stays free drive, but a later visit from the chapter select goes back there.
		Run("wait 2", "touch", "frames 3", "key Escape", "frames 2", "tap Pause.Home", "tap Pause.Yes", "frames 2");
		Run("tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.Equal("ChapterSelect", Active());

		// After level 80 the level-end garage lands on LevelSelect, and a later chapter-select
		// visit still returns to the chapter select.
		PlayLevel(80);
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 12");
		Run("tap InterimScreen.OpenGarage false", "frames 3", "tap BaseGarage.SelectCar", "frames 2");
		Assert.Equal("LevelSelect", Active());
		Run("tap LevelSelect.BackButton", "frames 2", "tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.SelectCar", "frames 2");
		Assert.Equal("ChapterSelect", Active());
	}

	[Fact]
	public void EveryWayOutClearsItsOwnRouteSoALaterVisitIsNotMisrouted()
	{
		Fresh();
		Boot();
		OpenGarage();
		Run("tap BaseGarage.SelectCar", "frames 2", "tap ChapterSelect.OpenStore", "frames 2", "tap Store.GarageBtn", "frames 3", "tap BaseGarage.SelectCar", "frames 2");
		Assert.Equal("ChapterSelect", Active());

		// Opened from the pause of a level, Back returns to the chapter select; picking a car there must not replay the level.
		PlayLevel(2);
		Run("key Escape", "frames 2", "tap Pause.Garage", "tap Pause.Yes", "frames 3", "tap BaseGarage.BackToChapterSelectButton", "frames 2");
		Assert.Equal("ChapterSelect", Active());
		Run("tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.Equal("ChapterSelect", Active());

		// Opened from the new-car popup, the garage shows that car; Back leaves nothing behind either.
		RALVENIXGameConstants.CarUnlockPopUpNumber = 3;
		// Number 3 is the 0-based index of the fourth car, so TryNow opens the garage on
		// Family_Wagon.
		Run("tap GameConstants.ShowNotification car", "frames 2", "tap NewCarUnlocked.TryNow", "frames 3");
		Assert.Equal("Family_Wagon", Shown().carName);
		Run("tap BaseGarage.BackToChapterSelectButton", "frames 2", "tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.Equal("ChapterSelect", Active());
		Run("tap GameConstants.ShowNotification car", "frames 2", "tap NewCarUnlocked.TryNow", "frames 3", "key Escape", "frames 2", "tap ChapterSelect.Garage", "frames 3", "tap BaseGarage.SelectCar", "wait 1");
		Assert.Equal("ChapterSelect", Active());
	}

	[Fact]
	public void ACarOrTheComboIsGrantedOnlyWhenTheStorePays()
	{
		Fresh();
		Boot(online: true);
		OpenGarage();
		Next(4);
		Assert.Equal("Jeep_Compass", Shown().carName);
		// Without payment the billing line reports failure, no unlock is saved and the in-app
		// button stays.
		Run("tap BaseGarage.IAPPurchaseButton", "wait 0.5");
		Assert.True(Printed("[billing] purchase com.ralnovan.dpt.car.jeep_compass: failed, unpaid"));
		Assert.False(P31Prefs.getBool("CarIsUnlock_Jeep_Compass"));
		Assert.True(G.IAPButton.gameObject.activeSelf);

		IAP.TestPayNextPurchase("com.ralnovan.dpt.car.jeep_compass");
		// Once paid, the unlock and current car are saved at the tap; the driving button shows
		// after half a second.
		Run("tap BaseGarage.IAPPurchaseButton");
		Assert.True(P31Prefs.getBool("CarIsUnlock_Jeep_Compass"));
		Assert.Equal("Jeep_Compass", PlayerPrefs.GetString("CurrentCar"));
		Run("wait 0.5");
		Assert.True(G.SelectCurrentCar.gameObject.activeSelf);

		// The combo is refused until paid; then it sets ComboPurchased and NoAdsPurchased, unlocks
		// Hypercar_X and hides its button.
		Run("tap BaseGarage.IAP_Combo");
		Assert.False(RALVENIXGameConstants.ComboPurchased);
		Assert.False(P31Prefs.getBool("CarIsUnlock_Hypercar_X"));
		IAP.TestPayNextPurchase("com.ralnovan.dpt.combo");
		Run("tap BaseGarage.IAP_Combo");
		Assert.True(RALVENIXGameConstants.ComboPurchased);
		Assert.True(RALVENIXGameConstants.NoAdsPurchased);
		Assert.True(P31Prefs.getBool("CarIsUnlock_Hypercar_X"));
		Assert.False(G.ComboButton.activeSelf);
	}

	[Fact]
	public void OfflineThePurchaseButtonsOnlyAlert()
	{
		Fresh();
		Boot();
		OpenGarage();
		Next(4);
		IAP.TestPayNextPurchase("com.ralnovan.dpt.car.jeep_compass");
		// Offline, a pending payment is ignored: each of the two taps only alerts, no billing line
		// is printed and nothing unlocks.
		Run("tap BaseGarage.IAPPurchaseButton", "tap BaseGarage.IAP_Combo");
		Assert.Equal(2, Count("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("[billing] purchase"));
		Assert.False(P31Prefs.getBool("CarIsUnlock_Jeep_Compass"));
	}
}
