/// <summary>
/// Counts crabs passed underneath. The profile's downPassedCrabsTotal event hands its stored total
/// to updateAchievementCurrentValue. Each AVOIDED_BELLOW_JUMP_CRAB stat during a run hands only its
/// increase to incrementAchievementCurrentValue. Each registration binds the checkAchievement
/// overload matching its delegate type.
/// </summary>
public class RunUnderCrabsBeach : BKAchievement
{
	public RunUnderCrabsBeach(string outerID, int referenceValue) : base(outerID, referenceValue)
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
		ProfileManager.registerEvent(ProfileData.downPassedCrabsTotal, checkAchievement);
		GameStats.registerEvent(Stats.AVOIDED_BELLOW_JUMP_CRAB, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.downPassedCrabsTotal, checkAchievement);
		GameStats.unregisterEvent(Stats.AVOIDED_BELLOW_JUMP_CRAB, checkAchievement);
	}
}
