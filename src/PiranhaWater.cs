/*
 * A bobbing water piranha that comes in two kinds, chosen in reset by bkId. The ordinary kind bobs
 * in place and switches to its biting animation once the character comes within 5 units.
 * PIRANHA_FROM_BEHIND stays hidden with its collider off, appears at the camera's left edge, races
 * past the character, then slows and starts biting once it is 4 units ahead. Update calls the
 * current onUpdate; a start handler becomes an active handler once the piranha's x is left of the
 * camera's right edge. Contact with the player or the crocodile, or the UnderWater onTurtleEnd
 * event, sends it back to the pool.
 */
using System;
using UnityEngine;

public class PiranhaWater : BKObject
{
	public SpriteAnimator spriteAnimator;

	public GameObject model;

	public AudioClip _bitingGorilla;

	public BoxCollider2D _collider;

	private Vector2 _position;

	private Vector2 _velocity;

	private float _timer;

	private float _originalHeight;

	private float _frequency;

	private float _amplitude;

	private bool _inBackground = true;

	private bool _bitting;

	private float _decelerateTimer;

	/// <summary>
	/// The current per-frame handler. Update calls it without a null check, so reset must assign it
	/// before the first frame.
	/// </summary>
	private PiranhaWater.UpdateDelegate onUpdate;

	public override void reset()
	{
		base.reset();
		this._timer = 0f;
		this._velocity = new Vector2(0f, 0f);
		this.onUpdate = new PiranhaWater.UpdateDelegate(this.startDefaultUpdate);
		// The bob is y = base + sin(timer / frequency) * amplitude, so one period lasts
		// 2π·frequency seconds. For example, a frequency of 0.2 gives about 1.26 s.
		this._frequency = UnityEngine.Random.Range(0.16f, 0.28f);
		this._amplitude = UnityEngine.Random.Range(0.1f, 0.2f);
		// Starting the timer at a random point between 0 and 6·frequency (nearly a full period)
		// keeps piranhas from bobbing in step.
		this._timer = UnityEngine.Random.Range(0f, 6f * this._frequency);
		if (this.bkId == BKId.PIRANHA_FROM_BEHIND)
		{
			// Beyond 1000 meters, the from-behind kind bobs with a wider amplitude and a longer
			// period.
			if (GameStats.getMeters() > 1000f)
			{
				this._amplitude = UnityEngine.Random.Range(0.33f, 0.5f);
				this._frequency = UnityEngine.Random.Range(0.34f, 0.5f);
			}
			this.onUpdate = new PiranhaWater.UpdateDelegate(this.startBehindUpdate);
			// Stays hidden and harmless until startBehindUpdate shows it and activedBehindUpdate
			// turns its collider on.
			this._collider.enabled = false;
			this.model.SetActive(false);
			this._inBackground = true;
		}
		else
		{
			this._inBackground = false;
			this.spriteAnimator.Play(1, true, UnityEngine.Random.Range(0, 16));
		}
		this._bitting = false;
	}

	public override void onInit()
	{
		this._position = new Vector2(this._cachedTransform.position.x, this._cachedTransform.position.y);
		this._originalHeight = this._position.y;
		// Uses the _timer, _frequency and _amplitude chosen in reset, so the starting height
		// already matches the bob phase.
		float yOffset = Mathf.Sin(this._timer / this._frequency) * this._amplitude;
		this._position.y = this._originalHeight + yOffset;
		this._cachedTransform.position = this._position;
		// onStore undoes this subscription, and each reuse from the pool subscribes again here.
		UnderWater.onTurtleEnd += new UnderWater.simpleDelegate(this.onTurtleEnd);
	}

	private void Update()
	{
		float dt = Globals.customDt;
		this.onUpdate(dt);
	}

	private void startDefaultUpdate(float dt)
	{
		float cameraRight = Singleton<BKCamera>.Instance.cameraRight;
		if (this._position.x < cameraRight)
		{
			// From now on the ordinary piranha bobs and watches the character's distance every
			// frame.
			this.onUpdate = new PiranhaWater.UpdateDelegate(this.activedDefaultUpdate);
		}
	}

	private void startBehindUpdate(float dt)
	{
		float cameraRight = Singleton<BKCamera>.Instance.cameraRight;
		float cameraLeft = Singleton<BKCamera>.Instance.cameraLeft;
		if (this._position.x < cameraRight)
		{
			this.onUpdate = new PiranhaWater.UpdateDelegate(this.activedBehindUpdate);
			this.model.SetActive(true);
			// Snaps the piranha to the camera's left edge, so it always enters from behind the
			// character, whatever its spawn x.
			this._position.x = cameraLeft;
			this._cachedTransform.position = this._position;
			this.spriteAnimator.Play(0, true, UnityEngine.Random.Range(0, 10));
		}
	}

	private void activedDefaultUpdate(float dt)
	{
		this._timer += dt;
		float charX = Singleton<GameLogic>.Instance.mainChar.getPosition().x;
		// Switches to the biting animation only once, when the piranha is at most 5 units ahead of
		// the character, or behind it.
		if (!this._bitting && this._position.x - charX <= 5f)
		{
			this.spriteAnimator.Play(2, true, UnityEngine.Random.Range(0, 16));
			this._bitting = true;
		}
		float yOffset = Mathf.Sin(this._timer / this._frequency) * this._amplitude;
		this._position.y = this._originalHeight + yOffset;
		this._cachedTransform.position = this._position;
	}

	private void activedBehindUpdate(float dt)
	{
		this._timer += dt;
		if (!this._bitting)
		{
			float charX = Singleton<GameLogic>.Instance.mainChar.getPosition().x;
			// Chases at 2.4 faster than the character's desired velocity. With a desired velocity
			// of 6, that is 8.4.
			this._velocity.x = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() + 2.4f;
			if (this._position.x - charX > 4f)
			{
				this._bitting = true;
				// Once 4 units ahead, speed drops to the desired velocity minus 1.8 (4.2 in the
				// example). After 0.5 s it drops to minus 5.4 (0.6), so the character catches up
				// to it.
				this._velocity.x = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() - 1.8f;
				this._decelerateTimer = 0.5f;
				this._collider.enabled = true;
				this.spriteAnimator.Play(2, true, UnityEngine.Random.Range(0, 16));
				this._inBackground = false;
			}
		}
		else
		{
			this._decelerateTimer -= dt;
			if (this._decelerateTimer <= 0f)
			{
				this._velocity.x = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() - 5.4f;
			}
			else
			{
				this._velocity.x = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() - 1.8f;
			}
		}
		// The y velocity stays zero, so y follows the bob exactly while x advances by velocity.
		float yOffset = Mathf.Sin(this._timer / this._frequency) * this._amplitude;
		this._position.y = this._originalHeight + yOffset;
		this._position += this._velocity * dt;
		this._cachedTransform.position = this._position;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			// Reports the hit at the piranha's position, returns it to the pool, then plays the
			// hit and biting sounds.
			Singleton<GameLogic>.Instance.mainChar.hitWaterPiranha(this._position);
			this.StoreIntoPool();
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.UnderwaterPiranhaHit);
			Singleton<SoundManager>.Instance.playSound(this._bitingGorilla, false);
		}
		else if (other.gameObject.CompareTag("Crocodile"))
		{
			// Contact with the crocodile kills the piranha and leaves a dead-piranha particle
			// where it was.
			Singleton<WaterCrocodile>.Instance.collideWithWaterEnemy();
			Singleton<ParticleManager>.Instance.addDeadPiranha(this._position);
			this.StoreIntoPool();
		}
	}

	private void onTurtleEnd()
	{
		float cameraCenterX = Singleton<BKCamera>.Instance.cameraTransform.position.x;
		float cameraExtendsX = Singleton<BKCamera>.Instance.cameraBounds.extents.x;
		float leftLimit = cameraCenterX - cameraExtendsX;
		float rightLimit = cameraCenterX + cameraExtendsX;
		// The dead particle appears only when the piranha is inside the camera's horizontal bounds
		// and no longer hidden. It is pooled and counted in every case.
		if (this._position.x > leftLimit && this._position.x < rightLimit && !this._inBackground)
		{
			Singleton<ParticleManager>.Instance.addDeadPiranha(this._position);
		}
		this.StoreIntoPool();
		GameStats.addValue(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, 1);
	}

	public override void onStore()
	{
		base.onStore();
		// C# delegate removal matches on method and target, so this new delegate removes the one
		// added in onInit.
		UnderWater.onTurtleEnd -= new UnderWater.simpleDelegate(this.onTurtleEnd);
	}

	private delegate void UpdateDelegate(float dt);
}
