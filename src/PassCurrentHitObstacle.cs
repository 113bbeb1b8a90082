/*
 * Mission that moves status through a sequence of stream grabs and underwater obstacle hits, and
 * wins when status reaches 3.
 */
using UnityEngine;

public class PassCurrentHitObstacle : Mission
{
    int status;

    public PassCurrentHitObstacle(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
        : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }
    
    /// <summary>
    /// Trace: a stream grab takes 0 to 1, a hit takes 1 to 2, and a grab takes 2 to 3, which wins.
    /// A second hit while at 2 sends status back to 0. A grab at 1, or a hit at 0, changes nothing.
    /// </summary>
    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        if (stat == Stats.GRABBED_STREAMS && status == 0)
        {
            status = 1;
        }
        else if (stat == Stats.COLLISION_WITH_UNDERWATER_OBSTACLE && status == 1)
        {
            status = 2;
        }
        else if (stat == Stats.COLLISION_WITH_UNDERWATER_OBSTACLE && status >= 2)
        {
            status = 0;
        }
        else if (stat == Stats.GRABBED_STREAMS && status == 2)
        {
            status = 3;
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
        GameStats.registerEvent(Stats.GRABBED_STREAMS, this.valueChanged);
        GameStats.registerEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, this.valueChanged);
    }

    public override void unregisterEvents()
    {        
        GameStats.unregisterEvent(Stats.GRABBED_STREAMS, this.valueChanged);
        GameStats.unregisterEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, this.valueChanged);
    }
}
