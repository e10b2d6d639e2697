// Stands in for Prime31's EtceteraAndroid (native dialogs and permissions): alerts, toasts, the e-mail composer and
// review prompts are printed and recorded; no permission is granted and no system dialog is ever answered.
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton)
		{
			Engine.Print("[alert] " + title + ": " + message);
		}

		public static void showToast(string text, bool useShortDuration)
		{
			Engine.Print("[toast] " + text);
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Engine.Print("[email] to: " + toAddress + " subject: " + subject);
		}

		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isTest)
		{
			Engine.Print("[review] " + title + ": " + message);
		}

		public static bool checkSelfPermission(string permission)
		{
			return false;
		}

		public static bool shouldShowRequestPermissionRationale(string permission)
		{
			return false;
		}

		public static void requestPermissions(string[] permissions, int requestCode)
		{
			Engine.Print("[permission] request " + string.Join(", ", permissions) + " (" + requestCode + "): not granted");
		}
	}
}
