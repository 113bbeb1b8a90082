/// <summary>
/// Tracks flower jumps from two sources. The profile's jumpedFlowersTotal event hands its stored
/// total to updateAchievementCurrentValue, while each in-run BOUNCES_FLOWER stat hands only its
/// increase to incrementAchievementCurrentValue. Each register call binds the checkAchievement
/// overload that matches its delegate type, and unregisterEvents removes the same pairs.
/// </summary>
public class ILoveFlowers : BKAchievement
{
	public ILoveFlowers(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.jumpedFlowersTotal, checkAchievement);
		GameStats.registerEvent(Stats.BOUNCES_FLOWER, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.jumpedFlowersTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.BOUNCES_FLOWER, checkAchievement);
	}
}
