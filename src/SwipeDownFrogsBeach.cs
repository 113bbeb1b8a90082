/// <summary>
/// Counts high frog bounces. The profile's swipedDownFrogsTotal event hands its stored total to
/// updateAchievementCurrentValue. Each BOUNCES_FROG_HIGH stat during a run hands only its increase
/// to incrementAchievementCurrentValue. Each registration binds the checkAchievement overload that
/// matches its delegate type.
/// </summary>
public class SwipeDownFrogsBeach : BKAchievement
{
	public SwipeDownFrogsBeach(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.swipedDownFrogsTotal, checkAchievement);
		GameStats.registerEvent(Stats.BOUNCES_FROG_HIGH, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.swipedDownFrogsTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.BOUNCES_FROG_HIGH, checkAchievement);
	}
}
