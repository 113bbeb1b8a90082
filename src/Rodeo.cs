/// <summary>
/// Counts boar rides. The profile's timesRodeBoar event sets progress from its total through
/// updateAchievementCurrentValue. Each in-run GRABBED_HOGS stat adds only its increase through
/// incrementAchievementCurrentValue. Register and unregister calls use identical event and overload
/// pairs.
/// </summary>
public class Rodeo : BKAchievement
{
	public Rodeo(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.timesRodeBoar, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_HOGS, checkAchievement);
	}

	public override void unregisterEvents()
    {
		ProfileManager.unregisterEvent(ProfileData.timesRodeBoar, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_HOGS, checkAchievement);
	}
}
