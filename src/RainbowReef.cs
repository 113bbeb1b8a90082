/// <summary>
/// Counts rainbow bananas grabbed underwater. The profile's underwaterRainbowBanana event sets
/// progress from its stored total through updateAchievementCurrentValue. Each
/// GRABBED_RAINBOW_BANANAS_UNDERWATER stat in a run adds just its increase through
/// incrementAchievementCurrentValue. unregisterEvents detaches the same two event and overload
/// pairs.
/// </summary>
public class RainbowReef : BKAchievement
{
	public RainbowReef(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.underwaterRainbowBanana, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_RAINBOW_BANANAS_UNDERWATER, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.underwaterRainbowBanana, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_RAINBOW_BANANAS_UNDERWATER, checkAchievement);
	}
}
