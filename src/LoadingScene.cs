using UnityEngine;

public class  LoadingScene: MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// Stays alive through the level change so it can remove itself after the new scene
		// arrives.
		DontDestroyOnLoad(gameObject);

		print ("Loading added ");
		Time.timeScale = 1;
	}
	

	void Update () {

	}
	// this function is used for restart level when panel in end not open.
	void OnLevelWasLoaded(int level)  {
		// Keeps the overlay up for 3 seconds after a level loads, then Destruct removes it.
		Invoke ("Destruct", 3.0f);
	}



	public void Destruct(){
        if (Camera.main.GetComponent<CarCameras>() != null)
        {
            if (GameManager.gameManager.isFreeMode)
            {
                Camera.main.GetComponent<CarCameras>().StartCam();
            }

        }
        // Resets time scale before destroying the overlay, in case it was paused meanwhile.
        Time.timeScale = 1;
		Destroy (this.gameObject);
	}
}
