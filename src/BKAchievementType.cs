/// <summary>
/// Incrementable achievements report progress steps; unlockable ones report once, when complete.
/// </summary>
public enum BKAchievementType
{
	UNLOCKABLE,
	INCREMENTABLE
}
