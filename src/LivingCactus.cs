/// <summary>
/// Counts blowfish hits from two sources. The profile's blowfishHit event passes its stored total
/// to updateAchievementCurrentValue. Each in-run COLLISION_WITH_BLOWFISH stat adds only its
/// increase through incrementAchievementCurrentValue. Registration and unregistration use the same
/// event and overload pairs.
/// </summary>
public class LivingCactus : BKAchievement
{
	public LivingCactus(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.blowfishHit, checkAchievement);
		GameStats.registerEvent(Stats.COLLISION_WITH_BLOWFISH, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.blowfishHit, checkAchievement);
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BLOWFISH, checkAchievement);
	}
}
