/*
 * Mission that adds up beach distance only while the player is in the snake state, and wins once
 * the total reaches the target passed to the constructor.
 */
using UnityEngine;

public class StaySameRope : Mission
{
    /// <summary>
    /// Running total. Any beach distance update outside the snake state, or any rope change, sets
    /// it back to zero.
    /// </summary>
    int meters;

    public StaySameRope(Missions indexToSave, string text, MissionManager.Group group, string image, int meters, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, meters, Stats.NONE, rewardValue, isHeart)
    {

    }

    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {
        switch (stat)
        {
            case Stats.DISTANCE_BEACH:
                // Example with a target of 50: snake-state increments of 20, 20 and 10 reach 50
                // and win. A non-snake update after the first two drops the total to 0.
                if (Singleton<GameLogic>.Instance.mainChar.getPlayerState() != MainCharacter.PlayerState.Snake)
                    meters = 0;
                else
                    meters += increaseOrSetValue;
                break;
            case Stats.CANOPY_ROPE_CHANGED:
                meters = 0;
                break;
        }

        if (meters >= _valueToCompare)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        meters = 0;
    }

    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.DISTANCE_BEACH, this.valueChanged);
        GameStats.registerEvent(Stats.CANOPY_ROPE_CHANGED, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.DISTANCE_BEACH, this.valueChanged);
        GameStats.unregisterEvent(Stats.CANOPY_ROPE_CHANGED, this.valueChanged);
    }
}
