/// <summary>
/// count holds sonic boom kills since the last turtle grab.
/// </summary>
public class SonicBoom : BKAchievement
{

	private int count;

	public SonicBoom(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(Stats type, int total, int increaseOrSetValue)
	{
		// Grabbing a turtle resets the streak. The achievement completes on the kill that brings
		// count to the reference value, so with a reference of 3 on the third kill.
		switch (type)
		{
			case (Stats.GRABBED_TURTLES):
				count = 0;
				break;
			case (Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM):
				if (count < referenceValue)
					count++;
				if (count >= referenceValue)
					completeAchievement();
				break;
		}
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, checkAchievement);
		GameStats.registerEvent(Stats.GRABBED_TURTLES, checkAchievement);
	}

	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, checkAchievement);
		GameStats.unregisterEvent(Stats.GRABBED_TURTLES, checkAchievement);
	}
}
