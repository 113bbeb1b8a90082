/*
 * Mission won once both a snake and a hog have been grabbed, in either order. Each grab sets its
 * own flag, which stays set until reset.
 */
using UnityEngine;

public class RideSnakeAndBoar : Mission
{
    bool snake;
    bool hog;

    public RideSnakeAndBoar(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        switch (stat)
        {
            case Stats.GRABBED_SNAKES:
                snake = true;
                break;
            case Stats.GRABBED_HOGS:
                hog = true;
                break;
        }

        // Repeated grabs of one animal never win on their own. For example, three snakes followed
        // by one hog wins on the hog.
        if (snake && hog)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        snake = false;
        hog = false;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_HOGS, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_HOGS, this.valueChanged);
    }
}
