/*
 * Runs the screen shown between a finished level and what comes next. On start it sets the star
 * rating, the coin balance and the daily-reward badge, then picks an upsell popup and may open a
 * rate-us panel on top of it. The popup choice is a small state machine held in the persisted
 * InterimOption value and in counters on the shared constants class, so successive visits rotate
 * through an ordered upsell list, an offer for a car the player can now afford with coins, and
 * store combo offers. Popup buttons then buy products through the IAP plugin, spend coins on a
 * car, or load the next level, the garage, the store, daily rewards or a replay. Most lookups
 * index the shared car lists and flag arrays by position, so those must stay aligned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Prime31;

public class InterimScreen : MonoBehaviour {
	/// <summary>
	/// Coin window read in Start. A car counts as within range when the balance is at least its
	/// price minus this value and still below the price.
	/// </summary>
	private int priceRange;
	
	/// <summary>
	/// Index into the unsorted car list. CheckCarAvailableWithinRange writes it and
	/// ShowCarWithinRangePopup reads it, so the check must run before the popup.
	/// </summary>
	private int nearestCarAvailableNum ;
	private int randomCarAvailableNum;
	
	private bool carAvailableWithinRange;
	/// <summary>
	/// Coins still missing for the car found by CheckCarAvailableWithinRange. For example, a price
	/// of 5000 and a balance of 4300 give 700.
	/// </summary>
	private int coinsRequiredToUnlockCar;
	

    /// <summary>
    /// Set to the live component in Start so other scripts can reach this screen.
    /// </summary>
    public static InterimScreen instance;
	/// <summary>
	/// Both flags are set together by OpenGarage just before the Garage scene loads. The garage can
	/// then tell that it was opened from here, and whether a popup button opened it.
	/// </summary>
	public static bool GarageFromInterimScreen;
	public static bool comingFromInterimScreenPopup = false;

	[Header("Gameobjects")]
	public GameObject carWithinRangePopup;
	public GameObject comboPromoPopup;

	[Tooltip("Keep order same as Combo info text Order")]
	public GameObject[] comboPromoPopups;
	public GameObject randomGarageCarPopup;
	public Transform carSpawnPoint;
	public GameObject[] star;
	public GameObject carCamera, feedbackPanel;
	public GameObject carUnlockBlip;
	public GameObject[] enoughCoinsUnlockChapterPopup;
	public GameObject[] enoughCoinsPopupIconObjects;
	public GameObject dailyRewardButton;
	public GameObject dailyRewardBlip;
	public GameObject mainCamera;
	public GameObject chapterUnlockedPopup;
	public GameObject[] chapterUnlockedPopupIconObjects;
	public GameObject rateUsPanel;
    public GameObject GarageCarCoinPromoPopup;

    /// <summary>
    /// The 45 is only the starting capacity, so the list begins empty. Start fills it with one flag
    /// per car, and ShowingCarUnlockPoupup writes it back to the persisted flags and then clears
    /// it.
    /// </summary>
    public List<bool> _CarPopUpshown = new List<bool>(45);

	[Header("UI")]
	public Text carWithinRangeText;
	public Text coinBalanceText;
	
	public Text chapterUnlockNightText,chapterUnlockChallengesText,chapterUnlockFreeText;
	public Image chapterUnlockPopupIcon;
	public Image chapterUnlockedPopupIcon;
	public Text chapterUnlockedInfoText;
	public Text captionText;
    public Text carCoinsText;
	[Tooltip("Keep order same as Combo Promo Popup Order")]
	public Text[]  comboInfoTexts;
	public Text randomCarPromoText;
	public Text randomPopupBtnText;
	public Button randomPopupBtn;
	public Text comboBtnText;
	public Button storePurchaseBtn;



	[Header("Sprites")]
	public Sprite StarON;
	public Sprite StarOff;
	public Sprite academyModeSprite,freeDriveModeSprite;

	/// <summary>
	/// Chapter key that ChapterUnlockPopupLater reads to choose which chapter popup to hide.
	/// </summary>
	string chapterToUnlock = string.Empty;
	/// <summary>
	/// Combo key of the store offer on screen. BuyIAPInterimScreen dispatches on it and
	/// LogStoreIAPUpsellEvent reports it, so one of the popup routines must set it first.
	/// </summary>
	string storeComboName = string.Empty;
	/// <summary>
	/// Car named by a CAR entry of the ordered upsell list. IAPPurchaseButton looks the car up by
	/// this name.
	/// </summary>
	string IAPCarName = string.Empty;


	public enum VehicleTypes
	{
		CAR,
		SUV,
		BUS,
		MINI_BUS,
		NEW_CAR,
		NEW_SUV,
		NEW_BUS,
		NEW_MINI_BUS,
		OTHER,
	}
	public static VehicleTypes curVehicleType;



    public GameObject noInternetPopup;

	/// <summary>
	/// Set when an upsell-order entry is skipped. If the order counter wraps while it is true,
	/// another popup pass runs under option 3.
	/// </summary>
	bool nothingToShow;

	/// <summary>
	/// ShowCarWithinRangePopup cycles through these captions with a persisted counter, one per
	/// showing, wrapping after the last.
	/// </summary>
	string[] InterimScreenCarIAPText = { "Rule the road with this car",
		"Own the road with this car",
		"Make people stare with this car",
		"Make people jealous! Get this car",
		"You deserve this car",
		"Amazing people need amazing cars! Get this now!"
	};
	
	/// <summary>
	/// Loop bound for every scan of the car lists and flag arrays, so those need at least this many
	/// entries.
	/// </summary>
	int totalCarsInResources = 45;
	
	/// <summary>
	/// Order matters here. Stars and balance are set before any popup, and the popup-shown flags
	/// are copied into _CarPopUpshown before the popup routine may index that list.
	/// </summary>
	void Start () {
		instance = this;
		SetStars ();
        // Only the first two icon objects of each array are hidden, so both arrays need at least
        // two entries.
        for (int k = 0; k < 2; k++) {
            enoughCoinsPopupIconObjects[k].SetActive(false);
            chapterUnlockedPopupIconObjects[k].SetActive(false);
        }

		priceRange = RALVENIXGameConstants.InterimScreenCarPriceRange;
		Debug.Log ("Interim screen price range: " + RALVENIXGameConstants.InterimScreenCarPriceRange);
        // Without the combo, the persisted flags are copied unchanged. With it, each covered flag
        // is set true first, so the car unlock popup cannot pick any of those cars.
        if (RALVENIXGameConstants.ComboPurchased == false)
        {

            for (int i = 0; i < totalCarsInResources; i++)
            {
                // Indexes beyond the persisted array are skipped, so the list can end up shorter
                // than totalCarsInResources.
                if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length)
                {
                    _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
                }
                
            }
        }
        else
        {
            for (int i = 0; i < totalCarsInResources; i++)
            {
                if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length)
                {
                    RALVENIXGameConstants.isCarUnlockPopUpShown[i] = true;
                    _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
                   
                }
               
                
            }

        }
        Debug.Log("CarPopUpShownCount" + RALVENIXGameConstants.isCarUnlockPopUpShown.Length +" and "+ _CarPopUpshown.Count);
		// From day 30 on, the daily reward button is hidden unless a reward is still available.
		// Otherwise the button stays and its blip mirrors whether a reward is ready.
		if ((int)(DateMaster.instance.returnDays())>=30 && !RALVENIXGameConstants.DailyRewardAvailable ()) {
			dailyRewardButton.SetActive (false);
		} else {
			if (RALVENIXGameConstants.isRewardAvailable) {
				dailyRewardBlip.SetActive (true);
			} else {
				dailyRewardBlip.SetActive (false);
			}
		}

		coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();

        // The car unlock blip follows the shared flag; DriveNow clears that flag once a car is
        // bought with coins.
        if (RALVENIXGameConstants.CarUnlockBlip)
        {
            carUnlockBlip.SetActive(true);
        }
        else
        {
            carUnlockBlip.SetActive(false);
        }

        // Levels below 3 get a fixed store offer. Later levels go through the rotating popup state
        // machine.
        if (GameManager.gameManager.thisLevelNumber < 3)
        {
            InterimScreenHardCodedPopUps();
        }
        else
        {
            IntrimScreenPopups();
        }

        // Runs after the popups, so a rate-us panel opens on top of any upsell and switches off
        // the car camera.
        ShowingRateUsPopup();
        // Only mode value 0 has its interim visits logged per level.
        if ((int)RALVENIXGameConstants.gameModePF == 0)
        {
            GAHelper.LogEvent("Interim Screen - DP : " + GameManager.gameManager.thisLevelNumber, "Tapped");
        }

    }
    /// <summary>
    /// Fixed offer for early levels: the no-ads combo while neither no-ads nor the full combo is
    /// owned, otherwise the budget coin pack. It changes neither InterimOption nor any upsell
    /// counter.
    /// </summary>
    void InterimScreenHardCodedPopUps()
    {
        Debug.Log("Showing Hardcoded Interim");
        if (RALVENIXGameConstants.NoAdsPurchased == false && RALVENIXGameConstants.ComboPurchased == false)
        {
           
            storeComboName = "essential";
        }
        else {
           
            storeComboName = "budget";
        }
        comboPromoPopup.SetActive(true);
        ShowCorrectStorePopupImage(storeComboName);
        SetComboTexts(storeComboName);
        GAHelper.LogEvent("Upsell Popup - Shown", string.Format("DP : {0}", GameManager.gameManager.thisLevelNumber), storeComboName, 1L);
    }

    /// <summary>
    /// Dispatches on the persisted InterimOption. Option 2 steps the ordered upsell list. Option 3
    /// tries the coin car offer and moves to 4 when it shows, else shows a combo. Option 4 shows a
    /// combo and returns to 3, so under option 3 a shown car offer is followed on the next visit by
    /// a combo offer. Any other stored value shows nothing.
    /// </summary>
    void IntrimScreenPopups()
    {
		if (InterimOption == 2) {
			ShowComboUpsellPopupOrder ();
		} else if (InterimOption == 3) {
            if (ShowingCarUnlockPoupup())
            {
                InterimOption = 4;
            }
			else
				ShowComboUpsellPopup ();
        }
        else if (InterimOption == 4)
        {
            InterimOption = 3;
            ShowComboUpsellPopup();
        }
		Debug.Log ("Interim: " + InterimOption);
    }
    /// <summary>
    /// Increments the win counter and returns true once it reaches 3, resetting it to 0. For
    /// example, counts of 1 and 2 give false and 3 gives true.
    /// </summary>
    bool ShouldShowRateUsPopup()
    {

        RALVENIXGameConstants.RateUsGameWinCounter++;
        if (RALVENIXGameConstants.RateUsGameWinCounter >=3)
        {
            RALVENIXGameConstants.RateUsGameWinCounter = 0;

            return true;
        }
        return false;


    }

    /// <summary>
    /// Counts visits per install day for days 1 to 3. On each such day it opens the rate-us panel
    /// once, on the third or a later visit, unless the player has already rated. It returns true on
    /// days 1 to 3 whether or not the panel opened, and false on other days or when the win counter
    /// is above 3.
    /// </summary>
    bool ShowingRateUsPopup()
    {
       
        
        // Days outside 1 to 3 fall through both switches and are not counted.
        switch ((int)DateMaster.instance.returnDays())
        {
            case 1:
                RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
                break;
                case 2:
                RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
                break;
            case 3:
                RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
                break;
        }

        // Each panel opening raises the win counter, so after a few openings the counter passes 3
        // and this whole block is skipped.
        if (RALVENIXGameConstants.RateUsGameWinCounter <= 3)
        {
            Debug.Log("ReturnDays " + DateMaster.instance.returnDays());
            Debug.Log("RALVENIXGameConstants.RateUs_CountDay_1::::" + RALVENIXGameConstants.RateUs_3_StarCountDay_1);
            Debug.Log("RALVENIXGameConstants.RALVENIXGameConstants.RateUs_PopupShownDay_1::::" + RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1);
            Debug.Log(RALVENIXGameConstants.RateUsDone);
            switch ((int)DateMaster.instance.returnDays())
            {
                case 1:
                    // Example: on day 1, visit counts 1, 2 and 3 reach the threshold on the third
                    // visit. The shown flag then blocks any later day-1 showing.
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);
                        GAHelper.LogEvent("Rate Us - PopUp", "Tapped");
                        // The car camera is switched off while the panel is up; RateUsPopupLater
                        // and RateGame turn it back on.
                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;

                        RALVENIXGameConstants.RateUsGameWinCounter++;
                    }
                    return true;
                case 2:
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);
                        GAHelper.LogEvent("Rate Us - PopUp", "Tapped");
                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;

                        RALVENIXGameConstants.RateUsGameWinCounter++;
                    }
                        return true;
                case 3:
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);
                        GAHelper.LogEvent("Rate Us - PopUp", "Tapped");
                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;

                        RALVENIXGameConstants.RateUsGameWinCounter++;
                    }
                    return true;
            }

        
        }
        return false;


    }
    /// <summary>
    /// Closes the panel without rating. RateUsDone stays false, but the day's shown flag set when
    /// the panel opened still holds.
    /// </summary>
    public void RateUsPopupLater()
    {
        rateUsPanel.SetActive(false);
        carCamera.SetActive(true);
        GAHelper.LogEvent("Rate Us - later","Tapped");


    }
    /// <summary>
    /// Offline, the panel closes and the no-internet popup opens, leaving RateUsDone false. Online,
    /// RateUsDone is set before the store page opens, so ShowingRateUsPopup stops offering the
    /// panel.
    /// </summary>
    public void RateGame()
    {
        
        if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			rateUsPanel.SetActive(false);
			carCamera.SetActive(true);
            noInternetPopup.SetActive(true);
		} else {
			rateUsPanel.SetActive(false);
			RALVENIXGameConstants.RateUsDone = true;
			carCamera.SetActive(true);
			Application.OpenURL ("market://details?id=com.ralnovan.drivingpresidenttrump");

			GAHelper.LogEvent("Rate Us - Now", "Tapped");
		}
	}
    /// <summary>
    /// Offers the dearest car the player can now afford with coins, once per car, and only after a
    /// won level. The first pass finds the highest price among affordable cars that are not asset
    /// bundles and not yet unlocked. The second pass picks the first coin-unlockable car at exactly
    /// that price that is not the current car and whose popup flag is still false. Example: a
    /// balance of 5000 with locked prices 1000, 3000 and 6000 gives 3000.
    /// </summary>
    bool ShowingCarUnlockPoupup()
    {
       
        if (RALVENIXGameConstants.Level_win_lose == true)
        {
            Debug.Log("SortedDynamicCars " + CarDynamicData.carDynamicData.SortedDynamicCars.Count + " and Total " + totalCarsInResources);
            // Stays 0 when nothing is affordable. The second pass skips price 0, so no car can
            // match and the method returns false.
            int highestUnlockPrice = 0;


            // This pass does not check _UnlockByCoin. If the highest price belongs to a car the
            // second pass rejects, no popup shows unless a coin-unlockable car has the same price.
            for (int i = 0; i < totalCarsInResources; i++)
            {

                if (ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue)
                {
                    if (!CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
                    {
                        if (!CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsCarUnlocked)
                        {
                            if (!P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                            {
                                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue >= highestUnlockPrice)
                                {
                                    highestUnlockPrice = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue;

                                }
                            }
                        }
                    }
                }

            }
            Debug.Log("coinbalance " + ScoreManager.GetCoinBalance() + "highestUnlockPrice: " + highestUnlockPrice);
            for (int i = 0; i < totalCarsInResources; i++)
            {
                // Index i addresses both the sorted car list and the popup flag arrays, so their
                // orders must match.
                if (P31Prefs.GetString("CurrentCar") != CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._UnlockByCoin)
                    {

                        if (!CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
                        {

                            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue != 0)
                            {

                                if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                                {

                                    if (ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue)
                                    {
                                        if (!RALVENIXGameConstants.isCarUnlockPopUpShown[i])
                                        {
                                            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue == highestUnlockPrice)
                                            {
                                                //set share prefs for showing this car unlock that whole game
                                                _CarPopUpshown[i] = true;
                                                // Writing the whole array back after marking index i
                                                // stops this car from being offered again. The list
                                                // is cleared afterward, so a second call in the same
                                                // scene would find it empty.
                                                RALVENIXGameConstants.isCarUnlockPopUpShown = _CarPopUpshown.ToArray();
                                                PlayerPrefs.Save();
                                                _CarPopUpshown.Clear();
                                                // DriveNow reads this index to charge for and unlock
                                                // the same car.
                                                RALVENIXGameConstants.CarUnlockPopUpNumber = i;
                                                Debug.Log("index " + i + "Carpopupnumber " + RALVENIXGameConstants.CarUnlockPopUpNumber);
                                                carCoinsText.text = "You have enough coins to unlock this car";
                                                GarageCarCoinPromoPopup.SetActive(true);
                                                Debug.Log("UpsellCarName " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
                                                InstantiateCar(CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
                                                GAHelper.LogEvent("Upsell Popup - Shown", string.Format("DP : {0}", GameManager.gameManager.thisLevelNumber), CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName + "No " + RALVENIXGameConstants.CarUnlockPopUpNumber, 1L);
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        return false;
    }
    /// <summary>
    /// Spends coins on the car chosen by ShowingCarUnlockPoupup, so that popup must come first. The
    /// spend is labelled Bought when the purchased-coin balance alone covers the price, else
    /// Earned; for example, 2000 purchased coins against a 1500 price gives Bought. It deducts the
    /// price, marks the car unlocked and current, and clears the unlock blip. It then loads the
    /// next level, or LevelSelect when the next level number is 0.
    /// </summary>
    public void DriveNow()
    {
        string source = string.Empty;
        if (ScoreManager.GetCoinBalancePurchased() >= CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue)
        {
            source = "Bought";
        }
        else
        {
            source = "Earned";
        }
        // Relies on the balance still covering the price, as it did when the popup opened. The
        // stored value drops by exactly the car's _CoinValue.
        Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, Prime31.P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) - CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue);
                Prime31.P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName, true);
        Prime31.P31Prefs.SetString("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
        Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
        PlayerPrefs.Save();
		GAHelper.LogEvent("Spend Coins", "Car - "+source, "" + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue ,1L);
		GAHelper.LogEvent ("Coins spent levelwise", "DP : "+GameManager.gameManager.thisLevelNumber+" Garage "+CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName, "" + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue ,1L);
		GAHelper.LogEvent ("Unlock Car No: "+(RALVENIXGameConstants.CarUnlockPopUpNumber+1).ToString()+" Name: "+CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName,  "DP : "+GameManager.gameManager.thisLevelNumber.ToString()+" "+source+" Source Interim", "Coins : "+CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue.ToString (), 1L);

        RALVENIXGameConstants.CarUnlockBlip = false;
		if (GameManager.gameManager.nextLevelNumber != 0) {
			LevelDataManager.instance.LoadNextLevel (GameManager.gameManager.nextLevelNumber);
		} else {
			SceneManager.LoadScene("LevelSelect");
		}  
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Finds the first car in the unsorted list that is locked, coin-unlockable, not yet offered,
    /// and priced within priceRange above the balance (balance &gt;= price - range and balance &lt;
    /// price). Example: with price 5000 and range 1000, a balance of 4300 matches and needs 700
    /// more; 3900 or 5000 does not. The match is flagged 1 in the shown array so it is offered only
    /// once.
    /// </summary>
    bool CheckCarAvailableWithinRange()
	{	
		int[] shown = RALVENIXGameConstants.CarWithinRangePopupShownForCar;
		for (int i = 0; i < totalCarsInResources;i++) 
		{
			
			Debug.Log ("Car within range "+CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue);
			if(!CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked && CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin && shown[i] == 0 && ScoreManager.GetCoinBalance () >= CarDynamicData.carDynamicData.DynamicCars [i]._CoinValue - priceRange && ScoreManager.GetCoinBalance() < CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue) 
			{
				coinsRequiredToUnlockCar = CarDynamicData.carDynamicData.DynamicCars [i]._CoinValue - ScoreManager.GetCoinBalance();
				Debug.Log("Nearest Car "+CarDynamicData.carDynamicData.DynamicCars[i]._CarName+" coind req: "+CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue+" coin bal: "+ScoreManager.GetCoinBalance() +" price "+priceRange+" nearestCarAvailableNum: "+i);
				nearestCarAvailableNum = i;
				shown [i] = 1;
				// The marked array is assigned back through the shared property.
				RALVENIXGameConstants.CarWithinRangePopupShownForCar = shown;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the car found by CheckCarAvailableWithinRange, which must run first. Unlike
	/// InstantiateCar, this assumes the prefab has an Interior child.
	/// </summary>
	void ShowCarWithinRangePopup()
    {
		carWithinRangePopup.SetActive (true);
		string carName = string.Empty;
		carName = CarDynamicData.carDynamicData.DynamicCars[nearestCarAvailableNum]._CarName.ToString();
		GameObject carObj = Instantiate (Resources.Load ("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		carObj.transform.Find ("Interior").gameObject.SetActive (false);
		carObj.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
		SetCamera (carName);
		RALVENIXGameConstants.Last_Current_Index = nearestCarAvailableNum;
		// The caption rotates through the phrases with a persisted counter: show the current
		// index, then increment, wrapping to 0 after the sixth.
		carWithinRangeText.text = InterimScreenCarIAPText [RALVENIXGameConstants.InterimScreenCarIAPTextCount];
		RALVENIXGameConstants.InterimScreenCarIAPTextCount++;
		if (RALVENIXGameConstants.InterimScreenCarIAPTextCount >= InterimScreenCarIAPText.Length) {
			RALVENIXGameConstants.InterimScreenCarIAPTextCount = 0;
		}
    }

	/// <summary>
	/// Frames the preview by the car's type in the sorted list. BUS gets a farther camera and a
	/// field of view of 56; every other type gets 40. The name must exist in the sorted list.
	/// </summary>
	void SetCamera(string carName)
	{
		_DynamicCarProperties car = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == carName);
		string carType = car._CarType;
		Debug.Log ("carType " + carType);
		if (carType == "BUS") {
			carCamera.transform.position = new Vector3 (97.56f, 103.26f, 107.73f);
			carCamera.GetComponent<Camera> ().fieldOfView = 56f;
		} else {
			carCamera.transform.position = new Vector3 (98.08f, 103.1f, 107.89f);
			carCamera.GetComponent<Camera> ().fieldOfView = 40f;
		}

	}

	/// <summary>
	/// Steps through the persisted upsell order, where each entry is TYPE:name, acting only on the
	/// entry at InterimScreenUpsellOrderCounter. A shown entry advances the counter and breaks. A
	/// skipped entry sets nothingToShow and advances the counter; since the loop continues, the
	/// next index now matches, so skips fall through to the next entry in the same call. Example:
	/// counter 1 on IAP:essential with no-ads owned moves on to index 2 and shows that entry.
	/// </summary>
	void ShowComboUpsellPopupOrder()
	{
		Debug.Log ("ShowComboUpsellPopupOrder "+RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length);
		int carNum = 0;
		for (int i = 0; i < RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length; i++) {
			string popup = RALVENIXGameConstants.GetInterimScreenUpsellOrder [i];
			// token[1] is read for every entry, so each entry needs a colon.
			string[] token = popup.Split (new char[]{ ':' });
			if (i == RALVENIXGameConstants.InterimScreenUpsellOrderCounter) {
				// A CAR entry shows only while that car is locked and the combo, which unlocks all
				// cars, is not owned.
				if (token [0] == "CAR" && !PlayerPrefsX.GetBool ("CarIsUnlock_" + token [1]) && !RALVENIXGameConstants.ComboPurchased) {
					if (RALVENIXGameConstants.ComboPurchased == false) {
						Debug.Log ("curComboUpsellName CAR "+token[1]);
						IAPCarName = token [1];
						randomGarageCarPopup.SetActive (true);

						InstantiateCar (token[1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter ();
						// The garage number is looked up by name only for the analytics label.
						carNum = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == IAPCarName)._CarNumbInGarage;
						GAHelper.LogEvent ("Upsell Popup - Shown", string.Format ("DP : {0}", GameManager.gameManager.thisLevelNumber), popup + "No " +carNum , 1L);
						break;
					} else {
						nothingToShow = true;
						IncrementInterimScreenUpsellOrderCounter ();
					}
				} else if (token [0] == "IAP") {
					// IAP entries are logged as shown before the code checks whether their offer
					// applies.
					GAHelper.LogEvent ("Upsell Popup - Shown", string.Format ("DP : {0}", GameManager.gameManager.thisLevelNumber), popup , 1L);
					Debug.Log ("curComboUpsellName IAP "+token[1]);
					if (token [1] == "mustHave" && !RALVENIXGameConstants.ComboPurchased) {
						if (RALVENIXGameConstants.ComboPurchased == false) {
							comboPromoPopup.SetActive (true);
							storeComboName = token [1];
							ShowCorrectStorePopupImage (token [1]);
							SetComboTexts (token [1]);
							nothingToShow = false;
							IncrementInterimScreenUpsellOrderCounter ();
							break;
						} else {
							nothingToShow = true;
							IncrementInterimScreenUpsellOrderCounter ();
						}
					} else if (token [1] == "essential" && !RALVENIXGameConstants.ComboPurchased) {
						if (RALVENIXGameConstants.ComboPurchased == false) {
							if (RALVENIXGameConstants.NoAdsPurchased == false) {

								comboPromoPopup.SetActive (true);
								storeComboName = token [1];
								ShowCorrectStorePopupImage (token [1]);
								SetComboTexts (token [1]);

								nothingToShow = false;
								IncrementInterimScreenUpsellOrderCounter ();
								break;
							} else {
								nothingToShow = true;
								IncrementInterimScreenUpsellOrderCounter ();
							}
						} else {
							nothingToShow = true;
							IncrementInterimScreenUpsellOrderCounter ();
						}
					} else if (token [1] == "bestBuy" && !RALVENIXGameConstants.BestBuyPurchased) {
						comboPromoPopup.SetActive (true);
						storeComboName = token [1];
						ShowCorrectStorePopupImage (token [1]);
						SetComboTexts (token [1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter ();
						break;
					} else if (token [1] == "hotDeal") {
						comboPromoPopup.SetActive (true);
						storeComboName = token [1];
						ShowCorrectStorePopupImage (token [1]);
						SetComboTexts (token [1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter ();
						break;
					} else if (token [1] == "bargain") {
						comboPromoPopup.SetActive (true);
						storeComboName = token [1];
						ShowCorrectStorePopupImage (token [1]);
						SetComboTexts (token [1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter ();
						break;
					} else if (token [1] == "budget") {
						comboPromoPopup.SetActive (true);
						storeComboName = token [1];
						ShowCorrectStorePopupImage (token [1]);
						SetComboTexts (token [1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter ();
						break;
					} else {
						nothingToShow = true;
						IncrementInterimScreenUpsellOrderCounter ();
					}

				} else {
					nothingToShow = true;
					IncrementInterimScreenUpsellOrderCounter ();
				}
			}
		}

	}

	/// <summary>
	/// Advances the order counter. On passing the last entry it switches InterimOption to 3 and
	/// resets the counter to 0. If the pass ended on skips, IntrimScreenPopups runs again under
	/// option 3 before the reset, so the visit still gets a car or combo offer. The caller's loop
	/// then finds no later index equal to the reset counter.
	/// </summary>
	void IncrementInterimScreenUpsellOrderCounter()
	{
		RALVENIXGameConstants.InterimScreenUpsellOrderCounter++;
		if (RALVENIXGameConstants.InterimScreenUpsellOrderCounter >= RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length) {
			InterimOption = 3;
			if (nothingToShow) {
				IntrimScreenPopups ();
			}
			RALVENIXGameConstants.InterimScreenUpsellOrderCounter = 0;
		}
	}

	/// <summary>
	/// Shows the store combo at InterimScreenComboUpsellCounter in the persisted store order,
	/// stepping past offers already owned. It skips bestBuy when bought, essential when no-ads is
	/// owned and mustHave when the combo is owned, with nested checks on the entry that follows
	/// each skip. The shown offer then advances the counter once more.
	/// </summary>
	void ShowComboUpsellPopup()
	{
		Debug.Log ("InterimScreenComboUpsellCounter "+RALVENIXGameConstants.InterimScreenComboUpsellCounter.ToString());
		comboPromoPopup.SetActive (true);

			// IncrementComboCounter wraps after index 5, so the store order needs at least six
			// entries.
			storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
		if (storeComboName == "bestBuy" && RALVENIXGameConstants.BestBuyPurchased) { 
			IncrementComboCounter ();
			storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
		}
		if (storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased) {
			IncrementComboCounter ();
			storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			if (storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased) {
				IncrementComboCounter ();
				storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			}
			if (storeComboName == "bestBuy" && RALVENIXGameConstants.BestBuyPurchased) { 
				IncrementComboCounter ();
				storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			}
		}
		if (storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased) {
			IncrementComboCounter ();
			storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			if (storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased) {
				IncrementComboCounter ();
				storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			}
			if (storeComboName == "bestBuy" && RALVENIXGameConstants.BestBuyPurchased) { 
				IncrementComboCounter ();
				storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			}
		}

		// Image and text come from the same key, so the popup and its caption stay matched.
		ShowCorrectStorePopupImage (storeComboName);
		SetComboTexts (storeComboName);
		IncrementComboCounter ();


		GAHelper.LogEvent("Upsell Popup - Shown", string.Format("DP : {0}", GameManager.gameManager.thisLevelNumber), storeComboName, 1L);
	}
	/// <summary>
	/// Buys the product behind storeComboName after an internet check; offline, an alert shows and
	/// nothing is bought. essential and mustHave are non-consumable. The coin packs are consumable,
	/// and on success each adds its pack size to both the total and the purchased coin balance,
	/// then refreshes the balance text.
	/// </summary>
	public void BuyIAPInterimScreen()
	{
		if (storeComboName == "essential") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				IAP.purchaseNonconsumableProduct ("com.ralnovan.dpt.noads", ( didSucceed, error ) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dpt.noads");
						GAHelper.LogEvent("Get IAP essential","Tapped");
						GAHelper.LogEvent("Get IAP essential","Source" , "Store",1L);
						GAHelper.LogRichEvent("Get IAP essential");

						// The bracketed part is true for any error value (empty, null or not), so
						// only didSucceed decides between failure and success.
						if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error)))
						{
							Debug.Log("Purchase Error: " + error);
						}
						else
						{
							// Destroys the banner and the exit ad for the current device size,
							// then marks no-ads as owned.
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

							RALVENIXGameConstants.NoAdsPurchased = true;

							GAHelper.LogEvent("Buy IAP essential", "Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
							GAHelper.LogEvent("Buy IAP essential", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
							GAHelper.LogEvent("Buy IAP essential", "Source", "Interim Screen", 1L);
							GAHelper.LogEvent("Buy IAP essential", "Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
							GAHelper.LogRichEvent("Buy IAP essential");

							GAHelper.LogEvent("Buy In App Purchase","Tapped");

							// Disables the store button so the same product cannot be tapped again
							// on this screen.
							comboBtnText.text = "Purchased";
							storePurchaseBtn.interactable = false;

							// Hides the no-ads button on a GameOver component when one is loaded.
							if (FindObjectOfType<GameOver>() != null) {
								FindObjectOfType<GameOver>().NoAdsButton.SetActive(false);
							}
						}

					});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		} else if (storeComboName == "mustHave") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				IAP.purchaseNonconsumableProduct ("com.ralnovan.dpt.combo", ( didSucceed, error ) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dpt.combo");
						GAHelper.LogEvent("Get IAP must have","Tapped");
						GAHelper.LogEvent("Get IAP must have","Source" , "Store",1L);
						GAHelper.LogRichEvent("Get IAP must have");

						if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error)))
						{
							Debug.Log("Purchase Error: " + error);
						}
						else
						{
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

							// The combo also grants no-ads.
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

							GAHelper.LogEvent("Buy In App Purchase","Tapped");

							// Unlocks every car in memory and in prefs, clearing its IAP and coin
							// unlock routes. When a garage instance exists, its ReInit coroutine
							// is started once per car in this loop.
							for (int i=0; i<CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
								CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
								CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
								CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;

								//set share prefs for cars in every scene
								Prime31.P31Prefs.setBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars [i]._CarName, true);
								PlayerPrefs.Save();

								//reinit car
								if (BaseGarage._inst != null) {
									StartCoroutine (BaseGarage._inst.ReInit ());
								}

							}


							GAHelper.LogEvent("Buy IAP must have","Last played level", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1L);
							GAHelper.LogEvent("Buy IAP must have ","Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
							GAHelper.LogEvent("Buy IAP must have ","GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
							GAHelper.LogEvent("Buy IAP must have ","Source", "Interim Screen", 1L);
							GAHelper.LogEvent("Buy IAP must have ","Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
							GAHelper.LogRichEvent("Buy IAP must have ");

							comboBtnText.text = "Purchased";
							storePurchaseBtn.interactable = false;

							RALVENIXGameConstants.NoAdsPurchased = true;

							if (FindObjectOfType<GameOver>() != null) {
								FindObjectOfType<GameOver>().NoAdsButton.SetActive(false);
							}
							if (FindObjectOfType<GameOver>() != null) {
								FindObjectOfType<GameOver>().ComboButton.SetActive(false);
							}

						}


					});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}

		} else if (storeComboName == "budget") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent("Get IAP budget","Tapped");
				GAHelper.LogRichEvent("Get IAP budget");

				IAP.purchaseConsumableProduct ("com.ralnovan.dpt.coinpack1", (didSucceed, error) => {
					Debug.Log("Purchasing: com.ralnovan.dpt.coinpack1");
					if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error))) {
						Debug.Log ("Purchase Error: " + error);
					} else {
						GAHelper.LogEvent("Buy IAP budget","Last Unlocked Level", RALVENIXGameConstants.GetCurrentChapterFormattedString(), 1L);
						GAHelper.LogEvent("Buy IAP budget","Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP budget","GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
						GAHelper.LogEvent("Buy IAP budget","Source", "Interim Screen", 1L);
						GAHelper.LogEvent("Buy IAP budget","Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
						GAHelper.LogRichEvent("Buy IAP budget");

						GAHelper.LogEvent("Buy In App Purchase","Tapped");
						Debug.Log("Purchase Succeed");
						// Coins go to the total and, separately, to the purchased balance that
						// DriveNow uses to label spending as Bought.
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_1);
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_1);
						PlayerPrefs.Save ();
						coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();

						GAHelper.LogEvent ("Total Coins Earned", "IAP Packs", RALVENIXGameConstants.CoinPack_1.ToString (), 1L);
						GAHelper.LogEvent ("Coins Earned levelwise", "DP : " + GameManager.gameManager.thisLevelNumber + " IAP Packs " + storeComboName, "" + RALVENIXGameConstants.CoinPack_1.ToString (), 1L);
					}
				});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		} else if (storeComboName == "bargain") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent("Get IAP bargain","Tapped");
				GAHelper.LogRichEvent("Get IAP bargain");
				IAP.purchaseConsumableProduct ("com.ralnovan.dpt.coinpack2", (didSucceed, error) => {
					Debug.Log("Purchasing: com.ralnovan.dpt.coinpack2");
					if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error))) {
						Debug.Log ("Purchase Error: " + error);
					} else {
						Debug.Log ("Purchase Succeed");
						GAHelper.LogEvent("Buy IAP bargain","Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString(), 1L);
						GAHelper.LogEvent("Buy IAP bargain","Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP bargain","GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
						GAHelper.LogEvent("Buy IAP bargain","Source", "Interim Screen", 1L);
						GAHelper.LogEvent("Buy IAP bargain","Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
						GAHelper.LogRichEvent("Buy IAP bargain");
						GAHelper.LogEvent("Buy In App Purchase","Tapped");
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_2);
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_2);
						PlayerPrefs.Save ();
						coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
						GAHelper.LogEvent ("Total Coins Earned", "IAP Packs", RALVENIXGameConstants.CoinPack_2.ToString (), 1L);
						GAHelper.LogEvent ("Coins Earned levelwise", "DP : " + GameManager.gameManager.thisLevelNumber + " IAP Packs " + storeComboName, "" + RALVENIXGameConstants.CoinPack_2.ToString (), 1L);
					}
				});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		} else if (storeComboName == "hotDeal") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent("Get IAP hotDeal ","Tapped");
				GAHelper.LogRichEvent("Get IAP hotDeal ");
				IAP.purchaseConsumableProduct ("com.ralnovan.dpt.coinpack3", (didSucceed, error) => {
					Debug.Log("Purchasing: com.ralnovan.dpt.coinpack3");
					if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error))) {
						Debug.Log ("Purchase Error: " + error);
					} else {
						GAHelper.LogEvent("Buy IAP hotDeal","Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString(), 1L);
						GAHelper.LogEvent("Buy IAP hotDeal","Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP hotDeal ","GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
						GAHelper.LogEvent("Buy IAP hotDeal","Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP hotDeal","Source", "Interim Screen", 1L);
						GAHelper.LogRichEvent("Buy IAP hotDeal");
						GAHelper.LogEvent("Buy In App Purchase","Tapped");
						Debug.Log("Purchase Succeed");
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_3);
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_3);
						PlayerPrefs.Save ();
						coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
						GAHelper.LogEvent ("Total Coins Earned", "IAP Packs", RALVENIXGameConstants.CoinPack_3.ToString (), 1L);
						GAHelper.LogEvent ("Coins Earned levelwise", "DP : " + GameManager.gameManager.thisLevelNumber + " IAP Packs " + storeComboName, "" + RALVENIXGameConstants.CoinPack_3.ToString (), 1L);
					}
				});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		} else if (storeComboName == "bestBuy") {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent("Get IAP bestBuy","Tapped");
				GAHelper.LogRichEvent("Get IAP bestBuy ");

				IAP.purchaseConsumableProduct ("com.ralnovan.dpt.coinpack4", (didSucceed, error) => {
					Debug.Log("Purchasing: com.ralnovan.dpt.coinpack4");
					if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty(error))) {
						Debug.Log ("Purchase Error: " + error);
					} else {
						GAHelper.LogEvent("Buy IAP bestBuy","Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString(), 1L);
						GAHelper.LogEvent("Buy IAP bestBuy","Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP bestBuy","GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
						GAHelper.LogEvent("Buy IAP bestBuy","Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
						GAHelper.LogEvent("Buy IAP bestBuy","Source", "Interim Screen", 1L);
						GAHelper.LogRichEvent("Buy IAP bestBuy");
						GAHelper.LogEvent("Buy In App Purchase","Tapped");

						Debug.Log("Purchase Succeed");
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_4);
						// Marks bestBuy as bought so both upsell routines skip it from now on.
						RALVENIXGameConstants.BestBuyPurchased = true;
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_4);
						PlayerPrefs.Save ();
						coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
						GAHelper.LogEvent ("Total Coins Earned", "IAP Packs", RALVENIXGameConstants.CoinPack_4.ToString (), 1L);
						GAHelper.LogEvent ("Coins Earned levelwise", "DP : " + GameManager.gameManager.thisLevelNumber + " IAP Packs " + storeComboName, "" + RALVENIXGameConstants.CoinPack_4.ToString (), 1L);
					}
				});
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		}
	}

	/// <summary>
	/// Advances the store combo counter. Past 5 it wraps to 0 and sets InterimOption to 3, so only
	/// indexes 0 to 5 are used; for example, 5 becomes 6 and then 0.
	/// </summary>
	void IncrementComboCounter()
	{
		RALVENIXGameConstants.InterimScreenComboUpsellCounter++;
		if (RALVENIXGameConstants.InterimScreenComboUpsellCounter > 5) {
			InterimOption = 3;
			RALVENIXGameConstants.InterimScreenComboUpsellCounter = 0;
		}
	}

	/// <summary>
	/// Hides all combo images, then shows the one slot for the key. An unknown key leaves all of
	/// them hidden.
	/// </summary>
	void ShowCorrectStorePopupImage(string name)
	{
		for (int i = 0; i < comboPromoPopups.Length; i++) {
			comboPromoPopups [i].SetActive (false);
		}
		if (name == "essential") {
			comboPromoPopups [0].SetActive (true);
		} else if (name == "mustHave") {
			comboPromoPopups [5].SetActive (true);
		} else if (name == "budget") {
			comboPromoPopups [1].SetActive (true);
		} else if (name == "bargain") {
			comboPromoPopups [2].SetActive (true);
		} else if (name == "bestBuy") {
			comboPromoPopups [4].SetActive (true);
		} else if (name == "hotDeal") {
			comboPromoPopups [3].SetActive (true); 
		}

	}
	/// <summary>
	/// Coin pack captions format the pack size with group separators, for example 25000 as 25,000
	/// where the comma is the culture's separator. An unknown key changes no text.
	/// </summary>
	void SetComboTexts(string name)
	{		
		if (name == "essential") {
			comboInfoTexts [0].text = "Get rid of all ads!";
		} else if (name == "mustHave") {
			comboInfoTexts[5].text = "Buy All Cars and get rid of all ads!";
		} else if (name == "budget") {
			comboInfoTexts [1].text = string.Format ("Don’t miss out!\nBuy {0} coin pack.",RALVENIXGameConstants.CoinPack_1.ToString("#,##0"));
		} else if (name == "bargain") {
			comboInfoTexts [2].text = string.Format ("Don’t miss out!\nBuy {0} coin pack." ,RALVENIXGameConstants.CoinPack_2.ToString("#,##0"));
		} else if (name == "bestBuy") {
			comboInfoTexts [4].text = string.Format ("Don’t miss out!\nBuy {0} coin pack." ,RALVENIXGameConstants.CoinPack_4.ToString("#,##0"));
		} else if (name == "hotDeal") {
			comboInfoTexts [3].text = string.Format ("Don’t miss out!\nBuy {0} coin pack." ,RALVENIXGameConstants.CoinPack_3.ToString("#,##0"));
		}
	}
	/// <summary>
	/// Counts IAP-unlockable cars not yet unlocked in prefs. When none remain it sets InterimOption
	/// to 2, steering the next visit back to the ordered upsell list.
	/// </summary>
	bool IsRandomCarAvailable()
	{

		int availableCarsNum = 0;
		for (int i = 0; i < totalCarsInResources; i++) 
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._UnlockByIAP) 
			{
				if(!Prime31.P31Prefs.getBool("CarIsUnlock_"+CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
				
					availableCarsNum++;
			}
		}

		if(availableCarsNum>0)
		{
			return true;
		}
		else
		{
			InterimOption = 2;
			return false;
		}
	}

	/// <summary>
	/// Walks the persisted garage order from InterimScreenGarageCarCounter up to position 20, where
	/// each entry is a 1-based car number. It shows the first IAP car still locked and advances the
	/// counter past it. Each skipped position also advances the counter; past 20 the counter resets
	/// to 0 and the method falls back to the first locked IAP car among sorted indexes 0 to
	/// totalCarsInResources - 11.
	/// </summary>
	void ShowRandomGarageCars()
	{
		randomGarageCarPopup.SetActive (true);

		for (int i = RALVENIXGameConstants.InterimScreenGarageCarCounter; i <= 20; i++) {
			int carNum = RALVENIXGameConstants.GetInterimScreenGarageOrder (i);
			// carNum - 1 turns the 1-based number into a list index, so order entries must be 1 or
			// more.
			if (CarDynamicData.carDynamicData.SortedDynamicCars [carNum - 1]._UnlockByIAP) {
				if(!Prime31.P31Prefs.getBool("CarIsUnlock_"+CarDynamicData.carDynamicData.SortedDynamicCars[carNum - 1]._CarName))
				{
					Debug.Log("Interim garage counter "+RALVENIXGameConstants.InterimScreenGarageCarCounter);
					string carName = string.Empty;
					Debug.Log ("Cars name i "+CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
					carName = CarDynamicData.carDynamicData.SortedDynamicCars[carNum - 1]._CarName;
					Debug.Log("Cars name "+carName);
					Debug.Log("Car popup random - "+carName+" Purchased - "+CarDynamicData.carDynamicData.SortedDynamicCars[carNum - 1]._IsCarUnlocked);

					InstantiateCar (carName);

					RALVENIXGameConstants.Last_Current_Index = carNum - 1;
					RALVENIXGameConstants.InterimScreenGarageCarCounter++;
					// Wraps after 20, so positions 0 to 20 form the cycle.
					if (RALVENIXGameConstants.InterimScreenGarageCarCounter > 20) {
						RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
					}
					GAHelper.LogEvent ("Upsell Popup - Shown", string.Format ("DP : {0}", GameManager.gameManager.thisLevelNumber), string.Format ("IAP Car Name {0} : {1}",CarDynamicData.carDynamicData.SortedDynamicCars [carNum - 1]._CarName,CarDynamicData.carDynamicData.SortedDynamicCars [carNum - 1]._CarNumbInGarage), 1L);
					return;
				}
			}
			RALVENIXGameConstants.InterimScreenGarageCarCounter++;
			if (RALVENIXGameConstants.InterimScreenGarageCarCounter > 20) {
				RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
				Debug.Log("Interim garage counter 2"+RALVENIXGameConstants.InterimScreenGarageCarCounter);
				// With totalCarsInResources at 45, j runs from 0 to 34.
				for (int j = 0; j <= (totalCarsInResources-11); j++) {
					if(!Prime31.P31Prefs.getBool("CarIsUnlock_"+CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName))
					{
						if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._UnlockByIAP) {
							InstantiateCar (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName);
							
							RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarNumbInGarage - 1;
							RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
							GAHelper.LogEvent ("Upsell Popup - Shown", string.Format ("DP : {0}", GameManager.gameManager.thisLevelNumber), string.Format ("IAP Car Name {0}:{1}",CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.Last_Current_Index-1]._CarName,CarDynamicData.carDynamicData.SortedDynamicCars [carNum - 1]._CarNumbInGarage), 1L);
							Debug.Log("Interim garage counter 3"+RALVENIXGameConstants.InterimScreenGarageCarCounter);
							return;
						}
					}

				}
				
			}
			Debug.Log("Interim garage counter 4"+RALVENIXGameConstants.InterimScreenGarageCarCounter);
		}

	}

	/// <summary>
	/// Buys the car named by IAPCarName, which ShowComboUpsellPopupOrder sets, so that popup must
	/// have opened first. Analytics go out on every tap. The purchase starts only when online and
	/// the car is IAP-unlockable with an IAP id. On success the car is unlocked and made current in
	/// prefs, and the popup button is disabled.
	/// </summary>
	public void IAPPurchaseButton()
	{
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == IAPCarName);
		GAHelper.LogEvent("Upsell Popup - Tap", string.Format ("{0} : {1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), "Car Name "+ IAPCarName, 1L);
		GAHelper.LogEvent ("Get Car " + chosenCar._CarNumbInGarage.ToString () + " " + chosenCar._CarName, "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
		// Needs a Cars component in the loaded scenes to report the current car name.
		GAHelper.LogEvent ("Get Car " + chosenCar._CarNumbInGarage.ToString () + " " + chosenCar._CarName, "Car Name", FindObjectOfType<Cars> ().carName, 1L);
		GAHelper.LogEvent ("Get Car " + chosenCar._CarNumbInGarage.ToString () + " " + chosenCar._CarName, "AID", PlayerPrefs.GetString ("adid", ""), 1L);
		GAHelper.LogRichEvent ("Get Car " + chosenCar._CarNumbInGarage.ToString () + " " + chosenCar._CarName);
		GAHelper.LogEvent ("Get Car " + chosenCar._CarNumbInGarage.ToString () + " " + chosenCar._CarName, "Source", "Upsell Popup", 1L);
        
        if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (chosenCar._UnlockByIAP && chosenCar._IAP_id != null) {
				IAP.purchaseNonconsumableProduct (chosenCar._IAP_id, ( didSucceed, error ) =>
					{
						if (!didSucceed)
						{
							Debug.Log("purchase error: "+ error);
						}
						else
						{
							//set share prefs for cars in every scene
							Prime31.P31Prefs.setBool("CarIsUnlock_"+chosenCar._CarName, true);
							Prime31.P31Prefs.SetString("CurrentCar", chosenCar._CarName);
							PlayerPrefs.Save();
							GAHelper.LogEvent("Unlock Car - Cumulative","Tapped");
							Debug.Log("purchased car"+chosenCar._IAP_id);
							GAHelper.LogEvent("Buy Car - Cumulative","Tapped");
							GAHelper.LogEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName, "Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1L);
							GAHelper.LogEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName, "Session - "+RALVENIXGameConstants.SessionCounter.ToString(), "Days - "+DateMaster.instance.returnDays().ToString(), 1L);
							GAHelper.LogRichEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName);
							GAHelper.LogEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName, "Source", "Upsell Popup", 1L);
							GAHelper.LogEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName, "Car Name", ""+chosenCar._CarName, 1L);
							GAHelper.LogEvent("Buy Car "+chosenCar._CarNumbInGarage.ToString()+ " "+chosenCar._CarName, "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1L);
                            randomPopupBtnText.text = "PURCHASED";
                            randomPopupBtn.enabled = false;
							GAHelper.LogEvent("Buy In App Purchase","Tapped");

						}
					});
			}
		} else {
			Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Loads the named car prefab from Resources/CarsPrefab at the spawn point, hides its Interior
	/// child when present, shrinks it to 0.3 scale and frames it with SetCamera. The name must
	/// match both a prefab and an entry in the sorted list.
	/// </summary>
	void InstantiateCar(string carName)
	{
		GameObject carObj = Instantiate (Resources.Load ("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		string carPrice = GetCarPrice (carName);

		randomCarPromoText.text = "Rule the roads with this \nsuper car!";
		Transform interior = carObj.transform.Find ("Interior");
		if (interior != null) {
			interior.gameObject.SetActive (false);
		}

		carObj.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
		SetCamera (carName);
	}

	string GetCarPrice(string name)
	{
		switch (name) 
		{
		case "Dodge_Charger":
			break;
		case "GMC_Yukov":
			break;
		case "Jaguar_XJ_220":
			break;
		case "Jeep_Compass":
			break;
		case "Lamborghini_PoliceCar":
			break;
		case "Mclaren_MP4":
			break;
		}
		return "$0.99";
	}

	/// <summary>
	/// Taps within the first 3 seconds after scene load are ignored. Otherwise the static flags and
	/// the source are set before the Garage scene replaces this one.
	/// </summary>
	public void OpenGarage(bool comingFromPopup)
	{
		if (Time.timeSinceLevelLoad > 3) {
			comingFromInterimScreenPopup = comingFromPopup;
			GarageFromInterimScreen = true;
			RALVENIXGameConstants.GarageFromLevelEnd = true;
			RALVENIXGameConstants.garageComingFrom = "Interim Screen";
			GAHelper.LogEvent("Open Garage","Source", RALVENIXGameConstants.garageComingFrom, 1L);

			SceneManager.LoadScene ("Garage");
		}
	}

	public void OpenStore()
	{
		RALVENIXGameConstants.storeComingFrom = "Interim Screen";
		// Additive loading keeps this screen alive under the store.
		SceneManager.LoadScene ("Store",LoadSceneMode.Additive);
	}

	public void LogStoreIAPUpsellEvent()
	{
		GAHelper.LogEvent ("Upsell Popup - Tap", string.Format ("{0} : {1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1L);
	}

	public void LogCarWithinRangeEvent(){
	}

	/// <summary>
	/// Names the car at Last_Current_Index in the sorted list, so a car popup must set that index
	/// first.
	/// </summary>
	public void LogRandomCarUpsellEvent(){
		GAHelper.LogEvent ("Upsell Popup - Tap", string.Format ("{0} : {1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), "Car Name "+ CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName, 1L);
	}
	public void ShowEndScreen() {
		SceneManager.LoadScene ("GameOver");
	}
	/// <summary>
	/// In mode 0 the restart is tagged as a replay from this screen. Free drive skips the restart,
	/// and an interstitial check follows in every case.
	/// </summary>
	public void Replay() {
		if ((int)RALVENIXGameConstants.gameModePF == 0) {
			RALVENIXGameConstants.isReplay = true;
			RALVENIXGameConstants.replayComingFrom = "Interim Screen";
		}

		if (RALVENIXGameConstants.isPlayingFreeDrive) {
		} else {
			LevelDataManager.instance.RestartLevel (GameManager.gameManager.thisLevelNumber.ToString());
		}
		RALVENIXAdHelper.CheckForInterstitial ();
	}

	/// <summary>
	/// Persisted popup state read and written through PlayerPrefs on every access, with each set
	/// saved at once. A fresh install reads 2, so the first rotating visit uses the ordered upsell
	/// list.
	/// </summary>
	static int InterimOption {
		get {
			return PlayerPrefs.GetInt ("InterimOption", 2);
		}
		set {
			PlayerPrefs.SetInt ("InterimOption", value);
			PlayerPrefs.Save ();
		}
	}


	/// <summary>
	/// Star objects show only on a win, but their sprites and the caption are set from
	/// currentStarCount either way. Each later check overrides the earlier one; for example, 2
	/// stars gives GREAT! with two stars lit. With 0 stars the caption and sprites are left
	/// untouched.
	/// </summary>
	void SetStars(){
		if (RALVENIXGameConstants.Level_win_lose) {
			star [0].SetActive (true);
			star [1].SetActive (true);
			star [2].SetActive (true);
		} else {
			star [0].SetActive (false);
			star [1].SetActive (false);
			star [2].SetActive (false);
	}
		if (RALVENIXGameConstants.currentStarCount >= 1) {
			captionText.text = "GOOD JOB!";
			star [0].GetComponent<Image> ().sprite = StarON;
			star [1].GetComponent<Image> ().sprite = StarOff; 
			star [2].GetComponent<Image> ().sprite = StarOff;
		}
		if (RALVENIXGameConstants.currentStarCount >= 2) {
			captionText.text = "GREAT!";
			star [0].GetComponent<Image> ().sprite = StarON;
			star [1].GetComponent<Image> ().sprite = StarON;
			star [2].GetComponent<Image> ().sprite = StarOff;
		}
		if (RALVENIXGameConstants.currentStarCount >= 3) {
            captionText.text = "SUPERB!";
			star [0].GetComponent<Image> ().sprite = StarON;
			star [1].GetComponent<Image> ().sprite = StarON; 
			star [2].GetComponent<Image> ().sprite = StarON;
		}

		string winLose = string.Empty;
		if (RALVENIXGameConstants.Level_win_lose) {
			winLose = "win";
		}
	}
	/// <summary>
	/// Like OpenGarage, ignores taps in the first 3 seconds. The car camera is switched off while
	/// the feedback panel is open.
	/// </summary>
	public void FeedbackButton(){
		if (Time.timeSinceLevelLoad > 3) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				GAHelper.LogEvent("Open Feedback","Tapped");
				feedbackPanel.SetActive(true);
				carCamera.SetActive(false);
			} else {
				Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			}
		}
	}
	/// <summary>
	/// Reuses the daily reward interface if one is already loaded by reactivating its canvas;
	/// otherwise loads the DailyReward scene additively. The free-gift flag is set in both cases.
	/// </summary>
	public void DailyRewardButton()
	{
		GAHelper.LogEvent("Select Daily Reward","Source" , "Interim Screen", 1L);
		MoPub.showBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
		RALVENIXGameConstants.isRewardedScreenOpen = true;
		if (FindObjectOfType<NiobiumStudios.DailyRewardsInterface>() == null) {
			
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
			SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive); 
			
		} else {
			FindObjectOfType<NiobiumStudios.DailyRewardsInterface>().canvas.gameObject.SetActive(true);
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
		}
	}

	bool ShouldShowChapterUnlockPopup()
	{
		return false;
	}

	void ShowChapterUnlockPopup()
	{
	}

	/// <summary>
	/// Keys night, challenge and free map to popup slots 0, 1 and 2. Any other key hides nothing,
	/// but the car camera comes back on regardless.
	/// </summary>
	public void ChapterUnlockPopupLater()
	{
		if (chapterToUnlock == "night") {
			enoughCoinsUnlockChapterPopup [0].SetActive (false);
		} else if (chapterToUnlock == "challenge") {
			enoughCoinsUnlockChapterPopup [1].SetActive (false);
		} else if (chapterToUnlock == "free") {
			enoughCoinsUnlockChapterPopup [2].SetActive (false);
		} 
		carCamera.SetActive (true);
	}
	public void ChapterUnlockPopupDriveNow()	{
		
	}

	/// <summary>
	/// Runs every frame. The blip is only ever turned off here, never on. The back key closes the
	/// rate-us panel, which restores the car camera, and the no-internet popup.
	/// </summary>
	void Update()
	{
		

		if (!RALVENIXGameConstants.isRewardAvailable) {
			dailyRewardBlip.SetActive (false);
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (rateUsPanel.activeInHierarchy) {
				RateUsPopupLater ();
			}
            if (noInternetPopup.activeInHierarchy)
            {
                noInternetPopup.SetActive(false);
            }
		}
	}

	/// <summary>
	/// Turns the main camera object off and straight back on in one call, which makes Unity run its
	/// components' disable and enable callbacks.
	/// </summary>
	void HandleDailyRewardsClaim ()
	{
		mainCamera.SetActive (false);
		mainCamera.SetActive (true);
	}

	/// <summary>
	/// Maps a mode name to a level-select scene. License and Academy also set the game state to
	/// level select, and an unknown mode does nothing.
	/// </summary>
	void OpenChapter(string mode)
	{
		if (mode == "License") {
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			SceneManager.LoadScene ("LevelSelectLicenseTest");
		} else if (mode == "Academy") {
			GAHelper.LogEvent ("Select Academy", "Tapped");
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			SceneManager.LoadScene ("LevelSelect");
		} else if (mode == "FreeDrive") {
			SceneManager.LoadScene ("LevelSelectFreeDrive");
		}
	}

}
