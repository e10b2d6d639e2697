/*
 * Sets up Google Play billing through the Prime31 plugin and, once billing is reported as
 * supported, loads store prices and reapplies past purchases. A single instance persists across
 * scenes. OnEnable and OnDisable attach and detach the billing event handlers, and Start
 * initializes billing, which later raises one of those events. On support, QueryProducts builds
 * the product list from fixed ids plus car ids and stores price strings in shared constants. One
 * second later, RestorePurchases walks the owned items, sets the ad-free flags, removes banners
 * and unlocks cars. Both read the car array in CarDynamicData, so it must be populated before
 * billing reports back.
 */
using UnityEngine;
using Prime31;

public class G2WIAPHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later copies destroy themselves in Awake, so this keeps
    /// pointing at the survivor.
    /// </summary>
    public static G2WIAPHelper instance;

    void Awake()
    {
        // A second copy removes its whole GameObject and returns before it can claim the static.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Keeps the helper alive across scene loads, so the billing callbacks still have a
        // receiver.
        DontDestroyOnLoad(this.gameObject);
    }

    void OnEnable()
    {
        // Each += here is paired with a -= in OnDisable, so a disabled or destroyed helper leaves
        // no handler on the static events.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after OnEnable, so the handlers are already attached when initialization
        // reports whether billing is supported.
        GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        // Prices are requested first, and AddCarIAPIds runs synchronously inside this call. The
        // sku list is therefore built from the car flags before the delayed RestorePurchases below
        // can clear them.
        QueryProducts();

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Invoke finds the method by its name string after a one-second delay, so renaming
            // RestorePurchases breaks this call without a compile error. When the device is
            // offline, purchases are not reapplied here.
            Invoke("RestorePurchases", 1);
        }
    }

    void QueryProducts()
    {
        // The six fixed ids below match the six cases in the switch, so a new product needs an
        // entry in both places.
        string[] skus = { "com.ralnovan.dpt.noads", "com.ralnovan.dpt.coinpack1", "com.ralnovan.dpt.coinpack2", "com.ralnovan.dpt.coinpack3", "com.ralnovan.dpt.coinpack4", "com.ralnovan.dpt.combo" };
        // Appends the id of each car sold for real money, so its product data is fetched as well.
        skus = AddCarIAPIds(skus);

        // get the product data for all the skus
        IAP.requestProductData(skus, skus, (productList) =>
        {
            // The same array is passed for both id lists the call takes. The result arrives later
            // in this callback, not before QueryProducts returns.
            Utils.logObject(productList);

            if (productList != null)
            {
                Debug.Log("Products List Count: " + productList.Count);
                for (int i = 0; i < productList.Count; i++)
                {
                    // Each known id stores currencycode followed by the store's price string in
                    // its own constant. Car ids match no case and are only logged.
                    switch (productList[i].productId)
                    {
                        case "com.ralnovan.dpt.noads":
                            RALVENIXGameConstants.No_Ads_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.dpt.coinpack1":
                            RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.dpt.coinpack2":
                            RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.dpt.coinpack3":
                            RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.dpt.coinpack4":
                            RALVENIXGameConstants.Coin_Pack_4_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.dpt.combo":
                            RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList[i].price;
                            break;
                    }

                    Debug.Log("Product name :  " + productList[i].title + " Product ID : " + productList[i].productId + " Product price : " + productList[i].price + i);
                }
            }
            else
            {
                Debug.Log("Product List Null!");
            }
        });
    }

    /// <summary>
    /// Only logs the reason, so in this case no prices are fetched and no purchases are reapplied.
    /// </summary>
    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// Returns a new array holding the given ids in order, then the _IAP_id of each car whose
    /// _UnlockByIAP is set, in car order. For example, the six fixed ids plus two such cars give
    /// eight entries. Duplicates are kept.
    /// </summary>
    string[] AddCarIAPIds(string[] skus)
    {
        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

        temp.Clear();
        for (int i = 0; i < skus.Length; i++)
        {
            temp.Add(skus[i]);
        }

        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            if (CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP)
            {
                temp.Add(CarDynamicData.carDynamicData.DynamicCars[i]._IAP_id);
            }
        }

        string[] newskus = temp.ToArray();

        return newskus;
    }

    /// <summary>
    /// Reads the purchase list the IAP plugin exposes, and nothing changes if that list is empty.
    /// Only items in the Purchased state have any effect, and one item may pass through several of
    /// the branches below.
    /// </summary>
    public void RestorePurchases()
    {

        for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
        {
            print("The purchased item are as follows.... " + IAP.androidPurchasedItems[i].productId);

            if (IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
            {
                if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.dpt.combo")
                {
                    // The combo also grants no-ads. Both flags are set, the banner and exit ad for
                    // the current device size are destroyed, and every car is unlocked.
                    RALVENIXGameConstants.ComboPurchased = true;
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                    for (int k = 0; k < CarDynamicData.carDynamicData.DynamicCars.Length; k++)
                    {
                        // Each car is saved as unlocked under a key built from its name. It is
                        // then marked so it is no longer offered for coins or real money, which
                        // makes AddCarIAPIds skip it on any later call.
                        P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[k]._CarName, true);
                        PlayerPrefs.Save();
                        CarDynamicData.carDynamicData.DynamicCars[k]._IsCarUnlocked = true;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByCoin = false;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByIAP = false;
                    }
                }

                // No-ads on its own sets only the ad flag and destroys the same two ad units.
                if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.dpt.noads")
                {
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                }

                if (IAP.androidPurchasedItems[i].productId == "")
                {
                    RALVENIXGameConstants.ComboPurchased = true;
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    RALVENIXGameConstants.AllInOnePurchased = true;
                    P31Prefs.setBool("IsNightUnlocked", true);
                    P31Prefs.setBool("IsChallengeUnlocked", true);
                    RALVENIXGameConstants.FreeDriveUnlocked_NY = RALVENIXGameConstants.FreeDriveUnlocked_W = true;
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                    for (int k = 0; k < CarDynamicData.carDynamicData.DynamicCars.Length; k++)
                    {
                        P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[k]._CarName, true);
                        PlayerPrefs.Save();
                        CarDynamicData.carDynamicData.DynamicCars[k]._IsCarUnlocked = true;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByCoin = false;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByIAP = false;
                    }
                }

                // Every purchased item, the combo included, is also matched against each car's
                // _IAP_id, which unlocks the car that item buys.
                for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
                {
                    if (IAP.androidPurchasedItems[i].productId == CarDynamicData.carDynamicData.DynamicCars[j]._IAP_id)
                    {
                        P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[j]._CarName, true);
                        PlayerPrefs.Save();
                        CarDynamicData.carDynamicData.DynamicCars[j]._IsCarUnlocked = true;
                        CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByCoin = false;
                        CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByIAP = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prefixed to every price string stored in the product callback.
    /// </summary>
    public static string currencycode = "";
}
