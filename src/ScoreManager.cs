using Prime31;

/// <summary>
/// Coin balances and level progress, read from the keys GameManager writes on a win. Each mode
/// keeps its levels under its own prefix: "Level_1_" city driving, "Level_2_" challenge,
/// "Level_T_" trumpets.
/// </summary>
public static class ScoreManager
{
	public static int GetCoinBalance()
	{
		return P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
	}

	public static int GetCoinBalancePurchased()
	{
		return P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, 0);
	}

	/// <summary>
	/// A win unlocks the next level, so nothing ever writes level 1: it is always open.
	/// </summary>
	public static bool IsLevelUnlocked(int levelNumber)
	{
		return levelNumber <= 1 || P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + LevelPrefix() + levelNumber, 0) == 1;
	}

	public static bool isNextLevelUnlocked(int levelNumber)
	{
		return IsLevelUnlocked(levelNumber + 1);
	}

	public static int GetStarsFor(int levelNumber)
	{
		return P31Prefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + LevelPrefix() + levelNumber, 0);
	}

	/// <summary>
	/// 1 once the level has been won, which is when the level after it was unlocked.
	/// </summary>
	public static int GetCheckStatusFor(int levelNumber)
	{
		return P31Prefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + LevelPrefix() + (levelNumber + 1), 0);
	}

	static string LevelPrefix()
	{
		switch (RALVENIXGameConstants.gameModePF)
		{
		case GameModePF.CHALLENGE:
			return "Level_2_";
		case GameModePF.TRUMPETS:
			return "Level_T_";
		default:
			return "Level_1_";
		}
	}
}
