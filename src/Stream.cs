/*
 * A water stream trigger that the character can catch. While the player overlaps it, it plays its
 * sound and offers the stream through hitStream; when hitStream accepts, the collider is turned
 * off. If it goes back to the pool untouched while the underwater area is active, it resets that
 * area's stream counter and counts an avoided stream.
 */
using UnityEngine;

public class Stream : BKObject
{
	public AudioClip _streamSound;

	private bool _collided;

	public override void reset()
	{
		base.reset();
		GetComponent<BoxCollider2D>().enabled = true;
		this._collided = false;
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			// Marked as touched even when hitStream refuses, so onStore will not count it as
			// avoided. The sound is played on every stay frame until the stream is accepted.
			this._collided = true;
			Singleton<SoundManager>.Instance.playSound(this._streamSound, false);
			if (Singleton<GameLogic>.Instance.mainChar.hitStream(base.transform.position.x, base.transform.position.y))
			{
				GetComponent<BoxCollider2D>().enabled = false;
				GameStats.addValue(Stats.GRABBED_STREAMS, 1);
				// A stream caught while a piranha is active is counted separately.
				if (Singleton<GameLogic>.Instance.mainChar.hasPiranaActive())
				{
					GameStats.addValue(Stats.COLLISION_WITH_STREAMS_WITH_PIRANHA, 1);
				}
			}
		}
	}

	public override void onStore()
	{
		base.onStore();
		// Only streams never touched in the underwater area reset the counter.
		if (!this._collided && Singleton<GameLogic>.Instance.currentAreaType == eArea.UNDERWATER)
		{
			(Singleton<GameLogic>.Instance.activeArea as UnderWater).streamCounter = 0;
			GameStats.addValue(Stats.AVOIDED_STREAMS, 1);
		}
	}
}
