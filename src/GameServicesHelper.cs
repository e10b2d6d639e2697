/*
 * Thin wrappers over the Play Games plugin for reading sign-in state, signing in, showing the
 * achievements screen and unlocking an achievement by id.
 */
using UnityEngine;
using Prime31;

public static class GameServicesHelper
{
	public static bool isAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	public static void SignIn(bool showAchievementsAfter)
	{
		PlayGameServices.authenticate();

		// Achievements open only when the signed-in check passes right after authenticate returns.
		if (showAchievementsAfter && PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
	}

	public static void showAchievements()
	{
		PlayGameServices.showAchievements();
	}

	public static void UnlockAchievements(string achievementId)
	{
		Debug.Log("Unlock achievement " + achievementId);
		PlayGameServices.unlockAchievement(achievementId, true);
	}
}
