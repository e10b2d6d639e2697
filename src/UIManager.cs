using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Prime31;

/// <summary>
/// The in-game HUD, loaded additively as the "HUD" scene and reached through the static ui set in
/// Awake.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager ui = null;
	public static bool IsEscapePause = false;

	[Header("Panels")]
	public GameObject onScreenUIPanel;
	public GameObject notificationPanel;
	public GameObject rewardPenaltyPanel;
	public GameObject customNotificationPanel;
	public GameObject blinkersNotificationPanel;
	public GameObject revivePanel;
	public GameObject levelEndPanel;
	public GameObject feedbackPanel;
	public GameObject goodText;
	public GameObject map;

	[Header("Texts")]
	public Text notificationText;
	public Text rewardPenaltyText;
	public Text rewardPenaltyCoinsText;
	public Text customNotificationText;
	public Text speedText;
	public Text timer;
	public Text distanceText;
	public Text damageText;
	public Text starsText;
	public Text multiCarText;
	public Text reviveCostText;
	public Text reviveCoinBalanceText;

	[Header("Instructor")]
	public Image instructorFace;
	public Sprite normalFace;
	public Sprite happyFace;
	public Sprite angryFace;
	[Tooltip("One entry per instructor: Katie, Owen, Beckie, Lucas")]
	public Sprite[] normalFaces;
	public Sprite[] happyFaces;
	public Sprite[] angryFaces;

	[Header("Damage and stars")]
	public GameObject[] damageIcons;
	public Image[] starImages;
	public Sprite starOn;
	public Sprite starOff;

	[Header("Controls")]
	public GameObject steeringWheel;
	[System.NonSerialized] public Steering steering;
	public GameObject steerButtons;
	public GameObject pedals;
	public Button camButton2;

	[HideInInspector] public bool bGameWon = false;
	public float levelEndDelay = 3.0f;

	bool levelEndStarted = false;

	void Awake()
	{
		ui = this;
		IsEscapePause = false;

		steering = steeringWheel.GetComponent<Steering>();
		if (steering == null)
		{
			steering = steeringWheel.AddComponent<Steering>();
		}
	}

	/// <summary>
	/// The saved drive side is read as Pause and InGameHUD write it: 1 is right-hand, anything else
	/// left-hand.
	/// </summary>
	void Start()
	{
		notificationPanel.SetActive(false);
		rewardPenaltyPanel.SetActive(false);
		customNotificationPanel.SetActive(false);
		blinkersNotificationPanel.SetActive(false);
		revivePanel.SetActive(false);
		levelEndPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		goodText.SetActive(false);

		GameManager gm = GameManager.gameManager;
		if (PlayerPrefs.GetInt("drive", 2) == 1)
		{
			gm.currentDrive = GameManager.allDrives.RIGHT_HAND;
		}
		else
		{
			gm.currentDrive = GameManager.allDrives.LEFT_HAND;
		}
		UpdateDrive();
		UpdateCharacter();
		UpdateDamage();

		if (gm.isFreeMode)
		{
			UpdateStars();
		}
		else
		{
			UpdateStars(3);
		}
	}

	/// <summary>
	/// Once GameManager marks the win, the level-end panel shows while the president gets out, then
	/// the level-end scene loads.
	/// </summary>
	void Update()
	{
		if (bGameWon && !levelEndStarted)
		{
			levelEndStarted = true;
			StartCoroutine(LevelEnd());
		}
	}

	IEnumerator LevelEnd()
	{
		levelEndPanel.SetActive(true);
		yield return new WaitForSeconds(levelEndDelay);
		SceneManager.LoadScene("GameOver");
	}

	#region Pause
	/// <summary>
	/// Pause.Resume undoes this: time back to 1, the on-screen UI shown and the Pause scene unloaded.
	/// </summary>
	public void _Pause()
	{
		Accelerator(0);
		Brake(0);
		onScreenUIPanel.SetActive(false);
		Time.timeScale = 0;
		IsEscapePause = true;
		SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
	}
	#endregion

	#region Controls
	/// <summary>
	/// Tilt and buttons come from the chosen control type (CurrentControl 2 and 1) or from a drive
	/// that names them; anything else steers with the on-screen wheel. A right-hand drive puts the
	/// steering on the right and the pedals on the left.
	/// </summary>
	public void UpdateDrive()
	{
		GameManager gm = GameManager.gameManager;

		if (gm.currentDrive == GameManager.allDrives.ACCELEROMETER || RALVENIXGameConstants.CurrentControl == 2)
		{
			gm.currentDriveLocal = GameManager.allDrivesLocal.ACCELEROMETER;
		}
		else if (gm.currentDrive == GameManager.allDrives.BUTTONS || gm.currentDrive == GameManager.allDrives.BUTTONS_RIGHT || RALVENIXGameConstants.CurrentControl == 1)
		{
			gm.currentDriveLocal = GameManager.allDrivesLocal.BUTTONS;
		}
		else
		{
			gm.currentDriveLocal = GameManager.allDrivesLocal.STEERING;
		}

		bool rightHand = gm.currentDrive == GameManager.allDrives.RIGHT_HAND || gm.currentDrive == GameManager.allDrives.BUTTONS_RIGHT;

		steeringWheel.SetActive(gm.currentDriveLocal == GameManager.allDrivesLocal.STEERING);
		steerButtons.SetActive(gm.currentDriveLocal == GameManager.allDrivesLocal.BUTTONS);
		PlaceOnSide(steeringWheel.transform, !rightHand);
		PlaceOnSide(steerButtons.transform, !rightHand);
		PlaceOnSide(pedals.transform, rightHand);

		gm.buttonSensitivity = 0;
		gm.steer = steering;
	}

	void PlaceOnSide(Transform t, bool left)
	{
		Vector3 position = t.localPosition;
		position.x = left ? -Mathf.Abs(position.x) : Mathf.Abs(position.x);
		t.localPosition = position;
	}

	public void Accelerator(float value)
	{
		if (GameManager.gameManager.myCar != null)
		{
			GameManager.gameManager.myCar.accel = value;
		}
	}

	public void Brake(float value)
	{
		if (GameManager.gameManager.myCar != null)
		{
			GameManager.gameManager.myCar.brake = value;
		}
	}

	/// <summary>
	/// The steer buttons: -1 held left, 1 held right, 0 released.
	/// </summary>
	public void SteerButton(float direction)
	{
		GameManager.gameManager.buttonSensitivity = direction;
	}
	#endregion

	#region Notifications
	/// <summary>
	/// Each notification hides itself after GameManager's notificationTime, which callers set just
	/// before. An instructor message also puts the instructor's normal face back.
	/// </summary>
	public void ShowNotificationPanel(string message, bool fromInstructor)
	{
		notificationText.text = message;
		if (fromInstructor)
		{
			instructorFace.sprite = normalFace;
		}
		notificationPanel.SetActive(true);
		CancelInvoke("HideNotificationPanel");
		Invoke("HideNotificationPanel", GameManager.gameManager.notificationTime);
	}

	public void HideNotificationPanel()
	{
		CancelInvoke("HideNotificationPanel");
		notificationPanel.SetActive(false);
	}

	/// <summary>
	/// Coins are shown signed, e.g. -10 for a penalty; a rule that costs a life and no coins passes
	/// 0 and only the reason shows.
	/// </summary>
	public void ShowRewardPenaltyNotification(int coins, string reason)
	{
		rewardPenaltyText.text = reason;
		if (coins > 0)
		{
			rewardPenaltyCoinsText.text = "+" + coins;
		}
		else if (coins < 0)
		{
			rewardPenaltyCoinsText.text = coins.ToString();
		}
		else
		{
			rewardPenaltyCoinsText.text = string.Empty;
		}
		rewardPenaltyPanel.SetActive(true);
		CancelInvoke("HideRewardPenaltyNotification");
		Invoke("HideRewardPenaltyNotification", GameManager.gameManager.notificationTime);
	}

	void HideRewardPenaltyNotification()
	{
		rewardPenaltyPanel.SetActive(false);
	}

	public void ShowCustomNotification(string message)
	{
		customNotificationText.text = message;
		customNotificationPanel.SetActive(true);
		CancelInvoke("HideCustomNotification");
		Invoke("HideCustomNotification", GameManager.gameManager.notificationTime);
	}

	void HideCustomNotification()
	{
		customNotificationPanel.SetActive(false);
	}

	public void ShowBlinkersNotification()
	{
		blinkersNotificationPanel.SetActive(true);
		CancelInvoke("HideBlinkersNotification");
		Invoke("HideBlinkersNotification", GameManager.gameManager.notificationTime);
	}

	void HideBlinkersNotification()
	{
		blinkersNotificationPanel.SetActive(false);
	}

	public void ShowGoodText()
	{
		goodText.SetActive(true);
		CancelInvoke("HideGoodText");
		Invoke("HideGoodText", 2);
	}

	public void HideGoodText()
	{
		CancelInvoke("HideGoodText");
		goodText.SetActive(false);
	}

	public void HideOnScreenUI()
	{
		onScreenUIPanel.SetActive(false);
	}

	public void HideFeedbackPanel()
	{
		feedbackPanel.SetActive(false);
	}
	#endregion

	#region Display
	/// <summary>
	/// Lives left: the count and one icon per remaining life.
	/// </summary>
	public void UpdateDamage()
	{
		int lives = GameManager.gameManager.currentDamage;
		if (lives < 0)
		{
			lives = 0;
		}
		damageText.text = lives.ToString();
		for (int i = 0; i < damageIcons.Length; i++)
		{
			damageIcons[i].SetActive(i < lives);
		}
	}

	/// <summary>
	/// The stars collected in free drive.
	/// </summary>
	public void UpdateStars()
	{
		starsText.text = GameConstants.collectedStars.ToString();
	}

	/// <summary>
	/// The level's star rating: the first count stars lit.
	/// </summary>
	public void UpdateStars(int count)
	{
		for (int i = 0; i < starImages.Length; i++)
		{
			starImages[i].sprite = i < count ? starOn : starOff;
		}
	}

	public void UpdateStarCityDrive(int count)
	{
		UpdateStars(count);
	}

	public void UpdateSpeed(int speed)
	{
		speedText.text = speed.ToString();
	}

	public void UpdateMultiCarText(int carNumber, int totalCars)
	{
		multiCarText.text = carNumber + "/" + totalCars;
	}

	/// <summary>
	/// The faces of the chosen instructor; an unknown name keeps the current ones.
	/// </summary>
	public void UpdateCharacter()
	{
		int index = -1;
		switch (RALVENIXGameConstants.CurrentlyChosenCharacter)
		{
			case "Katie":
				index = 0;
				break;
			case "Owen":
				index = 1;
				break;
			case "Beckie":
				index = 2;
				break;
			case "Lucas":
				index = 3;
				break;
		}

		if (index >= 0 && index < normalFaces.Length && index < happyFaces.Length && index < angryFaces.Length)
		{
			normalFace = normalFaces[index];
			happyFace = happyFaces[index];
			angryFace = angryFaces[index];
		}
		instructorFace.sprite = normalFace;
	}
	#endregion

	#region Revive
	/// <summary>
	/// The n-th revive of a level costs Revive_Coins_n; from the fifth on it costs Revive_Coins_5.
	/// </summary>
	public int GetReviveCost()
	{
		switch (RALVENIXGameConstants.reviveCounter)
		{
			case 0:
				return RALVENIXGameConstants.Revive_Coins_1;
			case 1:
				return RALVENIXGameConstants.Revive_Coins_2;
			case 2:
				return RALVENIXGameConstants.Revive_Coins_3;
			case 3:
				return RALVENIXGameConstants.Revive_Coins_4;
			default:
				return RALVENIXGameConstants.Revive_Coins_5;
		}
	}

	public void ShowRevivePanel(bool show)
	{
		if (show)
		{
			reviveCostText.text = GetReviveCost().ToString();
			reviveCoinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
			onScreenUIPanel.SetActive(false);
		}
		revivePanel.SetActive(show);
	}

	/// <summary>
	/// Paying the cost restores full lives and play goes on; without enough coins the panel stays
	/// and the revive window keeps running.
	/// </summary>
	public void Revive()
	{
		GameManager gm = GameManager.gameManager;
		int cost = GetReviveCost();

		if (ScoreManager.GetCoinBalance() < cost)
		{
			ShowCustomNotification("NOT ENOUGH COINS TO REVIVE!");
			return;
		}

		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - cost);
		PlayerPrefs.Save();
		RALVENIXGameConstants.reviveCounter++;
		Profile.RevivesUsed = Profile.RevivesUsed + 1;
		GAHelper.LogEvent("Revive", "Coins Spent", cost.ToString(), 1);

		gm.currentDamage = gm.maxDamage;
		gm.currentGameState = GameManager.AllGameStates.INGAME;

		ShowRevivePanel(false);
		onScreenUIPanel.SetActive(true);
		UpdateDamage();
	}

	/// <summary>
	/// Giving up ends the level as a loss, as the time-out does.
	/// </summary>
	public void GiveUp()
	{
		GameManager gm = GameManager.gameManager;

		ShowRevivePanel(false);
		HideOnScreenUI();
		HideNotificationPanel();

		GameManager.levelEnd = true;
		RALVENIXGameConstants.Level_win_lose = false;
		Profile.LoseCount = Profile.LoseCount + 1;
		if (gm.myCar != null)
		{
			gm.myCar.UpdateDistance();
		}

		gm.currentGameState = GameManager.AllGameStates.OTHER;
		SceneManager.LoadScene("GameOver");
	}
	#endregion
}
