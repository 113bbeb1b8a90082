/*
 * Moves an underwater hazard left at 5.4 units per second from the position captured on init.
 * Touching the player hurts it once, plays the shock sound and counts two stats, while every
 * crocodile contact is reported.
 */
using UnityEngine;

public class Eel : BKObject {
	
	private Vector2 _position;
	public AudioClip _electrocution;
	
	private Vector2 _velocity;
	
	private bool _playerHit;
	
	public override void onInit() {
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
		_velocity = new Vector2(0.9f * -6.0f, 0.0f);
		_playerHit = false;
	}
	
	void Update()
	{
		float dt = Globals.customDt;			
		
		_position += _velocity * dt;
		
		_cachedTransform.position = _position;
	}
	
	private void OnTriggerEnter2D( Collider2D other ) {
		// _playerHit is cleared only in onInit, so each spawn hits the player at most once. The
		// crocodile branch has no such guard.
		if( !_playerHit && other.gameObject.CompareTag( "Player" ) ) {
			Singleton<GameLogic>.Instance.mainChar.hitWaterEel();
			_playerHit = true;
			Singleton<SoundManager>.Instance.playSound(_electrocution);
			GameStats.addValue(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, 1);
			GameStats.addValue(Stats.COLLISION_WITH_EEL, 1);
		} else if( other.gameObject.CompareTag( "Crocodile" ) ) {
			Singleton<WaterCrocodile>.Instance.collideWithWaterEnemy();
		}
	}
}
