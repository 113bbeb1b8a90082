/*
 * Acts as the game's single entry point for social features. It also draws friends' best distances
 * as tabs in the level. On game start it creates the platform back end and starts the
 * achievements. Every frame, it either polls friend scores every few seconds until a list arrives,
 * or shows, moves and hides pooled tabs as the camera reaches each friend's score. The public
 * methods forward to the back end and map leaderboard names through Constants.getRealServiceID.
 * The show methods log in instead of showing when the player isn't authenticated.
 */
using UnityEngine;
using System.Collections.Generic;


public class BKSocialManager : Singleton<BKSocialManager>
{
    /// <summary>
    /// Stays null until initManager runs on game start, and every forwarding method below
    /// dereferences it.
    /// </summary>
    private BKSocialInterface activeSocialManager;

    /// <summary>
    /// Points to the next entry in currentScores to show. Entries are placed strictly in list
    /// order, one at most per frame.
    /// </summary>
    private int scoreTabCurrentIndex = 0;
    /// <summary>
    /// Its length caps how many friend tabs can be visible at once.
    /// </summary>
    public FriendTabElement[] friendScorePool;

    private List<BKLeaderboardData> currentScores;

    /// <summary>
    /// Counted in unscaled seconds, so polling keeps going while timeScale is 0.
    /// </summary>
    private float FRIEND_SCORE_WAIT = 5f;
    private float currentWait = 0f;

    private bool showIngameScoreTabs = false;

    private BKCamera cameraInstance;
    private MainCharacter mainCharacterInstance;

    private void OnEnable()
    {
        GameLogic.onGameStart += initManager;

        this.initSocialObjects();
    }

    private void OnDisable()
    {
        GameLogic.onGameStart -= initManager;

        if (this.activeSocialManager != null)
        {
            this.activeSocialManager.onDisable();
        }
    }
 

    private void Update ()
    {
        this.updateIngameSocialObjects();
 	}

    public void initManager()
    {
        this.activeSocialManager = new BKAndroidSocialManager();
        this.activeSocialManager.init();
        BKAchievement.initAchievements();

        this.cameraInstance = BKCamera.Instance;
        this.mainCharacterInstance = GameLogic.Instance.mainChar;

        // In-game tabs are only shown when the profile's tutorialEnabled value is 1.
        this.showIngameScoreTabs = ProfileManager.getData(ProfileData.tutorialEnabled) == 1;
    }

    public void initSocialObjects()
    {

        this.resetSocialElements();
    }

    public void resetSocialElements()
    {
        this.scoreTabCurrentIndex = 0;

        // Runs from OnEnable, before initManager, so friendScorePool must already be assigned.
        for (int i = 0; i < this.friendScorePool.Length; i++)
        {
            GameObject tab = this.friendScorePool[i].gameObject;

            if (tab.activeInHierarchy)
            {
                tab.SetActive(false);
            }
        }
    }

    public void setShowIngameScoreTabs(bool value)
    {
        this.showIngameScoreTabs = value;
    }

    public void updateIngameSocialObjects()
    {
        if (this.currentScores != null)
        {
            if (this.showIngameScoreTabs)
            {

                if (this.scoreTabCurrentIndex < this.currentScores.Count)
                {
                    // The camera's right edge, pushed out by half its bounds width and scaled by
                    // 100 to match the score-based tab positions.
                    float cameraRight = (cameraInstance.cameraRight + cameraInstance.cameraBounds.extents.x) * 100;

                    BKLeaderboardData currentTabData = this.currentScores[this.scoreTabCurrentIndex];

                    // calculate center of flag
                    float currentTabX = (currentTabData.score * Constants.PIXELS_TO_METERS * 2f);

                    // When no tab is free, the index stays put, so the same score is tried again
                    // next frame.
                    if (currentTabX < cameraRight)
                    {
                        FriendTabElement friendScore = this.getAvailableScoreTab();

                        if (friendScore != null)
                        {
                            friendScore.gameObject.SetActive(true);
                            friendScore.score = (int)currentTabData.score;
                            friendScore.playerNameLabel.text = currentTabData.name;
                            this.scoreTabCurrentIndex++;
                        }
                    }
                }

                for (int i = 0; i < this.friendScorePool.Length; i++)
                {
                    FriendTabElement friendScore = this.friendScorePool[i];

                    if (friendScore.gameObject.activeInHierarchy)
                    {
                        // locate pos
                        float characterX = mainCharacterInstance.getPosition().x * 100;
                        float currentTabX = friendScore.score * Constants.PIXELS_TO_METERS * 2f;
                        float distanceX = currentTabX - characterX;
                        
                        // Each tab's local x is 60% of its gap to the character. For example, a
                        // tab at 1000 with the character at 400 gives a gap of 600 and a local x
                        // of 360.
                        float targetX = distanceX * 0.6f;

                        // move it along  
                        UnityEngine.Vector3 temp = friendScore.gameObject.transform.localPosition;
                        friendScore.gameObject.transform.localPosition = new UnityEngine.Vector3(targetX, temp.y, temp.z);
                    }
                }
            }

            // remove not used
            float cameraLeft = cameraInstance.cameraLeft * 100;
            // This cleanup runs even when in-game tabs are hidden. It frees a tab once its score
            // position is more than 100 scaled units left of the camera, and getAvailableScoreTab
            // can then reuse it.
            for (int i = 0; i < this.friendScorePool.Length; i++)
            {
                FriendTabElement friendScore = this.friendScorePool[i];

                float friendX = friendScore.score * Constants.PIXELS_TO_METERS * 2f;

                // deactivate the parent
                if (friendScore.gameObject.activeInHierarchy && friendX < cameraLeft - 100)
                {
                    friendScore.gameObject.SetActive(false);
                } 
            }
        }
        else if (this.activeSocialManager != null)
        {
            // A null result (not authenticated) leaves currentScores null, so the next poll comes
            // after another full wait. Polling starts once the game start has chosen the back end.
            if (this.currentWait <= 0)
            {
                this.currentScores = this.activeSocialManager.getFriendScores(Constants.getRealServiceID(Constants.SERVICE_LEADERBOARD_DISTANCE_ID));
                this.currentWait = this.FRIEND_SCORE_WAIT;
            }
            else
            {
                this.currentWait -= Time.unscaledDeltaTime;
            }
        }
    }

    /// <summary>
    /// Returns the first inactive tab in pool order, or null when all of them are showing.
    /// </summary>
    private FriendTabElement getAvailableScoreTab()
    {
        for (int i = 0; i < this.friendScorePool.Length; i++)
        {
            FriendTabElement friendScore = this.friendScorePool[i];

            if (!friendScore.gameObject.activeInHierarchy)
            {
                return friendScore;
            }
        }

        return null;
    }

    public bool isAuthenticated()
    {
        return this.activeSocialManager.isAuthenticated();
    }

    public void authenticate()
    {
        this.activeSocialManager.authenticate();
    }


	public void publishScore(int score, string leaderboardName)
	{
        this.activeSocialManager.publishScore(score, Constants.getRealServiceID(leaderboardName));
	}

    /// <summary>
    /// When not authenticated, this only starts a login, and the caller must ask again to see the
    /// leaderboards.
    /// </summary>
    public void showLeaderboards()
    {
        if (this.isAuthenticated())
        {
            this.activeSocialManager.showLeaderboards();
        }
        else
        {
            this.login();
        }
    }

    public void showLeaderboard(string leaderboardName)
    {
        if (this.isAuthenticated())
        {
            this.activeSocialManager.showLeaderboard(Constants.getRealServiceID(leaderboardName));
        }
        else
        {
            this.login();
        }
    }

    public bool updateAchievementStatus(BKAchievement achievement, double currentValue)
    {
        return this.activeSocialManager.updateAchievementStatus(achievement.serviceID, currentValue);
    }

    public bool unlockAchievement(BKAchievement achievement)
    {
        return this.activeSocialManager.unlockAchievement(achievement.serviceID);
    }

    public void showAchievements()
    {
        if (this.isAuthenticated())
        {
            this.activeSocialManager.showAchievements();
        }
        else
        {
            this.login();
        }
    }

    public BKAchievementData getAchievementData(string id)
    {
        return this.activeSocialManager.getAchievementData(id);
    }

    /// <summary>
    /// Goes through the back end, which may create a record for an unknown id.
    /// </summary>
    public bool isAchievementComplete(string achievementID)
    {
        return this.activeSocialManager.isAchievementComplete(achievementID);
    }

    /// <summary>
    /// Reads the achievement's own data instead of asking the back end, with the same 100-step
    /// threshold.
    /// </summary>
    public bool isAchievementComplete(BKAchievement achievement)
    {
        return achievement.data.getProgress() >= 100;
    }

    public void login()
    {
        this.activeSocialManager.login();
    }
}
