/*
 * Logs an "ideal time" score from the best time, the level's time limit and the damage taken.
 */
using UnityEngine;

public class Caltime : MonoBehaviour {

    public int maxTimeInSeconds;
    private int timeRemaining;

    public int currentDamage;
    public int besttime;

	// Use this for initialization
	void Start () {

        timeRemaining = maxTimeInSeconds - besttime;

        float idealTime = 0;

        int maxTime = maxTimeInSeconds;
        // This works out to besttime itself, because timeRemaining is maxTimeInSeconds minus
        // besttime.
        int currentTime = (maxTimeInSeconds - timeRemaining);
        int damgeRatio = (3 - currentDamage);

        // With maxTimeInSeconds 100, besttime 25 and currentDamage 1: sqrt(0.25) is 0.5, so the
        // result is (1 - 0.5) / (1 + 0.35 * 2), about 0.294.
        idealTime = ((1.0f - Mathf.Sqrt((float)currentTime / maxTime)) / (1 + 0.35f * damgeRatio));



        Debug.Log("ideal time:" + idealTime);
	}
}
