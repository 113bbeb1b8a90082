/// <summary>
/// Counts bananas pulled in by the magnet. The profile's magnetBananasTotal event sets progress to
/// its total through updateAchievementCurrentValue. Each GRABBED_BANANAS_MAGNET stat during a run
/// adds its increase through incrementAchievementCurrentValue. Each event binds the
/// checkAchievement overload matching its delegate type.
/// </summary>
public class Magneto : BKAchievement
{
	public Magneto(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.magnetBananasTotal, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_BANANAS_MAGNET, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.magnetBananasTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_BANANAS_MAGNET, checkAchievement);
	}
}
