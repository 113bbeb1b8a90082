/*
 * Mission won by colliding with a piranha, then a blowfish, then a squid, with no other listed
 * collision in between. status records how far along that sequence the run is, and the other
 * registered obstacle collisions send it back to the start.
 */
using UnityEngine;

public class RunIntoPiranhaBlowfishSquidOrder : Mission
{
    int status;
    bool colided;

    public RunIntoPiranhaBlowfishSquidOrder(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    /// <summary>
    /// A piranha always restarts the chain at 1, even from 2, so piranha, blowfish, piranha still
    /// needs another blowfish. A blowfish or squid out of order drops status to 0. Trace: piranha
    /// gives 1, blowfish gives 2, and squid gives 3, which wins; piranha followed by squid gives 0.
    /// </summary>
    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        switch (stat)
        {
            case Stats.COLLISION_WITH_PIRANA:
                status = 1;
                break;

            case Stats.COLLISION_WITH_BLOWFISH:
                if (status == 1)
                    status = 2;
                else
                    status = 0;
                break;

            case Stats.COLLISION_WITH_SQUID:
                if (status == 2)
                    status = 3;
                else
                    status = 0;
                break;

            case Stats.COLLISION_WITH_EEL:
            case Stats.COLLISION_WITH_JELLYFISH:
            case Stats.TURTLE_COLLISION_WITH_OBSTACLE:
                status = 0;
                break;
        }

        if (status == 3)
        {
            MissionManager.winMission(_missionIndex);
        }
    }

    public override void reset()
    {
        status = 0;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.COLLISION_WITH_PIRANA, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_BLOWFISH, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_SQUID, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_EEL, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_JELLYFISH, this.valueChanged);
        GameStats.registerEvent(Stats.TURTLE_COLLISION_WITH_OBSTACLE, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.COLLISION_WITH_PIRANA, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_BLOWFISH, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_SQUID, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_EEL, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_JELLYFISH, this.valueChanged);
        GameStats.unregisterEvent(Stats.TURTLE_COLLISION_WITH_OBSTACLE, this.valueChanged);
    }
}
