/*
 * Penalises the player's car for crossing a double line: the first car entry counts a rule break
 * and a signal damage, refreshes the damage display and, outside free mode, takes the road sign
 * coin penalty from the saved balance. damageDone limits it to one penalty until ResetDamage
 * clears it.
 */
using UnityEngine;
using Prime31;

public class DoubleLine : MonoBehaviour {

    bool damageDone;
    int damageCoolDown = 2;
    public string msg1;
    public string msg2;

    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
    string reason = "Double line crossed!";

    void Start()
    {
        if (GameManager.gameManager != null)
        {
            // The justin companion gets fixed texts; otherwise msg1 is one of the two texts,
            // chosen at random.
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Double line crossed!";
                msg2 = "Double line crossed!";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Double line crossed!";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car" && !damageDone)
        {
            GameManager.gameManager.ignoredRule = true;
            damageDone = true;

            GameConstants.signaldemage++;

            GameManager.gameManager.notificationTime = 5;
            if (UIManager.ui != null)
            {
                UIManager.ui.UpdateDamage();
            }

            if (!GameManager.gameManager.isFreeMode)
            {
                if (UIManager.ui != null)
                {
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
                }

                print("duducted from double line " + col.gameObject.name + " this name " + gameObject.name);

                // Reads the balance through ScoreManager and writes the reduced value straight to
                // prefs.
                P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.RoadSignsCoinsPenalty);

                GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;

                // A balance pushed to zero or below is stored as 0; for example, 30 minus a
                // penalty of 50 saves 0, not -20.
                if (P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0)
                {
                    P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
                }
            }
        }
    }

    void ResetDamage()
    {
        damageDone = false;
    }
}
