/*
 * Reacts to the car at a restricted zone. A solid collision shows a fixed notice. A trigger entry
 * either shows this zone's message once and hides its related objects, or, when signalDodge is
 * set, costs a life unless the combo is purchased.
 */
using UnityEngine;

public class RestrictedArea : MonoBehaviour
{
	public string msg;
	public GameObject[] relatedObj;
	public bool msgDisplayed;
	public bool signalDodge;

	void OnCollisionEnter (Collision other)
	{
		if (other.gameObject.tag == "Car") {
			UIManager.ui.ShowNotificationPanel ("That Area Is Restricted.Sorry", false);
			UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
		}
	}

	void OnTriggerEnter (Collider obj)
	{
		if (!signalDodge) {
			if (obj.tag == "Car" && !msgDisplayed) {
				msgDisplayed = true;
				for (int i = 0; i < relatedObj.Length; i++) {
					relatedObj [i].SetActive (false);
				}
				GameManager.gameManager.notificationTime = 5;
				UIManager.ui.ShowNotificationPanel (msg, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
		} else {
			// The signalDodge branch sets no flag, so every entry costs another life.
			if (obj.tag == "Car") {
				if (GameConstants.ComboPurchased) {
					return;
				}

				GameManager.gameManager.currentDamage--;
				GameConstants.signaldemage++;
				GameManager.gameManager.notificationTime = 1;
				UIManager.ui.ShowNotificationPanel ("Breaking the signal will cost you a life!", false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
				UIManager.ui.UpdateDamage ();
				// Reaching zero lives loses the game unless revive is on.
				if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				}
			}
		}
	}
}
