/*
 * Mission won once a snake, a hog and a turtle have each been grabbed, in any order. Each grab
 * sets its own flag, which stays set until reset.
 */
using UnityEngine;

public class RideSnakeBoarTurtle : Mission
{
    bool snake;
    bool hog;
    bool turtle;

    public RideSnakeBoarTurtle(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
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
            case Stats.GRABBED_TURTLES:
                turtle = true;
                break;
        }

        // The check runs after every grab, so the third distinct animal wins. For example, snake,
        // snake, hog does not win; a later turtle does.
        if (snake && hog && turtle)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        snake = false;
        hog = false;
        turtle = false;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_HOGS, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_TURTLES, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_HOGS, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_TURTLES, this.valueChanged);
    }
}
