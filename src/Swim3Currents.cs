/*
 * Mission won after three stream grabs with no avoided stream in between; an avoided stream resets
 * the count.
 */
using UnityEngine;

public class Swim3Currents : Mission
{
    int count;

    public Swim3Currents(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // Trace: grab, grab, avoid, grab, grab, grab moves count through 1, 2, 0, 1, 2, 3, winning
        // on the last grab.
        if (stat == Stats.AVOIDED_STREAMS)
            count = 0;
        if (stat == Stats.GRABBED_STREAMS)
            count++;

        if (count >= 3)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        count = 0;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.AVOIDED_STREAMS, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_STREAMS, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.AVOIDED_STREAMS, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_STREAMS, this.valueChanged);
    }
}
