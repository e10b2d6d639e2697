using UnityEngine;
using System.Collections;

public class PapaTrumpManager : MonoBehaviour
{
	public Animator trumpCharacter;
	public float getInTime = 3.0f;

	/// <summary>
	/// The level clock starts once the president has got into the car: GameManager counts time from
	/// timeToStartGame only while isTrumpAnimDone is set.
	/// </summary>
	void OnEnable()
	{
		RALVENIXGameConstants.isTrumpAnimDone = false;
		trumpCharacter.SetBool("GetOut", false);
		trumpCharacter.Play("GetIn");
		StartCoroutine(GetIn());
	}

	IEnumerator GetIn()
	{
		yield return new WaitForSeconds(getInTime);

		RALVENIXGameConstants.isTrumpAnimDone = true;
		if (GameManager.gameManager != null)
		{
			GameManager.gameManager.timeToStartGame = (int)Time.timeSinceLevelLoad;
		}
	}
}
