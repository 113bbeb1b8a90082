/*
 * An obstacle that, on contact, slows the player, plays a sound and records a stat. For the next
 * 0.83 s, once the player is ahead of it, it snaps to the player's x and moves toward the player's
 * y.
 */
using UnityEngine;

public class Bat : Obstacle
{
    public AudioClip _batHitSound;

    /// <summary>
    /// Seconds left in the follow phase; any value of 0 or below means it is inactive.
    /// </summary>
    float m_endingTime = -1.0f;

    #region Unity callbacks
    public override void reset()
    {
        base.reset();
        m_endingTime = -1.0f;
    }
    #endregion

    void Update()
    {
        if (m_endingTime > 0)
        {
            float deltaTime = Globals.customDt;
            m_endingTime -= deltaTime;
            Vector3 playerPos = Singleton<GameLogic>.Instance.mainCharTransform.position;
            if (transform.position.x < playerPos.x)
            {
                float newy = playerPos.y - transform.position.y;
                // Each frame closes 12·dt of the vertical gap; at dt 1/60 that is 20% of the gap.
                transform.position = new Vector3(playerPos.x, transform.position.y + newy * 12.0f * deltaTime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Every trigger contact is handled as a player hit.
        onPlayerHit();
    }

    public override void onPlayerHit(bool hasExtraLives = false)
    {
        //Disable the collider
        GetComponent<BoxCollider2D>().enabled = false;
        m_endingTime = 0.83f;

        Singleton<GameLogic>.Instance.mainChar.slowHit(Constants.BATS_SLOW_FACTOR);
        Singleton<SoundManager>.Instance.playSound(_batHitSound, false);
        GameStats.addValue(Stats.COLLISION_WITH_BATS, 1);
    }
}
