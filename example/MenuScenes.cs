// The engine's part of the start: the menu scenes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each menu scene name with its builder. The three level selects reuse the level scenes'
	/// prefixes and counts, so button "Level_2_25" shares its name with the last challenge scene.
	/// </summary>
	static void RegisterMenus()
	{
		Engine.RegisterScene("ChapterSelect", MenuChapterSelect);
		Engine.RegisterScene("LevelSelect", () => MenuLevelSelect("Level_1_", 80, true));
		Engine.RegisterScene("LevelSelect_Challenge", () => MenuLevelSelect("Level_2_", 25, false));
		Engine.RegisterScene("LevelSelect_Trumpets", () => MenuLevelSelect("Level_T_", 10, false));
		Engine.RegisterScene("Garage", MenuGarage);
		Engine.RegisterScene("Store", MenuStore);
		Engine.RegisterScene("Settings", MenuSettings);
		Engine.RegisterScene("Pause", MenuPause);
		Engine.RegisterScene("GameOver", MenuGameOver);
		Engine.RegisterScene("Loading", MenuLoading);
		Engine.RegisterScene("DailyReward", MenuDailyReward);
		Engine.RegisterScene("CarUnlocked", MenuCarUnlocked);
		// Built inline: only the component on a bare object, with no children.
		Engine.RegisterScene("ChapterUnlocked", () => new GameObject("NewChapterUnlocked").AddComponent<NewChapterUnlocked>());
		Engine.RegisterScene("Offers", MenuOffers);
	}

	/// <summary>A UI object: a child with a RectTransform.</summary>
	static GameObject MenuPanel(string name, Transform parent, bool active)
	{
		// Adding a RectTransform replaces the object's Transform. Every menu element is made
		// through this helper, so all of them are UI rects.
		GameObject go = Child(name, parent, active);
		go.AddComponent<RectTransform>();
		return go;
	}

	static T MenuUI<T>(string name, Transform parent) where T : Component
	{
		// An active UI element carrying a T component.
		return MenuPanel(name, parent, true).AddComponent<T>();
	}

	static Button MenuButton(string name, Transform parent)
	{
		GameObject go = MenuPanel(name, parent, true);
		// Every menu button carries an Image, added before the Button.
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	static Slider MenuSlider(string name, Transform parent, float max, bool wholeNumbers)
	{
		// minValue keeps its default of 0. The colour sliders pass 5 with fractional values. The
		// sensitivity sliders pass the table length minus one with whole numbers, so a five-entry
		// table gives steps 0 to 4, one per entry.
		Slider s = MenuUI<Slider>(name, parent);
		s.maxValue = max;
		s.wholeNumbers = wholeNumbers;
		return s;
	}

	/// <summary>The garage button of a menu: the car picture on it shows a new-car blip.</summary>
	static void MenuGarageButton(Transform parent)
	{
		Button garage = MenuButton("GarageButton", parent);
		// GarageButtons goes on the car picture child, not on the garage button itself.
		MenuButton("CarImage", garage.transform).gameObject.AddComponent<GarageButtons>();
	}

	/// <summary>Chapter select: the modes, free drive per city, profile, promotions and the unlock popups.</summary>
	static void MenuChapterSelect()
	{
		MainCamera();
		ChapterSelect cs = new GameObject("ChapterSelect").AddComponent<ChapterSelect>();
		Transform t = cs.transform;
		// Every popup and panel of chapter select starts hidden.
		cs.permissionPopup = MenuPanel("PermissionPopup", t, false);
		cs.updateGamePopup = MenuPanel("UpdateGamePopup", t, false);
		cs.NoInternetPopup = MenuPanel("NoInternetPopup", t, false);
		cs.FreeDriveLockedPopUp = MenuPanel("FreeDriveLockedPopUp", t, false);
		// The free drive locked popup's coin text is totalCoins; the challenge popup has its own
		// totalCoinsChallenge.
		cs.totalCoins = MenuUI<Text>("TotalCoins", cs.FreeDriveLockedPopUp.transform);
		cs.FreeDriveUnLockedPopUp = MenuPanel("FreeDriveUnLockedPopUp", t, false);
		cs.freeDriveUnlockText = MenuUI<Text>("FreeDriveUnlockText", cs.FreeDriveUnLockedPopUp.transform);
		cs.freeDriveCoinsUnlock = MenuUI<Text>("FreeDriveCoinsUnlock", cs.FreeDriveUnLockedPopUp.transform);
		cs.CongratsPopUp = MenuPanel("CongratsPopUp", t, false);
		cs.congratsText = MenuUI<Text>("CongratsText", cs.CongratsPopUp.transform);
		cs.ChallengeLockedPopUp = MenuPanel("ChallengeLockedPopUp", t, false);
		cs.totalCoinsChallenge = MenuUI<Text>("TotalCoinsChallenge", cs.ChallengeLockedPopUp.transform);
		cs.ChallengeUnLockedPopUp = MenuPanel("ChallengeUnLockedPopUp", t, false);
		cs.ChallengeCongratsPopUp = MenuPanel("ChallengeCongratsPopUp", t, false);

		// The free drive city picker, one lock panel per city.
		cs.TimePanel = MenuPanel("TimePanel", t, false);
		// Two city entries. "W" fills FreedriveCoinValue_W, and the other string fills the NY
		// field.
		foreach (string city in new[] { "W", "NY" })
		{
			FreeDriveUpdate fd = MenuButton("FreeDrive_" + city, cs.TimePanel.transform).gameObject.AddComponent<FreeDriveUpdate>();
			fd.freeDriveCity = city;
			// Each city button's lock panel starts active, with the coin text under it.
			fd.LockPanel = MenuPanel("LockPanel", fd.transform, true);
			fd.coinValue = MenuUI<Text>("CoinValue", fd.LockPanel.transform);
			if (city == "W")
				cs.FreedriveCoinValue_W = fd.coinValue;
			else
				cs.FreedriveCoinValue_NY = fd.coinValue;
		}
		// Each required-coins text is a child of its mode button, and the buttons themselves are
		// not kept in fields.
		cs.FreeDriveRequiredCoins = MenuUI<Text>("FreeDriveRequiredCoins", MenuButton("FreeDriveButton", t).transform);
		cs.ChallengeRequiredCoins = MenuUI<Text>("ChallengeRequiredCoins", MenuButton("ChallengeButton", t).transform);

		cs.ProfilePanel = MenuPanel("ProfilePanel", t, false);
		cs.ProfilePanel.AddComponent<ProfileUI>();
		Button profile = MenuButton("ProfileButton", t);
		// OpenProfile runs first, then the profile panel is shown.
		profile.onClick.AddListener(cs.OpenProfile);
		profile.onClick.AddListener(() => cs.ProfilePanel.SetActive(true));

		// Cross promotion: four promo buttons, each showing its downloaded image.
		Button[] promo = new Button[4];
		RawImage[] images = new RawImage[4];
		for (int i = 0; i < 4; i++)
		{
			promo[i] = MenuButton("PromoBtn_" + (i + 1), t);
			// Every promo button gets a child named AlsoPlayImg, and image i is the child of
			// button i.
			images[i] = MenuUI<RawImage>("AlsoPlayImg", promo[i].transform);
		}
		cs.PromoBtn_1 = promo[0];
		cs.PromoBtn_2 = promo[1];
		cs.PromoBtn_3 = promo[2];
		cs.alsoPlayImg01 = images[0];
		cs.alsoPlayImg02 = images[1];
		cs.alsoPlayImg03 = images[2];
		cs.alsoPlayImg04 = images[3];
		// Chapter select shares the same garage button helper as the level-end screen.
		MenuGarageButton(t);
	}

	/// <summary>A level select: the level buttons in the scrolled container, for city driving (stars) or the check-marked modes.</summary>
	static void MenuLevelSelect(string prefix, int count, bool stars)
	{
		MainCamera();
		LevelSelect ls = new GameObject("LevelSelect").AddComponent<LevelSelect>();
		Transform t = ls.transform;
		ls.chapterIntroPanel = MenuPanel("ChapterIntroPanel", t, false);
		ls.requiredCarLevelPanel = MenuPanel("RequiredCarLevelPanel", t, false);
		ls.requiredCarText = MenuUI<Text>("RequiredCarText", ls.requiredCarLevelPanel.transform);
		ls.levelCarUnlockedPanel = MenuPanel("LevelCarUnlockedPanel", t, false);
		ls.unlockedCarText = MenuUI<Text>("UnlockedCarText", ls.levelCarUnlockedPanel.transform);
		ls.noInternetPopup = MenuPanel("NoInternetPopup", t, false);
		// Level select builds its garage button directly, keeping the car image and the blip in
		// fields, instead of going through MenuGarageButton.
		Button garage = MenuButton("GarageButton", t);
		ls.CarOnGarageBtn = MenuUI<Image>("CarOnGarageBtn", garage.transform);
		ls.CarUnlockBlip = MenuPanel("CarUnlockBlip", garage.transform, false);

		GameObject container = MenuPanel("LevelSelectContainer", t, true);
		// Buttons are numbered from 1 and named prefix plus n. For example, city level 12 gets
		// button "Level_1_12" with LevelNo text "12".
		for (int n = 1; n <= count; n++)
		{
			Button b = MenuButton(prefix + n, container.transform);
			b.gameObject.AddComponent<Animator>();
			Text number = MenuUI<Text>("LevelNo", b.transform);
			number.text = n.ToString();
			if (stars)
			{
				// City driving: each button's status keeps its level number, its number Text and
				// three star images, Star1 to Star3, under the button.
				LevelStatusCityDriving s = b.gameObject.AddComponent<LevelStatusCityDriving>();
				s.CurrentLevelNumber = n;
				s.LevelNo = number;
				s.star = new GameObject[3];
				for (int k = 0; k < 3; k++)
					s.star[k] = MenuUI<Image>("Star" + (k + 1), b.transform).gameObject;
			}
			else
			{
				// The other modes get LevelStatusChallenge, which takes the number text's object
				// rather than the Text itself.
				LevelStatusChallenge c = b.gameObject.AddComponent<LevelStatusChallenge>();
				c.CurrentLevelNumber = n;
				c.LevelNo = number.gameObject;
			}
		}
	}

	/// <summary>The garage: the camera orbiting the car platform, the garage room and the car browser.</summary>
	static void MenuGarage()
	{
		GameObject platform = new GameObject("CarPlatform");
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// The orbit's target, platform and garage base are all the platform transform. The car
		// spawn point made below is also a child of it.
		MouseOrbitImproved orbit = cam.AddComponent<MouseOrbitImproved>();
		orbit.target = platform.transform;
		orbit.platform = platform.transform;
		orbit.garageBaseObject = platform.transform;
		orbit.canRotate = true;
		orbit.rotatePlatform = true;

		// The AudioSource comes with the room object through the constructor's component list.
		GarageColors room = new GameObject("GarageRoom", typeof(AudioSource)).AddComponent<GarageColors>();
		GameObject[] walls = new GameObject[4];
		Material[][] colors = new Material[4][];
		for (int i = 0; i < 4; i++)
		{
			walls[i] = Child("Garage" + (i + 1), room.transform, true);
			// Each wall gets a single-entry materials array holding GarageWall.
			walls[i].AddComponent<MeshRenderer>().materials = new[] { Resources.Load<Material>("GarageWall") };
			colors[i] = new Material[3];
			for (int c = 0; c < 3; c++)
				colors[i][c] = Resources.Load<Material>("GarageColor" + (c + 1));
		}
		room.garage1 = walls[0];
		room.garage2 = walls[1];
		room.garage3 = walls[2];
		room.garage4 = walls[3];
		room.garage1Colors = colors[0];
		room.garage2Colors = colors[1];
		room.garage3Colors = colors[2];
		room.garage4Colors = colors[3];

		BaseGarage g = new GameObject("BaseGarage").AddComponent<BaseGarage>();
		Transform t = g.transform;
		g.carSpawnPoint = Child("CarSpawnPoint", platform.transform, true).transform;
		g.CarLockedPopUp = MenuPanel("CarLockedPopUp", t, false);
		g.NotEnoughCoinsSlider = MenuPanel("NotEnoughCoinsSlider", t, false);
		g.noInternelLevelPanel = MenuPanel("NoInternetLevelPanel", t, false);
		g.NoInternetPopup = MenuPanel("NoInternetPopup", t, false);
		g.LowMemoryPopup = MenuPanel("LowMemoryPopup", t, false);
		g.GarageLoadingPopup = MenuPanel("GarageLoadingPopup", t, false);
		g.DownloadingPanel = MenuPanel("DownloadingPanel", t, false);
		g.DownloadingCancelConfirmPanel = MenuPanel("DownloadingCancelConfirmPanel", t, false);
		g.unlockByLevel = MenuPanel("UnlockByLevel", t, false);
		g.ColorSliderParent = MenuPanel("ColorSliderParent", t, false);
		g.ColorSliderPurchase = MenuPanel("ColorSliderPurchase", t, false);
		g.GarageLoadingPopupText = MenuUI<Text>("GarageLoadingPopupText", g.GarageLoadingPopup.transform);
		g.FillImage = MenuUI<Image>("FillImage", g.GarageLoadingPopup.transform);
		g.DownloadingText = MenuUI<Text>("DownloadingText", g.DownloadingPanel.transform);
		g.DownloadingPercentageText = MenuUI<Text>("DownloadingPercentageText", g.DownloadingPanel.transform);
		g.downloadingCarNoText = MenuUI<Text>("DownloadingCarNoText", g.DownloadingPanel.transform);
		g.unlockByLevelText = MenuUI<Text>("UnlockByLevelText", g.unlockByLevel.transform);
		// Both colour sliders run from 0 to 5 in fractional steps. Their listeners ignore the
		// passed value and call the matching handler on BaseGarage.
		g.ColorSlider = MenuSlider("ColorSlider", g.ColorSliderParent.transform, 5, false);
		g.DemoSlider = MenuSlider("DemoSlider", g.ColorSliderPurchase.transform, 5, false);
		g.ColorSlider.onValueChanged.AddListener(v => g.ColorSliderValueChange());
		g.DemoSlider.onValueChanged.AddListener(v => g.Demo_ColorSliderValueChange());

		g.ColorButtonParent = MenuPanel("ColorButtonParent", t, true);
		Button[] palette = new Button[4];
		for (int i = 0; i < 4; i++)
			palette[i] = MenuButton("ColorButton_" + (i + 1), g.ColorButtonParent.transform);
		g.ColorButton_1 = palette[0];
		g.ColorButton_2 = palette[1];
		g.ColorButton_3 = palette[2];
		g.ColorButton_4 = palette[3];
		g.ColorSliderButton = MenuButton("ColorSliderButton", t);
		g.IAPButton = MenuButton("IAPButton", t);
		g.IAPButtonText = MenuUI<Text>("IAPButtonText", g.IAPButton.transform);
		g.CoinsButton = MenuButton("CoinsButton", t);
		g.CoinButtonText = MenuUI<Text>("CoinButtonText", g.CoinsButton.transform);
		g.SelectCurrentCar = MenuButton("SelectCurrentCar", t);
		// The select button's Text is made but not kept in a field.
		MenuUI<Text>("Text", g.SelectCurrentCar.transform);
		g.NextButton = MenuButton("NextButton", t);
		g.PreviousButton = MenuButton("PreviousButton", t);
		g.BackButton = MenuButton("BackButton", t);
		// Six health bars and six speed bars, created in alternation as children of BaseGarage.
		g.healthBars = new GameObject[6];
		g.speedBars = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			g.healthBars[i] = MenuUI<Image>("HealthBar" + (i + 1), t).gameObject;
			g.speedBars[i] = MenuUI<Image>("SpeedBar" + (i + 1), t).gameObject;
		}
		// PaletteMananger gets both palette parents: the buttons first, then the slider.
		g.gameObject.AddComponent<PaletteMananger>().allPalettes = new[] { g.ColorButtonParent, g.ColorSliderParent };
	}

	/// <summary>The store, loaded on top of a menu: coin packs, offers, rewarded video, daily reward.</summary>
	static void MenuStore()
	{
		// The store builds no camera of its own, unlike chapter select and level select.
		Store st = new GameObject("Store").AddComponent<Store>();
		Transform t = st.transform;
		st.freeCoinAddedPanel = MenuPanel("FreeCoinAddedPanel", t, false);
		st.freeCoinsText = MenuUI<Text>("FreeCoinsText", st.freeCoinAddedPanel.transform);
		Button garage = MenuButton("GarageButton", t);
		st.CarOnGarageBtn = MenuUI<Image>("CarOnGarageBtn", garage.transform);
		st.CarUnlockBlip = MenuPanel("CarUnlockBlip", garage.transform, false);
		// The offer slots are RectTransforms. Only essential and mustHave get a button inside.
		st.essential = MenuUI<RectTransform>("essential", t);
		st.NoAdsButton = MenuButton("NoAdsButton", st.essential);
		st.LocalizedNoAds = MenuUI<Text>("LocalizedNoAds", st.NoAdsButton.transform);
		st.mustHave = MenuUI<RectTransform>("mustHave", t);
		st.ComboButton = MenuButton("ComboButton", st.mustHave);
		// The combo button is marked as the combo purchase through PurchaseButtons.
		st.ComboButton.gameObject.AddComponent<PurchaseButtons>().myType = PurchaseButtons.allPurchasableCars.combo;
		st.localizedCombo = MenuUI<Text>("LocalizedCombo", st.ComboButton.transform);
		st.budget = MenuUI<RectTransform>("budget", t);
		st.bargain = MenuUI<RectTransform>("bargain", t);
		st.hotDeal = MenuUI<RectTransform>("hotDeal", t);
		st.bestBuy = MenuUI<RectTransform>("bestBuy", t);
		// The offer slots, top to bottom, in the order the store reads them.
		RectTransform[] offers = { st.essential, st.budget, st.bargain, st.hotDeal, st.bestBuy, st.mustHave };
		for (int i = 0; i < offers.Length; i++)
			offers[i].anchoredPosition = new Vector2(0, -120 * i);
		MenuButton("RateUsButton", t).gameObject.AddComponent<RateUsButton>();
		MenuPanel("StarsRequired", t, true).AddComponent<StarsRequired>();
		MenuButton("CheatButton", t).gameObject.AddComponent<CheatButton>();
	}

	/// <summary>The settings overlay: controls, tutorials, audio, instructor choice and links.</summary>
	static void MenuSettings()
	{
		Settings s = new GameObject("Settings").AddComponent<Settings>();
		Transform t = s.transform;
		s.controlsPanel = MenuPanel("ControlsPanel", t, false);
		s.tutorialsPanel = MenuPanel("TutorialsPanel", t, false);
		s.audioPanel = MenuPanel("AudioPanel", t, false);
		s.tiltSensitivitySlider = MenuSlider("TiltSensitivitySlider", s.controlsPanel.transform, RALVENIXGameConstants.sensitivity.Length - 1, true);
		// Volume and music run from 0 to 1 in fractional steps. Both sit on the settings root,
		// outside the three panels.
		s.volumeController = MenuSlider("VolumeController", t, 1, false);
		s.musicSlider = MenuSlider("MusicSlider", t, 1, false);
		s.icloudText = MenuPanel("ICloudText", t, false);
		s.restoreButton = MenuButton("RestoreButton", t).gameObject;

		s.selectInstructorPanel = MenuPanel("SelectInstructorPanel", t, false);
		SelectInstructor si = s.selectInstructorPanel.AddComponent<SelectInstructor>();
		si.Chosen_CharacterTick = new GameObject[4];
		for (int i = 0; i < 4; i++)
			si.Chosen_CharacterTick[i] = MenuUI<Image>("Tick" + (i + 1), MenuButton("Instructor" + (i + 1), si.transform).transform).gameObject;
		si.ContinueCharacterSelection = MenuButton("ContinueCharacterSelection", si.transform);
		si.ContinueBtnText = MenuUI<Text>("ContinueBtnText", si.ContinueCharacterSelection.transform);
	}

	/// <summary>The pause overlay, loaded on top of a level.</summary>
	static void MenuPause()
	{
		Pause p = new GameObject("Pause").AddComponent<Pause>();
		Transform t = p.transform;
		p.pausePanel = MenuPanel("PausePanel", t, false);
		p.pausePanelFreeDrive = MenuPanel("PausePanelFreeDrive", t, false);
		p.reallyWantToQuitPanel = MenuPanel("ReallyWantToQuitPanel", t, false);
		p.areYouSureQuitText = MenuUI<Text>("AreYouSureQuitText", p.reallyWantToQuitPanel.transform);
		p.reallyWantToRestartPanel = MenuPanel("ReallyWantToRestartPanel", t, false);
		p.levelsButton = MenuButton("LevelsButton", p.pausePanel.transform).gameObject;
		// One sensitivity slider per pause panel, both whole-number steps over the sensitivity
		// table. The music slider sits on the root beside the panels.
		p.sensitivitySlider = MenuSlider("SensitivitySlider", p.pausePanel.transform, RALVENIXGameConstants.sensitivity.Length - 1, true);
		p.sensitivitySliderFreeDrive = MenuSlider("SensitivitySliderFreeDrive", p.pausePanelFreeDrive.transform, RALVENIXGameConstants.sensitivity.Length - 1, true);
		p.musicSlider = MenuSlider("MusicSlider", t, 1, false);
	}

	/// <summary>The level-end screen: stars, the upsell popups, the promoted car on its spot, feedback and the daily reward.</summary>
	static void MenuGameOver()
	{
		// Two cameras: only the main one is tagged MainCamera, and both are handed to
		// InterimScreen.
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
		mainCamera.tag = "MainCamera";
		GameObject carCamera = new GameObject("CarCamera", typeof(Camera));
		GameOver go = new GameObject("GameOver").AddComponent<GameOver>();
		// InterimScreen shares the GameOver object, so t is the parent for both components'
		// elements.
		InterimScreen s = go.gameObject.AddComponent<InterimScreen>();
		Transform t = go.transform;
		s.mainCamera = mainCamera;
		s.carCamera = carCamera;
		// The car spawn point is a root of its own, outside the GameOver object.
		s.carSpawnPoint = new GameObject("CarSpawnPoint").transform;
		go.NoAdsButton = MenuButton("NoAdsButton", t).gameObject;
		go.ComboButton = MenuButton("ComboButton", t).gameObject;
		go.NextButton = MenuButton("NextButton", t).gameObject;
		MenuGarageButton(t);
		s.carUnlockBlip = MenuPanel("CarUnlockBlip", t, false);
		s.dailyRewardButton = MenuButton("DailyRewardButton", t).gameObject;
		s.dailyRewardBlip = MenuPanel("DailyRewardBlip", s.dailyRewardButton.transform, false);
		s.star = new GameObject[3];
		for (int i = 0; i < 3; i++)
			s.star[i] = MenuUI<Image>("Star" + (i + 1), t).gameObject;

		s.carWithinRangePopup = MenuPanel("CarWithinRangePopup", t, false);
		s.carWithinRangeText = MenuUI<Text>("CarWithinRangeText", s.carWithinRangePopup.transform);
		s.GarageCarCoinPromoPopup = MenuPanel("GarageCarCoinPromoPopup", t, false);
		s.carCoinsText = MenuUI<Text>("CarCoinsText", s.GarageCarCoinPromoPopup.transform);
		s.randomGarageCarPopup = MenuPanel("RandomGarageCarPopup", t, false);
		s.randomCarPromoText = MenuUI<Text>("RandomCarPromoText", s.randomGarageCarPopup.transform);
		s.randomPopupBtn = MenuButton("RandomPopupBtn", s.randomGarageCarPopup.transform);
		s.randomPopupBtnText = MenuUI<Text>("RandomPopupBtnText", s.randomPopupBtn.transform);
		s.comboPromoPopup = MenuPanel("ComboPromoPopup", t, false);
		s.storePurchaseBtn = MenuButton("StorePurchaseBtn", s.comboPromoPopup.transform);
		s.comboBtnText = MenuUI<Text>("ComboBtnText", s.storePurchaseBtn.transform);
		// In the order of the offers: essential, budget, bargain, hotDeal, bestBuy, mustHave.
		s.comboPromoPopups = new GameObject[6];
		s.comboInfoTexts = new Text[6];
		for (int i = 0; i < 6; i++)
		{
			// Six promo slots, ComboPromo1 to ComboPromo6, in offer order, each with its own
			// ComboInfoText.
			s.comboPromoPopups[i] = MenuPanel("ComboPromo" + (i + 1), s.comboPromoPopup.transform, false);
			s.comboInfoTexts[i] = MenuUI<Text>("ComboInfoText", s.comboPromoPopups[i].transform);
		}
		s.enoughCoinsUnlockChapterPopup = new GameObject[3];
		for (int i = 0; i < 3; i++)
			s.enoughCoinsUnlockChapterPopup[i] = MenuPanel("EnoughCoinsUnlockChapterPopup" + (i + 1), t, false);
		// Popup indexes 0, 1 and 2 carry the night, challenges and free chapter texts
		// respectively.
		s.chapterUnlockNightText = MenuUI<Text>("ChapterUnlockNightText", s.enoughCoinsUnlockChapterPopup[0].transform);
		s.chapterUnlockChallengesText = MenuUI<Text>("ChapterUnlockChallengesText", s.enoughCoinsUnlockChapterPopup[1].transform);
		s.chapterUnlockFreeText = MenuUI<Text>("ChapterUnlockFreeText", s.enoughCoinsUnlockChapterPopup[2].transform);
		s.chapterUnlockedPopup = MenuPanel("ChapterUnlockedPopup", t, false);
		s.chapterUnlockedInfoText = MenuUI<Text>("ChapterUnlockedInfoText", s.chapterUnlockedPopup.transform);
		s.enoughCoinsPopupIconObjects = new GameObject[2];
		s.chapterUnlockedPopupIconObjects = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Icon i goes under enough-coins popup i, so the third popup gets no icon. Both
			// chapter-unlocked icons go under the one unlocked popup.
			s.enoughCoinsPopupIconObjects[i] = MenuPanel("EnoughCoinsIcon" + (i + 1), s.enoughCoinsUnlockChapterPopup[i].transform, false);
			s.chapterUnlockedPopupIconObjects[i] = MenuPanel("ChapterUnlockedIcon" + (i + 1), s.chapterUnlockedPopup.transform, false);
		}
		s.rateUsPanel = MenuPanel("RateUsPanel", t, false);
		s.noInternetPopup = MenuPanel("NoInternetPopup", t, false);

		// The feedback form, hidden until the feedback button opens it.
		GameObject panel = MenuPanel("FeedbackPanel", t, false);
		// The same panel object is stored on both GameOver and InterimScreen.
		go.FeedbackPanel = panel;
		s.feedbackPanel = panel;
		FeedbackScript f = panel.AddComponent<FeedbackScript>();
		f.feedbackText = MenuUI<InputField>("FeedbackText", panel.transform);
		f.emailText = MenuUI<InputField>("EmailText", panel.transform);
		f.submitButton = MenuButton("SubmitButton", panel.transform);
		f.SubmitButtonText = MenuUI<Text>("SubmitButtonText", f.submitButton.transform);
		f.age = MenuUI<Dropdown>("Age", panel.transform);
		// Each dropdown's caption is a child Text named Label.
		f.age.captionText = MenuUI<Text>("Label", f.age.transform);
		f.gender = MenuUI<Dropdown>("Gender", panel.transform);
		f.gender.captionText = MenuUI<Text>("Label", f.gender.transform);
	}

	/// <summary>The loading overlay with its tips; it outlives the scene change and removes itself.</summary>
	static void MenuLoading()
	{
		GameObject root = new GameObject("Loading");
		root.AddComponent<LoadingScene>();
		GameObject tip = MenuPanel("LoadingTips", root.transform, true);
		// The tip Text and LoadingTips share one object; the percentage, sign, header and car
		// image are siblings under the root.
		tip.AddComponent<Text>();
		LoadingTips tips = tip.AddComponent<LoadingTips>();
		tips.loadingPercentage = MenuUI<Text>("LoadingPercentage", root.transform);
		tips.signImage = MenuUI<Image>("SignImage", root.transform);
		tips.signText = MenuUI<Text>("SignText", root.transform);
		tips.header = MenuUI<Text>("Header", root.transform);
		tips.CarOnGarageBtn = MenuUI<Image>("CarImage", root.transform);
		tips.okButton = MenuButton("OkButton", root.transform).gameObject;
		// MenuButton builds the button active, so it is hidden only after creation.
		tips.okButton.SetActive(false);
	}

	static void MenuDailyReward()
	{
		NiobiumStudios.DailyRewardsInterface daily = new GameObject("DailyRewards").AddComponent<NiobiumStudios.DailyRewardsInterface>();
		// The canvas is an active child of the interface's object.
		daily.canvas = MenuUI<Canvas>("Canvas", daily.transform);
	}

	static void MenuCarUnlocked()
	{
		NewCarUnlocked n = new GameObject("NewCarUnlocked").AddComponent<NewCarUnlocked>();
		// Both popups start hidden.
		n.popup1 = MenuPanel("Popup1", n.transform, false);
		n.popup2 = MenuPanel("Popup2", n.transform, false);
	}

	static void MenuOffers()
	{
		EarnFreeStars e = new GameObject("EarnFreeStars").AddComponent<EarnFreeStars>();
		e.congratsPopUp = MenuPanel("CongratsPopUp", e.transform, false);
		// The stars text is a child of the hidden congrats popup.
		e.starsText = MenuUI<Text>("StarsText", e.congratsPopUp.transform);
	}
}
