/*
 * Penalises running a red signal. A detector with detect set marks the TrafficDetector on or above
 * its linked detector object red when the car passes. A detector without detect, once red, costs a
 * life on entry unless the combo is purchased, counts the broken signal and shows a warning. The
 * game is lost at zero lives without revive. OnEnable clears the red state.
 */
using UnityEngine;

public class TrafficDetector : MonoBehaviour
{
	public string InstructorMsg;
	bool causedDamage;
	string reason = "Don't break the traffic signal!";
	[HideInInspector] public bool right;
	[HideInInspector] public bool left;
	string msg;
	public bool isRed;
	public bool detect;

	public GameObject detector;

	void Start ()
	{
		causedDamage = false;

		// The warning text depends on the selected companion.
		msg = GameManager.gameManager.CompanionSelect.justin ? "Breaking the signal will cost you a life!" : "Oh no! You lose a life for breaking the signal!";
	}

	void OnEnable ()
	{
		isRed = false;
	}

	void OnTriggerEnter (Collider obj)
	{
		if (obj.tag != "Car") {
			return;
		}

		Vector3 dirFromAtoB = (obj.gameObject.transform.position - gameObject.transform.position).normalized;
		if (detect) {
			detector.GetComponentInParent<TrafficDetector> ().isRed = true;
		}

		if (isRed) {
			if (!detect) {
				if (!GameConstants.ComboPurchased) {
					CustomPlayerController controller = GameManager.gameManager.myCar.GetComponent<CustomPlayerController> ();
					GameManager.gameManager.currentDamage--;
					// Level 8 of city driving also shows an explanatory notice.
					if (GameManager.gameManager.thisLevelNumber == 8 && RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING) {
						UIManager.ui.ShowCustomNotification ("You lose health when you break a signal!");
					}
					Profile.SignalsBroken++;
					print ("duducted from traffic collider " + obj.gameObject.name + " this name " + this.gameObject.name);
					
					// A coin balance at or below zero is written back as 0.
					if (Prime31.P31Prefs.GetInt (RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0) {
						Prime31.P31Prefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 0);
					}
					GameConstants.signaldemage++;
					GameManager.gameManager.notificationTime = 1;
					UIManager.ui.ShowNotificationPanel (msg, false);
					UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
					causedDamage = true;
					UIManager.ui.UpdateDamage ();

					if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
						GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
					}
				}
			}
		}
	}
}
