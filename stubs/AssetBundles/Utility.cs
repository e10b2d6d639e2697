// Stands in for the AssetBundles kit's Utility: the platform folder name bundles are built and served under.
using UnityEngine;

namespace AssetBundles
{
	public static class Utility
	{
		public static string GetPlatformName()
		{
			return Application.platform == RuntimePlatform.Android ? "Android" : Application.platform.ToString();
		}
	}
}
