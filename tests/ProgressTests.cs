/*
 * Buys the combo in the store, first with an unpaid tap and then with a paid one, and checks that
 * entering the traffic detectors during level 2 then costs no damage.
 */
using Prime31;
using Xunit;

public class ProgressTests : GameTest
{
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
