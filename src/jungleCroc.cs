/*
 * A crocodile that snaps once per reset, when the character gets within playerDistance of it. The
 * snap triggers its animation and counts a stat. It also resets itself whenever the game switches
 * to the underwater or cave area.
 */
using UnityEngine;

public class jungleCroc : BKObject
{
    //active status
    private bool _active;
    public Animator animator;
    public float playerDistance = 1.2f;

    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps pooled crocodiles from reacting
        // while inactive.
        GameLogic.onSwitchArea += onSwitchArea;
    }

    void OnDisable()
    {
        GameLogic.onSwitchArea -= onSwitchArea;
    }

    void onSwitchArea(eArea area)
    {
        if( area == eArea.UNDERWATER || area == eArea.CAVE )
        {
            reset();
        }
    }
    // update the position
    void FixedUpdate()
    {
        if (_active)
        {
            // The snap fires when the character is within 1.2 units to the left of the crocodile,
            // or anywhere past it.
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x + playerDistance > _cachedTransform.position.x)
            {
                animator.SetTrigger(GameLogic.ActionHash);
                // Clearing _active limits it to one snap until the next reset.
                _active = false;
                GameStats.addValue(Stats.CROCK_SNAPS, 1);
            }
        }
    }

    public override void reset() 
	{
        // set the initial parameters
        base.reset();
		
		// set active
        _active = true;
		
		// reset the animator
		animator.SetTrigger(GameLogic.ResetHash);
    }
}
