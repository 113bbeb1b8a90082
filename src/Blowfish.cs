/*
 * Drives a pooled underwater fish that drifts right at a fixed speed, optionally bobbing on a sine
 * wave, and is clamped to a vertical band of the underwater area. Each frame Update calls
 * whichever handler onUpdate holds. activedUpdate runs while alive and starts the inflate
 * animation once the fish is at most 6 units ahead of the main character. A Player or Crocodile
 * contact, or the onTurtleEnd event, swaps to the dead model and to deadUpdate, which keeps it
 * drifting and returns it to the pool after 1.5 seconds. The event subscription is made in onInit
 * and removed in onStore.
 */
using UnityEngine;

public class Blowfish : BKObject {
	
	/// <summary>
	/// With y offset = sin(timer / 0.66) * 0.9, one full bob takes 2π·0.66 ≈ 4.15 seconds.
	/// </summary>
	private const float BLOWFISH_FREQUENCY = 0.66f;
		
	/// <summary>
	/// colors, idleModel, deadModel and spriteAnimator are read with the same currentColor index,
	/// so entry i of each belongs to color variant i.
	/// </summary>
	public GameObject[] colors;	
	public GameObject[] idleModel;
	public GameObject[] deadModel;
	public SpriteAnimator[] spriteAnimator;
	public bool useWavePattern;
	public bool wavePatternUp;
	public AudioClip _deadSound;
	
	private Vector2 _position;
	private Vector2 _velocity;
	
	private SpriteAnimator _spriteAnimator;
	
	private int currentColor = 0;
	
	private float _timer;
	
	private float _originalHeight;
	private bool inflating;
	
	private bool _inflated;
	private bool _dead;
	
	private delegate void UpdateDelegate(float dt);
	/// <summary>
	/// Holds the current behaviour: activedUpdate while alive, deadUpdate after death. Update skips
	/// frames while it is null.
	/// </summary>
	private UpdateDelegate onUpdate;
	
	public override void reset() {
		base.reset();		
		_timer = 0.0f;		
		
		_velocity = new Vector2(0.6f * 6.0f, 0.0f);
		
		// Objects are toggled only when the pick differs, so the old variant is hidden before the
		// new one is shown. On a repeat pick, _spriteAnimator keeps the value set in onAwake or an
		// earlier reset.
		int defaultColor = Random.Range(0, colors.Length);
		if (defaultColor != currentColor) {
			colors[currentColor].SetActive(false);
			currentColor = defaultColor;
			colors[currentColor].SetActive(true);
			_spriteAnimator = spriteAnimator[currentColor];
		}
		if (useWavePattern) {
			if (wavePatternUp) {
				// Starting the phase at 0.66π puts sin at zero but falling, so the fish first
				// moves down instead of up.
				_timer = 0.0f;	
			} else {
				_timer = BLOWFISH_FREQUENCY * Mathf.PI;
			}
		}
		
		_inflated = false;
		inflating = false;
		_dead = false;
		
		onUpdate = activedUpdate;
		
		idleModel[currentColor].SetActive(true);
		deadModel[currentColor].SetActive(false);
		
		// Integer Random.Range excludes its upper bound, so the third argument falls in 0..17 and
		// differs between fish.
		_spriteAnimator.Play(0, true, Random.Range(0, 18));
		
	}
	
	public override void onInit() {			
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
		// Captured once per spawn as the baseline that the wave oscillates around.
		_originalHeight = _position.y;	
		UnderWater.onTurtleEnd += onTurtleEnd;
	}
	
	protected override void onAwake() {
		currentColor = 0;
		_spriteAnimator = spriteAnimator[currentColor];
	}
	
	void Update()
	{
		float dt = Globals.customDt;		
		if (onUpdate != null) {
			onUpdate(dt);
		}
	}
	
	private void activedUpdate(float dt) {
		float posX = Singleton<GameLogic>.Instance.mainChar.getPosition().x;
		// Inflation runs idle → inflating → inflated. Clip 1 plays once, and when it stops, clip 2
		// loops. Example: player at x=10 and fish at 15.5 gives 5.5 ≤ 6, so inflation starts.
		if(!_inflated)
		{
			if(inflating)
			{
				if(!_spriteAnimator.playing)
				{
					_spriteAnimator.Play(2, true, Random.Range(0, 20));
					_inflated = true;
				}
			}
			else if(_position.x - posX <= 6.0f)
			{
				_spriteAnimator.Play(1, false, 0);
				inflating = true;
			}            
		}

		if (useWavePattern) {
			_timer += dt;
			// y is rebuilt from the baseline every frame, so the wave never drifts. The zero
			// vertical velocity adds nothing on the next line.
			_position.y = _originalHeight + Mathf.Sin(_timer / BLOWFISH_FREQUENCY) * 0.9f;
		}
		
		_position += _velocity * dt;

		// The band runs from AreaBottom + 0.46 to 5.87 above that. Example: AreaBottom −5 clamps y
		// to [−4.54, 1.33].
		float SECTION_LIMIT_BOTTOM = Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER).AreaBottom - 0.25f + 0.71f;		
		_position.y = Mathf.Clamp(_position.y, SECTION_LIMIT_BOTTOM, SECTION_LIMIT_BOTTOM + 5.87f);
		
		_cachedTransform.position = _position;
	}
	
	private void deadUpdate(float dt) {
		// The dead phase does no clamping. The timer was zeroed when death began, so pooling
		// happens just over 1.5 s later.
		_timer += dt;
		if (_timer > 1.5f) {
			StoreIntoPool();	
		}
		
		_position += _velocity * dt;
		_cachedTransform.position = _position;
	}
	
	private void OnTriggerEnter2D( Collider2D other ) {
		// The guard stops a dying fish from hitting again. Colliders without either tag leave
		// _dead false, so the block below is skipped.
		if (_dead) {
			return;	
		}
		if( other.gameObject.CompareTag( "Player" ) ) {
			Singleton<GameLogic>.Instance.mainChar.hitWaterBlowfish();
			Singleton<SoundManager>.Instance.playSound(_deadSound);
			_dead = true;				
		} else if( other.gameObject.CompareTag( "Crocodile" ) ) {
			Singleton<WaterCrocodile>.Instance.collideWithWaterEnemy();
			_dead = true;
			Singleton<SoundManager>.Instance.playSound(_deadSound);
		}
		
		if (_dead) {
			idleModel[currentColor].SetActive(false);
			deadModel[currentColor].SetActive(true);	
			onUpdate = deadUpdate;
			_timer = 0.0f;
		}
	}
	
	private void onTurtleEnd() {
		float cameraCenterX = Singleton<BKCamera>.Instance.cameraTransform.position.x;
		float cameraExtendsX = Singleton<BKCamera>.Instance.cameraBounds.extents.x;
			
		float leftLimit = cameraCenterX - cameraExtendsX;
		float rightLimit = cameraCenterX + cameraExtendsX;
		
		// A fish inside the camera's horizontal span dies visibly, and one outside is pooled at
		// once. Both count as destroyed by the sonic boom.
		if (_position.x > leftLimit && _position.x < rightLimit) {
			idleModel[currentColor].SetActive(false);
			deadModel[currentColor].SetActive(true);	
			onUpdate = deadUpdate;
			_timer = 0.0f;
			Singleton<SoundManager>.Instance.playSound(_deadSound);
		} else {
			StoreIntoPool();
		}
		GameStats.addValue(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, 1);
	}
	
	public override void onStore() {
		base.onStore();
		UnderWater.onTurtleEnd -= onTurtleEnd;
	}
}
