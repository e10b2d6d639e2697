/*
 * Keeps an editable list of car records in step with a JSON text asset loaded through Resources.
 * LoadValues parses the asset into cardata sorted by garage number, and the list is then edited in
 * the inspector. While isGaragePreview is set, every inspector change runs UpdateValues, which
 * writes the list back over the numbered entries and saves the file on disk. LoadValues should run
 * before any edit, because UpdateValues maps list position to entry key.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

[CreateAssetMenu(menuName = "CarData")]
public class CarData : ScriptableObject {

	public bool isGaragePreview;

	/// <summary>
	/// The capacity of 50 is only a starting size; LoadValues clears the list, refills it and
	/// replaces it with a sorted copy.
	/// </summary>
	public List<_DynamicCarProperties> cardata = new List<_DynamicCarProperties> (50);

	public void LoadValues()
	{
		// Clearing first keeps a second load from appending duplicate cars.
		cardata.Clear ();

		TextAsset textAsset = (TextAsset)Resources.Load ("Android/car_data_dpt_android_1_1" , typeof(TextAsset));
		JSONNode jsonNode = JSON.Parse (textAsset.text);

		// Entries are read by the string keys "1" up to Count-2, so a top-level object with 12
		// entries has keys "1" to "10" loaded; no other key is read.
		for (int i = 1; i < jsonNode.Count - 1; i++) {  
			_DynamicCarProperties temp;
			temp = new _DynamicCarProperties();

			temp._CarName = (string)jsonNode [i.ToString ()]["CarName"];
			temp._CarAssetName = (string)jsonNode [i.ToString ()]["CarAssetName"];
			temp._CarNumbInGarage = jsonNode [i.ToString ()]["CarNumbInGarage"].AsInt;
			temp._Health = jsonNode [i.ToString ()]["Health"].AsInt;
			temp._Speed = jsonNode [i.ToString ()]["Speed"].AsInt;
			temp.CarPayOff = jsonNode [i.ToString ()]["CarPayoff"].AsInt;
			temp._CarType = (string)jsonNode[i.ToString ()]["CarType"];
			temp._ColorOption = (string)jsonNode[i.ToString ()]["ColorOption"];
			// UpdateValues writes these colours back with ColorUtility.ToHtmlStringRGBA, as
			// RRGGBBAA hex text with no leading '#'.
			temp._PalleteColor_1 = CarDynamicData.hexToColor ((string)jsonNode [i.ToString ()]["PalleteColor_1"]);
			temp._PalleteColor_2 = CarDynamicData.hexToColor ((string)jsonNode [i.ToString ()]["PalleteColor_2"]);
			temp._PalleteColor_3 = CarDynamicData.hexToColor ((string)jsonNode [i.ToString ()]["PalleteColor_3"]);
			temp._PalleteColor_4 = CarDynamicData.hexToColor ((string)jsonNode [i.ToString ()]["PalleteColor_4"]);
			temp._SelectedColor = jsonNode [i.ToString ()]["SelectedColor"].AsInt;
			temp._IsCarUnlocked = jsonNode [i.ToString ()]["IsCarUnlocked"].AsBool;
			temp._UnlockByCoin = jsonNode [i.ToString ()]["UnlockByCoin"].AsBool;
			temp._UnlockByIAP = jsonNode [i.ToString ()]["UnlockByIAP"].AsBool;
			temp._IAP_id = (string)jsonNode [i.ToString ()]["IAP_id"];
			temp._IAPValue = (string)jsonNode [i.ToString ()]["IAPValue"];
			temp._CoinValue = jsonNode [i.ToString ()]["CoinValue"].AsInt;
			temp._IsAssetBundle = jsonNode[i.ToString ()]["IsAssetBundle"].AsBool;
			cardata.Add(temp);
		}

		// OrderBy is stable, so cars with equal garage numbers keep their file order; the result
		// is a new list.
		cardata = cardata.OrderBy (x => x._CarNumbInGarage).ToList ();
	}

	public void UpdateValues()
	{

		// The asset is parsed again so that keys the loop does not touch keep their current values
		// in the saved text.
		TextAsset textAsset = (TextAsset)Resources.Load ("Android/car_data_dpt_android_1_1" , typeof(TextAsset));

		JSONNode jsonNode = JSON.Parse (textAsset.text);

		// List position i-1 is written to key i, so after the sort in LoadValues the car with the
		// lowest garage number lands under "1", whatever key it was read from.
		for (int i = 1; i <= cardata.Count; i++) {
			jsonNode [i.ToString ()]["CarName"] = (JSONNode)cardata[i-1]._CarName;
			jsonNode [i.ToString ()]["CarAssetName"] = (JSONNode)cardata[i-1]._CarAssetName;
			jsonNode [i.ToString ()]["CarNumbInGarage"].AsInt = cardata [i-1]._CarNumbInGarage;
			jsonNode [i.ToString ()]["Health"].AsInt = cardata [i-1]._Health;
			jsonNode [i.ToString ()]["Speed"].AsInt = cardata [i-1]._Speed;
			jsonNode [i.ToString ()]["CarPayoff"].AsInt = cardata [i-1].CarPayOff;
			jsonNode [i.ToString ()]["CarType"] = (JSONNode)cardata [i-1]._CarType;
			jsonNode [i.ToString ()]["ColorOption"] = (JSONNode)cardata [i-1]._ColorOption;
			jsonNode [i.ToString ()]["PalleteColor_1"] = (JSONNode)ColorUtility.ToHtmlStringRGBA (cardata [i-1]._PalleteColor_1);
			jsonNode [i.ToString ()]["PalleteColor_2"] = (JSONNode)ColorUtility.ToHtmlStringRGBA (cardata [i-1]._PalleteColor_2);
			jsonNode [i.ToString ()]["PalleteColor_3"] = (JSONNode)ColorUtility.ToHtmlStringRGBA (cardata [i-1]._PalleteColor_3);
			jsonNode [i.ToString ()]["PalleteColor_4"] = (JSONNode)ColorUtility.ToHtmlStringRGBA (cardata [i-1]._PalleteColor_4);
			jsonNode [i.ToString ()]["SelectedColor"].AsInt = cardata [i-1]._SelectedColor;
			jsonNode [i.ToString ()]["IsCarUnlocked"].AsBool = cardata [i-1]._IsCarUnlocked;
			jsonNode [i.ToString ()]["UnlockByCoin"].AsBool = cardata [i-1]._UnlockByCoin;
			jsonNode [i.ToString ()]["UnlockByIAP"].AsBool = cardata [i-1]._UnlockByIAP;
			jsonNode [i.ToString ()]["IAP_id"] = (JSONNode)cardata [i-1]._IAP_id;
			jsonNode [i.ToString ()]["IAPValue"] = (JSONNode)cardata [i-1]._IAPValue;
			jsonNode [i.ToString ()]["CoinValue"].AsInt = cardata [i-1]._CoinValue;
			jsonNode [i.ToString ()]["IsAssetBundle"].AsBool = cardata[i-1]._IsAssetBundle;
		}

		// The file is written only if it already exists at this path under the working directory,
		// and ToString(2) indents the output; the log below prints either way.
		if (System.IO.File.Exists (System.Environment.CurrentDirectory + "/Assets/UIAssets/Resources/Android/car_data_dpt_android_1_1.json")) {
			System.IO.File.WriteAllText (System.Environment.CurrentDirectory + "/Assets/UIAssets/Resources/Android/car_data_dpt_android_1_1.json", jsonNode.ToString (2));
		}

		Debug.Log ("Json Updated");
	}

	/// <summary>
	/// Unity calls this in the editor when the asset loads or a field changes, so with the flag set
	/// each edit rewrites the JSON file.
	/// </summary>
	void OnValidate()
	{
		if (isGaragePreview) {
			UpdateValues ();
		}
	}
}
