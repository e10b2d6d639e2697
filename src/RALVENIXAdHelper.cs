/*
 * Runs interstitial and rewarded-video ads through MoPub. Init subscribes the event handlers once
 * and requests the first interstitial, and both public methods call it first so the handlers are
 * in place before any ad is asked for. An interstitial is shown on every InterstitialTimer-th call
 * when one has loaded; otherwise a new one is requested, and each dismissal requests the next. A
 * granted rewarded video adds coins to the saved balance and refreshes the store when the video
 * was opened from there.
 */
using UnityEngine;
using Prime31;

public static class RALVENIXAdHelper
{
	/// <summary>
	/// Guards Init so each handler is subscribed once; a second subscription would run every
	/// handler twice per event.
	/// </summary>
	static bool initialized = false;
	static bool interstitialLoaded = false;
	static int interstitialCounter = 0;

	static string InterstitialID
	{
		get { return DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID; }
	}

	static void Init()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;

		MoPubManager.onInterstitialLoadedEvent += onInterstitialLoaded;
		MoPubManager.onInterstitialFailedEvent += onInterstitialFailed;
		MoPubManager.onInterstitialDismissedEvent += onInterstitialDismissed;

		MoPubManager.onRewardedVideoFailedToPlayEvent += onRewardedVideoFailedToPlay;
		MoPubManager.onRewardedVideoReceivedRewardEvent += onRewardedVideoReceivedReward;
		MoPubManager.onRewardedVideoClosedEvent += onRewardedVideoClosed;

		if (!RALVENIXGameConstants.NoAdsPurchased)
		{
			MoPub.requestInterstitialAd(InterstitialID);
		}
	}

	/// <summary>
	/// Every call counts one chance; each InterstitialTimer-th chance shows the interstitial. Nothing
	/// is counted or shown once ads are removed.
	/// </summary>
	public static void CheckForInterstitial()
	{
		Init();

		if (RALVENIXGameConstants.NoAdsPurchased)
		{
			return;
		}

		interstitialCounter++;
		// With InterstitialTimer at 3, calls 1 and 2 only count, and call 3 resets the counter and
		// shows a loaded ad or, if none has loaded, requests one for a later turn.
		if (interstitialCounter >= RALVENIXGameConstants.InterstitialTimer)
		{
			interstitialCounter = 0;
			if (interstitialLoaded)
			{
				interstitialLoaded = false;
				MoPub.showInterstitialAd(InterstitialID);
			}
			else
			{
				MoPub.requestInterstitialAd(InterstitialID);
			}
		}
	}

	public static void ShowRewardedVideo()
	{
		Init();

		// When offline, an alert takes the place of the ad and no analytics event is logged.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}

		GAHelper.LogEvent("Rewarded Video", "Tapped");
		MoPub.showRewardedVideo(RALVENIXGameConstants.mopubRewardedVideoID);
	}

	static void onInterstitialLoaded(string adUnitId)
	{
		interstitialLoaded = true;
	}

	static void onInterstitialFailed(string adUnitId, string error)
	{
		Debug.Log("Interstitial failed: " + error);
		interstitialLoaded = false;
	}

	static void onInterstitialDismissed(string adUnitId)
	{
		interstitialLoaded = false;
		if (!RALVENIXGameConstants.NoAdsPurchased)
		{
			MoPub.requestInterstitialAd(InterstitialID);
		}
	}

	static void onRewardedVideoFailedToPlay(string adUnitId, string error)
	{
		Debug.Log("Rewarded video failed: " + error);
		RALVENIXGameConstants.isRewardFromStore = false;
		EtceteraAndroid.showAlert("NO VIDEO AVAILABLE", "THERE IS NO VIDEO TO WATCH RIGHT NOW. TRY AGAIN LATER.", "OK");
	}

	/// <summary>
	/// The reward paid is always RewardVideo_Coins, whatever amount the ad network reports.
	/// </summary>
	static void onRewardedVideoReceivedReward(string adUnitId, string label, float amount)
	{
		P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RewardVideo_Coins);
		PlayerPrefs.Save();

		GAHelper.LogEvent("Rewarded Video", "Coins Earned", RALVENIXGameConstants.RewardVideo_Coins.ToString(), 1);

		// The store updates only for a video started from there; isRewardFromStore is cleared
		// again on close or on failure to play.
		if (RALVENIXGameConstants.isRewardFromStore && Store._store != null)
		{
			Store._store.TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
			Store._store.freeCoinAddedPanel.SetActive(true);
		}
	}

	static void onRewardedVideoClosed(string adUnitId)
	{
		RALVENIXGameConstants.isRewardFromStore = false;
	}
}
