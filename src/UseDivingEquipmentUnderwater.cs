/*
 * Mission won on entering the underwater area while the equipped hat is the Diving Goggles.
 */
using UnityEngine;

public class UseDivingEquipmentUnderwater : Mission
{
    public UseDivingEquipmentUnderwater(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {

    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        // Only the hat worn at the moment of access counts. The null check covers having no hat;
        // putting the goggles on later does not win until the next underwater access.
        if (stat == Stats.ACCESS_UNDERWATER && Singleton<HatManager>.Instance.getCurrentHat() != null && Singleton<HatManager>.Instance.getCurrentHat().hatIndex == Hats.DivingGoggles)
        {
            MissionManager.winMission(_missionIndex);
        }
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, this.valueChanged);
    }
}
