/*
 * Tests of GameStats: committing a run's values into the profile, that changes count only while
 * updateStats is true and notify listeners, and the mapping of service ids.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The run's statistics and what they leave in the profile.</summary>
public class StatsTests
{
	[Fact]
	public void ARunIsCommittedToTheProfile()
	{
		Play.Start(new Dictionary<string, int> { { "bestDistance", 500 } });
		Play.Run();
		GameStats.setValue(Stats.DISTANCE, 300);
		GameStats.setValue(Stats.GRABBED_BANANAS, 12);
		GameStats.setValue(Stats.BOUNCES_FROG_HIGH, 4);
		GameStats.setValue(Stats.BOUNCES_FLOWER_HIGH, 9);

		GameStats.commitStats();

		// A 300 m run leaves the best of 500 in place but adds 300 to the distance total. The 12
		// bananas become the banana best.
		Assert.Equal(500, ProfileManager.getData(ProfileData.bestDistance));
		Assert.Equal(300, ProfileManager.getData(ProfileData.distanceTotal));
		Assert.Equal(12, ProfileManager.getData(ProfileData.bananaBest));
		Assert.Equal(12, GameStats.getBananas());
		// High frog bounces are saved as swiped-down frogs.
		Assert.Equal(4, ProfileManager.getData(ProfileData.swipedDownFrogsTotal));
	}

	[Fact]
	public void StatsChangeOnlyWhileCountedAndTellTheirListeners()
	{
		GameStats.reset();
		List<int[]> seen = new List<int[]>();
		GameStats.StatEvent listener = (Stats s, int total, int change) => seen.Add(new[] { total, change });
		GameStats.registerEvent(Stats.AVOIDED_BALLOONS, listener);
		GameStats.addValue(Stats.AVOIDED_BALLOONS, 2);
		GameStats.updateStats = false;
		GameStats.addValue(Stats.AVOIDED_BALLOONS, 5);
		GameStats.updateStats = true;
		GameStats.setValue(Stats.AVOIDED_BALLOONS, 7);
		GameStats.unregisterEvent(Stats.AVOIDED_BALLOONS, listener);

		// The add of 5 made while counting is off is dropped with no event. setValue(7) then
		// reports a change of 7, equal to the new value, not 7 − 2.
		Assert.Equal(new[] { new[] { 2, 2 }, new[] { 7, 7 } }, seen);
	}

	[Fact]
	public void ServiceIdsAreMappedExactly()
	{
		Assert.Equal("LEADERBOARD_ID_DISTANCE", Constants.getRealServiceID(Constants.SERVICE_LEADERBOARD_DISTANCE_ID));
		// Unknown and null ids both map to an empty string.
		Assert.Equal("", Constants.getRealServiceID("leaderboard_unknown"));
		Assert.Equal("", Constants.getRealServiceID(null));
	}
}
