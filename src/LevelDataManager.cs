/*
 * Loads gameplay levels as one background scene plus a level scene added on top, with a "Loading"
 * overlay added first. It lives as a single instance that survives scene loads. Background and
 * level loads run in coroutines after a short delay, so the overlay scene gets a chance to appear
 * before the single-mode background load replaces the rest.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelDataManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance in Awake. Later copies destroy themselves.
	/// </summary>
	public static LevelDataManager instance;

	public void RestartLevel(string levelno)
	{
		SceneManager.LoadScene("Loading", LoadSceneMode.Additive);

		// A coroutine started by name can take one argument, here the level number as a string.
		StartCoroutine ("StartSceneCo", levelno);
	}

	public void RestartFreeDrive()
	{
		Application.LoadLevelAdditive ("Loading");
		StartCoroutine ("StartSceneCoFree", RALVENIXGameConstants.freeDriveCity);
	}

	

		/// <summary>
		/// Records free-drive mode and the city in the global state. It then loads a background
		/// scene and the matching free-drive scene. Any city other than "newyork" or "washington"
		/// sets the state but loads no scenes.
		/// </summary>
		IEnumerator StartSceneCoFree(string city) 
	{
		yield return new WaitForSeconds(0.1f);

		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		RALVENIXGameConstants.gameModePF = GameModePF.FREE_DRIVE;
		RALVENIXGameConstants.freeDriveCity = city;

		if (city =="newyork") {
			// Random.Range with ints excludes the upper bound, so this is a 50/50 choice between
			// day and dusk.
			if (Random.Range (0,2) == 0) {
				SceneManager.LoadScene ("roadsigns");
			} else {
				SceneManager.LoadScene ("roadsigns_dusk");
			}
			SceneManager.LoadScene ("Level_free_Roadsigns",LoadSceneMode.Additive);


		} else if (city == "washington") {
			SceneManager.LoadScene ("WhiteHouse");
			SceneManager.LoadScene ("Level_free_Washington",LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// Picks the background for a level, then adds "Level_1_" plus levelno. For example, "3" loads
	/// roadsigns or roadsigns_dusk and then Level_1_3, while "4" loads WhiteHouse and then
	/// Level_1_4.
	/// </summary>
	IEnumerator StartSceneCo(string levelno) 
	{
		// The day-or-dusk roll is made before the wait and is used only for the listed levels.
		int tempRandomLevel =   Random.Range(0,2);

		yield return new WaitForSeconds(0.1f);

		// The level numbers listed here get the road-sign background. All others get WhiteHouse.
		if(levelno == "3" || levelno == "5" || levelno == "7" ||levelno == "10" ||levelno == "11"||levelno == "13" || levelno == "15" ||levelno == "16" ||levelno == "20" ||levelno == "23" ||levelno == "24" ||levelno == "25" ||levelno == "28" ||levelno == "29" ||levelno == "31" ||levelno == "32" ||levelno == "34" ||levelno == "38" ||levelno == "39" ||levelno == "41" ||levelno == "44" ||levelno == "46" ||levelno == "47" ||levelno == "49" ||levelno == "52" ||levelno == "53" ||levelno == "54" ||levelno == "57" ||levelno == "59" ||levelno == "60" ||levelno == "62" ||levelno == "66" ||levelno == "67" ||levelno == "68" ||levelno == "71" ||levelno == "73" ||levelno == "76" ||levelno == "78" ||levelno == "80" ) {

			if (tempRandomLevel == 0) {
				SceneManager.LoadScene ("roadsigns");
			} else {
				SceneManager.LoadScene ("roadsigns_dusk");
			}

		} else {
			SceneManager.LoadScene ("WhiteHouse");
		}

		// The background is loaded first, in single mode, so this additive load lands on top of
		// it.
		SceneManager.LoadScene("Level_1_" + levelno,LoadSceneMode.Additive);
	}
	

	
	[HideInInspector]
	public int[] levelBGScene;

	[HideInInspector]
	public int[] levelsToRedirectToChapterSelect;
	
	/// <summary>
	/// The first instance persists across scenes. Any later instance is destroyed before it can
	/// replace the static reference.
	/// </summary>
	void Awake(){
		if (instance == null) {
			DontDestroyOnLoad (this.gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
			return;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Both arrays are filled here rather than in the Inspector. The background table has 61
		// entries, with 0 at index 0 and 3 everywhere else. Levels 5 and 10 are the ones sent back
		// to the menu.
		levelBGScene = new int[]{0,3,3,3,3,3,3,3,3,3
									,3,3,3,3,3,3,3,3,3,3
									,3,3,3,3,3,3,3,3,3,3
									,3,3,3,3,3,3,3,3,3,3
									,3,3,3,3,3,3,3,3,3,3
									,3,3,3,3,3,3,3,3,3,3
									,3  };


		///these levels will be redirected to chapter select menu
		levelsToRedirectToChapterSelect = new int[] {5,10};
		
	}
	

	
	/// <summary>
	/// The level's dynamic data is loaded once, guarded by the global flag, before the loading
	/// scene and the level are loaded.
	/// </summary>
	public void LoadNextLevel(int levelNum){

		//load dynamic data first if not loaded
		if (!RALVENIXGameConstants.isLevelDynamicDataLoaded) {
			LoadDynamicData.dynamicData.LoadLevelData();
		}

		Application.LoadLevelAdditive ("Loading");
		
		StartCoroutine("StartSceneCo",levelNum.ToString());
	}	
	
	// this function is used when redirecting second chapter level to chapter select menu
	public void StartNextLevel(int level) {
		
		bool redirect = false;
		// The scan needs levelsToRedirectToChapterSelect to be filled, so this method must not run
		// before Start.
		for (int i=0;i<levelsToRedirectToChapterSelect.Length;i++) {
			if(level == levelsToRedirectToChapterSelect[i]){
				redirect = true;
			}
		}
		
		if(redirect == true){
			
			///redirecting to first Scene
			GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;

			// Sets the menu target, then reloads build index 0 in place of the current scenes.
			SceneManager.LoadScene (0);
			
		} else {
			///load scenario first
			
				if (Random.Range(0,2) == 0) {
					StartCoroutine (StartLevelDelayed (level, "roadsigns"));
				} else {
					StartCoroutine (StartLevelDelayed (level, "roadsigns_dusk"));
				}


		}
	}
	
	/// <summary>
	/// Waits briefly, awaits the background scene's async load, then adds the level by build index,
	/// so the level always arrives after its background.
	/// </summary>
	IEnumerator StartLevelDelayed(int level,string _scenarios) {
		yield return new WaitForSeconds(0.01f);
		
		yield return Application.LoadLevelAsync(_scenarios);
		
		Application.LoadLevelAdditive (level);
		
	}
	
	
}
