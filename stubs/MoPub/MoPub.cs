// Stands in for MoPub (the ads SDK): banners and interstitials are printed and recorded; a rewarded video has
// no fill, so it never plays and pays nothing, unless a test's own call completes one.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class MoPub
{
	const string k_NoFill = "NO_FILL";

	static readonly Dictionary<string, bool> s_BannerShown = new Dictionary<string, bool>();
	static readonly HashSet<string> s_LoadedInterstitials = new HashSet<string>();

	public static void createBanner(string adUnitId, MoPubAdPosition position)
	{
		s_BannerShown[adUnitId] = true;
		Engine.Print("[banner] create " + adUnitId + " " + position);
	}

	public static void showBanner(string adUnitId, bool shouldShow)
	{
		string verb = shouldShow ? "show " : "hide ";
		if (!s_BannerShown.ContainsKey(adUnitId))
		{
			Engine.Print("[banner] " + verb + adUnitId + ": no banner");
			return;
		}
		s_BannerShown[adUnitId] = shouldShow;
		Engine.Print("[banner] " + verb + adUnitId);
	}

	public static void destroyBanner(string adUnitId)
	{
		if (!s_BannerShown.Remove(adUnitId))
		{
			Engine.Print("[banner] destroy " + adUnitId + ": no banner");
			return;
		}
		Engine.Print("[banner] destroy " + adUnitId);
	}

	public static void requestInterstitialAd(string adUnitId)
	{
		s_LoadedInterstitials.Add(adUnitId);
		Engine.Print("[interstitial] request " + adUnitId);
		MoPubManager.RaiseInterstitialLoaded(adUnitId);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		if (!s_LoadedInterstitials.Remove(adUnitId))
		{
			Engine.Print("[interstitial] show " + adUnitId + ": not loaded");
			MoPubManager.RaiseInterstitialFailed(adUnitId, "not loaded");
			return;
		}
		Engine.Print("[interstitial] show " + adUnitId);
		MoPubManager.RaiseInterstitialDismissed(adUnitId);
	}

	public static void showRewardedVideo(string adUnitId)
	{
		Engine.Print("[rewarded] show " + adUnitId + ": no fill");
		MoPubManager.RaiseRewardedVideoFailedToPlay(adUnitId, k_NoFill);
	}

	// Test-only: a rewarded video for this ad unit was watched to the end and pays its reward.
	public static void TestCompleteRewardedVideo(string adUnitId, string label, float amount)
	{
		Engine.Print("[rewarded] complete " + adUnitId + ": " + amount.ToString(CultureInfo.InvariantCulture) + " " + label);
		MoPubManager.RaiseRewardedVideoReceivedReward(adUnitId, label, amount);
		MoPubManager.RaiseRewardedVideoClosed(adUnitId);
	}
}
