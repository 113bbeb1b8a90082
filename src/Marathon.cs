/// <summary>
/// Tracks distance run. The profile's distanceTotal event passes the stored total to
/// updateAchievementCurrentValue. Each DISTANCE stat in a run adds only its increase through
/// incrementAchievementCurrentValue. unregisterEvents must detach the same two event and overload
/// pairs that registerEvents attached.
/// </summary>
public class Marathon : BKAchievement
{
	public Marathon(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.distanceTotal, checkAchievement);
		GameStats.registerEvent(Stats.DISTANCE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.distanceTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.DISTANCE, checkAchievement);
	}
}
