/*
 * Keeps one persistent instance that saves the first-launch time in PlayerPrefs and counts days
 * since it. Awake drops duplicates, Start loads or stores the saved time, and Update keeps
 * currentDate at the clock for returnDays.
 */
using System;
using UnityEngine;

public class DateMaster : MonoBehaviour
{
    DateTime currentDate;
    DateTime oldDate;

    public static DateMaster instance;
    long temp;
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("DateString"))
        {
            // The time is stored as the string form of DateTime.ToBinary, so it is written only on
            // first launch.
            PlayerPrefs.SetString("DateString", System.DateTime.Now.ToBinary().ToString());
        }
        currentDate = DateTime.Now;
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DateString", System.DateTime.Now.ToBinary().ToString())));

        //Days
        TimeSpan ts = currentDate.Subtract(oldDate);
    }

    void Update()
    {
        if (currentDate != System.DateTime.Now)
        {
            currentDate = System.DateTime.Now;
        }

    }

    public double returnDays()
    {
        double dd = (currentDate - oldDate).TotalDays;
        Debug.Log("ReturnDays 3 : " + ((int)dd + 1));
        // Truncates elapsed days, then adds one so the first 24 hours count as day 1; 1.7 days
        // gives 1 + 1 = 2.
        return (int)dd + 1;

    }

    void OnApplicationQuit()
    {
    }

}
