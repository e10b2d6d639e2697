/*
 * Decides when the player's car counts as parked in this zone or has reached this checkpoint. When
 * that happens it reports to GameManager, updates the instructor UI, and may switch the camera and
 * animate the camera button. fullParked reads the car's yaw and, depending on which direction flag
 * is set, requires it to fall inside an angle window. When the check count matches (4 for zones, 1
 * for checkpoints), it calls Parked. It then re-runs itself every 0.1 s while the conditions hold,
 * and stops polling as soon as they do not. Update finds the player's car lazily and turns the
 * checkpoint marker toward the camera.
 */
using UnityEngine;
using System.Collections;

public class MainParker : MonoBehaviour {
	private int checkpoints;
	public int checks;
	public int cargoChecks;
	public int notificationTimer = 5;
	public bool noVelo;
	public int myParkingNumber;
	public string notificationText;
	public bool CheckDirection;
	public bool checkDirection2;
	public bool checkDirection3;
	public int minAngle;
	public int maxAngle;

	public GameObject cameraBtn;

	/// <summary>
	/// Marks this object as a checkpoint rather than a parking zone. Checkpoints need a child named
	/// "CheckPoint", which Update rotates.
	/// </summary>
	public bool _checkpoint;
	public bool isEndSpot;
	public bool showReversePointer;

	public GameObject tickMark;
	public GameObject reversePoint;

	public GameObject refrence_for_compass;
	private GameManager gm;

	private Transform target;

	public GameObject myCheckPoint;
	public bool hadBlinkAnimation;
	void Start ()
	{
		if (GameObject.Find ("Game Manager")) {
			gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
		} else {
			Debug.LogError("Main Parker cannot find the Game Manager.");
		}
	}

	void ShowRevMark(){
		if (showReversePointer && reversePoint != null ){
		}
	}
	void Awake ()
	{
		// A camera button assigned in the Inspector marks this zone as one that animates the
		// button. Update refetches the button from UIManager if the reference is later lost.
		if (cameraBtn != null) {
			hadBlinkAnimation = true;
		}

		if (transform.Find ("CheckPoint") != null) {
			myCheckPoint = transform.Find ("CheckPoint").gameObject;
		} 



		// A checkpoint's marker Animator is turned off at load.
		if (_checkpoint && myCheckPoint != null && myCheckPoint.GetComponent<Animator> () != null) {
			myCheckPoint.GetComponent<Animator> ().enabled = false;
		}
	
	}
	//full parked method

	private bool changedCam;
	/// <summary>
	/// The direction flags are tested in order: CheckDirection, checkDirection2, checkDirection3.
	/// Only when none is set does the plain zone or checkpoint branch run.
	/// </summary>
	public IEnumerator fullParked ()
	{
		float _tempangle=0;
		if (GameManager.gameManager.myCarRigidbody != null) {
			_tempangle	= GameManager.gameManager.myCarRigidbody.gameObject.transform.eulerAngles.y;
		}
		if (CheckDirection) {
			// The car's euler yaw is in 0 to 360. With maxAngle 30 and minAngle 330, a yaw of 10
			// or 350 passes and a yaw of 90 fails.
			if ((_tempangle > -0.0f && _tempangle < maxAngle) || ((_tempangle < 360.0f && _tempangle > minAngle))) {
				if (checks == 4) {

					// noVelo gates reporting: Parked is called once, then noVelo is cleared while
					// polling continues.
					if (noVelo) {
						// Activate Users notifications.
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText, false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else {
				// Facing the wrong way with all four checks met shows a warning instead of
				// reporting a park.
				if (checks == 4 && noVelo) {
					gm.notificationTime = notificationTimer;
					UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);
				}
			}
		} else if (checkDirection2) {
			// Accepts only a yaw between 150 and 210, roughly facing 180 degrees.
			if ((_tempangle > 150 && _tempangle < 210)) {
				if (checks == 4) {
					
					if (noVelo) {
						// Activate Users notifications.
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText, false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else {
				if (checks == 4 && noVelo) {
					gm.notificationTime = notificationTimer;
					UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);
				}
			}
		} else if (checkDirection3) {
			// A wider window, accepting a yaw between 100 and 280.
			if ((_tempangle > 100f && _tempangle < 280)) {
				if (checks == 4) {
					if (noVelo) {
						// Activate Users notifications.
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText, false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else {
				if (checks == 4 && noVelo) {
					gm.notificationTime = notificationTimer;
					UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);
				}
			}
		}

		//CHECK 1 :  Normal Parking zone [Reverse]
		else if (checks == 4 && !_checkpoint)
		{
			if (noVelo) {
				gm.notificationTime = notificationTimer;
				gm.Parked (myParkingNumber, notificationText, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
				if (cameraBtn != null) {
					print ("forced back cam from here");
					// changedCam limits the switch to the normal camera to once per instance.
					if(!changedCam) {	
						Camera.main.GetComponent<CarCameras>().NormalCam();
						changedCam =true;
					}
					cameraBtn.GetComponent<Animator> ().enabled = true;
					cameraBtn.GetComponent<Animator> ().Play ("reverse cam anim");
					cameraBtn.SendMessage ("StartIenumeratoe");
				}
				
				noVelo = false;
					
			}
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (fullParked ());
		}

		else if (_checkpoint && checks == 1) {
			if (isEndSpot) {
				// An end checkpoint counts only when the car is nearly stopped, below 0.4 speed,
				// and is re-checked every 0.1 s.
				if (gm.myCarRigidbody.velocity.magnitude < 0.4f) {
					Debug.Log ("touch down");
					gm.notificationTime = notificationTimer;
					gm.Parked (myParkingNumber, notificationText, true);
				}
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (fullParked ());
			} else if (!isEndSpot) {

				// A checkpoint that is not the end spot reports immediately and does not
				// reschedule itself.
				if (tickMark != null) {
					tickMark.SetActive (true);
					tickMark.SendMessage ("showTickMark");
				}

				


				if (cameraBtn != null) {
					print ("forced back cam from here");
					if(!changedCam) {	
						Camera.main.GetComponent<CarCameras>().NormalCam();
						changedCam =true;
					}
					cameraBtn.GetComponent<Animator> ().Play ("pingpong2");
					cameraBtn.SendMessage ("StartIenumeratoe");
				}
				gm.notificationTime = notificationTimer;
				gm.Parked (myParkingNumber, notificationText, true);

				yield return null;
			} 


		}
	}
	IEnumerator stopanim()
	{
		yield return new WaitForSeconds (5);
		cameraBtn.GetComponent<Animator> ().StopPlayback ();
	}

	/// <summary>
	/// Marks the game as lost only if the level has not already ended.
	/// </summary>
	public void AIwin(){
		if (GameManager.levelEnd == false) {
			gm.currentGameState = GameManager.AllGameStates.GAMELOSE;
		}
	}

	void Update ()
	{
		// The car may spawn after this zone, so it is searched for each frame until found. Nothing
		// else in Update runs before that.
		if (target == null && FindObjectOfType<VehicleControl> ()) {
			target = FindObjectOfType<VehicleControl> ().transform;
		}
		if (!target)
			return;
		if (_checkpoint) {
			Vector3 finalPos = Camera.main.transform.position;
			// Copying this object's height keeps the look direction horizontal, so the marker only
			// turns about Y.
			finalPos.y = transform.position.y;
			Quaternion rotation = Quaternion.LookRotation (finalPos - transform.position);
			// Slerp clamps its factor to 1, so with 500 * deltaTime the marker snaps to face the
			// camera on almost any frame.
			myCheckPoint.transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 500 * Time.deltaTime);
		}

		if (hadBlinkAnimation && cameraBtn == null) {
			if(UIManager.ui != null)
				cameraBtn = UIManager.ui.camButton2.gameObject;
		}
	}



	// Check for cargo count.
	public void checkCargoCount ()
	{
	}
}
