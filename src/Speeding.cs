/// <summary>
/// Counts power dashes used. The profile's powerDashUsedTotal event passes its total to
/// updateAchievementCurrentValue. Each USED_POWER_DASHES stat during a run adds just its increase
/// through incrementAchievementCurrentValue. Each event binds the checkAchievement overload
/// matching its delegate type.
/// </summary>
public class Speeding : BKAchievement
{
	public Speeding(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.powerDashUsedTotal, checkAchievement);
		GameStats.registerEvent(Stats.USED_POWER_DASHES, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.powerDashUsedTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.USED_POWER_DASHES, checkAchievement);
	}
}
