/*
 * Mission won once six different power-up stats have each fired at least once: rainbow bananas,
 * birds, magnet, hogs, giraffe bounces and glide distance. Each stat sets its own flag, and the
 * flags stay set until reset clears them. The check after every event wins on whichever stat
 * completes the set.
 */
using UnityEngine;

public class UseAllPowerUps : Mission
{
    bool rainbow;
    bool bird;
    bool hog;
    bool magnet;
    bool giraffe;
    bool glide;

    public UseAllPowerUps(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false)
    : base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
    {
        reset();
    }

    /// <summary>
    /// The switch covers exactly the six registered stats, so each event sets one flag. A repeat of
    /// a stat already seen leaves the set unchanged.
    /// </summary>
    void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
    {        
        switch (stat)
        {
            case Stats.GRABBED_RAINBOW_BANANAS:
                rainbow = true;
                break;
            case Stats.GRABBED_BIRDS:
                bird = true;
                break;
            case Stats.GRABBED_MAGNET:
                magnet = true;
                break;
            case Stats.GRABBED_HOGS:
                hog = true;
                break;
            case Stats.BOUNCES_GIRAFFE:
                giraffe = true;
                break;
            case Stats.DISTANCE_GLIDE:
                glide = true;
                break;
        }

        // All six flags must be true. With five set, further events of those five kinds never win.
        if (rainbow && bird && hog && magnet && giraffe && glide)
            MissionManager.winMission(_missionIndex);
    }

    public override void reset()
    {
        rainbow = false;
        bird = false;
        hog = false;
        magnet = false;
        giraffe = false;
        glide = false;
    }

    /// <summary>
    /// Each flag can only become true through its own registration here, so dropping one of these
    /// calls would leave that flag false and the mission unwinnable.
    /// </summary>
    public override void registerEvents()
    {
        GameStats.registerEvent(Stats.GRABBED_RAINBOW_BANANAS, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_BIRDS, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_MAGNET, this.valueChanged);
        GameStats.registerEvent(Stats.GRABBED_HOGS, this.valueChanged);
        GameStats.registerEvent(Stats.BOUNCES_GIRAFFE, this.valueChanged);
        GameStats.registerEvent(Stats.DISTANCE_GLIDE, this.valueChanged);
    }

    public override void unregisterEvents()
    {
        GameStats.unregisterEvent(Stats.GRABBED_RAINBOW_BANANAS, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_BIRDS, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_MAGNET, this.valueChanged);
        GameStats.unregisterEvent(Stats.GRABBED_HOGS, this.valueChanged);
        GameStats.unregisterEvent(Stats.BOUNCES_GIRAFFE, this.valueChanged);
        GameStats.unregisterEvent(Stats.DISTANCE_GLIDE, this.valueChanged);
    }
}
