/// <summary>
/// Counts giraffe bounces. The profile's giraffeBouncesTotal event sets progress from its stored
/// total through updateAchievementCurrentValue. Each BOUNCES_GIRAFFE stat during a run adds only
/// its increase through incrementAchievementCurrentValue. Registration and unregistration use
/// identical event and overload pairs.
/// </summary>
public class TheGiraffeWatchesYou : BKAchievement
{
	public TheGiraffeWatchesYou(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.giraffeBouncesTotal, checkAchievement);
		GameStats.registerEvent(Stats.BOUNCES_GIRAFFE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.giraffeBouncesTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.BOUNCES_GIRAFFE, checkAchievement);
	}
}
