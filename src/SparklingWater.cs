/// <summary>
/// Counts streams taken. The profile's streamsTaken event sets progress to its stored total through
/// updateAchievementCurrentValue. Each GRABBED_STREAMS stat in a run adds only its increase through
/// incrementAchievementCurrentValue. Both subscriptions are detached again with the same pairs.
/// </summary>
public class SparklingWater : BKAchievement
{
	public SparklingWater(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(ProfileData type, int total, int increaseOrSetValue)
	{
		updateAchievementCurrentValue(total);
	}

	private void checkAchievement(Stats type, int total, int increaseOrSetValue)
	{
		incrementAchievementCurrentValue(increaseOrSetValue);
	}

	public override void registerEvents()
	{
		ProfileManager.registerEvent(ProfileData.streamsTaken, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_STREAMS, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.streamsTaken, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_STREAMS, checkAchievement);
	}
}
