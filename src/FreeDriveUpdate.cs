/*
 * Drives a free-drive card for one city. It derives unlock flags from the last unlocked level,
 * then either hides the lock panel or shows the coin price. freeDriveCity "W" selects the W
 * values, and any other string selects the NY ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDriveUpdate : MonoBehaviour
{
    [SerializeField]
    public string freeDriveCity = "W";
    public Text coinValue;
    public GameObject LockPanel;

    void Start()
    {
        CheckForUnlock();
        UpdateLockPatch();
    }

    /// <summary>
    /// OnEnable runs before Start on first activation, so both refresh once at that point. Each
    /// later re-enable refreshes again.
    /// </summary>
    void OnEnable()
    {
        CheckForUnlock();
        UpdateLockPatch();
    }

    void CheckForUnlock()
    {
        int lastLvl = 0;

        // A value that fails to parse leaves lastLvl at 0, which unlocks nothing.
        int.TryParse(RALVENIXGameConstants.lastUnlockedLevel, out lastLvl);
        Debug.Log("LastLevel " + lastLvl);

        // Requires one level past the threshold: with UnlockFreeDrive_Level_W at 10, lastLvl must
        // be 11 or more. The flags are only ever set true here.
        if (lastLvl >= (RALVENIXGameConstants.UnlockFreeDrive_Level_W + 1))
        {
            RALVENIXGameConstants.FreeDriveUnlocked_W = true;
        }
        if (lastLvl >= (RALVENIXGameConstants.UnlockFreeDrive_Level_NY + 1))
        {
            RALVENIXGameConstants.FreeDriveUnlocked_NY = true;
        }
    }

    public void UpdateLockPatch()
    {
        if (freeDriveCity == "W")
        {
            if (RALVENIXGameConstants.FreeDriveUnlocked_W)
            {
                if (LockPanel)
                {
                    // Only hides the panel. The locked branch never reactivates it.
                    LockPanel.SetActive(false);
                }
            }
            else
            {
                if (coinValue)
                {
                    coinValue.text = RALVENIXGameConstants.UnlockFreeDrive_Coins_W.ToString();
                }
            }
        }
        else
        {
            if (RALVENIXGameConstants.FreeDriveUnlocked_NY)
            {
                if (LockPanel)
                {
                    LockPanel.SetActive(false);
                }
            }
            else
            {
                if (coinValue)
                {
                    coinValue.text = RALVENIXGameConstants.UnlockFreeDrive_Coins_NY.ToString();
                }
            }
        }
    }
}
