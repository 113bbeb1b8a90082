/*
 * Mission won by using a power dash while GameStats reports fewer than 30 meters run.
 */
using UnityEngine;

public class StartWithPowerDash : Mission
{
    int count;

    public StartWithPowerDash(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {

    }
    
    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // The limit is checked at the moment of the dash, so a dash at 29 meters wins and one at
        // 30 does not.
        if (stat == Stats.USED_POWER_DASHES && GameStats.getMeters() < 30)
            MissionManager.winMission(_missionIndex);
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.USED_POWER_DASHES, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.USED_POWER_DASHES, this.valueChanged);
    }
}
