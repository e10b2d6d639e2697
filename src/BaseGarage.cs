/*
 * Runs the garage screen, where the player browses, buys, colours and selects vehicles. Awake
 * loads car data from a bundled JSON file and, when online, from a remote one. Start turns the
 * saved current car into the shared index Last_Current_Index, and most methods use that index into
 * LocalGarageOrder, the car list sorted by garage number. _Next and _Previous move the index,
 * replace the displayed car from a Resources prefab or an asset bundle, and refresh stats, unlock
 * buttons and colour controls. Bundle cars not yet on disk start batch downloads with a progress
 * panel and a 15-second stall watchdog. Purchases save unlock flags and rebuild the list, and
 * SelectCar and the back button leave for the scene named by the shared Garage-from flags.
 */
using SimpleDiskUtils;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;


/// <summary>
/// Holds this scene's garage state. The displayed car index lives as a static in the shared
/// constants class rather than here, so it keeps its value across scene loads, while the UI
/// references below are assigned in the inspector.
/// </summary>
public class BaseGarage : MonoBehaviour
{

	/// <summary>
	/// Shown instead of starting a level when the next level is past the grace-play limit and there
	/// is no connection; SelectCar activates it and returns without loading anything.
	/// </summary>
	public GameObject noInternelLevelPanel;



	#region Variables
	/// <summary>
	/// Per-type camera settings. SetCamera3 reloads this every frame from Update, and after the
	/// first load it is never null because a missing resource is replaced by a fresh initialised
	/// instance.
	/// </summary>
	CarTypeData carTypeData;
	/// <summary>
	/// Anchored position for a purchase button shown on its own, and for the IAP button when both
	/// are shown; the Vector2 initialiser converts implicitly to a Vector3 with z set to 0.
	/// </summary>
	private Vector3 IAPButtonPosition = new Vector2(-69, 26);
	/// <summary>
	/// Used only when the coin and IAP buttons show together: the coin button then sits at y 91, 65
	/// units above the IAP button at y 26, and OrText is switched on.
	/// </summary>
	private Vector3 CoinButtonPosition = new Vector3(-69, 91);

	public Transform carSpawnPoint;

	public Text CarSpeed;
	public Text CarHealth;
	public Text CarTypeText;
	public Text CarPayOff;
	public Text IAPButtonText;
	public Text CoinButtonText;
	public GameObject ColorButtonParent;
	public GameObject ColorSliderParent;
	public GameObject ColorSliderPurchase;
	public Button ColorButton_1;
	public Button ColorButton_2;
	public Button ColorButton_3;
	public Button ColorButton_4;
	public Button ColorSliderButton;
	public Color ColorFromSlider;
	public Slider ColorSlider;

	public Color DemoColorFromSlider;
	public Slider DemoSlider;

	public Button IAPButton;
	public Button CoinsButton;
	public Button SelectCurrentCar;

	public GameObject unlockByLevel;
	public Text unlockByLevelText;

	public Button NextButton;
	public Button PreviousButton;

	/// <summary>
	/// Car count from the dynamic data, set only after the first frame of _PreInitializing; ReInit
	/// and Reiterate_Cars refresh unlock flags for indices below it, so a refresh that runs while
	/// it is still 0 applies no flags.
	/// </summary>
	private int CurrentListSize;
	public Text coinBalance;

	/// <summary>
	/// Init, PreInit, _Next and _Previous each walk six slots, so this array needs at least six
	/// elements; slot i shows barON when i is below the car's _Health and barOFF otherwise.
	/// </summary>
	public GameObject[] healthBars;
	public GameObject[] speedBars;

	public Sprite barON;    // Sprite for showing that the bar for this element is ON
	public Sprite barOFF;   // Sprite for showing that the bar for this element is OFF
	public GameObject CarLockedPopUp; // PopUp for notifying the player that he has not enought coins for buy the car

	/// <summary>
	/// Countdown that limits how often Reiterate_Cars starts another pass of itself;
	/// _PreInitializing seeds it with the car count, and each pass that restarts lowers it by one
	/// until it goes negative.
	/// </summary>
	int counter;
	public Text CarNumber;
	public Text TotalCarNumber;
	/// <summary>
	/// Cars in display order, rebuilt from the dynamic data and sorted ascending by
	/// _CarNumbInGarage; Last_Current_Index is a zero-based position in this list, so garage number
	/// 1 normally sits at index 0.
	/// </summary>
	public List<_DynamicCarProperties> LocalGarageOrder = new List<_DynamicCarProperties>();
	/// <summary>
	/// One-based car number for the counter label, recomputed every frame in Update as
	/// Last_Current_Index + 1.
	/// </summary>
	int carnumb;

	/// <summary>
	/// Update switches the drive button between these two sprites: WhiteSelected with the text
	/// DRIVING when the shown car is the saved current car and unlocked, and YellowUnselected with
	/// DRIVE otherwise.
	/// </summary>
	public Sprite WhiteSelected;
	public Sprite YellowUnselected;

	/// <summary>
	/// Parsed from each car's _ColorOption string by exact match, and decides which colour controls
	/// show: four palette buttons plus the slider button, the slider button alone, or nothing. The
	/// parsing chains never assign OTHER, and a string with no match leaves the previous value in
	/// place.
	/// </summary>
	public enum VehicleColorTypes
	{
		ALL_COLOR,
		COLOR_SLIDER,
		NO_COLOR,
		OTHER
	}

	/// <summary>
	/// Parsed from each car's _CarType string by exact match. The member name also forms the
	/// resource path that SetCamera3 loads through LoadCarTypeData, so SUV loads CarTypeData/SUV.
	/// </summary>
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
		MONSTER_CAR,
		OTHER
	}

	/// <summary>
	/// The label between the coin and IAP buttons, shown only for a locked car that can be unlocked
	/// either way.
	/// </summary>
	public GameObject OrText;

	/// <summary>
	/// Popup shown by ColorSliderPurchaseButton when the coin balance is below the colour-slider
	/// unlock price.
	/// </summary>
	public GameObject NotEnoughCoinsSlider;

	public Text ComboPrice;


	public Text ColorSliderDynamic;

	/// <summary>
	/// Offer for the combo pack; Start hides it when ComboPurchased is already set, and IAP_Combo
	/// hides it after a successful purchase.
	/// </summary>
	public GameObject ComboButton;

	/// <summary>
	/// The car instance in the scene. It is destroyed before each switch and replaced either at
	/// once from Resources, or later by InstantiateAssetBundleCar when a bundle finishes loading.
	/// </summary>
	[HideInInspector]
	public GameObject CurrentVisibleCar;
	/// <summary>
	/// Static handle set by the first instance to wake; a later instance leaves it pointing at the
	/// first.
	/// </summary>
	public static BaseGarage _inst;
	/// <summary>
	/// Static, so it keeps its last value across scene loads. It is set whenever a car's _CarType
	/// is parsed and read every frame by SetCamera3 to pick the camera target.
	/// </summary>
	public static VehicleTypes curVehicleType;
	/// <summary>
	/// Starts at ALL_COLOR, the first enum member, for a new instance and changes only when a car's
	/// _ColorOption string is parsed or preview data is read in Update.
	/// </summary>
	VehicleColorTypes curVehicleColorTypes;
	private string persistentPath;


	public Button BackButton;


	/// <summary>
	/// While true, Update calls ShowDownloadAnim every frame. It is set when a download batch
	/// starts from _Next or HandleAssetBundle and cleared once the fill bar passes 0.6.
	/// </summary>
	private bool startDownloadAnim;
	#endregion

	#region Variables for Download Section
	[Header("Download Section")]
	public float tempCarCounter;
	public GameObject GarageLoadingPopup;
	public Text GarageLoadingPopupText;
	public Image FillImage;
	public GameObject DownloadingPanel;
	public Text DownloadingText;
	public Text DownloadingPercentageText;
	public GameObject DownloadingCancelConfirmPanel;
	public GameObject NoInternetPopup;
	public GameObject LowMemoryPopup;
	/// <summary>
	/// Messages shown in rotation during downloads. The shared DownloadingTextCount picks one and
	/// wraps to 0 after the fifth, so a count of 4 shows the last message and resets to 0.
	/// </summary>
	private string[] DownloadingCarText = { "We’re revving up the engines. \nGet ready to zoom!", "A few seconds more. Your mean machine is getting buffed!",
											"Hold on… We’re adding the finishing touches to your car!", "Almost done… The polish job will make your car as good as new!",
											"Hang on… We are getting all fueled up!" };
	GameObject tempCar;
	/// <summary>
	/// Index into LocalGarageOrder of the last car queued by StartBackgroundDownload;
	/// DownloadNextCar advances it by one, and SelectCar and the back button reset it to 0.
	/// </summary>
	int downloadingCarNo;
	/// <summary>
	/// Start sets this to totalcars and StartBackgroundDownload overwrites it. _Next stops all
	/// coroutines and marks auto-download as stopped once the index passes autoDownloadStartNo - 3.
	/// </summary>
	int autoDownloadStartNo;
	public Text downloadingCarNoText;
	/// <summary>
	/// Counts downloads started by StartBackgroundDownload. It is not reset in this class, so the
	/// loop limit it enforces carries over between calls.
	/// </summary>
	int tempNoOfCar;
	/// <summary>
	/// Progress value for the download bar. It starts at 0 for each batch, is the value
	/// CheckProgress watches for stalls, and in ShowDownloadProgress is first used as the
	/// finished-step count for the label and then holds the new fill amount.
	/// </summary>
	public float progressToAdd;


	#endregion


	/// <summary>
	/// Car data asset loaded in Awake. When its isGaragePreview flag is set, Update reads colour
	/// options and palette colours from its cardata list at the garage index instead of from
	/// LocalGarageOrder.
	/// </summary>
	CarData _cardata;


	/// <summary>
	/// Public, so a value set in the inspector replaces 22. It seeds autoDownloadStartNo in Start
	/// and sets the bound below which StartBackgroundDownload keeps overwriting that field.
	/// </summary>
	public int totalcars = 22;
	/// <summary>
	/// Parsed car data. Only its Version field is read here, and it is compared with the shared
	/// dynamicVersionDynamicCars to decide whether the garage data must be reloaded.
	/// </summary>
	public JSONNode carDynamic_Data;
	public JSONNode root_values;
	string json_carDynamic_Data_string;
	string rootjsonstring;

	Cars TempCarForColorPallete;

	/// <summary>
	/// Prepares the scene before Start: resets the time scale, loads the bundled car data, starts
	/// the network check when reachable, clears the stop flag for background downloads and loads
	/// the car data asset.
	/// </summary>
	void Awake()

	{
		// Only the first instance registers itself; a second instance keeps running, but _inst
		// still refers to the first.
		if (_inst == null)
		{
			_inst = this;
		}
		// WaitForSeconds uses scaled time, so a time scale of 0 left by an earlier scene would
		// stall ReInit, ReLoadLocalGarageOrder, StartSceneCo and DelayPopup.
		Time.timeScale = 1;
		RALVENIXGameConstants.isCarsDynamicDataLoaded = false;
		// Runs first and synchronously, so the garage has car data even when the network request
		// below fails or has not finished.
		LoadCarDataOffline();
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Started by name; _Next's StopAllCoroutines also ends it if it is still waiting on a
			// request.
			StartCoroutine("checkForManifestVersion");
		}
		RALVENIXGameConstants.stopAutoDownload = false;
		Debug.Log("AvailableSpace " + DiskUtils.CheckAvailableSpace());
		_cardata = Resources.Load<CarData>("CarData/Car_Data");
	}

	/// <summary>
	/// Two-step fetch: the root JSON gives the car data URL under
	/// result.extras.car_dynamic_data_url, then that JSON is fetched, and the bundled file is used
	/// if the second request fails. A failed root request ends the coroutine with no data reload
	/// and no background download.
	/// </summary>
	IEnumerator checkForManifestVersion()
	{
		WWW rootwww = new WWW(RALVENIXGameConstants.dynamicDataLink);
		yield return rootwww;
		if (rootwww.error == null)
		{
			rootjsonstring = rootwww.text;

		}
		else
		{
			Debug.Log("ERROR: " + rootwww.error);
			yield break;
		}
		root_values = JSON.Parse(rootjsonstring);
		RALVENIXGameConstants.CarsDynamicDataURL = (string)root_values["result"]["extras"]["car_dynamic_data_url"];
		Debug.Log("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);

		WWW www_CD = new WWW(RALVENIXGameConstants.CarsDynamicDataURL);

		yield return www_CD;
		if (www_CD.error == null)
		{
			Debug.Log("Loaded following JSON string" + www_CD.text);

			json_carDynamic_Data_string = www_CD.text;
		}
		else
		{
			Debug.Log("ERROR: " + www_CD.error);
			// Same bundled file LoadCarDataOffline reads, so a failed second request still yields
			// a parseable Version.
			TextAsset json = (TextAsset)Resources.Load("Android/car_data_dpt_android_1_1", typeof(TextAsset));
			json_carDynamic_Data_string = json.text;
		}
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);

		// Only a strictly higher version reloads: a remote 1.2 against a stored 1.1 shows the
		// loading popup and reloads, while 1.1 against 1.1 goes to the background download.
		if (carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars)
		{
			// Shows the message at the current shared count, then advances the count and wraps it
			// to 0 after the last message.
			GarageLoadingPopupText.text = DownloadingCarText[RALVENIXGameConstants.DownloadingTextCount];
			RALVENIXGameConstants.DownloadingTextCount++;
			if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length)
			{
				RALVENIXGameConstants.DownloadingTextCount = 0;
			}
			if (GarageLoadingPopup)
			{
				GarageLoadingPopup.SetActive(true);
			}
			// Reloads the garage data while the loading popup is shown; this branch starts no
			// background download.
			CarDynamicData.carDynamicData.LoadGarageData();
		}
		else
		{
			// No newer data, so prefetching of bundle cars starts at once.
			StartBackgroundDownload();
		}
	}

	/// <summary>
	/// Same version test as checkForManifestVersion but against the bundled JSON only, so it also
	/// runs with no connection.
	/// </summary>
	void LoadCarDataOffline()
	{
		TextAsset json = (TextAsset)Resources.Load("Android/car_data_dpt_android_1_1", typeof(TextAsset));

		json_carDynamic_Data_string = json.text;
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);
		if (carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars)
		{
			CarDynamicData.carDynamicData.LoadGarageData();
		}

	}


	protected IEnumerator InstantiateGameObjectAsync()
	{
		// This is simply to get the elapsed time for this phase of asset loading.

		float startTime = Time.realtimeSinceStartup;

		for (int i = 0; i < 15; i++)
		{
			AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync((i + 1).ToString(), (i + 1).ToString(), typeof(GameObject));
			if (request == null)
				yield break;
			// The actual loading happens on this line when yielded with the coroutine class.
			yield return StartCoroutine(request);
		}
		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		if (CurrentVisibleCar != null)
		{
			tempCar = Instantiate(CurrentVisibleCar, carSpawnPoint.position, carSpawnPoint.rotation);
		}

		float elapsedTime = Time.realtimeSinceStartup - startTime;

		Debug.Log((CurrentVisibleCar == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");

	}


	#region Unity_APIs
	// Use this for initialization
	void Start()

	{

		// Grants the all-cars achievement on garage entry whenever every car's saved unlock flag
		// is set.
		if (CheckForDriveEmAll())
		{
			Debug.Log("ACH DriveEmALL");
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Drive_Them_All);
		}
		// No car has been queued yet, so autoDownloadStartNo starts at totalcars; with 22 cars,
		// _Next would stop background work only after index 19.
		autoDownloadStartNo = totalcars;

		// Set up coin balance from player prefs.
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;
		int i = 1;

		// i ends as the one-based position of the saved CurrentCar in the sorted data, or Length +
		// 1 when absent: with 5 cars and no match, i reaches 6, which exceeds 5, so the default
		// car is saved.
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == PlayerPrefs.GetString("CurrentCar"))
			{
				break;
			}
			i++;

		}
		if (i > CarDynamicData.carDynamicData.DynamicCars.Length)
		{
			Debug.Log("Car Not found");
			P31Prefs.SetString("CurrentCar", RALVENIXGameConstants.defaultCar);
		}
		// Last_Current_Index is set one-based here and decremented below: it takes the saved car's
		// _CarNumbInGarage, or CarUnlockPopUpNumber + 1 right after an unlock popup. A garage
		// number of 3 ends as index 2.
		if (PlayerPrefs.HasKey("CurrentCar") && !RALVENIXGameConstants.CarUnlockBlip)
		{
			for(int k = 0; k < CarDynamicData.carDynamicData.SortedDynamicCars.Count; k++ )
			{
				if(P31Prefs.GetString("CurrentCar") == CarDynamicData.carDynamicData.SortedDynamicCars[k]._CarName)
				{
					RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.SortedDynamicCars[k]._CarNumbInGarage; 
				}
			}
		}
		else if (PlayerPrefs.HasKey("CurrentCar") && RALVENIXGameConstants.CarUnlockBlip)
		{
			// Consumes the one-shot blip flag, so the next garage entry goes back to the saved
			// current car.
			RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber + 1;
			RALVENIXGameConstants.CarUnlockBlip = false;
		}
		else
		{
			RALVENIXGameConstants.Last_Current_Index = 0;
		}
		// The coroutine runs synchronously up to its first yield, so LocalGarageOrder is filled
		// and sorted before the lines below index it; the rest runs at the end of the frame with
		// the decremented index.
		StartCoroutine(_PreInitializing());

		Debug.Log("count : " + LocalGarageOrder.Count);

		// Converts the one-based garage number into a zero-based position in LocalGarageOrder.
		RALVENIXGameConstants.Last_Current_Index--;
		Debug.Log("last current val : " + RALVENIXGameConstants.Last_Current_Index);

		Debug.Log("Coin Val : " + P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE));
		//Here, We'll activate Texture colors


		if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
		{
			// Neither Start nor the part of _PreInitializing that has run so far parses a colour
			// option, so this branch reads the value the field held before Start, which is
			// ALL_COLOR for a new instance.
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
				ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
				ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
				ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}
		// Restores this car's saved slider position from the <name>ColoSliderVal key; setting the
		// value fires the slider's onValueChanged listeners when the value changes.
		ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
		ColorSliderDynamic.text = RALVENIXGameConstants.colorsliderunlock_coins.ToString();

		if (RALVENIXGameConstants.ComboPurchased)
		{
			ComboButton.SetActive(false);
		}
		else
		{
			ComboButton.SetActive(true);
		}


		// Only the IAP-only locked case is set up here; Init, called from _PreInitializing after
		// the frame ends, sets the full button state.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
				{
					CoinsButton.gameObject.SetActive(false);
					IAPButton.gameObject.SetActive(true);
					SelectCurrentCar.gameObject.SetActive(false);
					IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
					IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					OrText.SetActive(false);
				}
			}

		}
		LevelPackManager.Instance.Initialize();

	}

	



	/// <summary>
	/// Counts cars whose CarIsUnlock_&lt;name&gt; flag is saved and returns true only when the
	/// count equals the number of cars; with an empty car array both are 0, so it returns true.
	/// </summary>
	public bool CheckForDriveEmAll()
	{
		int k = 0;
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[j]._CarName))
			{
				k++;
			}
		}
		if (k == CarDynamicData.carDynamicData.DynamicCars.Length)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Loads CarTypeData/&lt;type&gt; from Resources; when no asset has that name it creates an
	/// in-memory instance and calls Init on it, so carTypeData is never left null.
	/// </summary>
	void LoadCarTypeData(string CarTyp)
	{
		carTypeData = Resources.Load<CarTypeData>("CarTypeData/" + CarTyp);
		if (carTypeData== null)
		{
			carTypeData = ScriptableObject.CreateInstance<CarTypeData>();
			carTypeData.Init();
		}

	}

	static string FormatBytes(long bytes)
	{
		string[] Suffix = { "B", "KB", "MB", "GB", "TB" };
		int i;
		double dblSByte = bytes;
		for (i = 0; i < Suffix.Length && bytes >= 1024; i++, bytes /= 1024)
		{
			dblSByte = bytes / 1024.0;
		}
		return String.Format("{0:0.##} {1}", dblSByte, Suffix[i]);
	}

	/// <summary>
	/// Public rebuild for the current index: restarts _PreInitializing, spawns the car, parses its
	/// type and colour option, then sets unlock buttons, stats, colour controls and navigation.
	/// After the frame ends, _PreInitializing destroys and spawns the car again.
	/// </summary>
	public void PreInit()
	{
		Destroy(CurrentVisibleCar);
		// Runs synchronously to its first yield, so LocalGarageOrder has been populated and sorted
		// before the index lookups below.
		StartCoroutine(_PreInitializing());
		// These two vehicle names spawn at height 2.75; every other car spawns at 1.5.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Food_Truck")
			carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
		else
			carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		// Non-bundle cars load from Resources/CarsPrefab/<name> and are parented under
		// garageBaseObject of the main camera's MouseOrbitImproved component. Bundle cars are
		// loaded through LevelPackManager and appear later through InstantiateAssetBundleCar.
		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle)
		{
			CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName) as GameObject, carSpawnPoint.position, carSpawnPoint.rotation);
			CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
		}
		else
		{
			// Marks the bundle load as coming from the garage; InstantiateAssetBundleCar clears
			// the flag once the car is spawned.
			RALVENIXGameConstants.isCacheingFromGarage = true;
			LevelPackManager.Instance.LoadBundle(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);

		}
		// Matches the spawned car's Cars.carName against the sorted data to set curVehicleType and
		// curVehicleColorTypes; a type or colour string with no match leaves the previous value.
		if (CurrentVisibleCar != null)
		{
			for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
				{
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "CAR")
					{
						curVehicleType = VehicleTypes.CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "SUV")
					{
						curVehicleType = VehicleTypes.SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "BUS")
					{
						curVehicleType = VehicleTypes.BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MINI_BUS")
					{
						curVehicleType = VehicleTypes.MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_CAR")
					{
						curVehicleType = VehicleTypes.NEW_CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_SUV")
					{
						curVehicleType = VehicleTypes.NEW_SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_BUS")
					{
						curVehicleType = VehicleTypes.NEW_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_MINI_BUS")
					{
						curVehicleType = VehicleTypes.NEW_MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MONSTER_CAR")
					{
						curVehicleType = VehicleTypes.MONSTER_CAR;
					}
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "ALL_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "COLOR_SLIDER")
					{
						curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "NO_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
					}
				}
			}


			//Here, We'll activate Texture colors
			if (CurrentVisibleCar.GetComponent<Cars>().carName == "Topsy_Turvy_Bus" ||
			   CurrentVisibleCar.GetComponent<Cars>().carName == "Minibird_Bus" ||
			   CurrentVisibleCar.GetComponent<Cars>().carName == "Monster_Bus")
			{
				// These three named buses hide the palette buttons and show only the slider button
				// at x -54, while other cars show all four palette buttons with the slider button
				// at x 100. A purchased colour picker replaces both with the slider panel.
				if (RALVENIXGameConstants.IsColorPickerPurchased)
				{
					ColorButtonParent.SetActive(false);
					ColorSliderPurchase.SetActive(false);
					ColorSliderParent.SetActive(true);
				}
				else
				{
					ColorButton_1.transform.parent.gameObject.SetActive(false);
					ColorButton_2.transform.parent.gameObject.SetActive(false);
					ColorButton_3.transform.parent.gameObject.SetActive(false);
					ColorButton_4.transform.parent.gameObject.SetActive(false);

					ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
					ColorSliderButton.gameObject.SetActive(true);
				}
			}
			else
			{
				if (RALVENIXGameConstants.IsColorPickerPurchased)
				{
					ColorButtonParent.SetActive(false);
					ColorSliderPurchase.SetActive(false);
					ColorSliderParent.SetActive(true);
				}
				else
				{
					ColorButtonParent.SetActive(true);
					ColorButton_1.transform.parent.gameObject.SetActive(true);
					ColorButton_2.transform.parent.gameObject.SetActive(true);
					ColorButton_3.transform.parent.gameObject.SetActive(true);
					ColorButton_4.transform.parent.gameObject.SetActive(true);

					ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
					ColorSliderButton.gameObject.SetActive(true);

					ColorSliderParent.SetActive(false);
					ColorSliderPurchase.SetActive(false);
				}
			}
		}

		Debug.Log("last index previous : " + RALVENIXGameConstants.Last_Current_Index);


		// The three checks below cover coin only, IAP only, and both; each requires the car to be
		// locked, so an unlocked car falls through to the ownership check that follows.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == false)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
				{
					CoinsButton.gameObject.SetActive(true);
					IAPButton.gameObject.SetActive(false);
					SelectCurrentCar.gameObject.SetActive(false);
					CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
					// A lone coin button takes the IAP position, so a single purchase button
					// always sits in the same place.
					CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					OrText.SetActive(false);
				}
			}

		}

		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
				{
					CoinsButton.gameObject.SetActive(false);
					IAPButton.gameObject.SetActive(true);
					SelectCurrentCar.gameObject.SetActive(false);
					IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
					IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					OrText.SetActive(false);
				}
			}

		}

		// Both unlock routes: coin and IAP buttons show together at their two positions, with
		// OrText between them.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
				{
					CoinsButton.gameObject.SetActive(true);
					IAPButton.gameObject.SetActive(true);
					SelectCurrentCar.gameObject.SetActive(false);
					CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
					IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
					IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
					OrText.SetActive(true);
				}
			}

		}

		// Select appears only when the data flag and the saved CarIsUnlock_<name> preference are
		// both set; the write re-saves a value that is already true.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName))
			{
				CoinsButton.gameObject.SetActive(false);
				IAPButton.gameObject.SetActive(false);
				SelectCurrentCar.gameObject.SetActive(true);
				P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);

			}
		}

		// Range check before indexing; the stat and palette writes below run only for an index
		// inside the list.
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			// Lights the first _Health of six bars: health 4 lights bars 0 to 3 and dims bars 4
			// and 5.
			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}

			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
			ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
			ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
			ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
			ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
		}



		// Index 0 disables Previous and enables Next, and any positive index enables Next; this
		// method does not disable Next at the last car, which Init and _Next do.
		if (RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index > 0)
		{
			NextButton.interactable = true;
		}
		else
		{
			PreviousButton.interactable = true;
		}


		// A purchased colour picker overrides the per-type choice above and leaves only the slider
		// panel visible.
		if (RALVENIXGameConstants.IsColorPickerPurchased)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
			ColorSliderParent.SetActive(true);
		}

		// Restores the slider from this car's saved <name>ColoSliderVal value, which fires
		// onValueChanged listeners when the value changes.
		ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");

	}
	/// <summary>
	/// Builds LocalGarageOrder and applies saved unlocks. After one frame it fills the stats UI and
	/// spawns the current car, starting a download when the car's bundle is not on disk. Everything
	/// before the yield runs inside the StartCoroutine call, which lets callers index
	/// LocalGarageOrder straight afterwards.
	/// </summary>
	IEnumerator _PreInitializing()
	{
		Debug.Log("PRE INIT");
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[j]);
		}
		// Sorted by garage number; LINQ orderby is stable, so cars with equal numbers keep their
		// order from the dynamic data. Numbers 3, 1, 2 become 1, 2, 3.
		LocalGarageOrder = (from t in LocalGarageOrder
							orderby t._CarNumbInGarage ascending
							select t).ToList();
		// The first car found with a saved unlock flag is marked unlocked and no longer
		// purchasable, then Reiterate_Cars applies the same to every car; the break stops this
		// loop after that first match.
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
			{
				CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
				StartCoroutine(Reiterate_Cars());
				break;
			}
		}

		// Resuming at the end of the frame lets Start finish, including its decrement of
		// Last_Current_Index, before Init and the spawn code read the index.
		yield return new WaitForEndOfFrame();

		// CurrentListSize and counter are set here and nowhere else in this class.
		CurrentListSize = CarDynamicData.carDynamicData.DynamicCars.Length;
		counter = CurrentListSize;
		Init();

		Destroy(CurrentVisibleCar);

		// Show the current car
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus")
			carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
		else
			carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		// Three cases: a Resources prefab spawns now; a bundle already downloaded or in memory is
		// loaded and spawned later by the callback; otherwise the bundle is downloaded if there is
		// disk room, or the garage steps back one car and shows the low-memory popup.
		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle)
		{
			CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName) as GameObject, carSpawnPoint.position, carSpawnPoint.rotation);
			CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
		}
		else if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED
				|| LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
		{
			//Loading AssetBundle
			tempCarCounter = 0;
			RALVENIXGameConstants.isCacheingFromGarage = true;
			LevelPackManager.Instance.LoadBundle(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
		}
		else
		{
			// The free-space threshold grows with batch size as 20 + count * 1.5, so a batch of 5
			// cars needs more than 27.5 in the units CheckAvailableSpace returns.
			if (DiskUtils.CheckAvailableSpace() > 20 + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f)
			{
				// Starts the stall watchdog: CheckProgress first runs 15 seconds from now and then
				// every 15 seconds, and cancels the download if progressToAdd has not changed
				// between runs.
				InvokeRepeating("CheckProgress", 15, 15);
				if (DownloadingPanel)
				{
					DownloadingPanel.SetActive(true);
				}
				tempCarCounter = 0;
				progressToAdd = 0;
				FillImage.fillAmount = 0;
				DownloadingText.text = DownloadingCarText[RALVENIXGameConstants.DownloadingTextCount];
				RALVENIXGameConstants.DownloadingTextCount++;
				if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length)
				{
					RALVENIXGameConstants.DownloadingTextCount = 0;
				}
				// Queuing errors are logged rather than thrown, so the coroutine goes on; a batch
				// that never progresses is then ended by the watchdog.
				try
				{
					LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}

			}
			else
			{
				// Not enough disk space: step back to the previous car and show the low-memory
				// popup.
				_Previous();
				LowMemoryPopup.SetActive(true);
			}
		}


		if (CurrentVisibleCar != null)
		{
			for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
				{
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "CAR")
					{
						curVehicleType = VehicleTypes.CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "SUV")
					{
						curVehicleType = VehicleTypes.SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "BUS")
					{
						curVehicleType = VehicleTypes.BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MINI_BUS")
					{
						curVehicleType = VehicleTypes.MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_CAR")
					{
						curVehicleType = VehicleTypes.NEW_CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_SUV")
					{
						curVehicleType = VehicleTypes.NEW_SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_BUS")
					{
						curVehicleType = VehicleTypes.NEW_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_MINI_BUS")
					{
						curVehicleType = VehicleTypes.NEW_MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MONSTER_CAR")
					{
						curVehicleType = VehicleTypes.MONSTER_CAR;
					}
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "ALL_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "COLOR_SLIDER")
					{
						curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "NO_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
					}
				}
			}
		}
	}

	/// <summary>
	/// Prefetches bundles for cars not yet downloaded or in memory, in list order. It needs a
	/// connection and disk room; when the manifest is not loaded yet it starts LoadManifest
	/// instead, which queues the batch at the current car. The first call starts up to five
	/// downloads, and because tempNoOfCar keeps its count, each later call starts at most one.
	/// </summary>
	public void StartBackgroundDownload()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (DiskUtils.CheckAvailableSpace() > 20 + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f)
			{
				if (LevelPackManager.Instance.isCarManifestLoaded)
				{
					for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
					{
						if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
						{
							if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[i]._CarName)) != LevelPackManager.Instance.IS_DOWNLOADED
						   && LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[i]._CarName)) != LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
							{
								try
								{
									// While autoDownloadStartNo is at most totalcars it is
									// overwritten with each queued index, so it usually ends
									// holding the index of the last car queued in this loop.
									if (autoDownloadStartNo <= totalcars)
									{
										autoDownloadStartNo = i;
									}
									Debug.Log("autoDownloadStartNo " + autoDownloadStartNo);
									LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[i]._CarName);
									downloadingCarNo = i;
									tempNoOfCar++;
									Debug.Log("downloadingCarNo " + downloadingCarNo);
									// Leaves the loop once more than four downloads have been
									// started in total; the count persists across calls.
									if (tempNoOfCar > 4)
									{
										break;
									}
								}
								catch (Exception e)
								{
									Debug.Log(e);
								}

							}
						}

					}
				}
				else
				{
					StartCoroutine(LoadManifest());
				}
			}
		}
	}

	/// <summary>
	/// Queues the car after the last one downloaded: downloadingCarNo is advanced first, so a value
	/// of 7 downloads index 8. An index past the end of the list throws inside the try and is only
	/// logged, after the counter has already moved.
	/// </summary>
	public void DownloadNextCar()
	{
		Debug.Log("DownloadNextCar");
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (DiskUtils.CheckAvailableSpace() > 20 + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f)
			{
				if (LevelPackManager.Instance.isCarManifestLoaded)
				{
					try
					{
						downloadingCarNo++;
						Debug.Log("downloadingCarNo " + downloadingCarNo);
						LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[downloadingCarNo]._CarName);
						if (downloadingCarNoText)
						{
							downloadingCarNoText.text = downloadingCarNo.ToString();
						}
					}
					catch (Exception e)
					{
						Debug.Log(e);
					}

				}
			}
		}
	}

	/// <summary>
	/// Rebuilds LocalGarageOrder from the dynamic data with saved unlocks applied. A frame later,
	/// while counter is not negative, it starts another pass of itself and lowers counter, and each
	/// pass ends by calling Init, so the list and buttons are refreshed repeatedly until counter
	/// drops below zero.
	/// </summary>
	private IEnumerator Reiterate_Cars()
	{
		// Cleared first, so after the adds below the list holds each dynamic car exactly once.
		LocalGarageOrder.Clear();
		for (int i = 0; i < CurrentListSize; i++)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
			{
				CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
			}
		}
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[i]);
		}
		LocalGarageOrder = (from t in LocalGarageOrder
							orderby t._CarNumbInGarage ascending
							select t).ToList();
		yield return new WaitForEndOfFrame();
		// counter is shared by all passes, so each pass that restarts uses up one step of the same
		// countdown.
		if (counter >= 0)
		{
			StartCoroutine(Reiterate_Cars());
			counter--;
		}
		Init();
	}

	/// <summary>
	/// Same rebuild as Reiterate_Cars without the restart; it waits 0.25 s of scaled time, then
	/// calls Init. The purchase flows call it so a newly unlocked car's buttons switch to Select.
	/// </summary>
	public IEnumerator ReInit()
	{
		LocalGarageOrder.Clear();
		for (int i = 0; i < CurrentListSize; i++)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
			{
				CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
			}
		}
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[i]);
		}
		LocalGarageOrder = (from t in LocalGarageOrder
							orderby t._CarNumbInGarage ascending
							select t).ToList();
		yield return new WaitForSeconds(0.25f);
		Init();
	}

	/// <summary>
	/// Refreshes the UI for the car at Last_Current_Index: health bars, speed, payoff, colour
	/// controls for curVehicleColorTypes, navigation at the list ends, and the unlock buttons. It
	/// neither spawns nor changes the displayed car.
	/// </summary>
	void Init()
	{
		for (int i = 0; i < 6; i++)
		{
			if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
			{
				healthBars[i].GetComponent<Image>().sprite = barON;
			}
			else
			{
				healthBars[i].GetComponent<Image>().sprite = barOFF;
			}
		}

		CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
		CarPayOff.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CarPayOff.ToString() + "Coins";

		if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
				ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
				ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
				ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}

		// The first car disables Previous and the last car, at index Count - 1 or above, disables
		// Next; with 30 cars, index 29 is the last.
		if (RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1)
		{
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		// Level-locked cars show only the level notice; the three blocks after this one handle
		// coin only, IAP only and both, and each requires the car not to be level-locked.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
		{
			if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
			{
				if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
				{
					if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
					{
						CoinsButton.gameObject.SetActive(false);
						IAPButton.gameObject.SetActive(false);
						SelectCurrentCar.gameObject.SetActive(false);
						unlockByLevel.gameObject.SetActive(true);
					}
				}
			}
		}


		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel == false)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == false)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(true);
						IAPButton.gameObject.SetActive(false);
						SelectCurrentCar.gameObject.SetActive(false);
						CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
						CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					}
				}

			}
		}

		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel == false)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(false);
						IAPButton.gameObject.SetActive(true);
						SelectCurrentCar.gameObject.SetActive(false);
						// The IAP label comes from the saved <name>_IAP preference; the
						// both-routes case below passes _IAPValue as the default when that key is
						// missing.
						IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP");
						IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
					}
				}

			}
		}

		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel == false)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(true);
						IAPButton.gameObject.SetActive(true);
						SelectCurrentCar.gameObject.SetActive(false);
						CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
						IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue);
						IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
						CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
					}
				}

			}
		}


		// A car counts as owned only when the data flag and the saved CarIsUnlock_<name>
		// preference are both set; only then do the purchase buttons give way to Select.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			if (P31Prefs.getBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName))
			{
				unlockByLevel.gameObject.SetActive(false);
				CoinsButton.gameObject.SetActive(false);
				IAPButton.gameObject.SetActive(false);
				SelectCurrentCar.gameObject.SetActive(true);
				P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);

			}
		}

	}

	IEnumerator StartSceneCo(int levelNo)

	{
		int tempRandomLevel = UnityEngine.Random.Range(0, 2);
		yield return new WaitForSeconds(0.1f);
		string levelno = "Level_1_" + levelNo.ToString();
		if (levelNo > RALVENIXGameConstants.Grace_plays)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				noInternelLevelPanel.SetActive(true);
				GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
				GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
				GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
				RALVENIXGameConstants.isGracePlayPopUpShown = true;
				yield break;
			}
		}
		if (RALVENIXGameConstants.isGracePlayPopUpShown)
		{
			RALVENIXGameConstants.isGracePlayPopUpShown = false;
			GAHelper.LogEvent("Graceplay online post Popup", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
			GAHelper.LogEvent("Graceplay online post Popup", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
			GAHelper.LogEvent("Graceplay online post Popup", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
		}
		if (levelno == "Level_1_3" ||
				levelno == "Level_1_5" ||
				levelno == "Level_1_7" ||
				levelno == "Level_1_10" ||
				levelno == "Level_1_11" ||
				levelno == "Level_1_13" ||
				levelno == "Level_1_15" ||
				levelno == "Level_1_16" ||
				levelno == "Level_1_20" ||
				levelno == "Level_1_23" ||
				levelno == "Level_1_24" ||
				levelno == "Level_1_25" ||
				levelno == "Level_1_28" ||
				levelno == "Level_1_29" ||
				levelno == "Level_1_31" ||
				levelno == "Level_1_32" ||
				levelno == "Level_1_34" ||
				levelno == "Level_1_38" ||
				levelno == "Level_1_39" ||
				levelno == "Level_1_41" ||
				levelno == "Level_1_44" ||
				levelno == "Level_1_46" ||
				levelno == "Level_1_47" ||
				levelno == "Level_1_49" ||
				levelno == "Level_1_52" ||
				levelno == "Level_1_53" ||
				levelno == "Level_1_54" ||
				levelno == "Level_1_57" ||
				levelno == "Level_1_59" ||
				levelno == "Level_1_60" ||
				levelno == "Level_1_62" ||
				levelno == "Level_1_66" ||
				levelno == "Level_1_67" ||
				levelno == "Level_1_68" ||
				levelno == "Level_1_71" ||
				levelno == "Level_1_73" ||
				levelno == "Level_1_76" ||
				levelno == "Level_1_78" ||
				levelno == "Level_1_80")
		{
			if (tempRandomLevel == 0)
			{
				SceneManager.LoadScene("roadsigns");
			}
			else
			{
				SceneManager.LoadScene("roadsigns_dusk");
			}
		}
		else
		{
			SceneManager.LoadScene("WhiteHouse");
		}
		SceneManager.LoadScene(levelno, LoadSceneMode.Additive);
	}

	

	/// <summary>
	/// Per-frame sync: the drive button label and sprite, the car counter and total, the coin
	/// balance, camera easing, colour controls, and the download bar animation.
	/// </summary>
	private void Update()
	{
		// Compares with the saved CurrentCar string, so after SelectCar or a purchase saves a car,
		// the label reads DRIVING from the next frame on.
		if (PlayerPrefs.GetString("CurrentCar") == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName
			&& LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVING";
			SelectCurrentCar.GetComponent<Image>().sprite = WhiteSelected;
		}
		else
		{
			SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVE";
			SelectCurrentCar.GetComponent<Image>().sprite = YellowUnselected;
		}

		// The counter is one-based, so index 0 shows 1 next to the total.
		carnumb = RALVENIXGameConstants.Last_Current_Index + 1;
		CarNumber.text = carnumb.ToString();
		if (TotalCarNumber)
		{
			TotalCarNumber.text = "/ " + CarDynamicData.carDynamicData.SortedDynamicCars.Count;
		}
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		// Eases the camera toward the target stored for the current vehicle type.
		SetCamera3();

		//Here, We'll activate Texture colors
		if (_cardata.isGaragePreview)
		{
			// In preview mode the colour option is read from _cardata.cardata at the garage index,
			// so that list has to be at least as long as LocalGarageOrder for every reachable
			// index.
			if (_cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._ColorOption == "ALL_COLOR")
			{
				curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
			}
			else if (_cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._ColorOption == "COLOR_SLIDER")
			{
				curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
			}
			else if (_cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._ColorOption == "NO_COLOR")
			{
				curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
			}
		}

		// These objects are set again every frame, so activating or hiding them elsewhere is
		// undone by the next Update unless curVehicleColorTypes or IsColorPickerPurchased changes
		// too.
		if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				if (_cardata.isGaragePreview)
				{
					ColorButton_1.GetComponent<Image>().color = _cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
					ColorButton_2.GetComponent<Image>().color = _cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
					ColorButton_3.GetComponent<Image>().color = _cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
					ColorButton_4.GetComponent<Image>().color = _cardata.cardata[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
				}
				else
				{
					ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
					ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
					ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
					ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
				}

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}

		// Keeps filling the bar each frame until ShowDownloadAnim clears the flag.
		if (startDownloadAnim)
		{
			ShowDownloadAnim();
		}
	}

	void SetCamera()
	{
		Transform Cam = Camera.main.transform;

		if (curVehicleType == VehicleTypes.BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.7f, -17f), 1 * Time.deltaTime);

		}
		else if (curVehicleType == VehicleTypes.MINI_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.3f, -16f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.21f, -15.2f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.21f, -15.2f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_SUV)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.4f, -16f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.6f, 0f, -10.7f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_MINI_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-0.8f, -1.4f, -11.5f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.MONSTER_CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.6f, 0f, -10.7f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.SUV)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-5.65f, 1.4f, -16f), 1 * Time.deltaTime);
		}

	}

	void SetCamera2()
	{
		Transform Cam = Camera.main.transform;

		if (curVehicleType == VehicleTypes.BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.56f, -0.86f, -10.17f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.MINI_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.56f, -0.86f, -10.17f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-0.43f, -2.06f, -11.95f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-0.43f, -2.06f, -11.95f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_SUV)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.03f, -1.28f, -10.74f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.56f, -0.86f, -10.17f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.NEW_MINI_BUS)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.56f, -0.86f, -10.17f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.MONSTER_CAR)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-3.78f, 0.9f, -6.66f), 1 * Time.deltaTime);
		}
		else if (curVehicleType == VehicleTypes.SUV)
		{
			Cam.localPosition = Vector3.Lerp(Cam.localPosition, new Vector3(-1.03f, -1.28f, -10.74f), 1 * Time.deltaTime);
		}

	}

	/// <summary>
	/// Moves the main camera's local position a Time.deltaTime fraction of the way to the type's
	/// _camTargetPositon each frame, an exponential ease: at 60 fps each frame closes about 1/60 of
	/// the remaining gap. The type data is loaded again on every call.
	/// </summary>
	void SetCamera3()
	{
		Transform Cam = Camera.main.transform;

		LoadCarTypeData(curVehicleType.ToString());

		Cam.localPosition = Vector3.Lerp(Cam.localPosition, carTypeData._camTargetPositon, 1 * Time.deltaTime);
	}
	#endregion



	#region Asset_Bundle_Functions
	/// <summary>
	/// Receives a finished asset request. If it belongs to the car now displayed, that pack is
	/// marked as loaded in memory and its dependencies start loading. Requests for other cars in
	/// the batch only advance the bar, and only while tempCarCounter is positive.
	/// </summary>
	public void InstantiateAssetBundleCarDependency(AssetBundleRequest request)
	{
		if (tempCarCounter > 0)
		{
			ShowDownloadProgress();
		}
		if (request.asset.name == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)
		{
			LevelPackManager.Instance.SetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), LevelPackManager.Instance.IS_LOADED_IN_MEMORY);
			StartCoroutine(LevelPackManager.Instance.LoadDependencyForGarage(request));
		}

	}
	/// <summary>
	/// Spawns a loaded bundle car under the orbit base object and re-enables navigation. A null
	/// asset means the load failed: navigation comes back and the garage steps back one car through
	/// _Previous.
	/// </summary>
	public void InstantiateAssetBundleCar(AssetBundleRequest request)
	{
		if (request.asset != null)
		{
			CurrentVisibleCar = Instantiate(request.asset, carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
			RALVENIXGameConstants.isCacheingFromGarage = false;
		}
		else
		{
			NextButton.gameObject.SetActive(true);
			PreviousButton.gameObject.SetActive(true);
			BackButton.interactable = true;
			_Previous();
			return;
		}
		// Here the type and colour lookup uses the spawned car's own carName, so it matches the
		// asset actually loaded.
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "CAR")
				{
					curVehicleType = VehicleTypes.CAR;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "SUV")
				{
					curVehicleType = VehicleTypes.SUV;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "BUS")
				{
					curVehicleType = VehicleTypes.BUS;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MINI_BUS")
				{
					curVehicleType = VehicleTypes.MINI_BUS;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_CAR")
				{
					curVehicleType = VehicleTypes.NEW_CAR;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_SUV")
				{
					curVehicleType = VehicleTypes.NEW_SUV;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_BUS")
				{
					curVehicleType = VehicleTypes.NEW_BUS;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_MINI_BUS")
				{
					curVehicleType = VehicleTypes.NEW_MINI_BUS;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MONSTER_CAR")
				{
					curVehicleType = VehicleTypes.MONSTER_CAR;
				}
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "ALL_COLOR")
				{
					curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "COLOR_SLIDER")
				{
					curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
				}
				else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "NO_COLOR")
				{
					curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
				}
			}
		}
		if (BackButton)
		{
			BackButton.interactable = true;
		}
		NextButton.gameObject.SetActive(true);
		PreviousButton.gameObject.SetActive(true);
		// Logs the view with the one-based car number, matching the events _Next and _Previous log
		// for Resources cars.
		GAHelper.LogEvent("View Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, 1);
	}

	/// <summary>
	/// Downloads the platform manifest bundle, caches it as &lt;platform&gt;.bytes under the
	/// persistent data path, loads the AssetBundleManifest into LevelPackManager's static field and
	/// marks it loaded, then queues the batch that starts at the current car. A download error
	/// marks the manifest as not loaded and stops.
	/// </summary>
	public IEnumerator LoadManifest()
	{
		WWW wwwManifest = new WWW("https://cdn.gamecontent.example/content/dpt/Android/1_1/Android/" + AssetBundles.Utility.GetPlatformName());
		yield return wwwManifest;
		if (wwwManifest.error != null)
		{
			Debug.Log("Manifest download had an error:" + wwwManifest.error);
			LevelPackManager.Instance.isCarManifestLoaded = false;
			yield break;
		}
		File.WriteAllBytes(Application.persistentDataPath + Path.DirectorySeparatorChar + AssetBundles.Utility.GetPlatformName() + ".bytes", wwwManifest.bytes);
		// LoadFromFile is synchronous; yielding the bundle and then the manifest object each wait
		// one frame.
		AssetBundle manifestBundle = AssetBundle.LoadFromFile(Application.persistentDataPath + Path.DirectorySeparatorChar + AssetBundles.Utility.GetPlatformName() + ".bytes");
		yield return manifestBundle;
		LevelPackManager.m_AssetBundleManifest = (AssetBundleManifest)manifestBundle.LoadAsset("AssetBundleManifest");
		yield return LevelPackManager.m_AssetBundleManifest;
		LevelPackManager.Instance.isCarManifestLoaded = true;
		// Queues AssetBundleDownloadCarCount cars from the current index; positions past the list
		// end throw, and the catch undoes the count. With 50 cars, index 48 and a count of 5, only
		// indices 48 and 49 queue and tempCarCounter rises by 2.
		for (int a = 0; a < RALVENIXGameConstants.AssetBundleDownloadCarCount; a++)
		{
			try
			{
				tempCarCounter++;
				LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
			}
			catch (Exception e)
			{
				tempCarCounter--;
				Debug.Log(e);
			}
		}
	}
	#endregion

	#region NextPrevious_Functions
	/// <summary>
	/// Advances one car: destroys the shown car, unloads unused assets and the loaded bundle, and
	/// shows the new car from Resources or through its bundle, downloading a batch when needed. It
	/// then refreshes type, stats, unlock buttons, navigation and colour controls. With no disk
	/// room or no connection it calls _Previous, which undoes the step.
	/// </summary>
	public void _Next()
	{
		RALVENIXGameConstants.Last_Current_Index++;
		Debug.Log("last index next : " + RALVENIXGameConstants.Last_Current_Index);

		Destroy(CurrentVisibleCar);
		Resources.UnloadUnusedAssets();
		Destroy(CurrentVisibleCar);
		LevelPackManager.Instance.UnloadAB_bundle();

		// Stops background work once the player nears the prefetch start: with autoDownloadStartNo
		// at 10, moving to index 8 passes 7, so every coroutine on this object stops and
		// auto-download is marked stopped.
		if (RALVENIXGameConstants.Last_Current_Index > autoDownloadStartNo - 3)
		{
			StopAllCoroutines();
			RALVENIXGameConstants.stopAutoDownload = true;
		}

		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle)
		{
			CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName) as GameObject, carSpawnPoint.position, carSpawnPoint.rotation);
			CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
			GAHelper.LogEvent("View Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, 1);
		}
		else
		{
			// While a bundle car loads, Next, Previous and Back are disabled;
			// InstantiateAssetBundleCar, CancelDownloadYes, TakeBackToThePreviousCar and the
			// failure branches below enable them again.
			NextButton.gameObject.SetActive(false);
			PreviousButton.gameObject.SetActive(false);
			if (BackButton)
			{
				BackButton.interactable = false;
			}
			if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED
				|| LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
			{
				Debug.Log("File Downloaded ");
				tempCarCounter = 0;
				RALVENIXGameConstants.isCacheingFromGarage = true;
				LevelPackManager.Instance.LoadBundle(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);

			}
			else if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (DiskUtils.CheckAvailableSpace() > 20 + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f)
				{
					Debug.Log("Show Download Screen");
					InvokeRepeating("CheckProgress", 15, 15);
					startDownloadAnim = true;

					if (DownloadingPanel)
					{
						DownloadingPanel.SetActive(true);
					}
					tempCarCounter = 0;
					progressToAdd = 0;
					if (FillImage)
					{
						FillImage.fillAmount = 0;
					}

					// Marks automatic background downloading as stopped while this batch runs;
					// SelectCar and the back button clear the flag again.
					RALVENIXGameConstants.stopAutoDownload = true;

					if (LevelPackManager.Instance.isCarManifestLoaded)
					{
						for (int a = 0; a < RALVENIXGameConstants.AssetBundleDownloadCarCount; a++)
						{
							try
							{
								tempCarCounter++;
								Debug.Log("_CarName " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
								Debug.Log("_CarNo " + (RALVENIXGameConstants.Last_Current_Index + a + 1));
								LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
							}
							catch (Exception e)
							{
								tempCarCounter--;
								Debug.Log(e);
							}
						}
					}
					else
					{
						StartCoroutine(LoadManifest());
					}
					//Asset Bundle Section
					Debug.Log("tempCarCounter " + tempCarCounter);
					// The label shows progress over the queued count and uses the singular for one
					// car: 0/5 Cars, or 0/1 Car.
					if (DownloadingPercentageText)
					{
						if (tempCarCounter > 1)
						{
							DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";
						}
						else
						{
							DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
						}
					}
					if (DownloadingText)
					{
						DownloadingText.text = DownloadingCarText[RALVENIXGameConstants.DownloadingTextCount];
					}
					RALVENIXGameConstants.DownloadingTextCount++;
					if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length)
					{
						RALVENIXGameConstants.DownloadingTextCount = 0;
					}
					RALVENIXGameConstants.isCacheingFromGarage = true;
					// An extra analytics event fires only when the shown car number is 46, that is
					// index 45.
					if (RALVENIXGameConstants.Last_Current_Index + 1 == 46)
					{
						GAHelper.LogEvent("Download Start", "Bundle 1", "46-50", 1);
					}

				}
				else
				{
					NextButton.gameObject.SetActive(true);
					PreviousButton.gameObject.SetActive(true);
					if (BackButton)
					{
						BackButton.interactable = true;
					}
					_Previous();
					LowMemoryPopup.SetActive(true);
				}
			}
			else
			{
				NextButton.gameObject.SetActive(true);
				PreviousButton.gameObject.SetActive(true);
				if (BackButton)
				{
					BackButton.interactable = true;
				}
				_Previous();
				if (NoInternetPopup)
				{
					NoInternetPopup.SetActive(true);

				}
			}
		}




		// Matches by the list entry's name rather than the spawned component, so type and colour
		// follow the car the index now points to.
		if (CurrentVisibleCar != null)
		{
			for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)
				{
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "CAR")
					{
						curVehicleType = VehicleTypes.CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "SUV")
					{
						curVehicleType = VehicleTypes.SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "BUS")
					{
						curVehicleType = VehicleTypes.BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MINI_BUS")
					{
						curVehicleType = VehicleTypes.MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_CAR")
					{
						curVehicleType = VehicleTypes.NEW_CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_SUV")
					{
						curVehicleType = VehicleTypes.NEW_SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_BUS")
					{
						curVehicleType = VehicleTypes.NEW_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_MINI_BUS")
					{
						curVehicleType = VehicleTypes.NEW_MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MONSTER_CAR")
					{
						curVehicleType = VehicleTypes.MONSTER_CAR;
					}
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "ALL_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "COLOR_SLIDER")
					{
						curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "NO_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
					}
				}
			}
		}
		print(curVehicleType);

		if (CarTypeText)
		{
			CarTypeText.text = curVehicleType.ToString();
		}

		// Range check before the unlock, stats and payoff updates; an index past the end skips
		// them.
		if (RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
			{
				if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
				{
					if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
					{
						if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
						{
							unlockByLevel.gameObject.SetActive(true);
							CoinsButton.gameObject.SetActive(false);
							IAPButton.gameObject.SetActive(false);
							SelectCurrentCar.gameObject.SetActive(false);
							unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;

						}
					}

				}

			}
			if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
				{

					if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
					{
						if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
						{
							unlockByLevel.gameObject.SetActive(false);
							CoinsButton.gameObject.SetActive(true);
							IAPButton.gameObject.SetActive(false);
							SelectCurrentCar.gameObject.SetActive(false);
							CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
							CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
							OrText.SetActive(false);
						}
					}

				}
			}

			if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
			{

				if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
				{

					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
					{
						if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
						{
							unlockByLevel.gameObject.SetActive(false);
							CoinsButton.gameObject.SetActive(false);
							IAPButton.gameObject.SetActive(true);
							SelectCurrentCar.gameObject.SetActive(false);
							IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP");
							IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
							OrText.SetActive(false);
						}
					}

				}
			}

			if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
					{
						if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
						{
							unlockByLevel.gameObject.SetActive(false);
							CoinsButton.gameObject.SetActive(true);
							IAPButton.gameObject.SetActive(true);
							SelectCurrentCar.gameObject.SetActive(false);
							CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
							print("car name : " + FindObjectOfType<Cars>().carName + "_IAP");
							IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue);
							IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
							CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
							OrText.SetActive(true);
						}
					}

				}
			}


			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				unlockByLevel.gameObject.SetActive(false);
				CoinsButton.gameObject.SetActive(false);
				IAPButton.gameObject.SetActive(false);
				SelectCurrentCar.gameObject.SetActive(true);
			}

			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}

			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
			CarPayOff.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CarPayOff.ToString() + "Coins";
		}



		// At the last car Next is disabled; stepping forward from index 0 leaves index 1 or more,
		// so Previous is enabled.
		if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1)
		{
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index > 0)
		{
			PreviousButton.interactable = true;
		}
		else
		{
			NextButton.interactable = true;
		}



		if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				ColorButton_1.transform.parent.gameObject.SetActive(true);
				ColorButton_2.transform.parent.gameObject.SetActive(true);
				ColorButton_3.transform.parent.gameObject.SetActive(true);
				ColorButton_4.transform.parent.gameObject.SetActive(true);
				ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
				ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
				ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
				ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}

		// Restores the new car's saved slider value, which fires onValueChanged listeners when the
		// value changes.
		ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
	}

	/// <summary>
	/// One step back, mirroring _Next, with bundle handling in HandleAssetBundle and without the
	/// auto-download stop check. Download failures, CancelDownloadYes, TakeBackToThePreviousCar and
	/// a failed bundle load all call it to undo a step, as well as the Previous button.
	/// </summary>
	public void _Previous()
	{

		RALVENIXGameConstants.Last_Current_Index--;
		Destroy(CurrentVisibleCar);
		Resources.UnloadUnusedAssets();
		Destroy(CurrentVisibleCar);
		LevelPackManager.Instance.UnloadAB_bundle();

		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle)
		{
			CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName) as GameObject, carSpawnPoint.position, carSpawnPoint.rotation);
			CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
			GAHelper.LogEvent("View Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, 1);
		}
		else
		{
			NextButton.gameObject.SetActive(false);
			PreviousButton.gameObject.SetActive(false);
			if (BackButton)
			{
				BackButton.interactable = false;
			}
			// Decides between loading, downloading and stepping back again for a bundle car;
			// navigation stays disabled until one of those paths enables it.
			HandleAssetBundle();
		}




		if (CurrentVisibleCar != null)
		{
			for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)
				{
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "CAR")
					{
						curVehicleType = VehicleTypes.CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "SUV")
					{
						curVehicleType = VehicleTypes.SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "BUS")
					{
						curVehicleType = VehicleTypes.BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MINI_BUS")
					{
						curVehicleType = VehicleTypes.MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_CAR")
					{
						curVehicleType = VehicleTypes.NEW_CAR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_SUV")
					{
						curVehicleType = VehicleTypes.NEW_SUV;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_BUS")
					{
						curVehicleType = VehicleTypes.NEW_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "NEW_MINI_BUS")
					{
						curVehicleType = VehicleTypes.NEW_MINI_BUS;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarType == "MONSTER_CAR")
					{
						curVehicleType = VehicleTypes.MONSTER_CAR;
					}
					if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "ALL_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "COLOR_SLIDER")
					{
						curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
					}
					else if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._ColorOption == "NO_COLOR")
					{
						curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
					}
				}
			}
		}
		print(curVehicleType);
		if (CarTypeText)
		{
			CarTypeText.text = curVehicleType.ToString();
		}



		// Same unlock-state cases as _Next: level notice, coin only, IAP only, both, and owned.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
		{
			if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
			{
				if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
				{
					if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
					{
						unlockByLevel.gameObject.SetActive(true);
						CoinsButton.gameObject.SetActive(false);
						IAPButton.gameObject.SetActive(false);
						SelectCurrentCar.gameObject.SetActive(false);
						unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;

					}
				}

			}

		}
		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == false)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(true);
						IAPButton.gameObject.SetActive(false);
						SelectCurrentCar.gameObject.SetActive(false);
						CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
						CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
						OrText.SetActive(false);
					}
				}

			}
		}

		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
		{

			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
			{

				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
				{
					if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(false);
						IAPButton.gameObject.SetActive(true);
						SelectCurrentCar.gameObject.SetActive(false);
						IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP");
						IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
						OrText.SetActive(false);
					}
				}

			}
		}
		if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel)
		{
			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
				{
					if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
					{
						unlockByLevel.gameObject.SetActive(false);
						CoinsButton.gameObject.SetActive(true);
						IAPButton.gameObject.SetActive(true);
						SelectCurrentCar.gameObject.SetActive(false);
						CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
						IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue);
						IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
						CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
						OrText.SetActive(true);
					}
				}

			}
		}



		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			unlockByLevel.gameObject.SetActive(false);
			CoinsButton.gameObject.SetActive(false);
			IAPButton.gameObject.SetActive(false);
			SelectCurrentCar.gameObject.SetActive(true);
		}


		// Range check before the stats and palette writes; an index outside the list skips them.
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}

			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
			CarPayOff.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CarPayOff.ToString() + "Coins";
			ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
			ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
			ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
			ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
		}




		if (RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index > 0)
		{
			NextButton.interactable = true;
		}
		else
		{
			PreviousButton.interactable = true;
		}


		if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				ColorButton_1.transform.parent.gameObject.SetActive(true);
				ColorButton_2.transform.parent.gameObject.SetActive(true);
				ColorButton_3.transform.parent.gameObject.SetActive(true);
				ColorButton_4.transform.parent.gameObject.SetActive(true);
				ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
				ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
				ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
				ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
		{
			if (RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);

				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}

		ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
	}

	/// <summary>
	/// Bundle path for _Previous, with the same three cases as _Next: load a downloaded or
	/// in-memory pack, download a batch when online with disk room, or show the low-memory or
	/// no-internet popup. In the failure cases it calls _Previous again, so the garage moves one
	/// more car back.
	/// </summary>
	void HandleAssetBundle()
	{
		if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED
					|| LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
		{
			Debug.Log("File Downloaded ");
			tempCarCounter = 0;
			RALVENIXGameConstants.isCacheingFromGarage = true;
			LevelPackManager.Instance.LoadBundle(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);

		}
		else if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (DiskUtils.CheckAvailableSpace() > 20 + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f)
			{
				Debug.Log("Show Download Screen");
				// Same 15-second stall watchdog as in _Next, cancelled by DelayPopup,
				// CancelDownloadYes or CheckProgress itself.
				InvokeRepeating("CheckProgress", 15, 15);
				startDownloadAnim = true;

				if (DownloadingPanel)
				{
					DownloadingPanel.SetActive(true);
				}
				tempCarCounter = 0;
				progressToAdd = 0;
				if (FillImage)
				{
					FillImage.fillAmount = 0;
				}

				RALVENIXGameConstants.stopAutoDownload = true;

				if (LevelPackManager.Instance.isCarManifestLoaded)
				{
					for (int a = 0; a < RALVENIXGameConstants.AssetBundleDownloadCarCount; a++)
					{
						try
						{
							tempCarCounter++;
							Debug.Log("_CarName " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
							Debug.Log("_CarNo " + (RALVENIXGameConstants.Last_Current_Index + a + 1));
							LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
						}
						catch (Exception e)
						{
							tempCarCounter--;
							Debug.Log(e);
						}
					}
				}
				else
				{
					StartCoroutine(LoadManifest());
				}
				//Asset Bundle Section
				Debug.Log("tempCarCounter " + tempCarCounter);
				if (DownloadingPercentageText)
				{
					if (tempCarCounter > 1)
					{
						DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";
					}
					else
					{
						DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
					}
				}
				if (DownloadingText)
				{
					DownloadingText.text = DownloadingCarText[RALVENIXGameConstants.DownloadingTextCount];
				}
				RALVENIXGameConstants.DownloadingTextCount++;
				if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length)
				{
					RALVENIXGameConstants.DownloadingTextCount = 0;
				}
				RALVENIXGameConstants.isCacheingFromGarage = true;
				if (RALVENIXGameConstants.Last_Current_Index + 1 == 46)
				{
					GAHelper.LogEvent("Download Start", "Bundle 1", "46-50", 1);
				}

			}
			else
			{
				NextButton.gameObject.SetActive(true);
				PreviousButton.gameObject.SetActive(true);
				if (BackButton)
				{
					BackButton.interactable = true;
				}
				// No disk room: navigation is restored before stepping back a further car.
				_Previous();
				LowMemoryPopup.SetActive(true);
			}
		}
		else
		{
			NextButton.gameObject.SetActive(true);
			PreviousButton.gameObject.SetActive(true);
			if (BackButton)
			{
				BackButton.interactable = true;
			}
			_Previous();
			if (NoInternetPopup)
			{
				NoInternetPopup.SetActive(true);

			}
		}
	}
	#endregion

	#region SelectCarForContinue
	/// <summary>
	/// Logs the tap, then, when online and the car is sold by IAP with a product id, starts a
	/// non-consumable purchase. The success callback saves the unlock and current car, updates
	/// ownership achievements, logs analytics and runs ReInit; a failed purchase only logs its
	/// error.
	/// </summary>
	public void IAPPurchaseButton()
	{


		GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
		GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", FindObjectOfType<Cars>().carName, 1);
		GAHelper.LogRichEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
		GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Source", "Garage", 1);

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
			{
				if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id != null)
				{
					IAP.purchaseNonconsumableProduct(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id, (bool didSucceed, string error) =>
					{
						if (!didSucceed)
						{
							Debug.Log("purchase error: " + error);
							return;
						}

						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Hot_Wheels);
						P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
						P31Prefs.SetString("CurrentCar", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
						PlayerPrefs.Save();
						Profile.CarsOwned++;
						// Else-if chain: at most one ownership achievement per purchase, when
						// CarsOwned reaches 6, 10, or the total number of cars.
						if (Profile.CarsOwned == 6)
						{
							GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Car_Collector);
						}
						else if (Profile.CarsOwned == 10)
						{
							GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Power_Player);
						}
						else if (Profile.CarsOwned == CarDynamicData.carDynamicData.DynamicCars.Length)
						{
							GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Drive_Them_All);
						}
						// Checked after every purchase, so the achievement is granted whenever the
						// Limousine unlock flag is saved, whichever car was just bought.
						if (P31Prefs.getBool("CarIsUnlock_Limousine"))
						{
							GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Filthy_Rich);
						}
						GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);
						GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Car Name", FindObjectOfType<Cars>().carName, 1);
						GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel, 1);
						GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1);
						GAHelper.LogRichEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
						GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Car Name " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Source", "Garage", 1);
						GAHelper.LogEvent("Buy In App Purchase", "Tapped");
						StartCoroutine(ReInit());
					});
				}
			}
		}
		else
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Analytics label for a coin spend: Bought when the purchased-coin balance alone covers the
	/// price, otherwise Earned.
	/// </summary>
	string spentType = "Bought";

	/// <summary>
	/// Buys the current car with coins when the balance covers _CoinValue: deducts the price,
	/// updates credits used and ownership achievements, logs analytics by game mode and garage
	/// source, saves the unlock and current car, and runs ReInit. Otherwise it shows the locked-car
	/// popup.
	/// </summary>
	public void CoinPurchaseButton()
	{
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
		{
			Debug.Log("coin blanc :" + PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) + "current coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue);
			if (ScoreManager.GetCoinBalance() >= LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue)
			{
				GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Hot_Wheels);
				// With a price of 500, a total balance of 800 and a purchased balance of 300, the
				// purchase goes through and is labelled Earned.
				if (ScoreManager.GetCoinBalancePurchased() >= LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue)
				{
					spentType = "Bought";
				}
				else
				{
					spentType = "Earned";
				}
				// Subtracts the price from the stored balance and saves the total spent, which the
				// analytics events below report.
				P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue);
				RALVENIXGameConstants.TotalCreditsUsed += LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue;
				Profile.CarsOwned++;
				if (Profile.CarsOwned == 6)
				{
					GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Car_Collector);
				}
				else if (Profile.CarsOwned == 10)
				{
					GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Power_Player);
				}
				else if (Profile.CarsOwned == CarDynamicData.carDynamicData.DynamicCars.Length)
				{
					GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Drive_Them_All);
				}
				GAHelper.LogEvent("Tolal Credits Used ", "Coins", RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1);
				GAHelper.LogEvent("Spend Coins", "Car - " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
				// City driving logs with the last unlocked level; otherwise the label names the
				// free-drive city, with any value other than washington logged as NY.
				if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
				{
					GAHelper.LogEvent("Coins spent levelwise", "DP: " + RALVENIXGameConstants.lastUnlockedLevel + " Garage " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
				}
				else if (RALVENIXGameConstants.freeDriveCity == "washington")
				{
					GAHelper.LogEvent("Coins spent levelwise", "FD - W  Garage " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
				}
				else
				{
					GAHelper.LogEvent("Coins spent levelwise", "FD - NY  Garage " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
				}
				P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
				P31Prefs.SetString("CurrentCar", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
				PlayerPrefs.Save();
				coinBalance.text = ScoreManager.GetCoinBalance().ToString();
				if (P31Prefs.getBool("CarIsUnlock_Limousine"))
				{
					GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Filthy_Rich);
				}

				// The source label comes from the first Garage-from flag that is set, with
				// ChapterSelect as the default; these flags are only read here.
				if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
				{
					if (RALVENIXGameConstants.GarageFromLevelSelect)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "DP : " + RALVENIXGameConstants.lastUnlockedLevel + " " + spentType + " Source LevelSelect", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromLevelEnd)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "DP : " + RALVENIXGameConstants.lastUnlockedLevel + " " + spentType + " Source LevelEnd", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromPause)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "DP : " + RALVENIXGameConstants.lastUnlockedLevel + " " + spentType + " Source Pause", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromStore)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "DP : " + RALVENIXGameConstants.lastUnlockedLevel + " " + spentType + " Source Store", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "DP : " + RALVENIXGameConstants.lastUnlockedLevel + " " + spentType + " Source ChapterSelect", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
				}
				else
				{
					string tempfreemode = string.Empty;
					if (RALVENIXGameConstants.freeDriveCity == "washington")
					{
						tempfreemode = " FD - W ";
					}
					else
					{
						tempfreemode = " FD - NY ";
					}

					if (RALVENIXGameConstants.GarageFromLevelSelect)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, tempfreemode + " " + spentType + " Source LevelSelect", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromLevelEnd)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, tempfreemode + " " + spentType + " Source LevelEnd", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromPause)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, tempfreemode + " " + spentType + " Source Pause", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else if (RALVENIXGameConstants.GarageFromStore)
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, tempfreemode + " " + spentType + " Source Store", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}
					else
					{
						GAHelper.LogEvent("Unlock Car No: " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString() + " Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, tempfreemode + " " + spentType + " Source ChapterSelect", "Coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString(), 1);
					}

				}
				// Rebuilds the list after 0.25 s so Init switches the buttons to Select for the
				// car just bought.
				StartCoroutine(ReInit());
			}
			else
			{
				// Balance too low: the popup offers Later or the coin store.
				CarLockedPopUp.SetActive(true);
				GAHelper.LogEvent("Not Enough Coins - Car PopUp Shown", "Source", "Garage", 1);
			}
		}
	}

	/// <summary>
	/// Dismisses the not-enough-coins popup and logs the Later choice with the car name and
	/// one-based number.
	/// </summary>
	public void LaterCar()
	{
		GAHelper.LogEvent("Not Enough Coins- Car Pop Up", "Car Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + " No " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Later", 1);
		CarLockedPopUp.SetActive(false);
	}

	/// <summary>
	/// Closes the popup, logs the Buy Coins choice and opens the store scene on top of the garage.
	/// </summary>
	public void CarPopUpStore()
	{
		CarLockedPopUp.SetActive(false);
		GAHelper.LogEvent("Not Enough Coins- Car Pop Up", "Car Name: " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + " No " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Buy Coins", 1);
		OpenStore();
	}

	/// <summary>
	/// Closes the colour-unlock popup and logs the Later choice.
	/// </summary>
	public void LaterColorSlider()
	{
		NotEnoughCoinsSlider.SetActive(false);
		GAHelper.LogEvent("Not Enough Coins - Color PopUp Shown", "Color Palette", "Later", 1);
	}

	/// <summary>
	/// Closes the colour-unlock popup and opens the store.
	/// </summary>
	public void ColorSliderStore()
	{
		NotEnoughCoinsSlider.SetActive(false);
		GAHelper.LogEvent("Not Enough Coins - Color PopUp Shown", "Color Palette", "Buy Coins", 1);
		OpenStore();
	}

	/// <summary>
	/// Saves the displayed car as the current car, cancels downloads and unloads the bundle, then
	/// leaves the garage for the scene chosen by the first Garage-from flag that is set, clearing
	/// that flag on the way.
	/// </summary>
	public void SelectCar()
	{
		SelectCurrentCar.GetComponentInChildren<Text>(true).text = "SELECTED";
		// The saved name comes from the Cars component found in the scene, so the selected car has
		// to be spawned when this runs.
		P31Prefs.SetString("CurrentCar", FindObjectOfType<Cars>().carName);
		PlayerPrefs.Save();
		Debug.Log("CurrentCar " + PlayerPrefs.GetString("CurrentCar"));
		GAHelper.LogEvent("Select Car - Cumulative", "Tapped");
		GAHelper.LogEvent("Select Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", P31Prefs.GetString("CurrentCar"), 1);
		if (RALVENIXGameConstants.ComboPurchased)
		{
			GAHelper.LogEvent("All Car IAP - Car Used", "Car Name", P31Prefs.GetString("CurrentCar"), 1);
		}
		// Any running download is cancelled and background downloading allowed again, ready for
		// the next garage visit.
		LevelPackManager.Instance.CancelDownload();
		RALVENIXGameConstants.stopAutoDownload = false;
		downloadingCarNo = 0;
		LevelPackManager.Instance.UnloadAB_bundle();
		// Returning from a level's end screen: city driving at level 80 and above goes to level
		// select, free drive restarts the city, and otherwise the next level loads after the
		// grace-play check.
		if (RALVENIXGameConstants.GarageFromLevelEnd)
		{
			// Level 80 and above in city driving returns to level select instead of loading a
			// following level.
			if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && GameManager.gameManager.thisLevelNumber >= 80)
			{
				RALVENIXGameConstants.GarageFromLevelEnd = false;
				RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
				SceneManager.LoadScene("LevelSelect");
			}
			else if (RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE)
			{
				RALVENIXGameConstants.GarageFromLevelEnd = false;
				RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
				StartFreeModeScene(RALVENIXGameConstants.freeDriveCity);
			}
			else
			{
				// Beyond the grace-play count a connection is required; offline, the panel is
				// shown and analytics logged instead of loading.
				if (GameManager.gameManager.nextLevelNumber > RALVENIXGameConstants.Grace_plays)
				{
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						noInternelLevelPanel.SetActive(true);
						GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
						GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
						GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
						RALVENIXGameConstants.isGracePlayPopUpShown = true;
						// Returns before clearing GarageFromLevelEnd, so tapping Select again
						// after reconnecting takes this same branch.
						return;
					}
				}
				if (RALVENIXGameConstants.isGracePlayPopUpShown)
				{
					RALVENIXGameConstants.isGracePlayPopUpShown = false;
					GAHelper.LogEvent("Graceplay online post Popup", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
					GAHelper.LogEvent("Graceplay online post Popup", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
					GAHelper.LogEvent("Graceplay online post Popup", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
				}
				RALVENIXGameConstants.GarageFromLevelEnd = false;
				// If the next level is not unlocked yet, the level just played loads again.
				if (!ScoreManager.isNextLevelUnlocked(GameManager.gameManager.thisLevelNumber))
				{
					LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.thisLevelNumber);
				}
				else
				{
					LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
				}
			}
		}
		else if (RALVENIXGameConstants.GarageFromLevelSelect)
		{
			// Level select is the source: city driving returns to LevelSelect, free drive restarts
			// the city, and any other mode goes to ChapterSelect.
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				SceneManager.LoadScene("LevelSelect");
			}
			else if (RALVENIXGameConstants.gameModePF == GameModePF.FREE_DRIVE)
			{
				StartFreeModeScene(RALVENIXGameConstants.freeDriveCity);
			}
			else
			{
				SceneManager.LoadScene("ChapterSelect");
			}
		}
		else if (RALVENIXGameConstants.GarageFromPause)
		{
			// From pause, the current level loads again with the new car.
			RALVENIXGameConstants.GarageFromPause = false;
			LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.thisLevelNumber);
		}
		else if (RALVENIXGameConstants.GarageFromCarUnlock)
		{
			// After a car-unlock popup, the same grace-play check and next-level choice as the
			// level-end branch apply.
			RALVENIXGameConstants.GarageFromCarUnlock = false;
			if (GameManager.gameManager.nextLevelNumber > RALVENIXGameConstants.Grace_plays)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					noInternelLevelPanel.SetActive(true);
					GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
					GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
					GAHelper.LogEvent("Graceplay offline Popup - Shown", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
					RALVENIXGameConstants.isGracePlayPopUpShown = true;
					return;
				}
			}
			if (RALVENIXGameConstants.isGracePlayPopUpShown)
			{
				RALVENIXGameConstants.isGracePlayPopUpShown = false;
				GAHelper.LogEvent("Graceplay online post Popup", "DP:Level ", RALVENIXGameConstants.lastUnlockedLevel.ToString(), 1);
				GAHelper.LogEvent("Graceplay online post Popup", "DP:Session ", RALVENIXGameConstants.SessionCounter.ToString(), 1);
				GAHelper.LogEvent("Graceplay online post Popup", "DP:Day ", DateMaster.instance.returnDays().ToString(), 1);
			}
			if (!ScoreManager.isNextLevelUnlocked(GameManager.gameManager.thisLevelNumber))
			{
				LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.thisLevelNumber);
			}
			else
			{
				LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
			}

		}
		else
		{
			// Default route: clears the chapter and store flags and returns to chapter select.
			RALVENIXGameConstants.GarageFromChapterSelect = false;
			RALVENIXGameConstants.GarageFromStore = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
	}

	/// <summary>
	/// Adds the Loading scene on top, then starts the coroutine by name with the city as its
	/// argument.
	/// </summary>
	public void StartFreeModeScene(string city)
	{
		SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
		StartCoroutine("StartSceneCo", city);
	}
	/// <summary>
	/// After 0.1 s of scaled time, sets gameplay state and free-drive mode, loads the city's base
	/// scene in single mode, which unloads the scenes now open, and adds the free-drive level on
	/// top. City names other than newyork and washington load nothing.
	/// </summary>
	IEnumerator StartSceneCo(string city)
	{
		yield return new WaitForSeconds(0.1f);
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		RALVENIXGameConstants.gameModePF = GameModePF.FREE_DRIVE;
		RALVENIXGameConstants.freeDriveCity = city;
		if (city == "newyork")
		{
			// Range(0, 2) on ints returns 0 or 1, so each of the two base scenes has an even
			// chance.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				SceneManager.LoadScene("roadsigns");
			}
			else
			{
				SceneManager.LoadScene("roadsigns_dusk");
			}
			SceneManager.LoadScene("Level_free_Roadsigns", LoadSceneMode.Additive);
		}
		else if (city == "washington")
		{
			SceneManager.LoadScene("WhiteHouse");
			SceneManager.LoadScene("Level_free_Washington", LoadSceneMode.Additive);
		}

	}
	#endregion

	#region ColorSliderFunctions

	/// <summary>
	/// Maps the slider value to a colour in bands and applies it to the car's custom colour slot,
	/// then saves the value under &lt;name&gt;ColoSliderVal; it does nothing while the slider panel
	/// is hidden. Values from 0 to 4 run red, green, blue, back to red and down to black.
	/// </summary>
	public void ColorSliderValueChange()
	{
		if (ColorSliderParent.activeInHierarchy)
		{
			// From 0 to 1 the colour blends red into green: 0.25 gives r 0.75, g 0.25 and b 0.
			if (ColorSlider.value >= 0 && ColorSlider.value <= 1)
			{
				ColorFromSlider.r = 1 - ColorSlider.value;
				ColorFromSlider.g = ColorSlider.value;
				ColorFromSlider.b = 0;
				SliderColorApplication(ColorFromSlider);
			}
			else if (ColorSlider.value > 1 && ColorSlider.value <= 2)
			{
				// From 1 to 2 green blends into blue: 1.5 gives tempValue 0.5, so g 0.5, b 0.5 and
				// r 0.
				float tempValue = (ColorSlider.value - 1) / 1;
				ColorFromSlider.g = 1 - tempValue;
				ColorFromSlider.b = tempValue;
				ColorFromSlider.r = 0;
				SliderColorApplication(ColorFromSlider);
			}
			else if (ColorSlider.value > 2 && ColorSlider.value <= 3)
			{
				float tempValue = (ColorSlider.value - 2) / 1;
				ColorFromSlider.g = 0;
				ColorFromSlider.b = 1 - tempValue;
				ColorFromSlider.r = tempValue;
				SliderColorApplication(ColorFromSlider);
			}
			else if (ColorSlider.value > 3 && ColorSlider.value <= 4)
			{
				float tempValue = (ColorSlider.value - 3) / 1;
				ColorFromSlider.g = 0;
				ColorFromSlider.b = 0;
				ColorFromSlider.r = 1 - tempValue;
				SliderColorApplication(ColorFromSlider);
			}
			else if (ColorSlider.value > 4)
			{
				// Above 4 the colour is a grey from black upward: 4.25 gives r, g and b all 0.25.
				// Alpha is never changed by any band.
				float tempValue = (ColorSlider.value - 4) / 1;
				ColorFromSlider.g = tempValue;
				ColorFromSlider.b = tempValue;
				ColorFromSlider.r = tempValue;
				SliderColorApplication(ColorFromSlider);
			}
			// Saved even when no band matched, as for a negative value, which leaves the colour
			// unchanged; PreInit, Start and the navigation methods read this same key.
			PlayerPrefs.SetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal", ColorSlider.value);
			PlayerPrefs.Save();
		}
	}


	/// <summary>
	/// Same colour bands on DemoSlider, applied to the car without saving anything and without
	/// checking whether a panel is active.
	/// </summary>
	public void Demo_ColorSliderValueChange()
	{
		if (DemoSlider.value >= 0 && DemoSlider.value <= 1)
		{
			DemoColorFromSlider.r = 1 - DemoSlider.value;
			DemoColorFromSlider.g = DemoSlider.value;
			DemoColorFromSlider.b = 0;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if (DemoSlider.value > 1 && DemoSlider.value <= 2)
		{
			float tempValue = (DemoSlider.value - 1) / 1;
			DemoColorFromSlider.g = 1 - tempValue;
			DemoColorFromSlider.b = tempValue;
			DemoColorFromSlider.r = 0;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if (DemoSlider.value > 2 && DemoSlider.value <= 3)
		{
			float tempValue = (DemoSlider.value - 2) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 1 - tempValue;
			DemoColorFromSlider.r = tempValue;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if (DemoSlider.value > 3 && DemoSlider.value <= 4)
		{
			float tempValue = (DemoSlider.value - 3) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 0;
			DemoColorFromSlider.r = 1 - tempValue;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if (DemoSlider.value > 4)
		{
			float tempValue = (DemoSlider.value - 4) / 1;
			DemoColorFromSlider.g = tempValue;
			DemoColorFromSlider.b = tempValue;
			DemoColorFromSlider.r = tempValue;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
	}

	/// <summary>
	/// Palette buttons pass 0 to 3, which switch the car to that material and save it as
	/// CurrentColorOf_&lt;name&gt;; 4 is the custom colour slot. The analytics name is one-based,
	/// so MatNo 2 logs Select Color 3.
	/// </summary>
	public void ColorButton_MultipleColor_func(int MatNo)
	{
		GAHelper.LogEvent("Select Color " + (MatNo + 1), "Tapped");
		// Slot 4 opens the unlock offer if the colour picker is not owned; if it is owned, only
		// the choice is saved.
		if (MatNo != 4)
		{
			FindObjectOfType<Cars>().SwitchColor(MatNo);
			PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
			PlayerPrefs.Save();
		}
		else
		{
			if (!RALVENIXGameConstants.IsColorPickerPurchased)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(true);
			}
			else
			{
				PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Hides the slider panel and brings the palette buttons back.
	/// </summary>
	public void CloseSlider()
	{
		ColorSliderParent.SetActive(false);
		ColorButtonParent.SetActive(true);
	}

	/// <summary>
	/// Sets material slot 4 on the scene's Cars component, switches the car to it, and saves both
	/// the choice (CurrentColorOf_&lt;name&gt; = 4) and the RGB values under the ColorCodeOf5thMat
	/// keys for that car name. It does nothing when no Cars component is found.
	/// </summary>
	public void SliderColorApplication(Color SliderVal)
	{
		SliderVal = ColorFromSlider;
		if (FindObjectOfType<Cars>() != null)
		{
			FindObjectOfType<Cars>().myMaterials[4].color = SliderVal;
			FindObjectOfType<Cars>().SwitchColor(4);
			string curcar = FindObjectOfType<Cars>().carName;
			print("Car name " + curcar);
			PlayerPrefs.SetInt("CurrentColorOf_" + FindObjectOfType<Cars>().carName, 4);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_red_" + curcar, SliderVal.r);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_green_" + curcar, SliderVal.g);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_blue_" + curcar, SliderVal.b);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Tints and selects material slot 4 without saving, for the demo slider only.
	/// </summary>
	public void Demo_SliderColorApplication(Color DemoSliderVal)
	{
		DemoSliderVal = DemoColorFromSlider;
		if (FindObjectOfType<Cars>() != null)
		{
			FindObjectOfType<Cars>().myMaterials[4].color = DemoSliderVal;
			FindObjectOfType<Cars>().SwitchColor(4);
		}
	}
	#endregion

	#region BackButton

	/// <summary>
	/// Cancels downloads and unloads the bundle like SelectCar, then returns to the scene chosen by
	/// the first Garage-from flag that is set, clearing it, without changing the current car.
	/// </summary>
	public void BackToChapterSelectButton()
	{
		LevelPackManager.Instance.CancelDownload();
		RALVENIXGameConstants.stopAutoDownload = false;
		downloadingCarNo = 0;
		LevelPackManager.Instance.UnloadAB_bundle();
		// From level select, challenge mode goes to LevelSelect_Challenge and city driving to
		// LevelSelect; any other mode loads no scene from this branch.
		if (RALVENIXGameConstants.GarageFromLevelSelect)
		{
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
			{
				SceneManager.LoadScene("LevelSelect_Challenge");
			}
			else if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				SceneManager.LoadScene("LevelSelect");
			}
		}
		else if (RALVENIXGameConstants.GarageFromLevelEnd)
		{
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.GarageFromLevelEnd = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
			{
				SceneManager.LoadScene("LevelSelect_Challenge");
			}
			else if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				SceneManager.LoadScene("LevelSelect");
			}
		}
		else if (RALVENIXGameConstants.GarageFromChapterSelect)
		{
			RALVENIXGameConstants.GarageFromChapterSelect = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
		else if (RALVENIXGameConstants.GarageFromStore)
		{
			RALVENIXGameConstants.GarageFromStore = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
		else if (RALVENIXGameConstants.GarageFromPause)
		{
			RALVENIXGameConstants.GarageFromPause = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
		else
		{
			RALVENIXGameConstants.GarageFromCarUnlock = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
	}
	#endregion

	#region ColorSliderPurchase
	/// <summary>
	/// Closes the unlock offer and shows the palette buttons again, then switches the car back to
	/// its saved colour index, which PlayerPrefs.GetInt returns as 0 when nothing is saved.
	/// </summary>
	public void CloseSliderPurchaseButton()
	{
		ColorButtonParent.SetActive(true);
		ColorSliderPurchase.SetActive(false);
		// Reads the choice that ColorButton_MultipleColor_func or SliderColorApplication saved for
		// this car.
		int code = PlayerPrefs.GetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
		Debug.Log("Color code : " + code);
		FindObjectOfType<Cars>().SwitchColor(code);
	}

	/// <summary>
	/// Buys the colour picker with coins: labels the spend, shows the slider panel, sets
	/// IsColorPickerPurchased, applies the slider colour, deducts colorsliderunlock_coins and logs
	/// analytics. A balance below the price shows the not-enough-coins popup instead.
	/// </summary>
	public void ColorSliderPurchaseButton()
	{
		if (ScoreManager.GetCoinBalance() >= RALVENIXGameConstants.colorsliderunlock_coins)
		{
			// Bought when the purchased-coin balance alone covers the price, otherwise Earned, as
			// in CoinPurchaseButton.
			if (ScoreManager.GetCoinBalancePurchased() >= RALVENIXGameConstants.colorsliderunlock_coins)
			{
				spentType = "Bought";
			}
			else
			{
				spentType = "Earned";
			}
			ColorSliderPurchase.SetActive(false);
			ColorButtonParent.SetActive(false);

			ColorSliderParent.SetActive(true);
			// Once this is set, every colour-control refresh in this class shows only the slider
			// panel.
			RALVENIXGameConstants.IsColorPickerPurchased = true;

			Color tempColor = new Color(1, 0, 0, 1);
			SliderColorApplication(tempColor);
			// The new balance is the current balance minus the price; PlayerPrefs.Save writes it
			// to disk.
			P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.colorsliderunlock_coins);
			PlayerPrefs.Save();

			RALVENIXGameConstants.TotalCreditsUsed += RALVENIXGameConstants.colorsliderunlock_coins;
			GAHelper.LogEvent("Tolal Credits Used ", "Coins", RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1);
			GAHelper.LogEvent("Spend Coins ", "Color - " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString(), 1);
			if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
			{
				GAHelper.LogEvent("Coins spent levelwise", "DP: " + RALVENIXGameConstants.lastUnlockedLevel + " Color Unlock " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
			}
			else if (RALVENIXGameConstants.freeDriveCity == "washington")
			{
				GAHelper.LogEvent("Coins spent levelwise", "FD - W  Color Unlock " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
			}
			else
			{
				GAHelper.LogEvent("Coins spent levelwise", "FD - NY  Color Unlock " + spentType, RALVENIXGameConstants.TotalCreditsUsed.ToString());
			}
			coinBalance.text = ScoreManager.GetCoinBalance().ToString();
			GAHelper.LogEvent("Unlock Color Palette", "Last unlocked level ", RALVENIXGameConstants.lastUnlockedLevel, 1);
			GAHelper.LogEvent("Unlock Color Palette", spentType, RALVENIXGameConstants.colorsliderunlock_coins.ToString(), 1);
		}
		else
		{
			NotEnoughCoinsSlider.SetActive(true);
			GAHelper.LogEvent("Not Enough Coins - PopUp Shown", "Color Palette");
		}
	}

	#endregion

	#region ToOpenStore

	/// <summary>
	/// Loads the store additively, so the garage scene stays loaded underneath it.
	/// </summary>
	public void OpenStore()
	{
		GAHelper.LogEvent("Open Store", "Source", "Garage", 1);
		RALVENIXGameConstants.gameState = GameStates.STORE;
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
	}
	#endregion
	/// <summary>
	/// Buys the combo pack when online. On success it logs analytics, removes the banner and exit
	/// ads, sets the combo and no-ads flags, hides the offer, unlocks every car, and runs ReInit to
	/// refresh the list and buttons.
	/// </summary>
	public void IAP_Combo()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GAHelper.LogEvent("Get IAP 6", "Tapped");
			GAHelper.LogRichEvent("Get IAP 6");
			IAP.purchaseNonconsumableProduct("com.ralnovan.dpt.combo", (bool didSucceed, string error) =>
			{
				Debug.Log("Purchasing: com.ralnovan.dpt.combo");
				if (!didSucceed)
				{
					Debug.Log("Purchase Error: " + error);
					return;
				}
				GAHelper.LogEvent("Buy IAP 6", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);
				GAHelper.LogEvent("Buy IAP 6", "Last unlocked level", RALVENIXGameConstants.lastUnlockedLevel, 1);
				GAHelper.LogEvent("Buy IAP 6", "Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1);
				GAHelper.LogEvent("Buy IAP 6", "SessionNumber " + RALVENIXGameConstants.SessionCounter.ToString(), "Day " + DateMaster.instance.returnDays().ToString(), 1);
				GAHelper.LogEvent("Buy IAP 6", "Source", "Garage", 1);
				GAHelper.LogRichEvent("Buy IAP 6");
				GAHelper.LogEvent("Buy In App Purchase", "Tapped");

				// The ad ids are picked for the device class, phone or tablet.
				MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
				MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
				RALVENIXGameConstants.ComboPurchased = true;
				RALVENIXGameConstants.NoAdsPurchased = true;
				ComboButton.SetActive(false);

				//Unlock Cars
				for (int k = 0; k < CarDynamicData.carDynamicData.DynamicCars.Length; k++)
				{
					// LocalGarageOrder and the dynamic data hold the same cars in different
					// orders, so iterating every k saves every car's unlock flag and clears every
					// lock in the data, which ReInit then copies into a fresh list.
					P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[k]._CarName, true);
					PlayerPrefs.Save();
					CarDynamicData.carDynamicData.DynamicCars[k]._IsCarUnlocked = true;
					CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByCoin = false;
					CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByIAP = false;
					CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByLevel = false;
				}
				StartCoroutine(ReInit());
			});
		}
		else
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Asks for confirmation before cancelling a running download.
	/// </summary>
	public void CancelDownload()
	{
		DownloadingCancelConfirmPanel.SetActive(true);
	}

	/// <summary>
	/// Confirmed cancel: restores navigation, stops the watchdog, hides the panels, cancels the
	/// download, marks each car of the batch as cancelled, and steps back one car.
	/// </summary>
	public void CancelDownloadYes()
	{
		NextButton.gameObject.SetActive(true);
		PreviousButton.gameObject.SetActive(true);
		if (BackButton)
		{
			BackButton.interactable = true;
		}
		// Stops the watchdog before the panel closes, so no further checks run for this batch.
		CancelInvoke("CheckProgress");
		if (DownloadingPanel)
		{
			DownloadingPanel.SetActive(false);
		}
		DownloadingCancelConfirmPanel.SetActive(false);
		LevelPackManager.Instance.CancelDownload();
		GAHelper.LogEvent("Download Cancel", "Bundle 1", "46-50", 1);
		// Bundle number for the log only: index 50 gives (4 / 5) + 1 = 1 and index 51 gives (5 /
		// 5) + 1 = 2, because integer division truncates.
		int Bundlenum = ((RALVENIXGameConstants.Last_Current_Index - 46) / 5) + 1;
		Debug.Log("Download Start - " + RALVENIXGameConstants.Last_Current_Index + " " + Bundlenum);
		int tempIndex = RALVENIXGameConstants.Last_Current_Index + 5;
		if (tempIndex > CarDynamicData.carDynamicData.SortedDynamicCars.Count)
		{
			tempIndex = CarDynamicData.carDynamicData.SortedDynamicCars.Count;
		}
		// Marks the same AssetBundleDownloadCarCount cars the batch queued, counted from the
		// current index; a position past the list end throws and is only logged.
		for (int a = 0; a < RALVENIXGameConstants.AssetBundleDownloadCarCount; a++)
		{
			try
			{
				Debug.Log("SetStatusofCancelledCars " + (RALVENIXGameConstants.Last_Current_Index + a + 1));
				LevelPackManager.Instance.SetStatusofCancelledCars(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
		// Steps back, since the car at this index has no bundle to show.
		_Previous();
	}

	/// <summary>
	/// Closes the confirmation and lets the download continue.
	/// </summary>
	public void CancelDownloadNo()
	{
		DownloadingCancelConfirmPanel.SetActive(false);
	}

	/// <summary>
	/// Called for each finished bundle request while a batch is counted. Once the animated fill has
	/// passed 0.6, progressToAdd is advanced as the step count for the label and then replaced by
	/// the new fill value. When that value reaches 0.92, DelayPopup closes the panel.
	/// </summary>
	void ShowDownloadProgress()
	{
		// Until the fill animation passes 0.6, finished bundles change nothing here.
		if (FillImage.fillAmount > 0.6f)
		{
			progressToAdd++;
			if (tempCarCounter > 1)
			{
				DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";
			}
			else
			{
				DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
			}
			// With fill 0.62, a step count of 1 and 5 queued cars, the fill becomes 0.62 + (0.3 /
			// 5) * 1 = 0.68.
			progressToAdd = FillImage.fillAmount + (0.3f / tempCarCounter) * progressToAdd;
			Debug.Log("progressToAdd " + progressToAdd);
			FillImage.fillAmount = progressToAdd;
			// At 0.92 or more the batch counts as done, and the panel closes one second later.
			if (progressToAdd >= 0.92f)
			{
				if (tempCarCounter > 1)
				{
					DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";
				}
				else
				{
					DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
				}
				StartCoroutine("DelayPopup");
			}
		}
	}

	/// <summary>
	/// Interpolation parameter for ShowDownloadAnim, raised by 0.0006 on each call.
	/// </summary>
	private float t;

	/// <summary>
	/// Fills the bar on its own, before bundles report. Each frame adds 0.7 * t, and Lerp clamps t
	/// at 1. Starting from t = 0 and an empty bar, the fill passes 0.6 after about 54 frames, just
	/// under a second at 60 fps. Then the animation stops and ShowDownloadProgress takes over.
	/// </summary>
	void ShowDownloadAnim()
	{
		if (!FillImage)
		{
			return;
		}
		// Lerp from 0 to 0.7 with t below 1 equals 0.7 * t, so each step is larger than the last;
		// Image clamps fillAmount to the range 0 to 1.
		FillImage.fillAmount += Mathf.Lerp(0f, 0.7f, t);
		t += 0.0006f;
		if (FillImage.fillAmount > 0.6f)
		{
			startDownloadAnim = false;
		}
	}

	/// <summary>
	/// Runs once progress reaches 0.92: stops the watchdog, waits one second of scaled time, hides
	/// the download and confirmation panels and resets the bar and progress for the next batch.
	/// </summary>
	IEnumerator DelayPopup()
	{
		Debug.Log("Started");
		// Cancelled before the wait, so the watchdog cannot fire during the closing second.
		CancelInvoke("CheckProgress");
		yield return new WaitForSeconds(1);
		StopCoroutine("DelayPopup");
		Debug.Log("after 1 sec");
		if (DownloadingPanel)
		{
			DownloadingPanel.SetActive(false);
		}
		DownloadingCancelConfirmPanel.SetActive(false);
		progressToAdd = 0;
		FillImage.fillAmount = 0;
		if (RALVENIXGameConstants.Last_Current_Index + 1 == 46)
		{
			GAHelper.LogEvent("Download Finish", "Bundle 1", "46-50", 1);
		}
	}

	/// <summary>
	/// Starts the same 15-second stall watchdog used when a batch begins.
	/// </summary>
	public void StartCheckProgress()
	{
		InvokeRepeating("CheckProgress", 15, 15);
	}

	/// <summary>
	/// progressToAdd as seen at the previous watchdog check; it starts at 0 for a new instance.
	/// </summary>
	float previousProgress;
	/// <summary>
	/// Stall watchdog, run every 15 seconds: when progressToAdd has not changed since the last
	/// check, the download is cancelled and the no-internet popup shown. For a new instance, a
	/// batch still at 0 after the first 15 seconds matches the starting 0 and is cancelled.
	/// </summary>
	void CheckProgress()
	{
		// Exact float comparison: any change, however small, counts as progress and is stored for
		// the next check.
		if (progressToAdd == previousProgress)
		{
			Debug.Log("download error");
			CancelInvoke("CheckProgress");
			CancelDownloadYes();
			NoInternetPopup.SetActive(true);
		}
		else
		{
			previousProgress = progressToAdd;
		}
	}

	float temp;

	void ShowActualDownloadProgress()
	{
		for (int a = 0; a < RALVENIXGameConstants.AssetBundleDownloadCarCount; a++)
		{
			try
			{
				temp += LevelPackManager.Instance.PackProgress(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + a]._CarName);
				Debug.Log("ActualProgress " + temp);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	/// <summary>
	/// Restores Next, Previous and Back, then steps back one car.
	/// </summary>
	public void TakeBackToThePreviousCar()
	{
		NextButton.gameObject.SetActive(true);
		PreviousButton.gameObject.SetActive(true);
		if (BackButton)
		{
			BackButton.interactable = true;
		}
		_Previous();
	}

	#region CoinAd
	/// <summary>
	/// Adds the CoinPack_3 amount to the stored balance and saves it.
	/// </summary>
	public void AddCoins()
	{
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_3);
		PlayerPrefs.Save();
	}

	#endregion
	/// <summary>
	/// Starts the reload by name after a short delay.
	/// </summary>
	public void ReLoadLocalGarage()
	{
		StartCoroutine("ReLoadLocalGarageOrder");
	}

	/// <summary>
	/// After 0.1 s of scaled time, rebuilds LocalGarageOrder from the dynamic data in garage order,
	/// without applying saved unlock flags, and updates the navigation buttons.
	/// </summary>
	IEnumerator ReLoadLocalGarageOrder()
	{
		yield return new WaitForSeconds(0.1f);
		LocalGarageOrder.Clear();
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[j]);
		}
		LocalGarageOrder = (from t in LocalGarageOrder
							orderby t._CarNumbInGarage ascending
							select t).ToList();

		// At the last car Next is disabled, any positive index enables Previous, and otherwise
		// Next is enabled.
		if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1)
		{
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index > 0)
		{
			PreviousButton.interactable = true;
		}
		else
		{
			NextButton.interactable = true;
		}
	}
}
