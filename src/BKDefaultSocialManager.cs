/*
 * Runs the social back end in memory: authentication is only a flag, the leaderboard and
 * achievement views only log, and friend scores come back as an empty list. Achievement records
 * are kept in a dictionary built by init and are created on first request, so init must run before
 * any achievement call. Reporting progress replaces the stored step count and forwards the change
 * to Prime31.PlayGameServices. Every public action first passes checkAuthentication, which sets
 * the flag on a failed check, so the next call goes through.
 */
using UnityEngine;
using System.Collections.Generic;

public class BKDefaultSocialManager : BKSocialInterface
{

    private bool DEBUG = false;

    /// <summary>
    /// Keyed by service id and filled lazily by getAchievementData; it stays null until init runs.
    /// </summary>
    private Dictionary<string, BKAchievementData> achievementData;
    private bool authenticated = false;


    public BKDefaultSocialManager()
    {
    }

	public void init()
	{
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: init.");

        this.achievementData = new Dictionary<string,BKAchievementData>();


		authenticate();
	}

	public void onDisable()
	{
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: disabled.");
        
    }


    public void showLeaderboards()
    {
        if (!this.checkAuthentication())
        {
            return;
        }

        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: showing leaderboards.");
    }

    public void showLeaderboard(string leaderboardName)
    {
        if (!this.checkAuthentication())
        {
            return;
        }

        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: showing leaderboard " + leaderboardName + ".");
    }

    public void publishScore(int score, string leaderboard)
	{
        if (!this.checkAuthentication())
        {
            return;
        }

        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: publishing score " + score + " on leaderboard " + leaderboard + ".");
    }

	/// <summary>
	/// Returns null when the check fails and an empty list otherwise; BKSocialManager treats null
	/// as "poll again later".
	/// </summary>
	public List<BKLeaderboardData> getFriendScores(string leaderboard)
	{
        if (!this.checkAuthentication())
        {
            return null;
        }

        List<BKLeaderboardData> result = new List<BKLeaderboardData>();

        return result;
    }

    /// <summary>
    /// Never returns null: a missing id gets a fresh INCREMENTABLE record of 0 out of 100 steps,
    /// which is stored before it is returned.
    /// </summary>
    public BKAchievementData getAchievementData(string id)
    {
        if (!this.achievementData.ContainsKey(id))
        {
            BKAchievementData data = new BKAchievementData();
            data.id = id;
            data.numberOfSteps = 100;
            data.completedSteps = 0;
            data.type = BKAchievementType.INCREMENTABLE;

            this.achievementData[id] = data;
        }

        return this.achievementData[id];
    }

    public bool unlockAchievement(string id)
    {
        // Unlocking reports a value of 100, which is the completion threshold that
        // isAchievementComplete and the UNLOCKABLE branch use.
        return this.updateAchievementStatus(id, 100);
    }

    public bool updateAchievementStatus(string id, double incrementValue)
    {

        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: reporting achievement " + id + " to increment " + incrementValue + ".");


        if (!this.checkAuthentication())
        {
            return false;
        }

        if (incrementValue <= 0)
        {
            if (DEBUG)
                Debug.Log("BKDefaultSocialManager: incrementValue cant be lower than 1.");
            return false;
        }

        BKAchievementData data = this.getAchievementData(id);

        if (data == null)
        {
            if (DEBUG)
                Debug.Log("BKDefaultSocialManager: Achievement data was null.");
            return false;
        }

        double oldIncrementValue = data.getProgress();
        // The new value replaces the old count, and the service receives only the difference. For
        // example, a stored 30 and a reported 45 send an increment of round(15) = 15 and leave 45
        // stored.
        data.completedSteps = incrementValue;
        double newIncrementValue = data.getProgress();

        switch (data.type)
        {

            case BKAchievementType.INCREMENTABLE:
                Prime31.PlayGameServices.incrementAchievement(data.id, (int)System.Math.Round((newIncrementValue - oldIncrementValue)));
                if (DEBUG)
                    Debug.Log("BKDefaultSocialManager: Achievement " + data.id + " new progress is set to " + newIncrementValue + ".");
                return true;

            case BKAchievementType.UNLOCKABLE:

                // An unlockable record only reaches the service once its value is 100 or more; a
                // lower value falls through and returns false.
                if (newIncrementValue >= 100)
                {
                    Prime31.PlayGameServices.unlockAchievement(data.id, true);
                    if (DEBUG)
                        Debug.Log("BKDefaultSocialManager: Achievement " + data.id + " new progress is set to " + newIncrementValue + ".");
                    return true;
                }
                break;

        }
        return false;
    }

    public void showAchievements()
    {
        if (!this.checkAuthentication())
        {
            return;
        }

        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: showing achievements.");
    }

    public bool isAchievementComplete(string id)
    {
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: isAchievementComplete. " + id);

        BKAchievementData achievementData = this.getAchievementData(id);

        // Asking about an unknown id creates its record, so the answer is false until progress
        // reaches 100.
        return achievementData.getProgress() >= 100;
    }

    public void login()
    {
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: login.");

        this.authenticated = true;
    }

    public void authenticate()
    {
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: authenticate.");
       
        this.authenticated = true;
    }

    private bool checkAuthentication()
    {
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: checkAuthentication " + this.authenticated);

        // When the flag is unset, this check fails but authenticate sets the flag, so the next
        // check succeeds.
        if (this.authenticated == true)
        {
            return true;
        }

        this.authenticate();
        return false;
    }

    public bool isAuthenticated()
    {
        if (DEBUG)
            Debug.Log("BKDefaultSocialManager: isAuthenticated " + this.authenticated);

        return this.authenticated;
    }
}
