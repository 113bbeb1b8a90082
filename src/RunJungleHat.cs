/*
 * Mission won when jungle distance reaches the target passed to the constructor while any hat is
 * equipped.
 */
using UnityEngine;

public class RunJungleHat : Mission
{
    int status;

    public RunJungleHat(Missions indexToSave, string text, MissionManager.Group group, string image, int distance, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, distance, Stats.NONE, rewardValue, isHeart)    
    {

    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // Only the presence of some hat is checked, not which one, and the distance comes from
        // GameStats rather than from totalValue.
        if (stat == Stats.DISTANCE_JUNGLE && Singleton<HatManager>.Instance.getCurrentHat() != null && GameStats.getValue(Stats.DISTANCE_JUNGLE) >= _valueToCompare)
        {
            MissionManager.winMission(_missionIndex);
        }
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.DISTANCE_JUNGLE, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.DISTANCE_JUNGLE, this.valueChanged);
    }
}
