/// <summary>
/// One leaderboard entry: the player's name and score.
/// </summary>
public class BKLeaderboardData
{
	public string name;
	public long score;
}
