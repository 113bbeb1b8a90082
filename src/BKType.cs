/// <summary>
/// Kind of a BKObject that ParticleManager.Explosion picks its particles by.
/// </summary>
public enum BKType
{
	NOT_USED,
	PIG_ROCK,
	MINE_TRAIL
}
