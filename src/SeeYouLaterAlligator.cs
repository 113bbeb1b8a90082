/// <summary>
/// Uses only the in-run stat. Each CROCK_SNAPS event adds its increase through
/// incrementAchievementCurrentValue, and no profile total is read to restore progress.
/// </summary>
public class SeeYouLaterAlligator : BKAchievement
{
	public SeeYouLaterAlligator(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats type, int total, int increaseOrSetValue)
	{
		incrementAchievementCurrentValue(increaseOrSetValue);
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.CROCK_SNAPS, checkAchievement);
	}

	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.CROCK_SNAPS, checkAchievement);
	}
}
