/// <summary>
/// Completes when the reported JUMPS_PLAYER total reaches referenceValue while
/// GameStats.getMeters() is at most 100. For example, with a reference of 5, a fifth jump at 80
/// meters completes it, but a fifth jump at 120 meters does not.
/// </summary>
public class JumpStarter : BKAchievement
{
	public JumpStarter(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats stat, int totalValue, int increaseOrSetValue)
	{
		if (totalValue >= referenceValue && GameStats.getMeters() <= 100) {
			completeAchievement();
		}
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.JUMPS_PLAYER, checkAchievement);
	}

	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.JUMPS_PLAYER, checkAchievement);
	}
}
