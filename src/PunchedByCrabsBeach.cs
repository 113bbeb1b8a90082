/// <summary>
/// Counts crab collisions. The profile's crabsTotal event passes its total to
/// updateAchievementCurrentValue. Each COLLISION_WITH_CRABS stat during a run passes only its
/// increase to incrementAchievementCurrentValue. Each register call binds the checkAchievement
/// overload whose first parameter matches its event key type.
/// </summary>
public class PunchedByCrabsBeach : BKAchievement
{
	public PunchedByCrabsBeach(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.crabsTotal, checkAchievement);
		GameStats.registerEvent(Stats.COLLISION_WITH_CRABS, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.crabsTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.COLLISION_WITH_CRABS, checkAchievement);
	}
}
