/*
 * Plain data for one car: names, stats, four palette colours, and flags and values for unlocking
 * it by coins, purchase or level.
 */
using UnityEngine;

/// <summary>
/// A copied struct is independent: editing it leaves the stored entry unchanged.
/// </summary>
[System.Serializable]
public struct _DynamicCarProperties
{
	public string _CarName;
	public string _CarAssetName;
	public int _CarNumbInGarage;
	public int CarPayOff;
	public int _Health;
	public int _Speed;
	public string _CarType;
	public string _ColorOption;
	public Color _PalleteColor_1;
	public Color _PalleteColor_2;
	public Color _PalleteColor_3;
	public Color _PalleteColor_4;
	public int _SelectedColor;
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public bool _UnlockByLevel;
	public string _UnlockByLevelText;
	public string _IAP_id;
	public string _IAPValue;
	public int _CoinValue;
	public bool _IsAssetBundle;
}
