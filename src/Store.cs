/*
 * Drives the in-game store screen. It arranges six offer panels, fills price and coin labels,
 * starts in-app purchases and credits their results, and sends the player to other scenes.
 * Enabling the component raises static flags in RALVENIXGameConstants, and BackButton later reads
 * them to choose between unloading the store and loading the level select scene. Each purchase
 * method checks reachability, logs a tap, then requests the product; its callback logs analytics,
 * grants coins or flags and refreshes labels. Update re-reads the shared purchase flags every
 * frame, so a flag set elsewhere reaches the buttons within one frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;
using NiobiumStudios;

public class Store : MonoBehaviour {

	/// <summary>
	/// Static handle to the first Store that gets enabled; OnEnable assigns it only while it is
	/// null, so later instances leave it pointing at the first one.
	/// </summary>
	public static Store _store;

	//Text Panel:

	public Text rewardedCoinPack, coinPack_1,
	coinPack_2, coinPack_3, coinPack_4, 
	LocalizedNoAds, LocalizedCoinPack1, LocalizedCoinPack2, LocalizedCoinPack3, LocalizedCoinPack4,
	localizedCombo;

	/// <summary>
	/// Switched on or off by Update every frame to match RALVENIXGameConstants.CarUnlockBlip.
	/// </summary>
	public GameObject CarUnlockBlip;

	public Text TotalCoins;

	public Image CarOnGarageBtn;

	public Button ComboButton, NoAdsButton;

	public GameObject freeCoinAddedPanel;

	public Text freeCoinsText;

	public GameObject dailyRewardButton;

	/// <summary>
	/// Offer panels that Start rearranges; together with originalPositions they form a six-slot
	/// layout.
	/// </summary>
	public RectTransform essential;
	public RectTransform budget;
	public RectTransform bargain;
	public RectTransform hotDeal;
	public RectTransform bestBuy;
	public RectTransform mustHave;

	/// <summary>
	/// Slot table filled in Start in the order essential, budget, bargain, hotDeal, bestBuy,
	/// mustHave, so index 0 is essential's authored position and index 5 is mustHave's.
	/// </summary>
	private Vector2[] originalPositions;

	/// <summary>
	/// Runs every time the object is enabled, not just once, so StoreAccessCounter counts each
	/// opening of the store.
	/// </summary>
	void OnEnable()
	{
		if (_store == null)
		{
			_store = this;
		}

		RALVENIXGameConstants.isStoreLoaded = true;
		RALVENIXGameConstants.StoreAccessCounter++;

		// Records whichever scene is active when the store becomes enabled; GarageBtn overwrites
		// the same field just before leaving.
		RALVENIXGameConstants.storePreviousScene = SceneManager.GetActiveScene().name;
	}

	void OnDisable()
	{
		// Clearing the flag here makes BackButton take its LevelSelect branch unless an enabled
		// Store has set it again.
		RALVENIXGameConstants.isStoreLoaded = false;
	}

	// Use this for initialization
	void Start () 
	{
		// Unity's implicit bool check skips the restore when the helper instance is null or
		// destroyed.
		if(G2WIAPHelper.instance)
			G2WIAPHelper.instance.RestorePurchases();

		
		// GetInt returns 0 for a missing key, so the button stays visible on a fresh install; it
		// hides from day 30 onward, or whenever the device reports no network at all.
		if(PlayerPrefs.GetInt("currentDay") > 29 || Application.internetReachability == NetworkReachability.NotReachable)
		{
			dailyRewardButton.SetActive(false);
		}
			
		MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,false);
			
		print("is store loaded: " + RALVENIXGameConstants.isStoreLoaded);

		// All six positions are read in one initializer before any panel moves; moving a panel
		// first would let a later read pick up an already shifted position.
		originalPositions = new Vector2[6]{essential.anchoredPosition, budget.anchoredPosition, bargain.anchoredPosition, hotDeal.anchoredPosition, bestBuy.anchoredPosition, mustHave.anchoredPosition};
		// Each saved value indexes originalPositions and must stay within 0 to 5, or the lookup
		// throws. With no saved keys, budget takes bestBuy's authored slot (4), bestBuy takes
		// budget's (1), mustHave essential's (0), hotDeal bargain's (2), essential mustHave's (5)
		// and bargain hotDeal's (3).
		budget.anchoredPosition = originalPositions[PlayerPrefs.GetInt("budget",4)];
		bestBuy.anchoredPosition = originalPositions[PlayerPrefs.GetInt("bestBuy",1)];
		mustHave.anchoredPosition = originalPositions[PlayerPrefs.GetInt("mustHave",0)];
		hotDeal.anchoredPosition = originalPositions[PlayerPrefs.GetInt("hotDeal",2)];
		essential.anchoredPosition = originalPositions[PlayerPrefs.GetInt("essential",5)];
		bargain.anchoredPosition = originalPositions[PlayerPrefs.GetInt("bargain",3)];
			
		// Random.Range with int arguments excludes the upper bound, so the name is one of "1" to
		// "5", and a texture of that name must exist in a Resources folder.
		CarOnGarageBtn.sprite = GetSpriteFromResources((Random.Range(1, 6).ToString()));


		//changing total coins to display
		TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

		rewardedCoinPack.text = RALVENIXGameConstants.RewardVideo_Coins.ToString();
		LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;

		coinPack_1.text = RALVENIXGameConstants.CoinPack_1.ToString();
		coinPack_2.text = RALVENIXGameConstants.CoinPack_2.ToString();
		coinPack_3.text = RALVENIXGameConstants.CoinPack_3.ToString();
		coinPack_4.text = RALVENIXGameConstants.CoinPack_4.ToString();

		LocalizedCoinPack1.text = RALVENIXGameConstants.Coin_Pack_1_IAP;
		LocalizedCoinPack2.text = RALVENIXGameConstants.Coin_Pack_2_IAP;
		LocalizedCoinPack3.text = RALVENIXGameConstants.Coin_Pack_3_IAP;
		LocalizedCoinPack4.text = RALVENIXGameConstants.Coin_Pack_4_IAP;

		// The combo block below runs after this one, so in Start an owned combo also shows the
		// no-ads button as purchased even when NoAdsPurchased is false.
		if(RALVENIXGameConstants.NoAdsPurchased)
		{
			LocalizedNoAds.text = "Purchased";
			NoAdsButton.interactable = false;

		}

		else
		{
			LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
			NoAdsButton.interactable = true;

		}

		if(RALVENIXGameConstants.ComboPurchased)
		{
			localizedCombo.text = "Purchased";
			ComboButton.interactable = false;
			LocalizedNoAds.text = "Purchased";
			NoAdsButton.interactable = false;
		}

		else
		{
			localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
			ComboButton.interactable = true;
		}

		// For example, a RewardVideo_Coins of 50 yields "You earned 50 Coins.".
		freeCoinsText.text = "You earned " + RALVENIXGameConstants.RewardVideo_Coins.ToString() + " Coins.";
		
	}


	public void WatchVideoBtn()
	{
		// The flag is raised before the ad is requested, so it is already set whenever the
		// rewarded video's result is handled.
		RALVENIXGameConstants.isRewardFromStore = true;

		RALVENIXAdHelper.ShowRewardedVideo();
	}

	public void BuyNoAds()
	{

        // Only the NotReachable state is refused; carrier data and local network both let the
        // purchase go ahead.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            // The tap is logged before the purchase is requested, so it counts whether or not the
            // purchase completes.
            GAHelper.LogEvent("Get IAP essential","Tapped");

            GAHelper.LogRichEvent("Get IAP essential");


            // Non-consumable product; the lambda runs when the store reports the result, with
            // didSucceed false and error filled when it fails.
            IAP.purchaseNonconsumableProduct("com.ralnovan.dpt.noads", (didSucceed, error) =>

            {
                // Logged inside the callback, so it appears after the result arrives rather than
                // when the request is sent.
                Debug.Log("Purchasing: com.ralnovan.dpt.noads");

                if (didSucceed)
                {
					
					// These events read game counters at the moment of success;
					// DateMaster.instance must exist or the day lookup throws before the grant
					// below runs.
					GAHelper.LogEvent("Buy IAP essential","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP essential","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP essential","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP essential","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP essential","Source","Store");

					GAHelper.LogRichEvent("Buy IAP essential");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");
			
					LocalizedNoAds.text = "Purchased";
					NoAdsButton.interactable = false;

					// Only the in-memory static flag is set here; Start and Update read it to keep
					// the button disabled while the store is open.
					RALVENIXGameConstants.NoAdsPurchased = true;
							

					// Both the regular banner and the exit ad are destroyed, picking phone or
					// tablet IDs the same way Start picked the banner to show.
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
						
                }
                else
                {
                    Debug.Log("Purchase Error: " + error);
                }

            });
        }
        else
        {
            // Offline taps only show this native Android alert; nothing is logged and no purchase
            // is requested.
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }


	}

	//purchase coin pack 1
	public void BuyCoinPack_1()
	{

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
		
			
			GAHelper.LogEvent("Get IAP budget","Tapped");

			GAHelper.LogRichEvent("Get IAP budget");

        	
			// Consumable product, so it can be bought repeatedly and each success adds the pack
			// again.
			IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack1", (didSucceed, error) =>
            {
				Debug.Log("Purchasing: com.ralnovan.dpt.coinpack1");

                if (didSucceed)
                {

					// Coin Balance is logged before the credit below, so it reports the balance
					// from before the purchase.
					GAHelper.LogEvent("Buy IAP budget","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP budget","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP budget","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP budget","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP budget","Source","Store");

					GAHelper.LogRichEvent("Buy IAP budget");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");

					Debug.Log("Purchase Succeed");
					
					// The new balance is the current balance plus the pack size: with 200 coins
					// and a CoinPack_1 of 500, 700 is written. The purchased-coins total rises by
					// the same amount, and PlayerPrefs.Save then writes preferences to disk.
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_1);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_1);
					PlayerPrefs.Save();
					
					// Re-reads the balance through ScoreManager instead of reusing the sum just
					// computed.
					TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

					GAHelper.LogEvent("Total Coins Earned","IAP Packs",RALVENIXGameConstants.CoinPack_1.ToString());

                }
                else
                {
                    Debug.Log("Purchase Error: " + error);
                }
                
            });
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
	}

	//purchase coin pack 2
	public void BuyCoinPack_2()
	{

       if (Application.internetReachability != NetworkReachability.NotReachable)
        {

			GAHelper.LogEvent("Get IAP bargain","Tapped");

			GAHelper.LogRichEvent("Get IAP bargain");


            // Same flow as BuyCoinPack_1, using CoinPack_2 and the bargain event names.
            IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack2", (didSucceed, error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.dpt.coinpack2");

                if (didSucceed)
                {
    				Debug.Log("Purchase Succeed");

					GAHelper.LogEvent("Buy IAP bargain","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP bargain","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP bargain","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP bargain","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP bargain","Source","Store");

					GAHelper.LogRichEvent("Buy IAP bargain");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");

					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_2);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_2);
					PlayerPrefs.Save();
					
					TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

					GAHelper.LogEvent("Total Coins Earned","IAP Packs",RALVENIXGameConstants.CoinPack_2.ToString());

                }
                else
                {
                    Debug.Log("Purchase Error: " + error);
                }
                

            });
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }


	}

	//purchase coin pack 3
	public void BuyCoinPack_3()
	{

		if (Application.internetReachability != NetworkReachability.NotReachable)
        {
			GAHelper.LogEvent("Get IAP hot deal","Tapped");

			GAHelper.LogRichEvent("Get IAP  hot deal");

        
			// Same flow as the other coin packs, using CoinPack_3 and the hot deal event names.
			IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack3", (didSucceed, error) =>
			{
				Debug.Log("Purchasing: com.ralnovan.dpt.coinpack3");

				if (didSucceed)
				{
					GAHelper.LogEvent("Buy IAP  hot deal","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP  hot deal","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP  hot deal","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP  hot deal","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP  hot deal","Source","Store");

					GAHelper.LogRichEvent("Buy IAP  hot deal");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");

					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_3);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_3);
					PlayerPrefs.Save();

					TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

					GAHelper.LogEvent("Total Coins Earned","IAP Packs",RALVENIXGameConstants.CoinPack_3.ToString());
				}
				else
				{
					Debug.Log("Purchase Error: " + error);
				}
				
			});
		}
		else
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	public void BuyCoinPack_4()
	{

		if (Application.internetReachability != NetworkReachability.NotReachable)
        {

			GAHelper.LogEvent("Get IAP best buy","Tapped");

			GAHelper.LogRichEvent("Get IAP best buy");

        
			// Same credit path, using CoinPack_4 and the best buy event names.
			IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack4", (didSucceed, error) =>
			{
				Debug.Log("Purchasing: com.ralnovan.dpt.coinpack4");

				if (didSucceed)
				{
					GAHelper.LogEvent("Buy IAP best buy","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP best buy","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP best buy","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP best buy","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP best buy","Source","Store");

					GAHelper.LogRichEvent("Buy IAP best buy");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");

					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_4);
					P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_4);
					PlayerPrefs.Save();
				
					
					// Besides the coins, this pack alone sets BestBuyPurchased, a shared flag that
					// this class never reads.
					RALVENIXGameConstants.BestBuyPurchased = true;

					TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

					GAHelper.LogEvent("Total Coins Earned","IAP Packs",RALVENIXGameConstants.CoinPack_4.ToString());

				}
				else
				{
					Debug.Log("Purchase Error: " + error);
				}
				
			});
		}
		else
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}


	public void IAP_Combo()
	{

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

			GAHelper.LogEvent("Get IAP must have","Tapped");

			GAHelper.LogRichEvent("Get IAP must have");

            
			// Non-consumable bundle that applies the no-ads effects and also unlocks every car.
			IAP.purchaseNonconsumableProduct("com.ralnovan.dpt.combo", (didSucceed, error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.dpt.combo");

                if (didSucceed)
                {
					GAHelper.LogEvent("Buy IAP must have","GamePlayCount",RALVENIXGameConstants.GamePlayCounter.ToString());

					//Logging current Level
					GAHelper.LogEvent("Buy IAP must have","Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel);

					//Logging Current Coin Balance
					GAHelper.LogEvent("Buy IAP must have","Coin Balance",ScoreManager.GetCoinBalance().ToString());

					//Logging Session Number & Day
					GAHelper.LogEvent("Buy IAP must have","SessionNumber "+RALVENIXGameConstants.SessionCounter.ToString(),"Day "+DateMaster.instance.returnDays().ToString());

					GAHelper.LogEvent("Buy IAP must have","Source","Store");

					GAHelper.LogRichEvent("Buy IAP must have");

					GAHelper.LogEvent("Buy In App Purchase","Tapped");

					// Same banner teardown as BuyNoAds; both purchase flags are then set so Start
					// and Update keep both buttons disabled.
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					ComboButton.interactable = false;
					localizedCombo.text = "Purchased";
					RALVENIXGameConstants.ComboPurchased = true;
					LocalizedNoAds.text = "Purchased";
					NoAdsButton.interactable = false;
					RALVENIXGameConstants.NoAdsPurchased = true;


					// Each car is marked unlocked, its unlock-method flags are cleared, and the
					// unlock is stored under "CarIsUnlock_" plus the car name; an empty
					// DynamicCars array leaves the loop doing nothing.
					for(int i=0; i<CarDynamicData.carDynamicData.DynamicCars.Length; i++)
					{
						CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
						CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
						CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
						P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName, true);
						// Save runs once per car, so each unlock reaches disk as soon as it is
						// written.
						PlayerPrefs.Save();

						if (BaseGarage._inst != null)
						{
							// Started inside the loop, so an open garage gets one ReInit per car;
							// the coroutine runs on this Store, so Unity stops it if the Store's
							// object is disabled or destroyed.
							StartCoroutine(BaseGarage._inst.ReInit());
						}
					}
						


                }
                else
                {
                    Debug.Log("Purchase Error: " + error);
                }
                
            });
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }


	}


	// Update is called once per frame
	void Update () 
	{

		// Runs every frame while the store is enabled, so the blip and coin label follow shared
		// state without any event wiring.
		if(RALVENIXGameConstants.CarUnlockBlip)
		{
			CarUnlockBlip.SetActive(true);
		}

		else
		{
			CarUnlockBlip.SetActive(false);
		}

		//changing total coins to display
		TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

		// The no-ads block below runs last, so NoAdsPurchased alone decides the no-ads button's
		// final state each frame; the no-ads assignments in this block are overwritten before the
		// frame is drawn.
		if(RALVENIXGameConstants.ComboPurchased)
		{
			localizedCombo.text = "Purchased";
			ComboButton.interactable = false;
			LocalizedNoAds.text = "Purchased";
			NoAdsButton.interactable = false;
		}

		else
		{
			localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
			ComboButton.interactable = true;
			LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
			NoAdsButton.interactable = true;
		}

		if(RALVENIXGameConstants.NoAdsPurchased)
		{
			LocalizedNoAds.text = "Purchased";
			NoAdsButton.interactable = false;

		}

		else 
		{
			LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
			NoAdsButton.interactable = true;

		}


	}


	private Sprite GetSpriteFromResources(string name)
	{
		// The cast yields null if the asset is missing or not a Texture2D, and reading
		// texture.width then throws. The sprite covers the whole texture, with its pivot at the
		// center and 100 pixels per unit.
		Texture2D texture = Resources.Load (name) as Texture2D;
		return Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100); 
	}

	public void GarageBtn()
	{
		// Both values are set before the load, since loading Garage in single mode unloads the
		// store and disables this component.
		RALVENIXGameConstants.GarageFromStore = true;
		RALVENIXGameConstants.storePreviousScene = SceneManager.GetActiveScene().name;
		
		SceneManager.LoadScene("Garage");

	}


	public void SettingsBtn()
	{
		// Additive mode keeps the store loaded beneath the settings scene.
		SceneManager.LoadScene("Settings",LoadSceneMode.Additive);

	}


	public void BackButton()
	{
		// When the flag is set, only the store is removed with UnloadScene and the active scene
		// stays; otherwise the player is sent to LevelSelect.
		if(RALVENIXGameConstants.isStoreLoaded)
		{
			// These four active scenes get the banner call with false; any other active scene gets
			// true.
			if(SceneManager.GetActiveScene().name == "ChapterSelect" ||
				SceneManager.GetActiveScene().name == "Garage" ||
				SceneManager.GetActiveScene().name == "roadsigns" ||
				SceneManager.GetActiveScene().name == "roadsigns_dusk")
			{
				MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
			}

			else
			{
				MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
			}
			
			// Unloading destroys the store's objects, and this component's OnDisable then clears
			// isStoreLoaded; the rest of this method still runs.
			SceneManager.UnloadScene("Store");

			if(SceneManager.GetActiveScene().name=="ChapterSelect")
			{
				// ChapterSelect._inst must be set whenever ChapterSelect is the active scene, or
				// this call throws.
				ChapterSelect._inst.ShowUpdatePopup();
			}
		}

		else
		{
			// Single-mode load replaces every loaded scene, the store included.
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			SceneManager.LoadScene("LevelSelect");
		}

	
	}

	public void DailyRewardButton()
	{
		// The source is always logged as Store, because this button lives on the store screen.
		GAHelper.LogEvent("Select Daily Reward","Source","Store");
			MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,false);

			// Both branches below also set ShowingDailyRewardsFromFreeGift, so the flags are the
			// same whichever way the screen appears.
			RALVENIXGameConstants.isRewardedScreenOpen = true;

			//check if scene is already loaded
			if(FindObjectOfType<DailyRewardsInterface>() == null)
			{
				// FindObjectOfType only finds active objects, so the scene is loaded again
				// whenever no active DailyRewardsInterface exists.
				RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
				SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive);
			}

			else
			{
				// Reuses the loaded screen by reactivating its canvas instead of loading a second
				// copy; the lookup runs a second time here.
				FindObjectOfType<DailyRewardsInterface>().canvas.gameObject.SetActive(true);
				RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
			}
	}
}
