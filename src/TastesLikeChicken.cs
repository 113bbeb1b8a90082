/// <summary>
/// Counts crocodile bites. The profile's crocodileBite event passes its stored total to
/// updateAchievementCurrentValue. Each in-run CROCK_BITES stat adds only its increase through
/// incrementAchievementCurrentValue. The delegate type each event expects selects the matching
/// checkAchievement overload.
/// </summary>
public class TastesLikeChicken : BKAchievement
{
	public TastesLikeChicken(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.crocodileBite, checkAchievement);
		GameStats.registerEvent(Stats.CROCK_BITES, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.crocodileBite, checkAchievement);
		GameStats.unregisterEvent(Stats.CROCK_BITES, checkAchievement);
	}
}
