using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
	static LevelStatusCityDriving Button(int level)
	{
		return Object.FindObjectsOfType<LevelStatusCityDriving>().Single(b => b.CurrentLevelNumber == level);
	}

	[Fact]
	public void AWinSavesStarsAndCoinsAndUnlocksTheNextLevel()
	{
		Boot();
		PlayLevel(2);
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 8");
		Assert.Equal("GameOver", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		Boot();
		Assert.Equal(3, ScoreManager.GetStarsFor(2));
		Assert.Equal(1, ScoreManager.GetCheckStatusFor(2));
		Assert.True(ScoreManager.GetCoinBalance() > 0);
		Run("load LevelSelect", "frames 2");
		Assert.True(Button(3).GetComponent<Button>().interactable);
		Assert.False(Button(4).GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheComboBoughtInTheStoreSparesTheRoadRules()
	{
		Boot(online: true);
		Run("load Store", "frames 2", "tap Store.IAP_Combo");
		Assert.False(RALVENIXGameConstants.ComboPurchased);
		IAP.TestPayNextPurchase("com.ralnovan.dpt.combo");
		Run("tap Store.IAP_Combo");
		Assert.True(GameConstants.ComboPurchased);

		PlayLevel(2);
		int lives = GameManager.gameManager.currentDamage;
		Run("enter TrafficDetect", "enter TrafficDetector");
		Assert.Equal(lives, GameManager.gameManager.currentDamage);
	}
}
