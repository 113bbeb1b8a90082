/// <summary>
/// Counts beach castles sunk. The profile's sinkedCastlesTotal event passes its stored total to
/// updateAchievementCurrentValue. Each COLLISION_WITH_BEACH_CASTLE stat during a run passes only
/// its increase to incrementAchievementCurrentValue. The delegate type each register call expects
/// picks the checkAchievement overload.
/// </summary>
public class SinkCastlesBeach2 : BKAchievement
{
	public SinkCastlesBeach2(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.sinkedCastlesTotal, checkAchievement);
		GameStats.registerEvent(Stats.COLLISION_WITH_BEACH_CASTLE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.sinkedCastlesTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BEACH_CASTLE, checkAchievement);
	}
}
