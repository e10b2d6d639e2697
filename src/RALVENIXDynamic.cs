using System.Collections;
using UnityEngine;
using SimpleJSON;
using System.Globalization;

/// <summary>
/// Downloads remote tuning data once per app run and overwrites the defaults in
/// RALVENIXGameConstants. The singleton keeps it from repeating after scene changes.
/// </summary>
public class RALVENIXDynamic : MonoBehaviour
{

    static RALVENIXDynamic instance;

    void Awake()
    {

        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // The coroutine runs across frames on this object, and since the object persists, a scene
        // change does not stop it.
        StartCoroutine(LoadDynamicData());
    }

    IEnumerator LoadDynamicData()
    {
        // Polls once per frame until Caching.ready is true.
        while (!Caching.ready)
        {
            yield return null;
        }

        // If the device is offline at startup, nothing is fetched during this run, and nothing
        // checks again later.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);
            // Yielding the WWW resumes the coroutine once the request finishes. On success, error
            // is null.
            yield return req;

            if (req.error == null)
            {
                // The decoded top level must be a JSON object for this cast. result must be an
                // object too, or every setting below is skipped.
                var parsedData = (Hashtable)MiniJSON.jsonDecode(req.text);
                Hashtable result = parsedData["result"] as Hashtable;

                if (result != null)
                {
                    // Each local starts as the current constant, which gives it the constant's
                    // type: int for most, float for LatestAppVersion. TryParse overwrites the
                    // local, but the constant changes only when the parse succeeds.
                    var InterstitialAdTimer = RALVENIXGameConstants.InterstitialTimer;

                    var CoinPack1 = RALVENIXGameConstants.CoinPack_1;
                    var CoinPack2 = RALVENIXGameConstants.CoinPack_2;
                    var CoinPack3 = RALVENIXGameConstants.CoinPack_3;
                    var CoinPack4 = RALVENIXGameConstants.CoinPack_4;
                    var ColorUnlockBalance = RALVENIXGameConstants.colorsliderunlock_coins;
                    var AdditionalGiveAway = RALVENIXGameConstants.AdditionalGiveAwayCoins;
                    var ReawrdVideoCoins = RALVENIXGameConstants.RewardVideo_Coins;

                    var UnlockFreeDriveCoinsW = RALVENIXGameConstants.UnlockFreeDrive_Coins_W;
                    var UnlockFreeDriveLevelW = RALVENIXGameConstants.UnlockFreeDrive_Level_W;

                    var UnlockFreeDriveCoinsNY = RALVENIXGameConstants.UnlockFreeDrive_Coins_NY;
                    var UnlockFreeDriveLeveNY = RALVENIXGameConstants.UnlockFreeDrive_Level_NY;

                    var IsInGameBannerOn = RALVENIXGameConstants.IsInGameBannerOn;

                    var RevivalCoins1 = RALVENIXGameConstants.Revive_Coins_1;
                    var RevivalCoins2 = RALVENIXGameConstants.Revive_Coins_2;
                    var RevivalCoins3 = RALVENIXGameConstants.Revive_Coins_3;
                    var RevivalCoins4 = RALVENIXGameConstants.Revive_Coins_4;
                    var RevivalCoins5 = RALVENIXGameConstants.Revive_Coins_5;

                    var FreeDriveCoinCollection = RALVENIXGameConstants.FreeDrive_Coin_Collection;
                    var FreeDriveDestructTime = RALVENIXGameConstants.FreeDrive_Destruct_Time;
                    var FreeDriveCoinSpawn = RALVENIXGameConstants.FreeDrive_Coin_Spawn;

                    var AssetCarCount = RALVENIXGameConstants.AssetBundleDownloadCarCount;
                    var GlobalReTryCount = RALVENIXGameConstants.GlobalRetryCount;

                    var LatestVersion = RALVENIXGameConstants.LatestAppVersion;

                    // A key missing from extras gives a null string, whose parse fails, so that
                    // setting keeps its value.
                    if (result["interstitial_timer"] != null)
                    {
                        // interstitial_timer is read from result itself, not from extras.
                        if (int.TryParse(result["interstitial_timer"].ToString().Trim(), out InterstitialAdTimer))
                        {
                            RALVENIXGameConstants.InterstitialTimer = InterstitialAdTimer;
                        }
                    }

                    var extras = result["extras"] as Hashtable;

                    if (extras != null)
                    {
                        if (int.TryParse(extras["coin_pack_1"]?.ToString().Trim(), out CoinPack1))
                        {
                            RALVENIXGameConstants.CoinPack_1 = CoinPack1;
                        }

                        if (int.TryParse(extras["coin_pack_2"]?.ToString().Trim(), out CoinPack2))
                        {
                            RALVENIXGameConstants.CoinPack_2 = CoinPack2;
                        }

                        if (int.TryParse(extras["coin_pack_3"]?.ToString().Trim(), out CoinPack3))
                        {
                            RALVENIXGameConstants.CoinPack_3 = CoinPack3;
                        }

                        if (int.TryParse(extras["coin_pack_4"]?.ToString().Trim(), out CoinPack4))
                        {
                            RALVENIXGameConstants.CoinPack_4 = CoinPack4;
                        }

                        // The server sends a dotted number, whatever the device locale.
                        if (float.TryParse(extras["latest_version"]?.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out LatestVersion))
                        {
                            RALVENIXGameConstants.LatestAppVersion = LatestVersion;
                        }

                        if (int.TryParse(extras["colorsliderunlock_coins"]?.ToString().Trim(), out ColorUnlockBalance))
                        {
                            RALVENIXGameConstants.colorsliderunlock_coins = ColorUnlockBalance;
                        }

                        // The server giveaway is adopted only when it is larger than the current
                        // one. Example: with a current value of 100, a server value of 250 gives
                        // 250, while a server value of 80 keeps 100 and skips the grant below.
                        if (int.TryParse(extras["DefaultCoins_balance"]?.ToString().Trim(), out AdditionalGiveAway) && RALVENIXGameConstants.AdditionalGiveAwayCoins < AdditionalGiveAway)
                        {
                            RALVENIXGameConstants.AdditionalGiveAwayCoins = AdditionalGiveAway;
                            // Coins are granted only to a player whose saved balance is zero or
                            // less. With a balance of 0 and a giveaway of 250, the balance becomes
                            // 250, an event is logged and prefs are saved. A balance of 30 gets
                            // nothing.
                            if (PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) <= 0)
                            {
                                Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) + RALVENIXGameConstants.AdditionalGiveAwayCoins);
                                GAHelper.LogEvent("Tolal Coins Earned ", "Color-earned", RALVENIXGameConstants.AdditionalGiveAwayCoins.ToString(), 1);

                                PlayerPrefs.Save();
                            }
                        }

                        if (int.TryParse(extras["RewardVideo_coins"]?.ToString().Trim(), out ReawrdVideoCoins))
                        {
                            RALVENIXGameConstants.RewardVideo_Coins = ReawrdVideoCoins;
                        }

                        if (int.TryParse(extras["unlock_free_drive_coins_w"]?.ToString().Trim(), out UnlockFreeDriveCoinsW))
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Coins_W = UnlockFreeDriveCoinsW;
                        }

                        if (int.TryParse(extras["unlock_free_drive_at_level_w"]?.ToString().Trim(), out UnlockFreeDriveLevelW))
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Level_W = UnlockFreeDriveLevelW;
                        }

                        if (int.TryParse(extras["unlock_free_drive_coins_ny"]?.ToString().Trim(), out UnlockFreeDriveCoinsNY))
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Coins_NY = UnlockFreeDriveCoinsNY;
                        }

                        if (int.TryParse(extras["unlock_free_drive_at_level_ny"]?.ToString().Trim(), out UnlockFreeDriveLeveNY))
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Level_NY = UnlockFreeDriveLeveNY;
                        }

                        if (int.TryParse(extras["InGameBanner"]?.ToString().Trim(), out IsInGameBannerOn))
                        {
                            RALVENIXGameConstants.IsInGameBannerOn = IsInGameBannerOn;
                        }

                        // The five revive costs are separate keys, and each is applied on its own.
                        if (int.TryParse(extras["revive_coins_1"]?.ToString().Trim(), out RevivalCoins1))
                        {
                            RALVENIXGameConstants.Revive_Coins_1 = RevivalCoins1;
                        }

                        if (int.TryParse(extras["revive_coins_2"]?.ToString().Trim(), out RevivalCoins2))
                        {
                            RALVENIXGameConstants.Revive_Coins_2 = RevivalCoins2;
                        }

                        if (int.TryParse(extras["revive_coins_3"]?.ToString().Trim(), out RevivalCoins3))
                        {
                            RALVENIXGameConstants.Revive_Coins_3 = RevivalCoins3;
                        }

                        if (int.TryParse(extras["revive_coins_4"]?.ToString().Trim(), out RevivalCoins4))
                        {
                            RALVENIXGameConstants.Revive_Coins_4 = RevivalCoins4;
                        }

                        if (int.TryParse(extras["revive_coins_5"]?.ToString().Trim(), out RevivalCoins5))
                        {
                            RALVENIXGameConstants.Revive_Coins_5 = RevivalCoins5;
                        }

                        if (int.TryParse(extras["freedrive_coin_collection"]?.ToString().Trim(), out FreeDriveCoinCollection))
                        {
                            RALVENIXGameConstants.FreeDrive_Coin_Collection = FreeDriveCoinCollection;
                        }

                        if (int.TryParse(extras["freedrive_destruct_time"]?.ToString().Trim(), out FreeDriveDestructTime))
                        {
                            RALVENIXGameConstants.FreeDrive_Destruct_Time = FreeDriveDestructTime;
                        }

                        if (int.TryParse(extras["free_drive_coin_spawn"]?.ToString().Trim(), out FreeDriveCoinSpawn))
                        {
                            RALVENIXGameConstants.FreeDrive_Coin_Spawn = FreeDriveCoinSpawn;
                        }

                        // The URL is stored whenever the key exists, with no check of its form.
                        var drivingPresidentDynamicDataURL = extras["driving_president_dynamic_level_data_url"]?.ToString();
                        if (drivingPresidentDynamicDataURL != null)
                        {
                            Debug.Log("drivingPresidentDynamicDataURL " + drivingPresidentDynamicDataURL);
                            RALVENIXGameConstants.DrivingPresidentDynamicLevelDataURL = drivingPresidentDynamicDataURL;
                        }

                        if (extras["grace_message"] != null)
                        {
                            var gracePlaysMessage = extras["grace_message"].ToString();
                            if (gracePlaysMessage != null)
                            {
                                RALVENIXGameConstants.Grace_plays_message = gracePlaysMessage;
                            }
                        }

                        if (extras["grace_plays"] != null)
                        {
                            // Unlike the keys above, this one uses int.Parse, so its value must be
                            // an integer string. Otherwise an exception ends the coroutine, and
                            // nothing after this point is applied.
                            RALVENIXGameConstants.Grace_plays = int.Parse(extras["grace_plays"].ToString());
                        }

                        // store_order must be an object when present. Its values are saved per key
                        // in PlayerPrefs rather than held in the constants.
                        var store_order_obj = extras["store_order"] as Hashtable;
                        if (store_order_obj != null)
                        {
                            var _store_order = 0;
                            // Exactly six store keys are read. An entry that does not parse is
                            // skipped.
                            for (int i = 0; i < 6; i++)
                            {
                                // Keys are the first six names in originalStoreOrder, which must
                                // have at least six entries. Each parsed value is saved under that
                                // same name.
                                if (int.TryParse(store_order_obj[RALVENIXGameConstants.originalStoreOrder[i]]?.ToString().Trim(), out _store_order))
                                {
                                    PlayerPrefs.SetInt(RALVENIXGameConstants.originalStoreOrder[i], _store_order);
                                }
                            }
                        }
					
					    // Deleted on every fetch that reaches extras, whether or not
					    // interim_store_order is present below.
					    PlayerPrefs.DeleteKey("IntermScreenStoreUpsellOrder");
                        var interim_store_upsell_obj = extras["interim_store_order"] as Hashtable;
                        if (interim_store_upsell_obj != null)
                        {
                            string[] orderArray = new string[6];
                            for (int i = 0; i < 6; i++)
                            {
                                // Each of the six names must be present with an integer from 0 to
                                // 5, which is used as its slot. Example: a name with value 2 lands
                                // in orderArray[2]. A missing key or a value outside 0 to 5 throws
                                // and stops the coroutine. Two names with the same value leave the
                                // later one in that slot and another slot null.
                                var order = int.Parse(interim_store_upsell_obj[RALVENIXGameConstants.IntermScreenStoreUpsellOrder[i]].ToString().Trim());
							    orderArray[order] = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[i];
                            }
						
						    // The names array is replaced only after all six entries are placed,
						    // so the loop above reads the old order throughout.
						    RALVENIXGameConstants.IntermScreenStoreUpsellOrder = orderArray;
						
						    for (int i = 0; i < 6; i++)
						    {
							    print("Store upsell order - " + RALVENIXGameConstants.IntermScreenStoreUpsellOrder[i]);
						    }
                        }
                    
                        // An unparsable value keeps the current price range (2000 by default).
                        int priceRange = 2000;
                        if (int.TryParse(extras["interim_price_range"]?.ToString().Trim(), out priceRange))
                        {
                            RALVENIXGameConstants.InterimScreenCarPriceRange = priceRange;
                        }
                   
                        if (int.TryParse(extras["AssetBundleDownloadCarCount"]?.ToString().Trim(), out AssetCarCount))
                        {
                            RALVENIXGameConstants.AssetBundleDownloadCarCount = AssetCarCount;
                        }

                        if (int.TryParse(extras[ "unlock_on_retries"]?.ToString().Trim(), out GlobalReTryCount))
                        {
                            RALVENIXGameConstants.GlobalRetryCount = GlobalReTryCount;
                        }
                    }

                    // When prizes is present, both saved reward arrays are rewritten on every
                    // successful fetch.
                    var prizes = result["prizes"] as Hashtable;

                    if (prizes != null)
                    {
                        var dailyRewards = prizes["dailyrewards"] as Hashtable;
                        // The array length follows the local defaults, so server days beyond that
                        // count are ignored. A missing table or day key leaves a null entry.
                        string[] _dailyRewards = new string[RALVENIXGameConstants.dailyRewards.Length];
                        for (int i = 0; i < RALVENIXGameConstants.dailyRewards.Length; i++)
                        {
                            string reward;
                            // Keys run day1, day2 and so on, so index 0 reads day1.
                            reward = dailyRewards?["day" + (i + 1)]?.ToString();
                            if (reward != null)
                            {
                                _dailyRewards[i] = reward;
                            }
                        }
                        // Saved under DailyRewards. The constant dailyRewards only supplies the
                        // length here.
                        PlayerPrefsX.SetStringArray("DailyRewards", _dailyRewards);

                        var dailyRewardsAlternate = prizes["dailyrewards_alternate"] as Hashtable;
                        // The alternate set follows the same rules with its own length and is
                        // saved under DailyRewardsAlternate.
                        string[] _dailyRewardsAlternate = new string[RALVENIXGameConstants.dailyRewards_alternate.Length];
                        for (int i = 0; i < RALVENIXGameConstants.dailyRewards_alternate.Length; i++)
                        {
                            string reward_alternate;
                            reward_alternate = dailyRewardsAlternate?["day" + (i + 1)]?.ToString();
                            if (reward_alternate != null)
                            {
                                _dailyRewardsAlternate[i] = reward_alternate;
                            }
                        }
                        PlayerPrefsX.SetStringArray("DailyRewardsAlternate", _dailyRewardsAlternate);


                    }

                    // The same text is parsed again with SimpleJSON to read the upsell order as an
                    // indexed array. This step runs whether or not extras was an object.
                    JSONNode node = JSON.Parse(req.text);
                    JSONNode storeOrder = node["result"]["extras"]["interim_screen_upsell_order"];

                    for (int i = 0; i < RALVENIXGameConstants.InterimScreenUpsellOrder.Length; i++)
                    {
                        // Entries missing from the server array cast to null and keep the local
                        // entry. The constant array keeps its own length.
                        if ((string)storeOrder[i] != null)
                        {
                            // Writes into the existing array element by element rather than
                            // replacing it.
                            RALVENIXGameConstants.InterimScreenUpsellOrder[i] = (string)storeOrder[i];
                        }
                        Debug.Log("Stoor order " + (string)storeOrder[i]);
                    }
                    // Assigns the same array reference, so both fields name one array, and a later
                    // change through either one shows through both.
                    RALVENIXGameConstants.GetInterimScreenUpsellOrder = RALVENIXGameConstants.InterimScreenUpsellOrder;
                }
            }
            else
            {
                // Only a failed request is logged here. An offline device skips the fetch without
                // any message.
                Debug.Log(req.error);
            }
        }
    }
}
