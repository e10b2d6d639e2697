/*
 * Runs the game online against Server, which serves stub responses on this machine, and checks how
 * the downloaded tuning, catalogue, level images, promos, feedback posts and car bundles are used.
 * The constructor snapshots the writable statics of three classes and starts the server. Dispose
 * stops the server and writes the snapshot back, since downloads change those statics for the
 * whole process. BootOnline resets the loaded flags and uses Until to wait for every download the
 * launch starts, running frames meanwhile because downloads finish on other threads. GarageAt
 * builds on BootOnline to reach a given car in the garage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game online, with the server stand-in (example/Server.cs) serving stubs/server/ on this machine.</summary>
public class ServerTests : GameTest, IDisposable
{
	/// <summary>
	/// Path prefix of the car bundle requests, used to hold them on the server.
	/// </summary>
	const string Bundles = "/content/dpt/Android/1_1/Android/";
	const string Roadster = "Electric_Roadster";

	/// <summary>
	/// Each field paired with its value at construction. Arrays are stored as clones, so writes by
	/// the game into the live array do not alter the snapshot.
	/// </summary>
	readonly List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();

	public ServerTests()
	{
		// The downloaded tuning lands in statics that outlive the test: they are put back in Dispose.
		foreach (Type type in new[] { typeof(RALVENIXGameConstants), typeof(DynamicAlsoPlay), typeof(LevelPackManager) })
		{
			// Constants and readonly fields are skipped because they cannot be set back.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly))
			{
				object v = f.GetValue(null);
				statics.Add(new KeyValuePair<FieldInfo, object>(f, v is Array ? ((Array)v).Clone() : v));
			}
		}
		Server.Start();
	}

	void IDisposable.Dispose()
	{
		Server.Stop();
		foreach (KeyValuePair<FieldInfo, object> s in statics)
			s.Key.SetValue(null, s.Value is Array ? ((Array)s.Value).Clone() : s.Value);
		// After the restore this field holds a clone, so it is pointed back at the
		// InterimScreenUpsellOrder array itself.
		RALVENIXGameConstants.GetInterimScreenUpsellOrder = RALVENIXGameConstants.InterimScreenUpsellOrder;
		Dispose();
	}

	/// <summary>Frames, with the clock running, until the condition holds: downloads arrive on other threads.</summary>
	static void Until(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition())
		{
			// Game exceptions are checked before each frame, so a failure ends the test at once
			// rather than as a timeout. The wait gives up after 15 seconds, and the short sleep
			// lets the download threads progress between frames.
			Assert.Empty(Engine.Exceptions);
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(15), "timed out waiting for the server");
			Host.Run("frames 1");
			Thread.Sleep(2);
		}
	}

	/// <summary>The statics a launch starts with, that earlier launches in this process may have set.</summary>
	static void FreshStatics()
	{
		// Left true by an earlier launch, these flags would let Until return before this launch's
		// downloads arrive.
		RALVENIXGameConstants.isCarsDynamicDataLoaded = false;
		RALVENIXGameConstants.isLevelDynamicDataLoaded = false;
		DynamicAlsoPlay.AlsoPlay_1_Loaded = DynamicAlsoPlay.AlsoPlay_2_Loaded = DynamicAlsoPlay.AlsoPlay_3_Loaded = DynamicAlsoPlay.AlsoPlay_4_Loaded = false;
	}

	/// <summary>An online launch that has taken in everything the server sends at the start.</summary>
	void BootOnline()
	{
		FreshStatics();
		Boot(online: true);
		// Waits for the car and level data, the fourth promo, the printed store order and every
		// level's intro image.
		Until(() => RALVENIXGameConstants.isCarsDynamicDataLoaded && RALVENIXGameConstants.isLevelDynamicDataLoaded && DynamicAlsoPlay.AlsoPlay_4_Loaded
			&& Printed("Stoor order") && LoadAllLevelsData.instance.LD._levelsData.All(l => l.isImageLoaded));
	}

	static int CoinValue(string car)
	{
		return CarDynamicData.carDynamicData.DynamicCars.Single(c => c._CarName == car)._CoinValue;
	}

	[Fact]
	public void OnlineTheDownloadedTuningCatalogueLevelTargetsAndImagesAreUsed()
	{
		// The offline launch comes first: bundled values, an empty balance and no server request.
		Boot();
		Run("wait 1");
		Assert.Equal(300, CoinValue("Yellow_Cab"));
		Assert.Equal(10, PlayerPrefsX.GetIntArray("city_driving_bonus")[0]);
		Assert.Equal(0, ScoreManager.GetCoinBalance());
		Assert.False(Printed("[server]"));

		// On a device whose locale writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// The culture is restored in finally so an exception cannot leave later tests with
			// comma decimals. The 1.6 below must still come out as 1.6 under that culture.
			BootOnline();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		// These values come from the server and replace the bundled ones; for example,
		// Yellow_Cab's coin value of 300 becomes 240 and the first city bonus of 10 becomes 15.
		Assert.Equal(1.6f, RALVENIXGameConstants.LatestAppVersion);
		Assert.Equal(1200, RALVENIXGameConstants.CoinPack_1);
		Assert.Equal(75, RALVENIXGameConstants.RewardVideo_Coins);
		Assert.Equal(60, RALVENIXGameConstants.Revive_Coins_1);
		Assert.Equal(5, RALVENIXGameConstants.AssetBundleDownloadCarCount);
		Assert.Equal("CAR:Dodge_Charger", RALVENIXGameConstants.GetInterimScreenUpsellOrder[0]);
		Assert.Equal(new[] { "budget", "essential", "bargain", "hotDeal", "bestBuy", "mustHave" }, RALVENIXGameConstants.IntermScreenStoreUpsellOrder);
		Assert.Equal(0, PlayerPrefs.GetInt("bestBuy"));
		Assert.Equal("150", PlayerPrefsX.GetStringArray("DailyRewards")[0]);
		Assert.Equal(240, CoinValue("Yellow_Cab"));
		Assert.Equal(15, PlayerPrefsX.GetIntArray("city_driving_bonus")[0]);
		// The downloaded intro image is saved to persistent data and is 320 pixels wide.
		Assert.Equal(320, ImageWidth(Path.Combine(Application.persistentDataPath, "TrumpLevelImg_0.img")));
		// The welcome coins come once, to an empty balance.
		Assert.Equal(200, ScoreManager.GetCoinBalance());
		// The server names a newer version of the game: the chapter select offers the update.
		Run("load ChapterSelect", "frames 2");
		Assert.True(Object.FindObjectOfType<ChapterSelect>().updateGamePopup.activeSelf);

		// Offline, the newer catalogue and targets saved from the server outrank the bundled ones.
		Boot();
		Run("wait 1");
		Assert.Equal(240, CoinValue("Yellow_Cab"));
		Assert.Equal(15, PlayerPrefsX.GetIntArray("city_driving_bonus")[0]);
		// Spent coins are not given again for the same welcome amount.
		Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
		PlayerPrefs.Save();
		// The balance is set to 0 after the welcome coins were given, and an online relaunch
		// leaves it at 0.
		BootOnline();
		Assert.Equal(0, ScoreManager.GetCoinBalance());
	}

	static int ImageWidth(string file)
	{
		// 2x2 is only a starting size; LoadImage resizes the texture to the image in the file.
		Texture2D t = new Texture2D(2, 2);
		t.LoadImage(File.ReadAllBytes(file));
		return t.width;
	}

	[Fact]
	public void ATrumpetLevelWithNoIntroImageLinkStartsWithoutAnImage()
	{
		FreshStatics();
		Boot(online: true);
		LevelData[] levels = LoadAllLevelsData.instance.LD._levelsData;
		// The third level's link, index 2, is removed while the images are still loading. That
		// level is started below as trumpet level 3, and it must start without an image and
		// without exceptions.
		levels[2].IntroImageLink = null;
		Until(() => levels[9].isImageLoaded);
		Assert.False(levels[2].isImageLoaded);
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenTrumpets", "frames 2", "tap LevelSelect.StartTrumpetLevel 3", "wait 1");
		Assert.True(Printed("[scene] load Level_T_3"));
		Assert.NotNull(Object.FindObjectOfType<LoadLevelIntroContent>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithTheServerDownTheGameKeepsItsBundledDataAndBuiltInPromoLinks()
	{
		// The server is stopped before the launch, so every request fails. The level data flag is
		// still set, and the bundled values stay.
		Server.Stop();
		FreshStatics();
		Boot(online: true);
		Until(() => RALVENIXGameConstants.isLevelDynamicDataLoaded);
		Run("wait 1");
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(10, PlayerPrefsX.GetIntArray("city_driving_bonus")[0]);
		Assert.Equal(300, CoinValue("Yellow_Cab"));
		Assert.False(DynamicAlsoPlay.AlsoPlay_1_Loaded);
		// The first promo opens its built-in link with the also_play referrer.
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.promoClick1");
		Assert.True(Printed("[url] https://play.google.com/store/apps/details?id=com.ralnovan.drivingacademy&referrer=utm_source%3Dalso_play"));
	}

	[Fact]
	public void PromoButtonsShowTheServersImagesAndOpenItsLinks()
	{
		BootOnline();
		Run("load ChapterSelect", "frames 2");
		ChapterSelect cs = Object.FindObjectOfType<ChapterSelect>();
		// Each promo image has the server's size of 180 by 120.
		foreach (UnityEngine.UI.RawImage image in new[] { cs.alsoPlayImg01, cs.alsoPlayImg02, cs.alsoPlayImg03, cs.alsoPlayImg04 })
			Assert.Equal(new[] { 180, 120 }, new[] { image.texture.width, image.texture.height });
		string[] games = { "drivingacademy", "highschooldt", "parkingfrenzy", "conceptcars" };
		// Slots 1 to 4 open the four store links, with slot_1 to slot_4 in the campaign.
		for (int i = 1; i <= 4; i++)
		{
			Run("tap ChapterSelect.promoClick" + i);
			Assert.True(Printed("[url] https://play.google.com/store/apps/details?id=com.ralnovan." + games[i - 1] + "&referrer=utm_source%3Dmore_games%26utm_campaign%3Dslot_" + i));
		}

		// The next launch keeps the images it has for the same links and downloads none.
		BootOnline();
		// No image URL line is printed, so no image was fetched again, yet the fourth promo still
		// shows the 180-wide image.
		Assert.False(Printed("Also Pay Image URL"));
		Run("load ChapterSelect", "frames 2");
		Assert.Equal(180, Object.FindObjectOfType<ChapterSelect>().alsoPlayImg04.texture.width);
	}

	[Fact]
	public void FeedbackIsPostedOnlyWithTextAndLaterSendsNothing()
	{
		BootOnline();
		PlayLevel(2);
		// After the level ends, 8 seconds bring up the game-over scene and 4 more pass before the
		// interim screen's feedback button is tapped.
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 8", "wait 4", "tap InterimScreen.FeedbackButton", "frames 1");
		FeedbackScript form = FeedbackScript.feedbackScript;
		Assert.True(form.gameObject.activeInHierarchy);
		// Submit stays disabled while the text is empty or only whitespace.
		Assert.False(form.submitButton.interactable);
		form.feedbackText.text = "  ";
		Run("frames 1");
		Assert.False(form.submitButton.interactable);
		form.feedbackText.text = "More night levels please";
		form.age.value = 2;
		form.gender.value = 1;
		Run("frames 1");
		Assert.True(form.submitButton.interactable);
		// The connection drops before Submit: nothing is sent, and the form stays to try again.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("tap FeedbackScript.feedback");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Assert.False(Printed("SUCCESSFULLY SUBMITTED"));
		Assert.True(form.gameObject.activeInHierarchy);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap FeedbackScript.feedback");
		Assert.False(form.gameObject.activeInHierarchy);
		Assert.True(Printed("[alert] SUCCESS: YOUR FEEDBACK IS SUCCESSFULLY SUBMITTED."));
		Until(() => Server.Posts.Length == 1 && Printed("[server] POST /feedback/submit"));
		Server.Post post = Server.Posts[0];
		Assert.Equal("/feedback/submit", post.path);
		// Age dropdown index 2 is posted as 13-16 and gender index 1 as F, along with the typed
		// text and the game id.
		Assert.Equal(new[] { "dpt_android_1_1", "More night levels please", "13-16", "F" }, new[] { post["game_id"], post["feedback"], post["age_group"], post["gender"] });

		// Later hides the form, logs the analytics event and posts nothing more.
		Run("tap InterimScreen.FeedbackButton", "frames 1", "tap FeedbackScript.HideFeedBackPanel", "frames 5");
		Assert.False(form.gameObject.activeInHierarchy);
		Assert.True(Printed("[GA] Feedback - Later"));
		Assert.Single(Server.Posts);
	}

	/// <summary>The garage, online, once its background download has the bundle manifest, showing the car at the index.</summary>
	BaseGarage GarageAt(int index)
	{
		BootOnline();
		Run("load Garage", "frames 1");
		// Next is tapped only after the manifest is in, index times, so the garage ends up on that
		// car.
		Until(() => LevelPackManager.Instance.isCarManifestLoaded);
		for (int i = 0; i < index; i++)
			Run("tap BaseGarage._Next");
		Run("frames 1");
		return BaseGarage._inst;
	}

	static bool Showing(BaseGarage garage, string car)
	{
		// False while no car is visible.
		return garage.CurrentVisibleCar != null && garage.CurrentVisibleCar.GetComponent<Cars>().carName == car;
	}

	[Fact]
	public void ABundleCarDownloadsWithItsProgressAndShows()
	{
		// Index 34 shows Supercar_GT. The next car is the bundle car Electric_Roadster, so this
		// tap starts its download.
		BaseGarage garage = GarageAt(34);
		Run("tap BaseGarage._Next");
		Assert.True(garage.DownloadingPanel.activeSelf);
		Assert.False(garage.NextButton.gameObject.activeSelf);
		// The text counts downloaded cars against AssetBundleDownloadCarCount, which the server
		// sets to 5.
		Assert.Equal("0/5 Cars", garage.DownloadingPercentageText.text);
		// The server takes a while over each bundle, as a phone network does; the panel counts them and closes.
		Until(() => !garage.DownloadingPanel.activeSelf);
		Assert.NotEqual("0/5 Cars", garage.DownloadingPercentageText.text);
		Assert.True(Showing(garage, Roadster));
		Assert.True(garage.NextButton.gameObject.activeSelf);
		// The bundle is saved in persistent data under the car's name.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Roadster)));
		// The stall check that follows a download finds it finished.
		Run("wait 16");
		Assert.False(garage.NoInternetPopup.activeSelf);
		Assert.True(Showing(garage, Roadster));
	}

	[Fact]
	public void ACarDownloadNeedsInternetAndSpaceAndCanBeCancelledAndRetried()
	{
		BaseGarage garage = GarageAt(34);
		// Offline, Next shows the no-internet popup and stays on the current car.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("tap BaseGarage._Next", "frames 1");
		Assert.True(garage.NoInternetPopup.activeSelf);
		Assert.True(Showing(garage, "Supercar_GT"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		int carCount = RALVENIXGameConstants.AssetBundleDownloadCarCount;
		// A huge car count makes the space check fail, showing the low-memory popup without
		// starting a download. The count is put back afterwards.
		RALVENIXGameConstants.AssetBundleDownloadCarCount = int.MaxValue / 2;
		Run("tap BaseGarage._Next", "frames 1");
		Assert.True(garage.LowMemoryPopup.activeSelf);
		Assert.True(Showing(garage, "Supercar_GT"));
		Assert.False(garage.DownloadingPanel.activeSelf);
		RALVENIXGameConstants.AssetBundleDownloadCarCount = carCount;

		// Holding the bundle requests keeps the download running so it can be cancelled, and
		// cancelling asks for confirmation.
		Server.Hold(path => path.StartsWith(Bundles));
		Run("tap BaseGarage._Next", "tap BaseGarage.CancelDownload");
		Assert.True(garage.DownloadingCancelConfirmPanel.activeSelf);
		Run("tap BaseGarage.CancelDownloadYes", "frames 1");
		Assert.False(garage.DownloadingPanel.activeSelf);
		Assert.True(Showing(garage, "Supercar_GT"));
		// What arrives after the cancel is dropped.
		Server.Release();
		// Until keeps frames running for 300 ms, so a late arrival would be processed. No file is
		// saved and the pack stays not downloaded.
		Stopwatch watch = Stopwatch.StartNew();
		Until(() => watch.ElapsedMilliseconds > 300);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, Roadster)));
		LevelPackManager packs = LevelPackManager.Instance;
		Assert.Equal(packs.IS_NOT_DOWNLOADED, packs.GetPackStatus(packs.packNames.IndexOf(Roadster)));

		// A new tap downloads the car again and shows it.
		Run("tap BaseGarage._Next");
		Until(() => Showing(garage, Roadster));
	}
}
