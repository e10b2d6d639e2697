/*
 * Lowers currentDamage by one when the car moves through the zone too slowly. While a car collider
 * is inside, it reloads the limit from GameManager on each physics step and compares it with the
 * car speed; one penalty disables the zone object, and leaving the trigger clears damageReceived.
 */
using UnityEngine;

public class MinSpeedLimit : MonoBehaviour {

	public string msg1;
	public string msg2;
	bool damageReceived;
	bool noDamagepurchased;

	VehicleControl car;

	public int speedLimit = 50;

	string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
	string reason = "Speed check missed!\n You are too slow.";

	void Start () {
		
		noDamagepurchased = GameConstants.ComboPurchased;
		if(GameManager.gameManager != null)
		{
			if(GameManager.gameManager.CompanionSelect.justin)
			{
				msg1 = "When you miss the speed limit sign, you lose a life.";
				msg2 = "Careful! You’re down to last life.";
			}
			else
			{
				msg1 = texts[Random.Range(0,texts.Length)];
				msg2 = "Careful! You’re down to last life.";
			}
		}
	
		car = GameManager.gameManager.myCar;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Car")
		{
			speedLimit = GameManager.gameManager.minSpeedLimit;
			if (car == null)
			{
				// With no car cached, this step only searches for one, so the check begins on the
				// next step.
				car = FindObjectOfType<VehicleControl>();
			}
			else
			{
				// Speed is doubled before comparing: with a limit of 50, a speed of 24 gives 48
				// and is penalised, while 25 gives 50 and is not.
				if (car.speed * 2 < speedLimit && !damageReceived)
				{
					if(GameManager.gameManager == null)
					{
						return;
					}
					CustomPlayerController cpr = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();

					GameManager.gameManager.currentDamage--;
					UIManager.ui.ShowRewardPenaltyNotification(0, reason);
					GameManager.gameManager.ignoredRule = true;
					GameConstants.signaldemage++;
					GameManager.gameManager.notificationTime = 5;
		
					if (GameManager.gameManager.currentDamage < 1)
					{
					}
					damageReceived = true;
					if(UIManager.ui != null)
					{
						UIManager.ui.UpdateDamage();
					}
					// With revive on, the game keeps running at zero or fewer lives.
					if(GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
					{
						GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
						print("death from here");
					}
					gameObject.SetActive(false);
				}
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Car")
		{
			damageReceived = false;
		}
	}
}
