/*
 * Mission won when cave distance reaches the target passed to the constructor while the Mining
 * Helmet is the equipped hat.
 */
using UnityEngine;

public class RunCaveHat : Mission
{
    int status;

    public RunCaveHat(Missions indexToSave, string text, MissionManager.Group group, string image, int distance, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, distance, Stats.NONE, rewardValue, isHeart)    
    {

    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // The distance is read from GameStats rather than from totalValue. The null check comes
        // first so the hat index is never read when no hat is worn.
        if (stat == Stats.DISTANCE_CAVE && Singleton<HatManager>.Instance.getCurrentHat() != null && Singleton<HatManager>.Instance.getCurrentHat().hatIndex == Hats.MiningHelmet && GameStats.getValue(Stats.DISTANCE_CAVE) >= _valueToCompare)
        {
            MissionManager.winMission(_missionIndex);
        }
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.DISTANCE_CAVE, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.DISTANCE_CAVE, this.valueChanged);
    }
}
