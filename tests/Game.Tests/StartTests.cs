/*
 * Tests of start-up and the tutorial. Play.Start loads through Loading to the game scene and the
 * main menu. A new profile is asked about reminders, and the first run is the tutorial. The
 * private helper plays the tutorial's input steps and waits for each prompt by name. A restart
 * from the rock step replays them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The start: Loading loads the game's scene, which shows the main menu.</summary>
public class StartTests
{
	[Fact]
	public void LoadingOpensTheMainMenu()
	{
		Play.Start();

		Assert.Equal(Scenes.GAME, Engine.loadedScene);
		// Loading's object no longer exists once the game scene is loaded.
		Assert.Null(Object.FindObjectOfType(typeof(Loading)));
		Assert.True(Play.Logic.isOnMainMenu());
		Assert.NotNull(Scenes.Find("PlayButton", 1));
		Assert.Contains("PlayButton: Play", Play.Do("show"));
		Assert.False(Singleton<ObjectManager>.Instance._bestDistanceSign.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void ANewPlayerIsAskedAboutRemindersAndTheAnswerIsKept()
	{
		Play.NewProfile();
		Scenes.Start();
		// A new profile's first start shows the reminder question.
		Assert.Contains("CenteredLabel: " + Localization.Get("notification_alert"), Play.Do("show"));

		int scheduled = LocalNotification.scheduled.Count;
		Play.Do("click YesButton", "wait 0.1");

		// Answering yes stores 2 and schedules three more local notifications. The question is
		// then no longer shown.
		Assert.Equal(2, ProfileManager.getData(ProfileData.notificationsOn));
		Assert.Equal(scheduled + 3, LocalNotification.scheduled.Count);
		Assert.DoesNotContain("CenteredLabel: " + Localization.Get("notification_alert"), Play.Do("show"));
	}

	[Fact]
	public void TheFirstRunIsTheTutorial()
	{
		Play.NewProfile(new Dictionary<string, int> { { "notificationsOn", 1 } });
		Scenes.Start();
		Play.Run();

		// During the tutorial run, stats are not counted.
		Assert.False(GameStats.updateStats);
		Play.Do("wait 3");
		Assert.True(Play.Logic.isGameRunning());
		Play.NoErrors();
	}

	[Fact]
	public void ATutorialRestartedAtTheRockStepRunsEveryStepAgain()
	{
		Play.NewProfile(new Dictionary<string, int> { { "notificationsOn", 1 } });
		Scenes.Start();
		Play.Run();
		tutorialToTheFirstDash();
		Play.Do("swipe right");
		Assert.True(Play.Until(() => Scenes.Find("guiPowerDash", 1) != null, 40));

		// Going back opens the pause menu, whose Restart begins the tutorial again from its first
		// step.
		Play.Do("back", "click Restart");
		tutorialToTheFirstDash();
		Play.Do("swipe right", "wait 2");
		// After the restart, no good-luck screen is shown and the tutorial flag is not 1, yet the
		// dash prompt still comes.
		Assert.Null(Scenes.Find("guiGoodLuck", 1));
		Assert.NotEqual(1, ProfileManager.getData(ProfileData.tutorialEnabled));
		Assert.True(Play.Until(() => Scenes.Find("guiPowerDash", 1) != null, 40));
		Play.NoErrors();
	}

	/// <summary>Three jumps, a jump onto the platform, a fast fall, three glides and the bananas, up to the dash prompt.</summary>
	static void tutorialToTheFirstDash()
	{
		Assert.True(Play.Until(() => Scenes.Find("guiJump1", 1) != null, 10));
		Play.Do("tap", "wait 0.8", "tap", "wait 0.8", "tap", "wait 0.8");
		// Extra taps, up to eight, keep the gorilla going until the swipe-down prompt appears.
		for (int i = 0; i < 8 && Scenes.Find("guiSwipeDown", 1) == null; i++) Play.Do("tap", "wait 0.5");
		Assert.True(Play.Until(() => Scenes.Find("guiSwipeDown", 1) != null, 10));
		Play.Do("wait 0.4", "tap", "wait 0.3", "swipe down");
		Assert.True(Play.Until(() => Scenes.Find("guiHold", 1) != null, 10));
		// A hold-and-release cycle is repeated, up to six times, while the hold prompt is on
		// screen.
		for (int i = 0; i < 6 && Scenes.Find("guiHold", 1) != null; i++) Play.Do("wait 0.3", "hold", "wait 0.6", "release");
		Assert.True(Play.Until(() => Scenes.Find("guiSwipeRight", 1) != null, 40));
		Play.Do("wait 0.4");
	}
}
