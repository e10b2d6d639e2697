/*
 * Keeps one persistent loader that reads level target data as JSON and saves it into PlayerPrefs
 * int arrays. Start calls LoadLevelData, which always parses the bundled resource through
 * LoadValuesOffline and populateValues. When isOnline is set and the shared loaded flag is still
 * false, it also starts a coroutine that downloads the data and runs populateValues again.
 * populateValues compares the data's Version with a shared stored version, and on a pass
 * loadTargetsCityDriving writes star scores, bonuses and star times for 80 levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadDynamicData : MonoBehaviour {
	public static LoadDynamicData dynamicData;
	
	public SimpleJSON.JSONNode dynamic_Driving_President_Data;
	public SimpleJSON.JSONNode root_values;
	string rootjsonstring;
	private string json_City_Driving_string;
	[SerializeField]
	private bool isOnline;
	
	void Awake()
	{
		// The first instance is kept across scene loads; any later copy destroys its own
		// GameObject.
		if(dynamicData == null)
		{
			DontDestroyOnLoad(gameObject);
			dynamicData = this;
		}
		else if(dynamicData!=this)
		{
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start ()
	{
		LoadLevelData();
	}
	public void LoadLevelData()
	{
		if(!isOnline)
		{
			LoadValuesOffline();
		}
		else
		{
			// Bundled data is applied first, so targets are saved even if the download fails or
			// never finishes.
			LoadValuesOffline();
			// The flag is set only at the end of LoadValuesOnline, so the download runs at most
			// once while it stays true.
			if(!RALVENIXGameConstants.isLevelDynamicDataLoaded)
			{
				if(Application.internetReachability!=NetworkReachability.NotReachable)
				{
					// Started by name, so this string must match the coroutine method's name.
					StartCoroutine("LoadValuesOnline");
				}
				else
				{
					LoadValuesOffline();
				}
			}
		}
	}
	IEnumerator LoadValuesOnline()
	{
		WWW rootwww = new WWW(RALVENIXGameConstants.dynamicDataLink);
		yield return rootwww;
		
		// The root JSON only fills root_values; an error is logged and the level data request
		// still runs.
		if (rootwww.error == null)
		{
			Debug.Log("Loaded following JSON string" + rootwww.data);
			rootjsonstring = rootwww.data;
			root_values = SimpleJSON.JSON.Parse (rootjsonstring);
		}
		else
		{
			Debug.Log("ERROR: " + rootwww.error);
		}
		
		WWW www_CD = new WWW(RALVENIXGameConstants.DrivingPresidentDynamicLevelDataURL);
		yield return www_CD;
		
		if (www_CD.error == null) 
		{
			Debug.Log("Loaded following JSON string" + www_CD.text);
			json_City_Driving_string = www_CD.text;
		} 
		else 
		{
			Debug.Log("ERROR: " + www_CD.error);
			// On a failed request the same bundled resource used offline is parsed again.
			TextAsset text_asset = (TextAsset)Resources.Load("level_data_dpt_android_1_1", typeof(TextAsset));
			json_City_Driving_string = text_asset.text;
		}
		
		populateValues();
		// Set even when the fallback was used, so the download is not retried while the flag stays
		// true.
		RALVENIXGameConstants.isLevelDynamicDataLoaded = true;
	}
	
	void populateValues()
	{
		dynamic_Driving_President_Data = SimpleJSON.JSON.Parse (json_City_Driving_string);
		Debug.Log("LevelDataVersion " +  dynamic_Driving_President_Data["Version"].AsFloat);
		
		// With >= an equal version is applied again, a lower one is skipped; e.g. stored 1.2 and
		// data 1.0 leaves PlayerPrefs untouched.
		if(dynamic_Driving_President_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionCityDriving)
		{
			// Raising the stored version makes any later parse with an older Version skip the
			// write.
			RALVENIXGameConstants.dynamicVersionCityDriving = dynamic_Driving_President_Data["Version"].AsFloat;
			loadTargetsCityDriving();
		}
	}
	void loadTargetsCityDriving()
	{
		List<int> star_1_list = new List<int>();
		List<int> star_2_list = new List<int>();
		List<int> star_3_list = new List<int>();
		List<int> reward_list = new List<int>();
		List<int> time_1_list = new List<int>();
		List<int> time_2_list = new List<int>();
		List<int> time_3_list = new List<int>();
		// Levels are keyed "1" to "80", so array index 0 holds level 1 and each array has 80
		// entries.
		for( int i = 1; i < 81; i++)
		{
			star_1_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_1"].AsInt);
			star_2_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_2"].AsInt);
			star_3_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_3"].AsInt);
			reward_list.Add(dynamic_Driving_President_Data[i.ToString()]["Level_Bonus"].AsInt);
			time_1_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_1_Time"].AsInt);
			time_2_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_2_Time"].AsInt);
			time_3_list.Add(dynamic_Driving_President_Data[i.ToString()]["Star_3_Time"].AsInt);
		}
		PlayerPrefsX.SetIntArray ("city_driving_star_1", star_1_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_star_2", star_2_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_star_3", star_3_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_bonus", reward_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_star_1_time", time_1_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_star_2_time", time_2_list.ToArray());
		PlayerPrefsX.SetIntArray ("city_driving_star_3_time", time_3_list.ToArray());
		
		star_1_list.Clear();
		star_2_list.Clear();
		star_3_list.Clear();
		reward_list.Clear();
		time_1_list.Clear();
		time_2_list.Clear();
		time_3_list.Clear();
	}

	void loadTargetsChallenge()
	{
		
		List<int> level_reward_list = new List<int>();
		List<int> bonus_reward_list = new List<int>();
		
		PlayerPrefsX.SetIntArray ("challenge_level_reward", level_reward_list.ToArray());
		PlayerPrefsX.SetIntArray ("challenge_bonus_reward", bonus_reward_list.ToArray());
		
		Debug.Log(PlayerPrefsX.GetIntArray ("challenge_bonus_reward")[2]);
		
		level_reward_list.Clear();
		bonus_reward_list.Clear();
	}
	void LoadValuesOffline()
	{
		// Loads the text asset by name from a Resources folder, without its file extension.
		TextAsset text_asset = (TextAsset)Resources.Load("level_data_dpt_android_1_1", typeof(TextAsset));
		json_City_Driving_string = text_asset.text;
		populateValues();
	}
}
