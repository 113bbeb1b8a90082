/*
 * Runs a rock that waits until the camera comes close enough, scaled by the player's speed, then
 * falls with constant gravity. It stops when it lands on a platform. Update dispatches through
 * onUpdate: startUpdate, then activedUpdate, then null once landed.
 */
using UnityEngine;

public class FallingRock : Obstacle {
	
	/// <summary>
	/// Equals −10.8 units per second squared, added to vertical velocity each frame.
	/// </summary>
	public const float SPIKE_GRAVITY = -9.0f * 1.2f;	
	public AudioClip _fallSound;
	
	private Vector2 _position;
	private Vector2 _velocity;
	
	private delegate void UpdateDelegate(float dt);
	private UpdateDelegate onUpdate;
	
	private float distanceToActivate = 8.5f;

	
	public override void onInit() {			
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
		_velocity = new Vector2(0.6f * 0.0f, 0.0f);
		
		onUpdate = startUpdate;
	}
	
	void Update()
	{
		float dt = Globals.customDt;		
		if (onUpdate != null) {
			onUpdate(dt);
		}
	}
	
	private void startUpdate(float dt) {
		float mainCharHorizontalVelocity = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() / Constants.MAX_VELOCITY;

		// The trigger point moves further ahead at higher speed. At a speed ratio of 1 it is 8.5
		// right of camera center, and at 0.5 it is 4.25.
		float triggerX = Singleton<BKCamera>.Instance.cameraCenterX + distanceToActivate * mainCharHorizontalVelocity;
				
		if (_position.x < triggerX) {
			Singleton<SoundManager>.Instance.playSound(_fallSound);
			onUpdate = activedUpdate;
		}
	}
	
	private void activedUpdate(float dt) {		
		_velocity.y += SPIKE_GRAVITY * dt;
		
		_position += _velocity * dt;
		
		_cachedTransform.position = _position;
	}
	
	private void OnTriggerEnter2D( Collider2D other )
	{
		// The rock snaps onto the platform top plus 0.393. Clearing onUpdate freezes it there, and
		// later contacts snap it again.
		if(other.tag == "Platform" || other.tag == "GroundPlatform")
		{
			float yPos = other.bounds.max.y;
			_position.y = yPos + (0.6f * 0.655f);	
			_cachedTransform.position = _position;
			
			onUpdate = null;
			
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.BreakRock);
		}
	}
	
}
