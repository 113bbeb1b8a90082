/*
 * A giraffe that follows the player's x while it still has bounces. tryBounce uses up one bounce
 * by moving the player to ground height and forcing a jump.
 */
using UnityEngine;

public class Giraffe : BKObject
{
    public Animator _animator;
    public int bounces = 1;
    
    void Update()
    {
		if (bounces > 0)
		{
			var pos = _cachedTransform.position;
			pos.x = Singleton<GameLogic>.Instance.mainCharTransform.position.x;
    
			_cachedTransform.position = pos;
		}
    }

    /// <summary>
    /// Returns false without doing anything when no bounces are left; after that, Update stops
    /// moving the giraffe.
    /// </summary>
    public bool tryBounce()
    {
        if (bounces > 0)
        {
            // The player is first set to ground height plus the current y offset, so every bounce
            // starts from the same height.
            Singleton<GameLogic>.Instance.mainChar.forceMoveToHeight(Singleton<GameLogic>.Instance.currentYoffset + Constants.GROUND_HEIGHT);
            Singleton<GameLogic>.Instance.mainChar.forceJump(1.6f, 1.6f);
            _animator.SetTrigger(GameLogic.HitHash);
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.GiraffeBounce);
            --bounces;
            GameStats.addValue(Stats.BOUNCES_GIRAFFE, 1);

            return true;
        }

        return false;
    }
}
