using System.Collections.Generic;

/// <summary>
/// A social back end: sign-in, leaderboards and achievements. Progress is in 0 to 100 units.
/// </summary>
public interface BKSocialInterface
{
	void init();
	void onDisable();
	void authenticate();
	void login();
	bool isAuthenticated();
	void publishScore(int score, string leaderboard);
	void showLeaderboards();
	void showLeaderboard(string leaderboardName);
	List<BKLeaderboardData> getFriendScores(string leaderboard);
	BKAchievementData getAchievementData(string id);
	bool unlockAchievement(string id);
	bool updateAchievementStatus(string id, double incrementValue);
	void showAchievements();
	bool isAchievementComplete(string id);
}
