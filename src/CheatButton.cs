/*
 * Developer shortcuts for the game. WIN forwards to GameManager. CheatMode counts presses until a
 * threshold and then unlocks every level and car. GiveCoins overwrites the coin balance.
 */
using UnityEngine;
using Prime31;

public class CheatButton : MonoBehaviour
{
    /// <summary>
    /// Per-instance press count that is not persisted, so it restarts at 0 for each new
    /// CheatButton.
    /// </summary>
    private int CheatCounter = 0;
    private int coinstoGive = 100000;

    public void WIN()
    {
        if (GameManager.gameManager)
        {
            GameManager.gameManager.Winthegame();
        }
    }

    public void CheatMode()
    {
        // Presses count only while cheats are allowed and not yet on. Once CheatModeON is true,
        // further calls do nothing.
        if (RALVENIXGameConstants.CheatModeEnabled && !RALVENIXGameConstants.CheatModeON)
        {
            CheatCounter++;
            // The test is strictly greater, so with CheatHitCount 5 the sixth counted press turns
            // cheat mode on.
            if (CheatCounter > RALVENIXGameConstants.CheatHitCount)
            {
                RALVENIXGameConstants.CheatModeON = true;
                print("CheatModeOn");
                Prime31.EtceteraAndroid.showToast("Cheat Mode On", true);
                UnlockAllCarsandLevels();
            }
        }
    }

    public void UnlockAllCarsandLevels()
    {
        // Sets level keys 1 to 80 inclusive under the "Level_1_" prefix.
        for (int i = 1; i <= 80; i++)
        {
            P31Prefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + i, 1);
        }

        if (CarDynamicData.carDynamicData)
        {
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
            {
                Prime31.P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName, true);
                PlayerPrefs.Save();
                // The runtime car entries are changed as well as the stored flag, so car data that
                // is already loaded matches without a reload.
                CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
            }
        }

        RALVENIXGameConstants.FreeDriveUnlocked_NY = RALVENIXGameConstants.FreeDriveUnlocked_W = true;
    }

    public void GiveCoins()
    {
        // Sets the balance to coinstoGive (100000) rather than adding to it.
        P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, coinstoGive);
        PlayerPrefs.Save();
    }
}
