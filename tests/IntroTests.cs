/*
 * Drives the title screen and its managers through scripted boots, key presses and taps, then
 * checks logged lines, scene changes and stored counters. The first test opens and closes the exit
 * prompt, uses its ad and quit, and then relaunches. That relaunch confirms sign-in is requested
 * only on the first online boot, and that offline the ad tap alerts and continuing reaches the
 * chapter select. The second test checks session, day and play-time counts across two boots, then
 * the distance and play count after one level.
 */
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	[Fact]
	public void TitleScreenAsksSignInOnceAndTogglesTheExitPrompt()
	{
		Boot(online: true);
		Assert.True(Printed("Start Game"));
		Assert.True(Printed("Internet ON"));
		// The sign-in line is expected exactly once on this first online boot; the second online
		// boot below must log none.
		Assert.Equal(1, Count("[games] authenticate"));

		Run("key Escape");
		GameObject panel = UnityEngine.Object.FindObjectOfType<Intro>().exitGamePanel;
		Assert.True(panel.activeSelf);
		Assert.True(Printed("[banner] create " + RALVENIXGameConstants.mopubExitAdPhoneID));
		Run("key Escape");
		Assert.False(panel.activeSelf);
		Assert.True(Printed("[banner] destroy " + RALVENIXGameConstants.mopubExitAdPhoneID));

		Run("key Escape", "tap Intro.ExitGameNo");
		Assert.False(panel.activeSelf);
		// Two destroys in all: one from the second Escape above and one from the No button.
		Assert.Equal(2, Count("[banner] destroy"));
		Run("tap Intro.StaticExitAd");
		Assert.True(Printed("[url] https://play.google.com/store/apps/details?id="));
		Run("tap Intro.ExitGameYes");
		Assert.True(Engine.quit);

		Boot(online: true);
		Assert.True(Printed("Start Game"));
		Assert.False(Printed("[games] authenticate"));

		Boot();
		Assert.True(Printed("Internet OFF"));
		Run("tap Intro.StaticExitAd");
		Assert.True(Printed("[alert] NO INTERNET CONNECTION."));
		Run("tap Intro.TapToContinue", "frames 1");
		Assert.Equal(GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
		Assert.Equal("ChapterSelect", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ManagersCountSessionsDaysAndPlayTime()
	{
		Boot();
		Assert.Equal(1, PlayerPrefs.GetInt("sessioncount"));
		// Back on the title screen, its managers are not set up again.
		Run("load Intro", "frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("sessioncount"));
		Assert.Equal(1, DateMaster.instance.returnDays());
		// After a 41-second wait the stored play time is expected to be 40 whole seconds, not 41.
		Run("wait 41");
		Assert.Equal(40, Profile.TimeSpent);
		Host.Stop();

		Boot();
		Assert.Equal(2, PlayerPrefs.GetInt("sessioncount"));
		Assert.Equal(40, Profile.TimeSpent);

		// A level played: the distance driven and the play count are kept.
		int plays = GameConstants.constants._gamePlayCount;
		PlayLevel(2);
		// Driving at 20 units a second for 3 seconds covers about 60, which the 59 to 60 range
		// below accepts.
		GameManager.gameManager.myCarRigidbody.velocity = new Vector3(0, 0, 20);
		Run("wait 3");
		GameManager.gameManager.myCarRigidbody.velocity = Vector3.zero;
		Run("enter ParkCheck1", "enter ParkCheck2", "enter ParkCheck3", "enter ParkCheck4", "wait 1");
		Assert.InRange(Profile.DistanceTravelled, 59, 60);
		Assert.Equal(plays + 1, GameConstants.constants._gamePlayCount);
		Assert.Equal(plays + 1, GameConstants.constants._gamePlayCount);
	}
}
