/*
 * Runs a piranha that leaps once the player is within 7.4 units and hangs at the top of its arc,
 * tilted 90°. It drops when the player passes and returns to the pool once below its start height.
 * While leaping, its sprite tilts with vertical speed, and a sound repeats every 0.4 s.
 */
using UnityEngine;

public class Piranha : Obstacle {
	private const float VELOCITY_MARGIN = 9.8f;
		
	private Vector2 _position;
	
	private Vector2 _velocity;
	
	private float _gravity;
	public AudioClip _pirahnaSound;
	private float _playSoundTime;
	
	private Transform _playerTransform;
	private Transform _cachedRotateTransform;
	
	private bool _waitingForPlayer = true;
	private float _startHeight;
	private bool _canFall;
	
	public override void reset() {
		base.reset();		
		_velocity = new Vector2(0.0f, 0.0f);
		_gravity = 0.0f;
		// Only the live sprite rotates, so liveSprite must be set before reset runs.
		_cachedRotateTransform = liveSprite.transform;
		_playSoundTime = 0.0f;
		
		_waitingForPlayer = true;
		_canFall = false;
		_playSoundTime = 0.0f;
		
		_cachedRotateTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
	}
	
	public override void onInit() {			
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
		_startHeight = _position.y;
		
	}
	
	protected override void onAwake() {
		// The player transform is cached once, so GameLogic's main character must exist when this
		// awakes.
		_playerTransform = Singleton<GameLogic>.Instance.mainChar.transform;
	}
	
	void Update()
	{
		float dt = Globals.customDt;		
				
		if ( _waitingForPlayer ) {
			if (_playerTransform.position.x + 7.4f > _position.x) {
				// Upward speed is random in [7.2, 22.56), under a gravity of −41.76.
				_velocity.y = Random.Range(0.6f * 12.0f, 22.56f);
				_waitingForPlayer = false;
				_gravity = -41.76f;
				_playSoundTime = 0.4f;
			}
		}
		
		if (_playSoundTime > 0.0f) {
			_playSoundTime -= Globals.customDt;
			if (_playSoundTime <= 0.0f) {
				Singleton<SoundManager>.Instance.playSound(_pirahnaSound);
				_playSoundTime = 0.4f;
			}
		}
		
		// At the apex, before the player passes, motion and gravity stop, and the fish holds at
		// 90°.
		if (_velocity.y < 0 && !_canFall ) {
			_cachedRotateTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));						
			_velocity.Set(0.0f, 0.0f);
			_gravity = 0.0f;
		} else {
			// Maps vertical speed clamped to ±9.8 onto [−1, 0]. A speed of 9.8 gives 0°, 0 gives
			// 90°, and −9.8 gives 180°.
			float value = (Mathf.Clamp(_velocity.y, -VELOCITY_MARGIN, VELOCITY_MARGIN) - VELOCITY_MARGIN) / (VELOCITY_MARGIN * 2.0f);
			_cachedRotateTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -180.0f * value));			
		}
		
		if (_playerTransform.position.x + 0.1f > _position.x) {			
			_canFall = true;
			// Once the player is 0.1 short of the piranha or past it, gravity becomes −28.8. This
			// can happen mid-leap, and then no apex hold occurs.
			_gravity = -0.6f * 48.0f;
		}
		
		// Before the leap the fish sits exactly at its start height, so only a drop below it
		// returns it to the pool.
		if (_startHeight > _position.y) {
			StoreIntoPool();	
		}
		
		_velocity.y += _gravity * dt;
		
		_position += _velocity * dt;
		
		_cachedTransform.position = _position;
	}
}
