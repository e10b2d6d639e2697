/*
 * Persistent singleton that keeps player statistics in PlayerPrefs through static properties. Each
 * setter saves at once, so any script can read or update the values without an instance. The
 * instance adds play time every 20 seconds and logs all values when P is pressed.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
    //Only one person will have one device!!
    public static Profile profile;

    void Awake()
    {
        if (profile == null)
        {
            DontDestroyOnLoad(gameObject);
            profile = this;
        }
        else if (profile != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        // The first call comes after 20 seconds, then one every 20 seconds while the object lives.
        InvokeRepeating("UpdateTime", 20, 20);
    }

    public void LogAllValues()
    {
        print(DistanceTravelled + " distance travelled");
        print(GetWinRatio().ToString() + " win percentage");
        print(TimeSpent + " time spent");
        print(SignalsBroken + " signals broken");
        print(Crashes + " crashes");
        print(RevivesUsed + " revives used");
    }

    float timeSinceGameStarted;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            LogAllValues();
        }
        // Accumulated each frame and reset by UpdateDistance.
        timeSinceGameStarted += Time.deltaTime;
    }

    //We can have seperate files for different profiles but for sake of simplicity just grab it from the phone/device
    public static string UserName
    {
        get { return PlayerPrefs.GetString("UserName", "Player"); }
        set { PlayerPrefs.SetString("UserName", value); PlayerPrefs.Save(); }
    }

    public void UpdateDistance(int value)
    {
        // Reads the stored distance, adds value and writes it back with an immediate save.
        DistanceTravelled += value;
        timeSinceGameStarted = 0;
    }

    public static int DistanceTravelled
    {
        get { return PlayerPrefs.GetInt("distance", 0); }
        set { PlayerPrefs.SetInt("distance", value); PlayerPrefs.Save(); }
    }

    public static int WinCount
    {
        get { return PlayerPrefs.GetInt("win", 0); }
        set { PlayerPrefs.SetInt("win", value); PlayerPrefs.Save(); }
    }

    public static int LoseCount
    {
        get { return PlayerPrefs.GetInt("lose", 0); }
        set { PlayerPrefs.SetInt("lose", value); PlayerPrefs.Save(); }
    }

    public static int TimeSpent
    {
        get { return PlayerPrefs.GetInt("TimeSpent", 0); }
        set { PlayerPrefs.SetInt("TimeSpent", value); PlayerPrefs.Save(); }
    }

    public static int CarsOwned
    {
        // Defaults to 1 when nothing is stored, unlike the other counters, which start at 0.
        get { return PlayerPrefs.GetInt("CarsOwned", 1); }
        set { PlayerPrefs.SetInt("CarsOwned", value); PlayerPrefs.Save(); }
    }

    public static int SignalsBroken
    {
        get { return PlayerPrefs.GetInt("SignalsBroken", 0); }
        set { PlayerPrefs.SetInt("SignalsBroken", value); PlayerPrefs.Save(); }
    }

    public static int Crashes
    {
        get { return PlayerPrefs.GetInt("Crashes", 0); }
        set { PlayerPrefs.SetInt("Crashes", value); PlayerPrefs.Save(); }
    }

    public static int RevivesUsed
    {
        get { return PlayerPrefs.GetInt("RevivesUsed", 0); }
        set { PlayerPrefs.SetInt("RevivesUsed", value); PlayerPrefs.Save(); }
    }

    float lastTimeLogged;

    /// <summary>
    /// lastTimeLogged starts at 0, so the first call adds round(20) = 20. Each later call adds the
    /// rounded seconds since the previous call.
    /// </summary>
    void UpdateTime()
    {
        float now = Time.time;
        UpdateTimeSpent(Mathf.Round(now - lastTimeLogged));
        lastTimeLogged = now;
    }

    public int UpdateTimeSpent(float value)
    {
        // The cast truncates, although UpdateTime already passes a rounded value.
        TimeSpent += (int)value;
        return TimeSpent;
    }

    public static int GetWinRatio()
    {
        // Returns an integer percentage rounded down: 2 wins and 1 loss give 200 / 3 = 66. With no
        // games played it returns 0 instead of dividing by zero.
        int gameCount = WinCount + LoseCount;
        if (gameCount > 0)
            return ((WinCount * 100) / (gameCount));
        else
            return 0;
    }
}
