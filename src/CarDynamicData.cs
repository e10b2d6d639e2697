/*
 * Builds the game's car catalog from JSON and keeps the store state in step with it. A single
 * instance persists across scenes. On start it parses a bundled text asset. When set online and
 * the data is not yet loaded, it also fetches a root JSON whose extras give a second URL for car
 * data. PopulateValues compares the data's Version with the stored one: a newer version is
 * flattened into per-field PlayerPrefsX arrays, and either way GenerateDynamicCarList rebuilds
 * DynamicCars from those arrays. Purchase flags then unlock cars, SortedDynamicCars is reordered
 * by garage number, and on the online path QueryProducts pulls prices and owned items from the
 * store.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using SimpleJSON;
using UnityEngine;


/// <summary>
/// Other code reaches the one surviving instance through carDynamicData and reads DynamicCars and
/// SortedDynamicCars from it.
/// </summary>
public class CarDynamicData : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. Any later copy destroys its own GameObject, so this always points at
	/// the instance kept across scene loads.
	/// </summary>
	public static CarDynamicData carDynamicData;

	/// <summary>
	/// Set in the inspector. When false, only the bundled asset is read, and GenerateDynamicCarList
	/// is always called with false, so QueryProducts is never reached.
	/// </summary>
	[SerializeField]
	private bool isOnline ;

	/// <summary>
	/// Replaced by a new array on each GenerateDynamicCarList call, in the order the arrays were
	/// saved. The purchase handling below writes unlock flags and prices straight into these
	/// elements.
	/// </summary>
	public _DynamicCarProperties[] DynamicCars;
	/// <summary>
	/// Prefixed to every store price string before it is stored for display. While empty, prices
	/// appear exactly as the store returned them.
	/// </summary>
	public static string currencycode= string.Empty;
	
	/// <summary>
	/// Holds the most recent parse. On the online path it is parsed twice, first from the bundled
	/// asset and then from the fetched text, and the second parse replaces the first.
	/// </summary>
	public JSONNode carDynamic_Data;
	/// <summary>
	/// Parsed root response. Only result.extras.car_dynamic_data_url is read from it.
	/// </summary>
	public JSONNode root_values;

	private string rootjsonstring;
	
	[Range(0,1)]
	public float dragfactor = 0.3f;
	
	/// <summary>
	/// Raw JSON text handed from either loader to PopulateValues, which parses whatever was stored
	/// here last, so it must be set before that call.
	/// </summary>
	private string json_carDynamic_Data_string;
	
	private bool isPaused;


	/// <summary>
	/// Holds the same cars as DynamicCars, ordered by _CarNumbInGarage. It is rebuilt at the end of
	/// GenerateDynamicCarList and again inside the store callback.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCars = new List<_DynamicCarProperties>();

	/// <summary>
	/// Handlers are added while enabled and removed in OnDisable with the same delegates, so a
	/// disabled or destroyed instance stops receiving billing events.
	/// </summary>
	void OnEnable()
	{
		Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}

	void OnDisable()
	{
		Prime31.GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	/// <summary>
	/// Singleton guard. The first instance survives scene loads; a duplicate created by reloading
	/// the scene destroys its own GameObject, leaving the static reference unchanged.
	/// </summary>
	void Awake () {
		if (carDynamicData == null) {
			DontDestroyOnLoad(gameObject);
			carDynamicData = this;		
		}
		else if (carDynamicData != this){
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// Loads the catalog before RestorePurchase, which is invoked by its method name 1.5
		// seconds later. Renaming that method would silently break the string-based Invoke.
		LoadGarageData ();
		Invoke("RestorePurchase",1.5f);
		// Sized from the constant TotalCars, not from DynamicCars.Length, so the two can differ if
		// the JSON lists a different number of cars.
		RALVENIXGameConstants.isCarUnlockPopUpShown = new bool[RALVENIXGameConstants.TotalCars];
	}

	public void LoadGarageData() {
		Debug.Log ("LoadGarageData Start");

		// Both branches parse the bundled asset first, so DynamicCars is usable at once. The
		// online fetch, if started, runs a second parse when it completes.
		if(!isOnline) {
			LoadValuesOffline();
		}
		else {
			LoadValuesOffline();
			// The fetch is skipped once an online load has finished in this session, and also
			// whenever the device reports no network.
			if(!RALVENIXGameConstants.isCarsDynamicDataLoaded)
			{
				if(Application.internetReachability != NetworkReachability.NotReachable)
					StartCoroutine("LoadValuesOnline");
			}		
		}
	}

	IEnumerator LoadValuesOnline () {
		
		// First request: the root document whose extras name the URL of the car data.
		WWW rootwww = new WWW (RALVENIXGameConstants.dynamicDataLink);

		yield return rootwww;

		if (rootwww.error == null)
		{
			rootjsonstring = rootwww.text;
		}
		else
		{
			Debug.Log ("ERROR: " + rootwww.error);
			// If the root request fails, the coroutine stops here. The offline data stays in place
			// and the loaded flag stays false, so a later LoadGarageData call can try again.
			yield break;
		}
		
		root_values = JSON.Parse (rootjsonstring);
		// The URL is stored in the shared constants, and the next request reads it back from
		// there.
		RALVENIXGameConstants.CarsDynamicDataURL = (string)root_values ["result"] ["extras"] ["car_dynamic_data_url"];

		Debug.Log ("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);
		
		WWW www_CD = new WWW (RALVENIXGameConstants.CarsDynamicDataURL);
			
		yield return www_CD;
			
		if (www_CD.error == null) {
			
			Debug.Log ("Loaded following JSON string" + www_CD.text);
			json_carDynamic_Data_string = www_CD.text; 

		} else {
			Debug.Log ("ERROR: " + www_CD.error);

			// If the car-data request fails, the bundled asset is used instead. PopulateValues
			// still runs with online set to true, so store prices are still queried.
			TextAsset txtAsset = (TextAsset)Resources.Load("Android/car_data_dpt_android_1_1" , typeof(TextAsset));
			json_carDynamic_Data_string = txtAsset.text;
		}
		
		PopulateValues (true);		
		
		// Set only after PopulateValues returns, so any early exit above leaves it false.
		RALVENIXGameConstants.isCarsDynamicDataLoaded = true;
	}
	
	/// <summary>
	/// Reads the same bundled asset that the online fallback uses. Resources.Load returns null when
	/// the asset is missing, and reading .text then throws.
	/// </summary>
	void LoadValuesOffline () {
		
		TextAsset txtAsset = (TextAsset)Resources.Load("Android/car_data_dpt_android_1_1" , typeof(TextAsset));

		json_carDynamic_Data_string = txtAsset.text;
		PopulateValues (false);
	}
	
	/// <summary>
	/// The parameter shadows the isOnline field. It only decides whether QueryProducts runs at the
	/// end of GenerateDynamicCarList.
	/// </summary>
	void PopulateValues(bool isOnline) {
		
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);
		
		Debug.Log ("Cardataversion " + carDynamic_Data ["Version"].AsFloat);
		
		// The comparison is strictly greater. For example, with stored 1.0 and data 1.1, the saved
		// arrays are rewritten and 1.1 is stored. A second parse of the same 1.1 data then skips
		// straight to rebuilding from the arrays already saved.
		if (carDynamic_Data ["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars) {
			
			RALVENIXGameConstants.dynamicVersionDynamicCars = carDynamic_Data ["Version"].AsFloat;
			
			LoadTargetsDynamicCars (isOnline);
			
		} else {
			GenerateDynamicCarList (isOnline);
		}
	}
	
	/// <summary>
	/// Flattens each car object into one list per field and saves each list as a PlayerPrefsX
	/// array, then rebuilds from those arrays. The twenty arrays stay index-aligned because every
	/// loop pass appends to all of them.
	/// </summary>
	void LoadTargetsDynamicCars(bool isOnline) {
	
		List<string> CarName = new List<string>();
		List<string> CarAssetName = new List<string>();
		List<int> CarNumbInGarage = new List<int>();
		List<int> CarPayoff = new List<int>();
		List<int> Health = new List<int>();
		List<int> Speed = new List<int>();
		List<string> CarType = new List<string>();
		List<string> ColorOption = new List<string>();
		
		List<string> PalleteColor_1 = new List<string>();
		List<string> PalleteColor_2 = new List<string>();
		List<string> PalleteColor_3 = new List<string>();
		List<string> PalleteColor_4 = new List<string>();
		
		List<int> SelectedColor = new List<int>();
		
		List<bool> IsCarUnlocked = new List<bool>();
		List<bool> UnlockByCoin = new List<bool>();
		List<bool> UnlockByIAP = new List<bool>();
		List<string> IAP_id = new List<string>();
		List<string> IAPValue = new List<string>();
		List<int> CoinValue = new List<int>();
		
		List<bool> IsAssetBundle = new List<bool>();
		
		// Cars are keyed by numeric strings starting at "1", and the loop reads keys 1 through
		// Count-2 of the root object. For example, a root with Count 5 reads cars "1", "2" and
		// "3".
		for(int i=1;i<carDynamic_Data.Count-1;i++){
			// String fields use SimpleJSON's implicit string conversion, while numeric and bool
			// fields go through AsInt and AsBool.
			CarName.Add (carDynamic_Data[i.ToString()]["CarName"]);
			CarAssetName.Add (carDynamic_Data[i.ToString()]["CarAssetName"]);
			CarNumbInGarage.Add (carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt);
			CarPayoff.Add (carDynamic_Data[i.ToString()]["CarPayoff"].AsInt);
			Health.Add (carDynamic_Data[i.ToString()]["Health"].AsInt);
			Speed.Add (carDynamic_Data[i.ToString()]["Speed"].AsInt);
			CarType.Add (carDynamic_Data[i.ToString()]["CarType"]);
			ColorOption.Add (carDynamic_Data[i.ToString()]["ColorOption"]);
			PalleteColor_1.Add (carDynamic_Data[i.ToString()]["PalleteColor_1"]);
			PalleteColor_2.Add (carDynamic_Data[i.ToString()]["PalleteColor_2"]);
			PalleteColor_3.Add (carDynamic_Data[i.ToString()]["PalleteColor_3"]);
			PalleteColor_4.Add (carDynamic_Data[i.ToString()]["PalleteColor_4"]);
			SelectedColor.Add (carDynamic_Data[i.ToString()]["SelectedColor"].AsInt);
			IsCarUnlocked.Add (carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool);
			UnlockByCoin.Add (carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool);
			UnlockByIAP.Add (carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool);
			IAP_id.Add (carDynamic_Data[i.ToString()]["IAP_id"]);
			IAPValue.Add (carDynamic_Data[i.ToString()]["IAPValue"]);
			CoinValue.Add (carDynamic_Data[i.ToString()]["CoinValue"].AsInt);
			IsAssetBundle.Add (carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool);
		}

		PlayerPrefsX.SetStringArray("CarName", CarName.ToArray());		
		PlayerPrefsX.SetStringArray("CarAssetName", CarAssetName.ToArray());
		PlayerPrefsX.SetIntArray("CarNumbInGarage", CarNumbInGarage.ToArray());
		PlayerPrefsX.SetIntArray("CarPayoff", CarPayoff.ToArray());
		PlayerPrefsX.SetIntArray("Health", Health.ToArray());
		PlayerPrefsX.SetIntArray("Speed", Speed.ToArray());
		PlayerPrefsX.SetStringArray("CarType", CarType.ToArray());
		PlayerPrefsX.SetStringArray("ColorOption", ColorOption.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_1", PalleteColor_1.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_2", PalleteColor_2.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_3", PalleteColor_3.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_4", PalleteColor_4.ToArray());
		PlayerPrefsX.SetIntArray("SelectedColor", SelectedColor.ToArray());
		PlayerPrefsX.SetBoolArray("IsCarUnlocked", IsCarUnlocked.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByCoin", UnlockByCoin.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByIAP", UnlockByIAP.ToArray());
		PlayerPrefsX.SetStringArray("IAP_id", IAP_id.ToArray());
		PlayerPrefsX.SetStringArray("IAPValue", IAPValue.ToArray());
		PlayerPrefsX.SetIntArray("CoinValue", CoinValue.ToArray());
		PlayerPrefsX.SetBoolArray("IsAssetBundle", IsAssetBundle.ToArray());

		CarName.Clear();
		CarAssetName.Clear();
		CarNumbInGarage.Clear();
		CarPayoff.Clear();
		Health.Clear();
		Speed.Clear();
		CarType.Clear();
		ColorOption.Clear();
		PalleteColor_1.Clear();
		PalleteColor_2.Clear();
		PalleteColor_3.Clear();
		PalleteColor_4.Clear();
		SelectedColor.Clear();
		IsCarUnlocked.Clear();
		UnlockByCoin.Clear();
		UnlockByIAP.Clear();
		IAP_id.Clear();
		IAPValue.Clear();
		CoinValue.Clear();
		IsAssetBundle.Clear();

		GenerateDynamicCarList(isOnline);
	}
	
	/// <summary>
	/// Rebuilds DynamicCars from the saved arrays, applies purchase flags, re-sorts, initializes
	/// level packs and, when online, queries the store. Every array is indexed by CarName's
	/// positions, so each must be at least as long as CarName.
	/// </summary>
	public void GenerateDynamicCarList(bool isOnline) {
	
		string[] CarName = PlayerPrefsX.GetStringArray("CarName");
		string[] CarAssetName = PlayerPrefsX.GetStringArray("CarAssetName");
		int[] CarNumbInGarage = PlayerPrefsX.GetIntArray("CarNumbInGarage");
		int[] CarPayoff = PlayerPrefsX.GetIntArray("CarPayoff");
		int[] Health = PlayerPrefsX.GetIntArray("Health");
		int[] Speed = PlayerPrefsX.GetIntArray("Speed");
		string[] CarType = PlayerPrefsX.GetStringArray("CarType");
		string[] ColorOption = PlayerPrefsX.GetStringArray("ColorOption");

		string[] PalleteColor_1 = PlayerPrefsX.GetStringArray("PalleteColor_1");
		string[] PalleteColor_2 = PlayerPrefsX.GetStringArray("PalleteColor_2");
		string[] PalleteColor_3 = PlayerPrefsX.GetStringArray("PalleteColor_3");
		string[] PalleteColor_4 = PlayerPrefsX.GetStringArray("PalleteColor_4");

		int[] SelectedColor = PlayerPrefsX.GetIntArray("SelectedColor");
		bool[] IsCarUnlocked = PlayerPrefsX.GetBoolArray("IsCarUnlocked");

		bool[] UnlockByCoin = PlayerPrefsX.GetBoolArray("UnlockByCoin");
		bool[] UnlockByIAP = PlayerPrefsX.GetBoolArray("UnlockByIAP");

		string[] IAP_id = PlayerPrefsX.GetStringArray("IAP_id");
		string[] IAPValue = PlayerPrefsX.GetStringArray("IAPValue");
		int[] CoinValue = PlayerPrefsX.GetIntArray("CoinValue");

		bool[] IsAssetBundle = PlayerPrefsX.GetBoolArray("IsAssetBundle");

		DynamicCars = new _DynamicCarProperties[CarName.Length];

		for (int i = 0; i < PlayerPrefsX.GetStringArray("CarName").Length; i++) {
			DynamicCars[i]._CarName = CarName[i];
			DynamicCars[i]._CarAssetName = CarAssetName[i];
			DynamicCars[i]._CarNumbInGarage = CarNumbInGarage[i];
			DynamicCars[i].CarPayOff = CarPayoff[i];						
			DynamicCars[i]._Health = Health[i];
			DynamicCars[i]._CarType = CarType[i];
			DynamicCars[i]._ColorOption = ColorOption[i];
			// Palette colors are saved as hex text and converted here on every rebuild. The text
			// "NULL" becomes transparent black.
			DynamicCars[i]._PalleteColor_1 = hexToColor(PalleteColor_1[i]);
			DynamicCars[i]._PalleteColor_2 = hexToColor(PalleteColor_2[i]);
			DynamicCars[i]._PalleteColor_3 = hexToColor(PalleteColor_3[i]);
			DynamicCars[i]._PalleteColor_4 = hexToColor(PalleteColor_4[i]);
			DynamicCars[i]._Speed = Speed[i];
			DynamicCars[i]._SelectedColor = SelectedColor[i];
			DynamicCars[i]._IsCarUnlocked = IsCarUnlocked[i];
			DynamicCars[i]._UnlockByCoin = UnlockByCoin[i];
			DynamicCars[i]._UnlockByIAP = UnlockByIAP[i];
			DynamicCars[i]._IAP_id = IAP_id[i];
			DynamicCars[i]._IAPValue = IAPValue[i];
			DynamicCars[i]._CoinValue = CoinValue[i];
			DynamicCars[i]._IsAssetBundle = IsAssetBundle[i];
		}

		// All-in-one sets the combo and no-ads flags and unlocks night, challenge and both
		// free-drive modes. It is checked before the combo block, so that block also applies in
		// this same call.
		if (RALVENIXGameConstants.AllInOnePurchased) {
			RALVENIXGameConstants.NoAdsPurchased = true;
			RALVENIXGameConstants.ComboPurchased = true;
			P31Prefs.setBool("IsNightUnlocked", true);
			P31Prefs.setBool ("IsChallengeUnlocked", true);
			RALVENIXGameConstants.FreeDriveUnlocked_NY = RALVENIXGameConstants.FreeDriveUnlocked_W = true;
		}

		// Combo marks every car unlocked, both in memory and under CarIsUnlock_<name>, saving
		// prefs each time. The UnlockEveryCar pass and the read-back below set the same three
		// fields.
		if (RALVENIXGameConstants.ComboPurchased) {
			for (int i = 0; i < DynamicCars.Length; i++) {
				P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[i]._CarName, true);
				PlayerPrefs.Save();
				DynamicCars[i]._IsCarUnlocked = true;
				DynamicCars[i]._UnlockByCoin = false;
				DynamicCars[i]._UnlockByIAP = false;
				RALVENIXGameConstants.NoAdsPurchased = true;
			}

			if (RALVENIXGameConstants.UnlockEveryCar) {
				for (int i = 0; i < DynamicCars.Length; i++) {
					P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[i]._CarName, true);
					PlayerPrefs.Save();
					DynamicCars[i]._IsCarUnlocked = true;
					DynamicCars[i]._UnlockByCoin = false;
					DynamicCars[i]._UnlockByIAP = false;
				}
			}

			// Reads the saved CarIsUnlock_<name> flags back through the static instance and
			// unlocks each car that has one set.
			for (int i = 0; i < carDynamicData.DynamicCars.Length; i++) {
				if (P31Prefs.getBool ("CarIsUnlock_" + carDynamicData.DynamicCars [i]._CarName)) {
					carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
					carDynamicData.DynamicCars [i]._UnlockByCoin = false;
					carDynamicData.DynamicCars [i]._UnlockByIAP = false;					
				}
			}

			// Destroys the banner and exit ad for the current device size: phone IDs when
			// DeviceSize.isPhone() is true, tablet IDs otherwise.
			MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
			MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
		}

		SortedDynamicCars.Clear();

		for (int i = 0; i < DynamicCars.Length; i++) {
			SortedDynamicCars.Add(DynamicCars[i]);
		}

		// OrderBy is stable, so cars with equal garage numbers keep their array order. For
		// example, numbers 3, 1, 3 give the second car first, then the first and third.
		SortedDynamicCars = SortedDynamicCars.OrderBy (x => x._CarNumbInGarage).ToList<_DynamicCarProperties>();

		// Level packs are initialized after the sorted list exists, on every rebuild, including
		// the second pass on the online path.
		LevelPackManager.Instance.Initialize ();
		
		if(isOnline){
			QueryProducts();
		}
	}

	/// <summary>
	/// Strips any 0x and # text, then reads two hex digits each for red, green and blue, and reads
	/// alpha only when eight digits remain. For example, "#FF8000" gives (255,128,0,255) and
	/// "0x00FF0080" gives alpha 128. Fewer than six digits or non-hex text makes Substring or
	/// byte.Parse throw.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		if (hex != "NULL") {
			hex = hex.Replace ("0x", string.Empty);
			hex = hex.Replace ("#", string.Empty);
			byte a = 255;
			byte r = byte.Parse (hex.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
			if (hex.Length == 8) {
				a = byte.Parse (hex.Substring (6, 2), System.Globalization.NumberStyles.HexNumber);
			}
			return (Color)new Color32 (r, g, b, a);
		}

		return (Color)new Color32 (0, 0, 0, 0);
	}
	
	void QueryProducts() {

		// Fixed store items: coin packs, combo and no-ads. Each car's own IAP ID is added below.
		string[] iapSkus = { "com.ralnovan.dpt.coinpack1", "com.ralnovan.dpt.coinpack2","com.ralnovan.dpt.coinpack3", "com.ralnovan.dpt.coinpack4",
			"com.ralnovan.dpt.combo","com.ralnovan.dpt.noads"};

		// Sized from DynamicCars but filled from SortedDynamicCars, which hold the same cars, so
		// every slot gets an ID.
		string[] CarIAPSkus = new string[DynamicCars.Length];

		for (int i = 0; i < SortedDynamicCars.Count; i++) {
			CarIAPSkus[i] = SortedDynamicCars[i]._IAP_id;
		}

		// Union drops duplicates, so an ID shared by several cars, or reused from the fixed list,
		// is requested once.
		string[] fullsku = iapSkus.Union (CarIAPSkus).ToArray();

		// The same array is passed as both SKU lists. Everything inside the lambda runs in the
		// callback when product data arrives.
		Prime31.IAP.requestProductData( fullsku, fullsku, productList =>
		{            
			Prime31.Utils.logObject( productList );
			if (productList != null){

				Debug.Log("AllDynamicData IAP Products List Count: " + productList.Count);
				for (int i = 0; i< productList.Count; i++){
					Debug.Log("AllDynamicData Products List " + productList[i].productId);
					
					Debug.Log("DynamicData productList_productId " + productList[i].productId);
					Debug.Log("CarDynamicData productList_price " + productList[i].price);

					// Because of the break, only the first car with this ID gets the price. The
					// raw price is also saved under <CarName>_IAP, without the currency prefix.
					for(int j = 0; j < DynamicCars.Length; j++)
					{
						if(productList[i].productId == DynamicCars[j]._IAP_id)
						{
							DynamicCars[j]._IAPValue = currencycode + productList[i].price;
							PlayerPrefs.SetString(DynamicCars[j]._CarName+"_IAP",productList[i].price);
							Debug.Log ("CarDynamicData SortedDynamicCars_IAP_id " + DynamicCars[j]._IAP_id);							
							Debug.Log ("CarDynamicData SortedDynamicCars_IAPValue " + DynamicCars[j]._IAPValue);							
							Debug.Log("CAR productList_price " + productList[i].price);		
							break;
						}
					}

					// Each fixed item's price, with the currency prefix, goes into its own
					// constant for display.
					switch (productList[i].productId) {
						case "com.ralnovan.dpt.coinpack1":	
							RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_1_IAP " + RALVENIXGameConstants.Coin_Pack_1_IAP);
							break;
						case "com.ralnovan.dpt.coinpack2":		
							RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_2_IAP " + RALVENIXGameConstants.Coin_Pack_2_IAP);
							break;
						case "com.ralnovan.dpt.coinpack3":		
							RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_3_IAP " + RALVENIXGameConstants.Coin_Pack_3_IAP);
							break;
						case "com.ralnovan.dpt.coinpack4":		
							RALVENIXGameConstants.Coin_Pack_4_IAP = currencycode + productList[i].price;
							Debug.Log("Coin_Pack_4_IAP " + RALVENIXGameConstants.Coin_Pack_4_IAP);
							break;
						case "com.ralnovan.dpt.combo":
							RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList[i].price;
							Debug.Log("IAP_Combo_MegaPack " + RALVENIXGameConstants.Combo_Pack_IAP);
							break;
						case "com.ralnovan.dpt.noads":
							RALVENIXGameConstants.No_Ads_IAP = currencycode + productList[i].price;
							Debug.Log("NOADS " + RALVENIXGameConstants.No_Ads_IAP);
							break;
					}

				}

				// Owned items are applied after prices, and only those in the Purchased state.
				// Each branch below matches a block in RestorePurchase.
				for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
				{
					print ("The purchased item are as follows.... " + IAP.androidPurchasedItems [i].productId);

					if(IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
					{
						if(IAP.androidPurchasedItems [i].productId == "com.ralnovan.dpt.combo") {
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
							for (int j = 0; j < DynamicCars.Length; j++) {
								P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[j]._CarName, true);
								PlayerPrefs.Save();
								DynamicCars[j]._IsCarUnlocked = true;
								DynamicCars[j]._UnlockByCoin = false;
								DynamicCars[j]._UnlockByIAP = false;
							}
						}

						if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.dpt.noads") {
							RALVENIXGameConstants.NoAdsPurchased = true;
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
						}

						// An owned item with an empty product ID gets the same treatment as
						// all-in-one: every mode flag and every car is unlocked, and the ads are
						// destroyed.
						if (IAP.androidPurchasedItems [i].productId == string.Empty) {
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;
							RALVENIXGameConstants.AllInOnePurchased = true;
							P31Prefs.setBool("IsNightUnlocked", true);
							P31Prefs.setBool ("IsChallengeUnlocked", true);
							RALVENIXGameConstants.FreeDriveUnlocked_NY = RALVENIXGameConstants.FreeDriveUnlocked_W = true;
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
							for (int j = 0; j < DynamicCars.Length; j++) {
								P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[j]._CarName, true);
								PlayerPrefs.Save();
								DynamicCars[j]._IsCarUnlocked = true;
								DynamicCars[j]._UnlockByCoin = false;
								DynamicCars[j]._UnlockByIAP = false;
							}
						}

						// Any car whose IAP ID equals the owned product ID is unlocked and saved
						// under CarIsUnlock_<name>.
						for (int j = 0; j < DynamicCars.Length; j++) 
						{
							if (IAP.androidPurchasedItems [i].productId == DynamicCars [j]._IAP_id) {
								P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[j]._CarName, true);
								PlayerPrefs.Save();
								DynamicCars[j]._IsCarUnlocked = true;
								DynamicCars[j]._UnlockByCoin = false;
								DynamicCars[j]._UnlockByIAP = false;
							}
						}
					}
				}

					// Rebuilt from DynamicCars so the sorted view carries the prices and unlock
					// flags set in this callback.
					SortedDynamicCars.Clear();
				
					for (int i = 0; i < DynamicCars.Length; i++) {
						SortedDynamicCars.Add(DynamicCars[i]);
					}

					SortedDynamicCars = SortedDynamicCars.OrderBy (x => x._CarNumbInGarage).ToList<_DynamicCarProperties>();

					for (int i = 0; i < SortedDynamicCars.Count; i++) {
						Debug.Log ("SortedDynamicCars IAPValue " + SortedDynamicCars[i]._IAPValue);
					}

			}
			else
				Debug.Log("Product List Null!");

		});

		// This runs right after the product request is issued, outside the callback, so the garage
		// refresh does not wait for prices or owned items.
		if(BaseGarage._inst != null)
		{
			if(BaseGarage._inst.GarageLoadingPopup != null)
			{
				BaseGarage._inst.GarageLoadingPopup.SetActive(false);
			}
			BaseGarage._inst.StartBackgroundDownload();
			BaseGarage._inst.ReLoadLocalGarage();
		}

		Debug.Log ("LoadGarageData Done");
	}

	
	void OnApplicationFocus(bool hasFocus)
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	/// <summary>
	/// Invoked by name 1.5 seconds after Start. It applies owned Purchased items to the current
	/// DynamicCars using the same rules as the store callback, but fetches no prices and does not
	/// rebuild SortedDynamicCars.
	/// </summary>
	void RestorePurchase()
	{
		for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
		{
			print ("The purchased item are as follows.... " + IAP.androidPurchasedItems [i].productId);
			if(IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				if(IAP.androidPurchasedItems [i].productId == "com.ralnovan.dpt.combo") {
					RALVENIXGameConstants.ComboPurchased = true;
					RALVENIXGameConstants.NoAdsPurchased = true;
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					for (int j = 0; j < DynamicCars.Length; j++) {
						P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[j]._CarName, true);
						PlayerPrefs.Save();
						DynamicCars[j]._IsCarUnlocked = true;
						DynamicCars[j]._UnlockByCoin = false;
						DynamicCars[j]._UnlockByIAP = false;
					}
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.dpt.noads") {
					RALVENIXGameConstants.NoAdsPurchased = true;
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
				}

				// An empty product ID again unlocks all modes and cars, matching the store
				// callback.
				if (IAP.androidPurchasedItems [i].productId == string.Empty) {
					RALVENIXGameConstants.ComboPurchased = true;
					RALVENIXGameConstants.NoAdsPurchased = true;
					RALVENIXGameConstants.AllInOnePurchased = true;
					P31Prefs.setBool ("IsNightUnlocked", true);
					P31Prefs.setBool ("IsChallengeUnlocked", true);
					RALVENIXGameConstants.FreeDriveUnlocked_NY = RALVENIXGameConstants.FreeDriveUnlocked_W = true;
					MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPub.destroyBanner (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					for (int j = 0; j < DynamicCars.Length; j++) {
						P31Prefs.setBool ("CarIsUnlock_" + DynamicCars [j]._CarName, true);
						PlayerPrefs.Save ();
						DynamicCars [j]._IsCarUnlocked = true;
						DynamicCars [j]._UnlockByCoin = false;
						DynamicCars [j]._UnlockByIAP = false;
					}
				}

				// Unlocks each car whose IAP ID matches this owned item and persists the flag
				// immediately.
				for (int j = 0; j < DynamicCars.Length; j++) {
					if (IAP.androidPurchasedItems [i].productId == DynamicCars [j]._IAP_id) {
						P31Prefs.setBool ("CarIsUnlock_" + DynamicCars[j]._CarName, true);
						PlayerPrefs.Save();
						DynamicCars[j]._IsCarUnlocked = true;
						DynamicCars[j]._UnlockByCoin = false;
						DynamicCars[j]._UnlockByIAP = false;
					}
				}
			}
		}
	}
}
