/*
 * A falling-rocket effect that moves sideways with the character after being enabled. Its
 * animation is started on request and its model is chosen by area. playCrashSound plays the crash
 * sound and stops the sideways movement.
 */
using UnityEngine;

public class RocketFall : MonoBehaviour
{
	public Animator _animator;
	public GameObject jungleRocket, beachRocket;
	
	Vector2 _position;
	bool _falling;

	void OnEnable()
	{
		// The starting position is captured on enable, and the drift is added from there.
		_position = transform.position;
		_falling = true;
	}
	
	// This method is called before rendering a frame
	void Update()
	{
		if( _falling )
		{
			// Only x changes here. Any vertical motion comes from elsewhere, such as the animator.
			_position.x += Singleton<GameLogic>.Instance.mainChar.horizontalVelocity * Globals.customDt;
			transform.position = _position;
		}
	}

	public void startRocketFall()
	{
		_animator.SetTrigger( GameLogic.ActionHash );
	}
	
	public void selectRocket( eArea area )
	{
        // For areas other than BEACH and JUNGLE, the models are left as they were.
        switch (area)
        {
            case eArea.BEACH:
                beachRocket.SetActive(true);
                jungleRocket.SetActive(false);
                break;
            case eArea.JUNGLE:
                jungleRocket.SetActive(true);
                beachRocket.SetActive(false);
                break;
        }	
	}

    public void playCrashSound()
    {
        // Once stopped, the rocket does not drift again until it is re-enabled.
        _falling = false;
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.RocketCrash);
    }
}
