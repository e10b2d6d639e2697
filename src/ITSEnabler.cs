/*
 * Deactivates its own GameObject at start when the game is in city driving mode and the current
 * level number is in a fixed list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ITSEnabler : MonoBehaviour
{
	public static List<int> ITSOFF_LEVELS;

	/// <summary>
	/// Order is irrelevant because the list is only queried with Contains.
	/// </summary>
	static ITSEnabler ()
	{
		List<int> temp_list = new List<int>();
		temp_list.Add (1);
		temp_list.Add (4);
		temp_list.Add (3);
		temp_list.Add (5);
		temp_list.Add (7);
		temp_list.Add (11);
		temp_list.Add (20);
		temp_list.Add (34);
		temp_list.Add (36);
		temp_list.Add (79);
		ITSOFF_LEVELS = temp_list;
	}

	void Awake ()
	{
	
	}

	void Start ()
	{
		DisableITS ();
	}

	void DisableITS ()
	{
		// With no GameManager instance the object stays active.
		if (GameManager.gameManager) {
			print ("LevelNumber " + GameManager.gameManager.thisLevelNumber);

			if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING && ITSOFF_LEVELS.Contains(GameManager.gameManager.thisLevelNumber)) {
				print ("itsoff" + GameManager.gameManager.thisLevelNumber);
				gameObject.SetActive (false);
			}
		}
	}
}
