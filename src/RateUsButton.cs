/*
 * Hides the rate-us button, and a StarsRequired object if one is found, when dynamic_rateus is off
 * or the rated pref is 1.
 */
using UnityEngine;

public class RateUsButton : MonoBehaviour {

	// Use this for initialization
	public void Start()
	{
		if (!GameConstants.dynamic_rateus)
		{
			if(FindObjectOfType<StarsRequired>() != null)
				FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
			print("here");
			this.gameObject.SetActive(false);
		}
		if (PlayerPrefs.GetInt("rated") == 1)
		{
			if(FindObjectOfType<StarsRequired>() != null)
				FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
