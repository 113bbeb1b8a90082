/// <summary>
/// On each DEATH_TYPE event, completes if GameStats.getMeters() is below referenceValue, whatever
/// the death type. For example, with a reference of 50, dying at 30 meters completes it, while
/// dying at 50 does not.
/// </summary>
public class StupidMonkey : BKAchievement
{
	public StupidMonkey(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats stat, int total, int setOrIncreaseValue)
	{
		if (GameStats.getMeters() < referenceValue)
		{
			completeAchievement();
		}
	}

	public override void registerEvents()
    {
		GameStats.registerEvent(Stats.DEATH_TYPE, checkAchievement);
	}

	public override void unregisterEvents()
    {
		GameStats.unregisterEvent(Stats.DEATH_TYPE, checkAchievement);
	}
}
