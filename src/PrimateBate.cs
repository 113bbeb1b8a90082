/// <summary>
/// Counts piranha bites. The profile's piranhaBite event sets progress from its stored total
/// through updateAchievementCurrentValue. Each in-run COLLISION_WITH_PIRANA stat adds only its
/// increase through incrementAchievementCurrentValue. Both subscriptions are removed again in
/// unregisterEvents with the same pairs.
/// </summary>
public class PrimateBate : BKAchievement
{
	public PrimateBate(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.piranhaBite, checkAchievement);
		GameStats.registerEvent(Stats.COLLISION_WITH_PIRANA, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.piranhaBite, checkAchievement);
		GameStats.unregisterEvent(Stats.COLLISION_WITH_PIRANA, checkAchievement);
	}
}
