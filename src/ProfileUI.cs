/*
 * Fills a profile screen once at Start from Profile's stored values and the level-unlock keys.
 * When the input field finishes editing, it writes the username back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileUI : MonoBehaviour
{
    public InputField usernameInput;
    public Text usernamePlaceholder;
    public Text GameProgressPercentage;
    public Image GameProgress;
    public Text DistanceDriven;
    public Text WinPercentage;
    public Text TimeSpend;
    public Text CarsOwned;
    public Text ChallangesCompleted;
    public Text SignalsBroken;
    public Text Crash;
    public Text RevivesUsed;

    void Start()
    {
        usernamePlaceholder.text = Profile.UserName;
        usernameInput.text = Profile.UserName;

        int cityDrivingLevelCount = 0;
        int challengeLevelCount = 0;

        // Keys Level_1_1 to Level_1_75 and Level_2_1 to Level_2_25 make 100 levels in total, so
        // each unlocked level counts as one percent.
        for (int i = 1; i < 76; i++)
        {
            if (PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + i, 0) == 1)
            {
                cityDrivingLevelCount++;
                Debug.Log("cityDrivingLevelCount " + cityDrivingLevelCount);
            }
        }

        for (int i = 1; i < 26; i++)
        {
            if (PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_2_" + i, 0) == 1)
            {
                challengeLevelCount++;
                Debug.Log("challengeLevelCount " + challengeLevelCount);
            }
        }

        int progress = (cityDrivingLevelCount + challengeLevelCount);
        // For example, 30 city levels and 5 challenge levels give progress 35, a 0.35 fill and
        // "35%".
        GameProgress.fillAmount = (progress / 100f);
        GameProgressPercentage.text = progress.ToString() + "%";
        DistanceDriven.text = Profile.DistanceTravelled.ToString() + "miles";
        WinPercentage.text = Profile.GetWinRatio().ToString() + "%";

        int totalSeconds = Profile.TimeSpent;
        Debug.Log("totalSeconds " + totalSeconds.ToString());
        // Splits the stored seconds into hours, minutes and seconds: 3725 shows as 1h:2m:5s.
        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        int seconds = totalSeconds % 60;
        TimeSpend.text = hours.ToString() + "h:" + minutes.ToString() + "m:" + seconds.ToString() + "s";
        CarsOwned.text = Profile.CarsOwned.ToString();
        // Shows the number of unlocked challenge levels out of 25.
        ChallangesCompleted.text = challengeLevelCount.ToString() + "/25";
        SignalsBroken.text = Profile.SignalsBroken.ToString();
        Crash.text = Profile.Crashes.ToString();
        RevivesUsed.text = Profile.RevivesUsed.ToString();
    }

    void Update()
    {
    }


    public void EditName()
    {
    }

    public void EditNameValueChanged()
    {
        Debug.Log("EditNameValueChanged");
    }


    public void EditNameEndEdit()
    {
        Debug.Log("EditNameEndEdit");
        // Saves at once through Profile's setter. The other values on screen are read only at
        // Start and are not refreshed here.
        Profile.UserName = usernameInput.text;
    }

}
