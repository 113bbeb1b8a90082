/*
 * Mission won by entering the underwater area and then reaching the jungle or dying, with no
 * distance update finding the character on the ground in between. Underwater access moves status
 * from 0 to 1, and a grounded distance update puts it back to 0.
 */
using UnityEngine;

public class NeverTouchGround : Mission
{
    /// <summary>
    /// 0 until underwater is entered, then 1 while no grounded distance update has arrived.
    /// </summary>
    int status;

    public NeverTouchGround(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // The branches are tested in this order. An underwater access while already at 1, or a
        // jungle access or death at 0, matches none of them and leaves status unchanged.
        if (stat == Stats.ACCESS_UNDERWATER && status == 0)
            status = 1;
        else
            if (((stat == Stats.ACCESS_JUNGLE) || (stat == Stats.DEATH_TYPE)) && status == 1)
            MissionManager.winMission(_missionIndex);
            else                
                if (stat == Stats.DISTANCE && Singleton<GameLogic>.Instance.mainChar.getMoveController().isOnGround())
                    status = 0;            
    }

    public override void reset()
    {
        status = 0;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
        GameStats.registerEvent(Stats.ACCESS_JUNGLE, this.valueChanged);
        GameStats.registerEvent(Stats.DEATH_TYPE, this.valueChanged);
        GameStats.registerEvent(Stats.DISTANCE, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
        GameStats.unregisterEvent(Stats.ACCESS_JUNGLE, this.valueChanged);
        GameStats.unregisterEvent(Stats.DEATH_TYPE, this.valueChanged);
        GameStats.unregisterEvent(Stats.DISTANCE, this.valueChanged);
    }
}
