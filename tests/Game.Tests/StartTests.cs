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
		Assert.Null(Object.FindObjectOfType(typeof(Loading)));
		Assert.True(Play.Logic.isOnMainMenu());
		Assert.NotNull(Scenes.Find("PlayButton", 1));
		Assert.Contains("PlayButton: Play", Play.Do("show"));
		Play.NoErrors();
	}

	[Fact]
	public void ANewPlayerIsAskedAboutRemindersAndTheAnswerIsKept()
	{
		Play.NewProfile();
		Scenes.Start();
		Assert.Contains("CenteredLabel: " + Localization.Get("notification_alert"), Play.Do("show"));

		int scheduled = LocalNotification.scheduled.Count;
		Play.Do("click YesButton", "wait 0.1");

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

		Assert.False(GameStats.updateStats);
		Play.Do("wait 3");
		Assert.True(Play.Logic.isGameRunning());
		Play.NoErrors();
	}
}
