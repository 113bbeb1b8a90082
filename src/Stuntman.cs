/// <summary>
/// Completes at once when either the profile's glidedDistanceBest or the in-run BEST_GLIDE_DISTANCE
/// reports a total at or above referenceValue; it records no partial progress. For example, with a
/// reference of 500, a total of 499 does nothing and 500 completes it.
/// </summary>
public class Stuntman : BKAchievement
{
	public Stuntman(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats stat, int total, int increaseOrSetValue)
	{
		if (total >= referenceValue)
		{
			completeAchievement();
		}
	}

	private void checkAchievement(ProfileData stat, int total, int increaseOrSetValue)
	{
		if (total >= referenceValue)
		{
			completeAchievement();
		}
	}


	public override void registerEvents()
	{
		ProfileManager.registerEvent(ProfileData.glidedDistanceBest, checkAchievement);
		GameStats.registerEvent(Stats.BEST_GLIDE_DISTANCE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.glidedDistanceBest, checkAchievement);
		GameStats.unregisterEvent(Stats.BEST_GLIDE_DISTANCE, checkAchievement);
	}
}
