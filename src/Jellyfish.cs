/*
 * Drives a pooled jellyfish that drifts right at 3.6 units per second. Once left of the camera's
 * right edge, it kicks vertically toward the main character every 0.66 s, and the kick decays
 * between turns. It is clamped to a vertical band of the underwater area. A Player or Crocodile
 * contact, or the onTurtleEnd event, returns it to the pool. The event subscription is added in
 * onInit and removed in onStore.
 */
using UnityEngine;

public class Jellyfish : BKObject {
	
	private Vector2 _position;
	
	private Vector2 _velocity;
	
	public AudioClip _sucking;
	private float _changeDirectionTimer;
	
	public override void reset() {
		base.reset();		
		_changeDirectionTimer = 0.0f;
		
		_velocity = new Vector2(0.6f * 6.0f, 0.0f);
	}
	
	public override void onInit() {			
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
		UnderWater.onTurtleEnd += onTurtleEnd;
	}
	
	void Update()
	{
		float dt = Globals.customDt;		
		// The countdown also runs off screen. Since reset zeroes it, the first on-screen frame
		// kicks at once.
		_changeDirectionTimer -= dt;
				
		float rightLimit = Singleton<BKCamera>.Instance.cameraRight;
		if (_position.x < rightLimit) {
			// Damping does not depend on frame rate: 0.94 per 1/60 s. At dt = 1/30 the factor is
			// 0.94² ≈ 0.884.
			_velocity.y *= Mathf.Pow(0.94f, 60.0f * dt);
			if (_changeDirectionTimer <= 0.0f) {
				// A player below the jellyfish gives −1, so the kick of 4.32 units per second
				// points toward them.
				float dirMultiplier = Singleton<GameLogic>.Instance.mainChar.transform.position.y < _position.y ? -1.0f : 1.0f;
				_velocity.y = dirMultiplier * 0.6f * 7.2f;
				_changeDirectionTimer = 0.66f;	
			}
		}
		
		_position += _velocity * dt;
		
		float SECTION_LIMIT_BOTTOM = Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER).AreaBottom - 0.25f + 0.71f;
		// The lower bound sits 0.1 under the band's bottom of AreaBottom + 0.46, and the top is
		// 5.87 above that bottom.
		_position.y = Mathf.Clamp(_position.y, SECTION_LIMIT_BOTTOM - 0.1f, SECTION_LIMIT_BOTTOM + 5.87f);
		
		_cachedTransform.position = _position;
	}
	
	private void OnTriggerEnter2D( Collider2D other ) {
		if( other.gameObject.CompareTag( "Player" ) ) {
			Singleton<GameLogic>.Instance.mainChar.hitWaterJellyFish(_position);
			// A crocodile contact releases particles instead of playing sounds. Both branches pool
			// the jellyfish.
			StoreIntoPool();
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.JellyFishHit);
			Singleton<SoundManager>.Instance.playSound(_sucking);		
		} else if( other.gameObject.CompareTag( "Crocodile" ) ) {
			Singleton<WaterCrocodile>.Instance.collideWithWaterEnemy();
			Singleton<ParticleManager>.Instance.releaseJellyfish(_position);
			StoreIntoPool();
		}
	}
	
	private void onTurtleEnd() {
		float cameraCenterX = Singleton<BKCamera>.Instance.cameraTransform.position.x;
		float cameraExtendsX = Singleton<BKCamera>.Instance.cameraBounds.extents.x;
		
		float leftLimit = cameraCenterX - cameraExtendsX;
		float rightLimit = cameraCenterX + cameraExtendsX;
		
		// Particles appear only inside the camera's horizontal span. Pooling and the stat happen
		// either way.
		if (_position.x > leftLimit && _position.x < rightLimit) {
			Singleton<ParticleManager>.Instance.releaseJellyfish(_position);			
		}
		StoreIntoPool();
		
		GameStats.addValue(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, 1);
	}
				
	public override void onStore () {
		base.onStore ();
		UnderWater.onTurtleEnd -= onTurtleEnd;
	}
}
