/*
 * Counts in the parent MainParker how many triggers the car touches: four at once, or one in
 * checkpoint mode, start fullParked, and an obstacle entering an AI-checking trigger lets the AI
 * win after 1.8 seconds.
 */
using UnityEngine;
using System.Collections;

public class ParkCheck : MonoBehaviour 
{

	private MainParker mp;
	private Rigidbody r;

	public bool checkForAi;
	public static int count = 0;

	void Start () 
	{
		mp = this.gameObject.GetComponentInParent<MainParker>();
		// count is static, so every ParkCheck start resets the shared tally.
		count = 0;
	}

	void OnTriggerEnter (Collider c)
	{
		if(c.gameObject.tag == "Car")
		{
			if(r ==null)
			{
				r = c.gameObject.GetComponentInParent<Rigidbody>();
			}
			mp.checks++;
			if(mp.checks == 4 && !mp._checkpoint)
			{
				StartCoroutine (mp.fullParked());
				StopCoroutine("CheckVelo");
				StartCoroutine(CheckVelo(r));
			}
			else if(mp.checks == 1 && mp._checkpoint)
			{
				StartCoroutine(mp.fullParked());
			}
		}
		else if (c.gameObject.tag == "Obstacles" && checkForAi) {
			count++;
			Debug.Log("entered AI:" + count);
			if(count == 1)
				StartCoroutine (_AIWon());
		}
	}

	/// <summary>
	/// Polls every 0.1 seconds while all four checks hold, setting noVelo once speed drops below
	/// 0.4; each round starts a new coroutine.
	/// </summary>
	IEnumerator CheckVelo(Rigidbody r)
	{
		if(mp.checks == 4)
		{
			if(r.velocity.magnitude < 0.4f)
			{
				mp.noVelo = true;
			}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(CheckVelo(r));
		}

	}


	void OnTriggerExit (Collider c)
	{
		if(c.gameObject.tag == "Car")
		{
			mp.checks--;
		}
	}
	IEnumerator _AIWon() {
		yield return new WaitForSeconds (1.8f);
		mp.AIwin ();
	}
}
