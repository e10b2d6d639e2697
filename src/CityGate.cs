/*
 * Swaps additively loaded scenes when the car drives through a gate: one second after entry it
 * unloads levelToUnload and loads levelToLoad, each only when the name is set and the scene's
 * loaded state calls for it. When the target is not yet loaded, a Loader scene shows from 0.3 to
 * 1.8 seconds after entry. Start picks the warning texts from the companion choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CityGate : MonoBehaviour {

	public bool isTriggered;
	public bool isTrigger;
	public bool instantGameOver;
	public string msg1;
	public string msg2;

	public string levelToLoad;
	public string levelToUnload;

	bool tunnelLoaded = false;

	string[] texts = new string[] {"Careful! You’ll ruin the car.","Ouch! We could’ve gotten hurt."};

	Image loader;
	public bool used;
	public string commonSceneName;

	void Start () 
	{	
		if(GameManager.gameManager != null)
		{
			if(GameManager.gameManager.CompanionSelect.justin)
			{
				msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
				msg2 = "Careful! You’re down to last life.";
			}
			else
			{
				// Random.Range on ints excludes the upper bound, so the index is 0 or 1.
				msg1 = texts[Random.Range(0,texts.Length)];
				msg2 = "Careful! You’re down to last life.";
			}
		}
	}
	
	void Update () {

		if(Input.GetKeyDown(KeyCode.H))
		{
			SceneManager.UnloadScene("roadsignsnight");
			SceneManager.SetActiveScene(SceneManager.GetSceneByName(levelToLoad));
		}

        // Four touches at once run the same load, and only once per gate.
        if (!tunnelLoaded && Input.touchCount == 4)
        {
            LoadCity();
            tunnelLoaded = true;
        }
	}

	public bool GetLoadedSceneByName(string name)
	{
		// Scans every loaded scene by name; a name that matches none gives false.
		for(int i = 0; i < SceneManager.sceneCount;i++)
		{
			if(SceneManager.GetSceneAt(i).name == name)
			{
				return true;
			}
		}
		return false;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			Invoke("LoadCity",1);

			if(!GetLoadedSceneByName(levelToLoad) &&levelToLoad!=string.Empty)
			{
				Invoke("StartAnime",0.3f);
			}
		}
	}

	void StartAnime()
	{
		if(!GetLoadedSceneByName("Loader"))
		{
			Application.LoadLevelAdditive("Loader");
		}
		Invoke("StopAnime",1.5f);
	}
	void StopAnime()
	{
		if(GetLoadedSceneByName("Loader"))
		{
			SceneManager.UnloadScene("Loader");
		}
	}

	void LoadCity()
	{
		if (GetLoadedSceneByName(levelToUnload) && levelToUnload != string.Empty)
		{
			SceneManager.UnloadScene(levelToUnload);
		}
		if(!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
		{
			Application.LoadLevelAdditive(levelToLoad);
		}
	}

	void OnTriggerExit(Collider col)
	{
		// A child trigger clears its parent gate's isTriggered, and a standalone gate clears its
		// own.
		if(col.gameObject.tag == "Car" && isTrigger)
		{
			transform.parent.GetComponent<CityGate>().isTriggered = false;
		}
		if(col.gameObject.tag == "Car" && !isTrigger)
		{
			isTriggered = false;
		}
	}
}
