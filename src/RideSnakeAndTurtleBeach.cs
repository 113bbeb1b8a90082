/*
 * Mission won once both a snake and a turtle have been grabbed, in either order. Each grab sets
 * its own flag, which stays set until reset.
 */
using UnityEngine;

public class RideSnakeAndTurtleBeach : Mission
{
    bool snake;
    bool turtle;

    public RideSnakeAndTurtleBeach(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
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
            case Stats.GRABBED_TURTLES:
                turtle = true;
                break;
        }

        // Repeated grabs of one animal never win on their own. For example, two turtles followed
        // by one snake wins on the snake.
        if (snake && turtle)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        snake = false;
        turtle = false;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_TURTLES, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.GRABBED_SNAKES, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_TURTLES, this.valueChanged);
    }
}
