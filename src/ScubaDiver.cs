/// <summary>
/// Tracks distance covered with scuba gear. The profile's distanceWithScuba event sets progress
/// from its total through updateAchievementCurrentValue. Each DISTANCE_WITH_SCUBA stat in a run
/// adds only its increase through incrementAchievementCurrentValue. unregisterEvents removes the
/// same two subscriptions.
/// </summary>
public class ScubaDiver : BKAchievement
{
	public ScubaDiver(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.distanceWithScuba, checkAchievement);
		GameStats.registerEvent(Stats.DISTANCE_WITH_SCUBA, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.distanceWithScuba, checkAchievement);
		GameStats.unregisterEvent(Stats.DISTANCE_WITH_SCUBA, checkAchievement);
	}
}
