// Stands in for MoPub's MoPubManager: the ad events, each with the ad unit id it is about.
using System;

public static class MoPubManager
{
	public static event Action<string> onInterstitialLoadedEvent;
	public static event Action<string, string> onInterstitialFailedEvent;
	public static event Action<string> onInterstitialDismissedEvent;

	public static event Action<string, string> onRewardedVideoFailedToPlayEvent;
	public static event Action<string, string, float> onRewardedVideoReceivedRewardEvent;
	public static event Action<string> onRewardedVideoClosedEvent;

	/// <summary>
	/// Raised at once from the MoPub stub's calls, whereas the SDK raises its events later, from
	/// native ad callbacks.
	/// </summary>
	internal static void RaiseInterstitialLoaded(string adUnitId)
	{
		if (onInterstitialLoadedEvent != null)
			onInterstitialLoadedEvent(adUnitId);
	}

	internal static void RaiseInterstitialFailed(string adUnitId, string error)
	{
		if (onInterstitialFailedEvent != null)
			onInterstitialFailedEvent(adUnitId, error);
	}

	internal static void RaiseInterstitialDismissed(string adUnitId)
	{
		if (onInterstitialDismissedEvent != null)
			onInterstitialDismissedEvent(adUnitId);
	}

	internal static void RaiseRewardedVideoFailedToPlay(string adUnitId, string error)
	{
		if (onRewardedVideoFailedToPlayEvent != null)
			onRewardedVideoFailedToPlayEvent(adUnitId, error);
	}

	internal static void RaiseRewardedVideoReceivedReward(string adUnitId, string label, float amount)
	{
		if (onRewardedVideoReceivedRewardEvent != null)
			onRewardedVideoReceivedRewardEvent(adUnitId, label, amount);
	}

	internal static void RaiseRewardedVideoClosed(string adUnitId)
	{
		if (onRewardedVideoClosedEvent != null)
			onRewardedVideoClosedEvent(adUnitId);
	}
}
