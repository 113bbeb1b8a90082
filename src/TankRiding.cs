/// <summary>
/// Counts obstacles knocked by the turtle. The profile's turtleKnocks event sets progress from its
/// total through updateAchievementCurrentValue. Each TURTLE_COLLISION_WITH_OBSTACLE stat in a run
/// adds only its increase through incrementAchievementCurrentValue. unregisterEvents removes the
/// same two pairs.
/// </summary>
public class TankRiding : BKAchievement
{
	public TankRiding(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.turtleKnocks, checkAchievement);
		GameStats.registerEvent(Stats.TURTLE_COLLISION_WITH_OBSTACLE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.turtleKnocks, checkAchievement);
		GameStats.unregisterEvent(Stats.TURTLE_COLLISION_WITH_OBSTACLE, checkAchievement);
	}
}
