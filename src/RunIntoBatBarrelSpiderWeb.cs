/*
 * Mission won when the run's stats show at least one collision each with slow barrels, webs and
 * bats. No local state is kept: every collision event rereads all three counters from GameStats,
 * so the order of the collisions does not matter.
 */
using UnityEngine;

public class RunIntoBatBarrelSpiderWeb : Mission
{

    public RunIntoBatBarrelSpiderWeb(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        if ((stat == Stats.COLLISION_WITH_SLOWBARREL || stat == Stats.COLLISION_WITH_WEBS || stat == Stats.COLLISION_WITH_BATS))
        {
            int slowbarrel = GameStats.getValue(Stats.COLLISION_WITH_SLOWBARREL);
            int spiderweb = GameStats.getValue(Stats.COLLISION_WITH_WEBS);
            int bat = GameStats.getValue(Stats.COLLISION_WITH_BATS);
            // Example: counters of 2, 0 and 1 do not win, but a later web collision that makes
            // them 2, 1 and 1 does.
            if (slowbarrel > 0 && spiderweb > 0 && bat > 0)
            {
                MissionManager.winMission(_missionIndex);
            }
        }
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.COLLISION_WITH_SLOWBARREL, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_WEBS, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_BATS, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.COLLISION_WITH_SLOWBARREL, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_WEBS, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_BATS, this.valueChanged);
    }
}
