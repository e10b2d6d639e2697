/*
 * Handles a left or right turn signal button paired with its opposite through otherBlinker: a tap
 * toggles myChild as the lit indicator and switches the matching signal on the player's
 * VehicleControl and Cars, and a lit signal switches itself off after seven seconds.
 */
using UnityEngine;

public class Blinkers : MonoBehaviour {

	public enum BlinkerType
	{
		Left,
		Right
	};

	public BlinkerType myType;
	[HideInInspector]public bool blinkerOn;
	public Blinkers otherBlinker;
	public GameObject myChild;

	void Start () {
	
	}

	public void StartBlinker()
	{
		VehicleControl car = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
		print(car.name);
		Cars carInfo = GameManager.gameManager.myCar.GetComponent<Cars>();

		if(myChild.activeSelf == false)
		{
			
			myChild.SetActive(true);
			// The opposite side is stopped before this side starts, so its carInfo.StopBlinker
			// runs first and carInfo is left started.
			otherBlinker.StopBlinker();
			otherBlinker.blinkerOn = false;
			blinkerOn = false;
			// Cancelling first keeps a single pending auto-stop, restarting the seven-second count
			// on each tap.
			CancelInvoke("StopBlinker");
			Invoke("StopBlinker" , 7);
			if (myType == BlinkerType.Right)
			{
				car.StartRightBlinker(true);
				GAHelper.LogEvent("Blinkers Right","Tapped");
				carInfo.StartBlinker();
			}
			else
			{
				car.StartLeftBlinker(true);
				GAHelper.LogEvent("Blinkers Left","Tapped");
				carInfo.StartBlinker();
			}
			
		}
		else
		{
			myChild.SetActive(false);
			blinkerOn = true;
			if (myType == BlinkerType.Right)
			{
				car.StartRightBlinker(false);
				carInfo.StopBlinker();
			}
			else
			{
				car.StartLeftBlinker(false);
				carInfo.StopBlinker();
			}
		}
	}
	public void StopBlinker()
	{
		CancelInvoke("StopBlinker");
		VehicleControl car = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
		transform.GetChild(0).gameObject.SetActive(false);
		Cars carInfo = GameManager.gameManager.myCar.GetComponent<Cars>();
		if (myType == BlinkerType.Right)
		{
			carInfo.StopBlinker();
			car.StartRightBlinker(false);
		}
		else
		{
			carInfo.StopBlinker();
			car.StartLeftBlinker(false);
		}
	}

	void UpdateBlinker()
	{
		
	}
}
