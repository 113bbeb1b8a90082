/// <summary>
/// One-shot achievement with a reference value of 1.0; status is never read here.
/// </summary>
public class LoseGround : BKAchievement
{

	private int status;

	public LoseGround(string outerID) : base(outerID, 1.0)
	{
	}

	private void checkAchievement(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Requires a water death and also a trip death state, so both signals must agree at death
		// time.
		if (totalValue == (int)MainCharacter.DeathType.Water && Singleton<GameLogic>.Instance.mainChar.getPlayerState() == MainCharacter.PlayerState.TripDeath)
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
