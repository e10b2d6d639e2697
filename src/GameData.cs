/*
 * Static shared game state: current level, score, checkpoints and mode, win and loss details,
 * fixed version and push settings, and a saved login flag.
 */
using UnityEngine;

public class GameData : MonoBehaviour 
{
     
    public static bool isURLOpened;
    public static bool isBadgeClicked;
    public static int InterstitFreq;
		
	public static string requestURL = "http://feedback.example/games/init?game_id=dpt_ios_1_1";

	public static int level = 1;

    public static bool levelWon;
    public static bool canPark = true;

    public static int currentLevel;

    public static int score;
    
    public static int checkpoints;
    public static int mode;

    public static string reasonToLose;

    public static string currentScreen;

    public const string gameVersion = "1.5";
    public const string pnsID = "76";
    public const string pnsEnvironment = "production";

    /// <summary>
    /// Stored as 1 or 0 and false by default; the setter does not call PlayerPrefs.Save.
    /// </summary>
    public static bool shouldAttemptLogin
    {
        get { return PlayerPrefs.GetInt("shouldAttemptLogin", 0) == 1; }
        set { PlayerPrefs.SetInt("shouldAttemptLogin", value ? 1 : 0); }
    }
 
    void Awake()
    {
    }

    /// <summary>
    /// Clears the win flag and also sets canPark to false, though it starts as true.
    /// </summary>
    public static void ClearLevelData()
    {
        levelWon = false;
        canPark = false;
    }

    public static void LoadLevelData()
    {
       

    }
}
