/// <summary>
/// Listens only to JUMPS_ROPE_BOOST and passes the stat's running total, not its increase, to
/// updateAchievementCurrentValue, so progress follows the total reported for the current run.
/// </summary>
public class Tarzan : BKAchievement
{
	public Tarzan(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats type, int total, int increaseOrSetValue)
	{
		updateAchievementCurrentValue(total);
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.JUMPS_ROPE_BOOST, checkAchievement);
	}

	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.JUMPS_ROPE_BOOST, checkAchievement);
	}
}
