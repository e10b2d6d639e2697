using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
	public static GameOver _inst;

	public GameObject FeedbackPanel;
	public GameObject NoAdsButton;
	public GameObject ComboButton;
	public GameObject NextButton;

	void Awake()
	{
		_inst = this;
	}

	/// <summary>
	/// The no-ads and combo offers show only while not bought (the combo includes no ads), and Next
	/// only after a win.
	/// </summary>
	void Start()
	{
		Time.timeScale = 1;
		FeedbackPanel.SetActive(false);
		NoAdsButton.SetActive(!RALVENIXGameConstants.NoAdsPurchased && !RALVENIXGameConstants.ComboPurchased);
		ComboButton.SetActive(!RALVENIXGameConstants.ComboPurchased);
		NextButton.SetActive(RALVENIXGameConstants.Level_win_lose);
	}

	public void NextLevel()
	{
		RALVENIXGameConstants.reviveCounter = 0;
		RALVENIXAdHelper.CheckForInterstitial();
		if (GameManager.gameManager.nextLevelNumber != 0)
		{
			LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
		}
		else
		{
			SceneManager.LoadScene("LevelSelect");
		}
	}
}
