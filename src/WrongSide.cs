/*
 * Shows this object's message once when a Car enters facing the wrong way, judged by the sign of
 * the y component of its rotation quaternion.
 */
using UnityEngine;

public class WrongSide : MonoBehaviour
{
	public string msg;
	private bool isMsgShowed;

	void OnTriggerEnter (Collider obj)
	{
		if (obj.tag == "Car" && !isMsgShowed) {
			Debug.Log ("local angle of the vehicle" + obj.transform.rotation.y);
			if (obj.transform.rotation.y < 0) {
				Debug.Log ("right side");
			} else {
				Debug.Log ("wrong side");
				isMsgShowed = true;
				GameManager.gameManager.notificationTime = 2;
				UIManager.ui.ShowNotificationPanel (msg, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
		}
	}

	/// <summary>
	/// causeDamage takes one life unless the combo is purchased, and loses the game at zero lives
	/// when revive is off.
	/// </summary>
	void causeDamage ()
	{
		if (GameConstants.ComboPurchased) {
			return;
		}

		GameManager.gameManager.currentDamage--;
		UIManager.ui.UpdateDamage ();
		if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		}
	}
}
