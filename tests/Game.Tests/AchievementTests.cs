/*
 * Checks achievements by starting the game through Play, driving runs with host commands and
 * reading PlayGameServices.sent, the log of messages to the game service, together with
 * BKAchievement._achievementList and the social manager. Each test starts on a fresh profile. Most
 * clear the log right after the start, so only messages caused by the run count. One clears it
 * before the start, to also show that starting sends nothing for an achievement.
 */
using System.Collections.Generic;
using Prime31;
using Xunit;

/// <summary>Achievements count from runs and from the profile, and reach the game service once.</summary>
public class AchievementTests
{
	static List<string> sent(string service)
	{
		// Matches the id only as a whole word in the middle or at the end of a message: "increment
		// ACHIEVEMENT_ID_MARATHON 1" matches MARATHON, but a longer id that starts with the same
		// text does not.
		return PlayGameServices.sent.FindAll(s => s.Contains(" " + service + " ") || s.EndsWith(" " + service));
	}

	static BKAchievement find<T>() where T : BKAchievement
	{
		// Returns the first achievement of type T, or null when none is in the list.
		return BKAchievement._achievementList.Find(a => a is T);
	}

	[Fact]
	public void EveryAchievementIsCreatedOnceWithItsServiceId()
	{
		Play.Start();
		// The count is taken after a restart in the same process, so it also shows that a second
		// start does not add the achievements again.
		Play.Restart();
		Assert.Equal(31, BKAchievement._achievementList.Count);
		Assert.All(BKAchievement._achievementList, a => Assert.NotEqual("", a.serviceID));
		Assert.Equal("ACHIEVEMENT_ID_MARATHON", find<Marathon>().serviceID);
	}

	[Fact]
	public void AnAchievementReachedInARunIsUnlockedAndNotSentAgain()
	{
		Play.Start();
		PlayGameServices.sent.Clear();
		Play.Run();
		// Nine jumps counted straight into the stats send nothing yet.
		for (int i = 0; i < 9; i++) GameStats.addValue(Stats.JUMPS_PLAYER, 1);
		Assert.Empty(sent("ACHIEVEMENT_ID_JUMP_STARTER"));

		// The tap's jump completes the achievement, which reaches the service as a single
		// increment.
		Play.Do("tap", "wait 0.2");
		Assert.Equal(new List<string> { "increment ACHIEVEMENT_ID_JUMP_STARTER 100" }, sent("ACHIEVEMENT_ID_JUMP_STARTER"));
		Assert.True(Singleton<BKSocialManager>.Instance.isAchievementComplete(find<JumpStarter>()));

		// A further jump after completion sends nothing, so the log still holds one message.
		GameStats.addValue(Stats.JUMPS_PLAYER, 1);
		Assert.Single(sent("ACHIEVEMENT_ID_JUMP_STARTER"));
	}

	[Fact]
	public void AnAchievementTotalledInTheProfileAdvancesWithTheSavedTotal()
	{
		Play.Start(new Dictionary<string, int> { { "jumpedFlowersTotal", 40 } });
		PlayGameServices.sent.Clear();
		BKAchievement flowers = find<ILoveFlowers>();
		Play.Run();
		GameStats.addValue(Stats.BOUNCES_FLOWER, 10);
		// Before the commit, progress counts only this run's 10 bounces and ignores the 40 in the
		// profile.
		Assert.Equal(10, flowers.data.getProgress());

		GameStats.commitStats();
		// Committing adds the run's 10 to the saved 40, and progress then follows that total; the
		// two increments, 10 and then 40, also sum to 50.
		Assert.Equal(50, ProfileManager.getData(ProfileData.jumpedFlowersTotal));
		Assert.Equal(50, flowers.data.getProgress());
		Assert.Equal(new List<string> { "increment ACHIEVEMENT_ID_I_LOVE_FLOWERS 10", "increment ACHIEVEMENT_ID_I_LOVE_FLOWERS 40" }, sent("ACHIEVEMENT_ID_I_LOVE_FLOWERS"));
	}

	[Fact]
	public void ProgressReachesTheServiceInWholeStepsAndCarriesOnAfterARestart()
	{
		// Cleared before the start, so anything sent while starting would show up too.
		PlayGameServices.sent.Clear();
		Play.Start();
		Assert.Empty(sent("ACHIEVEMENT_ID_SHOPPING_TOUR"));
		Play.Run();
		// A full bar lets the swipe dash, which sends one Speeding step.
		Singleton<GuiFunctionality>.Instance.setPowerDashFull();
		Play.Do("swipe right");
		Assert.Equal(new List<string> { "increment ACHIEVEMENT_ID_SPEEDING 1" }, sent("ACHIEVEMENT_ID_SPEEDING"));
		// Brings the distance to exactly 490 meters, whatever the run had covered so far.
		GameStats.addValue(Stats.DISTANCE, 490 - GameStats.getMeters());
		Assert.Empty(sent("ACHIEVEMENT_ID_MARATHON"));
		GameStats.addValue(Stats.DISTANCE, 10);
		// The 10 more meters, to 500, send one Marathon step where 490 sent none.
		Assert.Equal(new List<string> { "increment ACHIEVEMENT_ID_MARATHON 1" }, sent("ACHIEVEMENT_ID_MARATHON"));

		PlayGameServices.sent.Clear();
		Play.Restart();
		// After the restart, the Speeding progress of 1 comes back from the saved profile.
		Assert.Equal(1, find<Speeding>().data.getProgress());
		Play.Run();
		Singleton<GuiFunctionality>.Instance.setPowerDashFull();
		Play.Do("swipe right");
		Assert.Equal(new List<string> { "increment ACHIEVEMENT_ID_SPEEDING 1" }, sent("ACHIEVEMENT_ID_SPEEDING"));
		// The second dash sends one step more, and the progress read by id is now 2.
		Assert.Equal(2, Singleton<BKSocialManager>.Instance.getAchievementData("ACHIEVEMENT_ID_SPEEDING").getProgress());
	}

	[Fact]
	public void FriendsScoresOnTheServiceStandAsFlagsInARun()
	{
		// NewProfile is used instead of Start because it deletes PlayGames.txt, so the friends'
		// scores have to be written after it and before the scenes start.
		Play.NewProfile(new Dictionary<string, int> { { "tutorialEnabled", 1 }, { "notificationsOn", 1 } });
		System.IO.File.WriteAllText(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("BK_SNAPSHOTS"), "PlayGames.txt"),
			"score LEADERBOARD_ID_DISTANCE Alice 40\nscore LEADERBOARD_ID_DISTANCE Bob 25\nscore LEADERBOARD_ID_DISTANCE me 60\n");
		Scenes.Start();
		Play.Run();
		FriendTabElement[] flags = Singleton<BKSocialManager>.Instance.friendScorePool;
		// Waits up to 5 seconds for the second flag to appear.
		Assert.True(Play.Until(() => flags[1].gameObject.activeSelf, 5));
		// Flags are filled in rising score order, so Bob's 25 takes slot 0 and Alice's 40 takes
		// slot 1. The entry named me gets no flag, which leaves slot 2 inactive.
		Assert.Equal("Bob", flags[0].playerNameLabel.text);
		Assert.Equal(25, flags[0].score);
		Assert.Equal("Alice", flags[1].playerNameLabel.text);
		Assert.False(flags[2].gameObject.activeSelf);
	}
}
