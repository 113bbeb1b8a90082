/*
 * A coconut obstacle that waits until the camera comes close, then plays a sound and falls under
 * gravity. When it touches a platform it snaps just above it and plays its crash sound and
 * animation. Update calls whatever onUpdate currently points to: startUpdate while waiting,
 * activedUpdate while falling, and nothing after landing.
 */
using UnityEngine;

public class beachCoco : Obstacle
{
	public const float COCONUT_GRAVITY = -21.6f;

	private delegate void UpdateDelegate( float dt );

	public SpriteAnimator _cocoSpriteAnimator;
	public AudioClip _fallSound;

	public float distanceToActivate = 8.5f;

	private Vector2 _position;
	private Vector2 _velocity;

	UpdateDelegate onUpdate;

	public override void onInit()
	{
		_position = new Vector2( _cachedTransform.position.x, _cachedTransform.position.y );
		_velocity = new Vector2( 0.0f, 0.0f );
		onUpdate = new UpdateDelegate( startUpdate );
	}

	void Update()
	{
		float dt = Globals.customDt;

		if (onUpdate != null)
		{
			onUpdate(dt);
		}
	}

	private void startUpdate( float dt )
	{
        // Speed is taken relative to the top speed, so faster runs trigger the fall earlier.
        float playerVelocity = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() / Constants.MAX_VELOCITY;
		// The threshold is cameraCenterX plus 8.5 times the speed ratio. It is then raised to at
		// least cameraRight, so the fall starts no later than when the coconut passes the right
		// edge.
		float distToActivate = Singleton<BKCamera>.Instance.cameraCenterX + distanceToActivate*playerVelocity;
        distToActivate = Mathf.Max(distToActivate, Singleton<BKCamera>.Instance.cameraRight);

		if (_position.x < distToActivate) 
		{
			Singleton<SoundManager>.Instance.playSound(_fallSound);
			// Switching the delegate means the sound plays only once.
			onUpdate = new UpdateDelegate( activedUpdate );
		}
	}

	private void activedUpdate( float dt )
	{
        // Gravity is integrated explicitly. After 0.5 s the y velocity is -21.6 * 0.5 = -10.8.
        _velocity.y += COCONUT_GRAVITY * dt;
		_position += _velocity*dt;
        _cachedTransform.position = _position;
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Platform" || other.tag == "GroundPlatform" ) 
		{
			float yMax = other.bounds.max.y;
			
			// disable the script
			_position.y = yMax + 1.14f;
            _cachedTransform.position = _position;
            onUpdate = null;

            // smoke
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.CoconutCrash);
			_cocoSpriteAnimator.Play(0, false, 0);
		}
	}
}
