/// <summary>
/// Counts rainbow bananas eaten. The profile's rainbowBananaEatenTotal event hands its total to
/// updateAchievementCurrentValue. Each GRABBED_RAINBOW_BANANAS stat in a run hands only its
/// increase to incrementAchievementCurrentValue. The delegate type each register call expects
/// decides which checkAchievement overload it binds.
/// </summary>
public class PotOfGold : BKAchievement
{
	public PotOfGold(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.rainbowBananaEatenTotal, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_RAINBOW_BANANAS, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.rainbowBananaEatenTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_RAINBOW_BANANAS, checkAchievement);
	}
}
