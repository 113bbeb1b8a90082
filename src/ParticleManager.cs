/*
 * Holds particle prefabs and maps gameplay events to them. Each public method picks a prefab, and
 * sometimes a position, then calls addParticle. addParticle reads the prefab's BKParticle id and
 * asks ParticlePoolManager for a pooled instance with that id. The prefab objects referenced here
 * therefore serve only as sources of ids and default heights and are not spawned themselves.
 * Effects given a Transform are parented to it and placed in its local space; all others are
 * placed in world space.
 */
using UnityEngine;

public class ParticleManager : Singleton<ParticleManager>
{
    public GameObject rockParticles;
    public GameObject smallrockParticles;
    public GameObject woodParticles;


    public GameObject waterSplash;
    public GameObject waterSplashSmall;
    public GameObject jellyfish;
    public GameObject breakGroundJungle;
    public GameObject breakGroundBeach;
    public GameObject deadPiranha;
    public GameObject deadPiranhaForward;
    public GameObject deadCrab;
    public GameObject thorns;
    public GameObject turtleShell;
    public GameObject shockwave;
    public GameObject caveEntranceRocks;
    public GameObject squid;

    public GameObject normalBubbles;
    public GameObject fastFallBubbles;

    public GameObject hitParticle;

    public GameObject palmBananaParticle;

    public GameObject lavaSplashSmall;
    public GameObject lavaSplash;

    public GameObject bananaShower;
    
    /// <summary>
    /// Every type is shifted right by 20/46 (about 0.435) before spawning; only the prefab differs.
    /// PIG_ROCK uses small rocks, MINE_TRAIL uses wood, and every other type uses the regular rock
    /// particles.
    /// </summary>
    public void Explosion(Vector3 pos, BKType type)
    {
        switch (type)
        {
            case BKType.PIG_ROCK:
                pos.x += 20.0f/46;
                addParticle(smallrockParticles, pos);
                break;
            case BKType.MINE_TRAIL:
                pos.x += 20.0f/46;
                addParticle(woodParticles, pos);
                break;
            default:
                pos.x += 20.0f / 46;
                addParticle(rockParticles, pos);
                break;
        }
        
    }

    public void playWaterSplash()
    {
        // The x follows the main character, while the y comes from the waterSplash object's own
        // position, so that object fixes the splash height.
        Vector3 pos = new Vector3(Singleton<GameLogic>.Instance.mainCharTransform.position.x, waterSplash.transform.position.y);
        addParticle(waterSplash, pos);
    }

    public void playLavaSplash()
    {
        // As in playWaterSplash: x from the character, height from the lavaSplash object.
        Vector3 pos = new Vector3(Singleton<GameLogic>.Instance.mainCharTransform.position.x, lavaSplash.transform.position.y);
        addParticle(lavaSplash, pos);
    }

    public void playLavaSplashSmall(float posX)
    {
        // The caller supplies x; the height comes from the lavaSplashSmall object.
        Vector3 pos = new Vector3(posX, lavaSplashSmall.transform.position.y);
        addParticle(lavaSplashSmall, pos);
    }

    public void playWaterSplashSmall(float posX)
    {
        // The caller supplies x; the height comes from the waterSplashSmall object.
        Vector3 pos = new Vector3(posX, waterSplashSmall.transform.position.y);
        addParticle(waterSplashSmall, pos);
    }

    public void releaseJellyfish(Vector3 pos)
    {
        addParticle(jellyfish, pos);
    }

    public void releaseSquid(Vector3 pos)
    {
        addParticle(squid, pos);
    }

    public void explosionGround(Vector3 pos)
    {
        // Only jungle and beach have ground-break effects; in other areas nothing spawns.
        switch (Singleton<GameLogic>.Instance.currentAreaType)
        {
            case eArea.JUNGLE:
                addParticle(breakGroundJungle, pos);
                break;
            case eArea.BEACH:
                addParticle(breakGroundBeach, pos);
                break;
        }
    }

    public void addDeadPiranha(Vector3 pos)
    {
        addParticle(deadPiranha, pos);
    }

    public void addDeadPiranhaForward(Vector3 pos)
    {
        addParticle(deadPiranhaForward, pos);
    }

    public void addDeadCrab(Vector3 pos)
    {
        addParticle(deadCrab, pos);
    }

    public void addThorns(Vector3 pos)
    {
        addParticle(thorns, pos);
    }

    public void addTurtleShell(Vector3 pos)
    {
        addParticle(turtleShell, pos);
    }

    public void addShockwave(Vector3 pos)
    {
        addParticle(shockwave, pos);
    }

    public void addBananaShower(Vector3 pos)
    {
        addParticle(bananaShower, pos);
    }

    public void addCaveEntranceRocks(Vector3 pos)
    {
        addParticle(caveEntranceRocks, pos);
    }

    /// <summary>
    /// pos is local to player, so the bubbles follow it after spawning.
    /// </summary>
    public void addBubbles(Vector3 pos, Transform player)
    {
        addParticle(normalBubbles, pos, player);
    }

    public void addFastFallBubbles(Vector3 pos, Transform player)
    {
        addParticle(fastFallBubbles, pos, player);
    }

    public void addHitParticle(Vector3 pos, Transform player)
    {
        addParticle(hitParticle, pos, player);
    }

    /// <summary>
    /// Without a palm, the particle is spawned at pos in world space.
    /// </summary>
    public void addPalmBananaParticle(Vector3 pos, Transform palm = null)
    {
        addParticle(palmBananaParticle, pos, palm);
    }

    public void addParticle(GameObject particle, Vector3 pos, Transform trans = null)
    {
        // Returns after a warning, without spawning anything, when the prefab has no BKParticle.
        BKParticle bkp = particle.GetComponent<BKParticle>();
        if (bkp == null)
        {
            Debug.LogWarning("particle " + particle + "not added to the pool, or doesn't have BKParticle script");
            return;
        }
        // With a parent, pos is applied as localPosition after parenting. Without one, the
        // instance's current parent is left unchanged and pos is treated as world space.
        if (trans != null)
        {
            GameObject temp = ParticlePoolManager.Instance.spawn(bkp.bkParticleId);
            temp.transform.parent = trans;
            temp.transform.localPosition = pos;
        }
        else
        {
            GameObject temp = ParticlePoolManager.Instance.spawn(bkp.bkParticleId);
            temp.transform.position = pos;
        }

    }
}
