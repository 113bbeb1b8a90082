/*
 * A balloon pickup bobs on a sine wave and drifts sideways while registered with CanopyManager.
 * The first time the player gets past it, it counts as avoided. When picked, it scatters ten
 * banana pickups, plays a particle effect and a sound, and returns to the pool. The total banana
 * value grows with the Snake shop level.
 */
using UnityEngine;

public class Balloon : Pickup
{
	private const int BANANA_NUMBER = 10;
	
	public float amplitude = 1, 
		horizontalVelocity;
	public int bananas = 30;

	public Vector2 frequencyRange;

	public GameObject _particles;
	public Vector2 _particleOffset;

	public FastSoundsManager.FastSounds soundId;

	float _frequency = 1, _timer;
	float _startHeight;

	bool avoided;

	public override void reset()
	{
		base.reset();

		_timer = 0.0f;
		avoided = false; 
	}

	public override void onInit() 
	{
		base.onInit();

		// The height is pinned to 0 before it is stored, so the bob is always centred on world y =
		// 0, whatever the spawn height.
		_position.y = 0;
		_startHeight = _position.y;
		horizontalVelocity = 0.0f;

		Singleton<CanopyManager>.Instance.addActiveBalloon(this);

		_frequency = Random.Range(frequencyRange.x, frequencyRange.y);
		// A random starting timer gives each balloon a random phase within its period.
		_timer = Random.Range(0.0f, _frequency);
	}

	public override void objectUpdate() 
	{
		if( !checkUpdate() )
		{
			return;
		}
		
		float customDeltaTime = Globals.customDt;

		_timer += customDeltaTime;
		_position.x += horizontalVelocity * customDeltaTime;
		// _frequency acts as the period in seconds. For example, with _frequency 2 and _timer 0.5
		// the sine is sin(pi/2) = 1, which puts the balloon a full amplitude above its start.
		_position.y = _startHeight + Mathf.Sin( Mathf.PI * 2.0f * _timer / _frequency ) * amplitude;

		_cachedTransform.position = _position;
		
		if (!avoided) {
			// The 0.8 offset (0.5 * 1.6) means the balloon counts as avoided only once the
			// character is 0.8 units past its position.
			float ballonX = _position.x + 0.5f * 1.6f;
			if (ballonX < Singleton<GameLogic>.Instance.mainChar.getPosition().x) {
				avoided = true;
				GameStats.addValue(Stats.AVOIDED_BALLOONS, 1);
			}
		}		
	}

	public override void onStore()
	{
		base.onStore();
		
		Singleton<CanopyManager>.Instance.removeActiveBalloon(this);
	}

	protected override void onPick()
	{
		int bananas = this.bananas;

		// Snake level 3 doubles the total and level 4 triples it. Any other level keeps the base
		// value.
		switch(Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Snake))
		{
			case 3:
				bananas *= 2;
			break;
			
			case 4:
				bananas *= 3;
			break;
		}

		for( int i = 0; i < BANANA_NUMBER; i+=1 )
		{
			float xValue = Random.Range(-1.0f,1.0f);
			float yValue = Random.Range(-1.0f,1.0f);

			// Each banana gets an equal integer share. For example, 30 gives 3 each, and level 3
			// turns that into 60 and 6 each. Any remainder, as in 35 / 10, is dropped.
			Singleton<ObjectManager>.Instance.onPickBanana( _cachedTransform.position  + new Vector3(xValue,yValue,0), bananas / BANANA_NUMBER , false );
		}

		if( _particles != null )
		{
			Vector3 particlePos = transform.position + new Vector3(_particleOffset.x, _particleOffset.y);
			Singleton<ParticleManager>.Instance.addParticle(_particles,particlePos);
		}

		Singleton<FastSoundsManager>.Instance.playFastSound(soundId);

		// The balloon leaves CanopyManager's active list both here and in onStore.
		StoreIntoPool();
		Singleton<CanopyManager>.Instance.removeActiveBalloon(this);

        // achievements and quests
        GameStats.addValue(Stats.COLLISION_WITH_BALLOON, 1);
	}
}
