// Stands in for Prime31's PlayGameServices (Google Play Games sign-in and achievements): never signed in, so sign-in
// fails and achievement calls only print.
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		public static bool isSignedIn()
		{
			return false;
		}

		public static void authenticate()
		{
			Engine.Print("[games] authenticate: failed, not signed in");
		}

		public static void showAchievements()
		{
			Engine.Print("[games] show achievements: not signed in");
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Engine.Print("[games] unlock achievement " + achievementId + ": not signed in");
		}
	}
}
