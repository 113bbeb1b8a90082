/*
 * Mission won once a power dash has been used in each of the cave, jungle and treetop areas. Flags
 * set by earlier dashes stay set until reset.
 */
using UnityEngine;

public class PowerDashInAllAreas : Mission
{
    bool treetop;
    bool cave;
    bool jungle;

    public PowerDashInAllAreas(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        if (stat == Stats.USED_POWER_DASHES)
        {
            // The area is read from GameLogic at the moment the stat fires. Dashes in any other
            // area type set no flag.
            switch (Singleton<GameLogic>.Instance.currentAreaType)
            {
                case  eArea.CAVE:
                    cave = true;
                    break;
                case  eArea.JUNGLE:
                    jungle = true;
                    break;
                case  eArea.TREE_TOP:
                    treetop = true;
                    break;
            }
        }

        // This is checked after every event, so the win fires on the dash that sets the last
        // missing flag.
        if (treetop && cave && jungle)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        treetop = false;
        cave = false;
        jungle = false;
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
