/*
 * Mission won once the treetop, cave and underwater areas have each been accessed, in any order.
 * Each access event sets its own flag, and the flags stay set until reset clears them. The win
 * check runs after every event, so the last of the three areas reached triggers it.
 */
using UnityEngine;

public class ReachTreetopCaveUnderwater : Mission
{
    bool treetop;
    bool cave;
    bool underwater;

    public ReachTreetopCaveUnderwater(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        if (stat == Stats.ACCESS_TREETOP)
        {
            treetop = true;
        }

        if (stat == Stats.ACCESS_CAVE)
        {
            cave = true;
        }

        if (stat == Stats.ACCESS_UNDERWATER)
        {
            underwater = true;
        }

        // Example: cave, then treetop, then cave again, then underwater wins on the underwater
        // event; the repeated cave access changes nothing.
        if (treetop && cave && underwater)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        treetop = false;
        cave = false;
        underwater = false;
    }

    public override void registerEvents()
    {        
        GameStats.registerEvent(Stats.ACCESS_TREETOP, this.valueChanged);
        GameStats.registerEvent(Stats.ACCESS_CAVE, this.valueChanged);        
        GameStats.registerEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.ACCESS_TREETOP, this.valueChanged);
        GameStats.unregisterEvent(Stats.ACCESS_CAVE, this.valueChanged);        
        GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
    }
}
