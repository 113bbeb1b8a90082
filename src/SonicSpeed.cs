/// <summary>
/// One-shot: checked on each distance event, and completes once desired velocity reaches the top
/// speed.
/// </summary>
public class SonicSpeed : BKAchievement
{

	public SonicSpeed(string outerID) : base(outerID, 1.0)
	{
	}

	private void checkAchievement(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Reads the desired velocity, not the actual one, so it can complete before the runner
		// gets up to that speed.
		if (Singleton<GameLogic>.Instance.mainChar.getMoveController().getDesiredVelocity() >= Constants.MAX_VELOCITY)
		{
			completeAchievement();
		}
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.DISTANCE, checkAchievement);
	}

	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.DISTANCE, checkAchievement);
	}
}
