using System.Collections.Generic;
using Prime31;

/// <summary>
/// The Android social back end: Google Play Games through Prime31's plugin. Progress comes in 0 to
/// 100 units and reaches the service in whole steps of the achievement; the part of a step not yet
/// sent waits until it makes one.
/// </summary>
public class BKAndroidSocialManager : BKSocialInterface
{
	private Dictionary<string, BKAchievementData> achievementData = new Dictionary<string, BKAchievementData>();
	// The steps the service holds for each achievement.
	private Dictionary<string, int> serviceSteps = new Dictionary<string, int>();
	private Dictionary<string, List<BKLeaderboardData>> friendScores = new Dictionary<string, List<BKLeaderboardData>>();
	private string loadingLeaderboard;

	public void init()
	{
		GPGManager.loadScoresSucceededEvent += loadScoresSucceeded;
		authenticate();
	}

	public void onDisable()
	{
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceeded;
	}

	public void authenticate()
	{
		PlayGameServices.authenticate();
	}

	public void login()
	{
		PlayGameServices.authenticate();
	}

	public bool isAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	public void publishScore(int score, string leaderboard)
	{
		if (isAuthenticated())
			PlayGameServices.submitScore(leaderboard, score);
	}

	public void showLeaderboards()
	{
		PlayGameServices.showLeaderboards();
	}

	public void showLeaderboard(string leaderboardName)
	{
		PlayGameServices.showLeaderboard(leaderboardName);
	}

	public void showAchievements()
	{
		PlayGameServices.showAchievements();
	}

	/// <summary>
	/// Null until the friends' scores have arrived, the first call asking the service for them;
	/// then sorted by ascending score.
	/// </summary>
	public List<BKLeaderboardData> getFriendScores(string leaderboard)
	{
		List<BKLeaderboardData> scores;
		if (friendScores.TryGetValue(leaderboard, out scores))
			return scores;

		if (isAuthenticated())
		{
			loadingLeaderboard = leaderboard;
			PlayGameServices.loadScoresForLeaderboard(leaderboard, GPGLeaderboardTimeScope.AllTime, true, false);
		}
		return null;
	}

	private void loadScoresSucceeded(List<GPGScore> scores)
	{
		List<BKLeaderboardData> result = new List<BKLeaderboardData>();
		for (int i = 0; i < scores.Count; i++)
		{
			BKLeaderboardData entry = new BKLeaderboardData();
			entry.name = scores[i].displayName;
			entry.score = scores[i].value;
			result.Add(entry);
		}
		result.Sort((a, b) => a.score.CompareTo(b.score));
		friendScores[loadingLeaderboard] = result;
	}

	/// <summary>
	/// What the service holds for the player; an achievement it has no record of is at 0 of 100
	/// steps.
	/// </summary>
	public BKAchievementData getAchievementData(string id)
	{
		BKAchievementData data;
		if (achievementData.TryGetValue(id, out data))
			return data;

		data = new BKAchievementData();
		data.id = id;
		data.type = BKAchievementType.INCREMENTABLE;
		serviceSteps[id] = 0;
		if (isAuthenticated())
		{
			foreach (GPGAchievementMetadata metadata in PlayGameServices.getAllAchievementMetadata())
			{
				if (metadata.achievementId == id)
				{
					data.numberOfSteps = metadata.numberOfSteps;
					data.setProgress(100.0 * metadata.completedSteps / metadata.numberOfSteps);
					serviceSteps[id] = metadata.completedSteps;
				}
			}
		}
		achievementData[id] = data;
		return data;
	}

	public bool unlockAchievement(string id)
	{
		return updateAchievementStatus(id, 100);
	}

	/// <summary>
	/// incrementValue is the new progress, 0 to 100. The service is sent the whole steps it adds to
	/// what the service holds, so a lower value sends nothing.
	/// </summary>
	public bool updateAchievementStatus(string id, double incrementValue)
	{
		if (!isAuthenticated() || incrementValue <= 0)
			return false;

		BKAchievementData data = getAchievementData(id);
		data.setProgress(incrementValue);
		int steps = (int)System.Math.Floor(incrementValue * data.numberOfSteps / 100 + 1e-9);
		if (steps > serviceSteps[id])
		{
			PlayGameServices.incrementAchievement(id, steps - serviceSteps[id]);
			serviceSteps[id] = steps;
		}
		return true;
	}

	public bool isAchievementComplete(string id)
	{
		return getAchievementData(id).getProgress() >= 100;
	}
}
