/*
 * Records which turn signal the player's car shows inside a trigger zone; the two Started flags
 * keep the last side seen, while isActive and myCar hold only while the car is inside.
 */
using UnityEngine;
using Prime31;

public class BlinkerReward : MonoBehaviour {

	[HideInInspector]public VehicleControl myCar;
	public bool rightBlinkerStarted;
	public bool leftBlinkerStarted;
	public bool isActive;

	/// <summary>
	/// The setter saves PlayerPrefs at once, so the first-time notice is shown only once.
	/// </summary>
	public static bool blinkerTutorialComplete
	{
		get
		{
			return P31Prefs.getBool("blinkerTutorialComplete");
		}
		set
		{
			P31Prefs.setBool("blinkerTutorialComplete" , value);
			PlayerPrefs.Save();
		}
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		// Only the first car collider to enter runs this; VehicleControl sits on that collider's
		// grandparent.
		if (myCar == null && col.gameObject.tag == "Car")
		{
			if (!BlinkerReward.blinkerTutorialComplete)
			{
				UIManager.ui.ShowBlinkersNotification();
				BlinkerReward.blinkerTutorialComplete = true;
			}
			myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
			isActive = true;
			
		}
	}
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			// Another collider of the car leaving cleared myCar while this one is still inside.
			if(myCar == null)
				myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
			// Left is tested first, so with both signals on, left wins; with neither on, the flags
			// keep their last values.
			if(myCar.isLeftBlinkerOn)
			{		
				leftBlinkerStarted = true;
				rightBlinkerStarted = false;
			}
			else if(myCar.isRightBlinkerOn)
			{		
				leftBlinkerStarted = false;
				rightBlinkerStarted = true;
			}
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			myCar = null;
			isActive = false;
		}
	}
}
