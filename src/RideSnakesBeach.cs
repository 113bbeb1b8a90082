/// <summary>
/// Counts snakes ridden. The profile's snakesTotal event passes its stored total to
/// updateAchievementCurrentValue. Each GRABBED_SNAKES stat in a run adds only its increase through
/// incrementAchievementCurrentValue. The delegate type each event expects selects the matching
/// checkAchievement overload.
/// </summary>
public class RideSnakesBeach : BKAchievement
{
	public RideSnakesBeach(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.snakesTotal, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_SNAKES, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.snakesTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_SNAKES, checkAchievement);
	}
}
