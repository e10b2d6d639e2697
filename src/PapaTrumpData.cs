/*
 * Stores one entry per car, holding a number and two positions, and lets a car's number be changed
 * by name and the list be reordered by number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "PapaTrumpData")]
public class PapaTrumpData : ScriptableObject {

	public List<CarTrumpData> cartrumpdata = new List<CarTrumpData> (50);

	// This function is used to update the card number of the scriptable object.
	public void UpdateCarNo(string CarName , int no)
	{
		// CarTrumpData is a struct, so Find returns a copy; the old entry is removed and the
		// changed copy appended, which leaves it last until Sort runs.
		CarTrumpData temp = cartrumpdata.Find (x => x.CarName == CarName);
		cartrumpdata.Remove (temp);
		temp.CarNo = no;
		Debug.Log ("CarNo "+temp.CarNo);
		cartrumpdata.Add (temp);
	}

	[System.Serializable]
	public struct CarTrumpData {
		public string CarName;
		public int CarNo;
		public Vector3 parentPos;
		public Vector3 parentEntryPos;
	};

	public void Sort()
	{
		Debug.Log ("Sorted");
		cartrumpdata = cartrumpdata.OrderBy (x => x.CarNo).ToList ();
	}
}
