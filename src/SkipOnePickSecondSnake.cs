/*
 * Mission checked on each snake grab: it wins when the grab total passed in is 1 and exactly one
 * snake has been avoided.
 */
using UnityEngine;

public class SkipOnePickSecondSnake : Mission
{
    int status;

    public SkipOnePickSecondSnake(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // Example: avoiding one snake and then grabbing the next gives 1 and 1, which wins. With
        // the avoided count at 2, the check fails.
        if (GameStats.getValue(Stats.AVOIDED_SNAKES) == 1 && totalValue == 1)
            MissionManager.winMission(_missionIndex);
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.GRABBED_SNAKES, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.GRABBED_SNAKES, this.valueChanged);
    }
}
