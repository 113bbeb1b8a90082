/*
 * An underwater squid that starts moving once it is within a screen width ahead of the character.
 * It either swims right on a sine wave or spins around its spawn point in bursts, depending on
 * circleMovement. Update calls onUpdate, which reset points at startUpdate. A player hit either
 * releases the squid, when hitWaterSquid returns true, or sends it drifting ahead with ink in
 * deadUpdate until it is pooled after 3.33 s. Contact with the crocodile and the UnderWater
 * onTurtleEnd event also pool it.
 */
using System;
using UnityEngine;

public class Squid : BKObject
{
	private const float SQUID_FREQUENCY = 0.6f;

	private const float SQUID_DEATH_TIME = 3.33f;

	private const float SQUID_ANIM_LENGTH = 0.51f;

	private const float SQUID_ROTATION_LENGTH = 0.8f;

	public bool circleMovement;

	public Transform rotateTransform;

	public GameObject inkParticle;

	private Vector2 _position;

	private Vector2 _originalPosition;

	private Vector2 _velocity;

	private float _timer;

	private float _originalHeight;

	private bool _canHitPlayer = true;

	private float _angularVelocity;

	private float _currentAngle;

	private Squid.UpdateDelegate onUpdate;

	public override void reset()
	{
		base.reset();
		this._timer = 0f;
		this._velocity = new Vector2(0f, 0f);
		this._canHitPlayer = true;
		this.onUpdate = new Squid.UpdateDelegate(this.startUpdate);
		this._currentAngle = UnityEngine.Random.Range(0f, 360f);
		this._angularVelocity = 180f;
	}

	public override void onInit()
	{
		this._position = new Vector2(this._cachedTransform.position.x, this._cachedTransform.position.y);
		if (!this.circleMovement)
		{
			// A non-circling squid is placed 3.05 above ground level at the current y offset,
			// ignoring its spawn y.
			this._position.y = Singleton<GameLogic>.Instance.currentYoffset + Constants.GROUND_HEIGHT + 3.0500002f;
			this._cachedTransform.position = this._position;
		}
		this._originalHeight = this._position.y;
		this._originalPosition = this._position;
		UnderWater.onTurtleEnd += new UnderWater.simpleDelegate(this.onTurtleEnd);
	}

	private void Update()
	{
		float dt = Globals.customDt;
		this.onUpdate(dt);
	}

	private void startUpdate(float dt)
	{
		// Activates once the squid's x is less than the character's x plus one screen width.
		float activationX = Singleton<GameLogic>.Instance.mainChar.getPosition().x + Constants.SCREEN_WIDTH;
		if (this._position.x < activationX)
		{
			if (this.circleMovement)
			{
				// Starting the timer at 0.21 brings the first burst 0.30 s later, when it reaches
				// 0.51.
				this._timer = 0.21f;
				this.onUpdate = new Squid.UpdateDelegate(this.activedCircleUpdate);
			}
			else
			{
				this._velocity.Set(4.8f, 0f);
				this.onUpdate = new Squid.UpdateDelegate(this.activedNormalUpdate);
			}
		}
	}

	private void activedNormalUpdate(float dt)
	{
		this._timer += dt;
		float phase = this._timer / SQUID_FREQUENCY;
		// Amplitude is 2.59 and the period is 2π·0.6 ≈ 3.77 s.
		this._position.y = this._originalHeight + Mathf.Sin(phase) * 2.59f;
		// The tilt follows cos(phase), the slope of the bob, offset by -90 degrees.
		this.rotateTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan(Mathf.Cos(phase)) * Mathf.Rad2Deg - 90f));
		this._position += this._velocity * dt;
		this._cachedTransform.position = this._position;
	}

	private void activedCircleUpdate(float dt)
	{
		this._timer += dt;
		// Decays by 0.9 per 1/60 s, independent of frame rate. Over 0.51 s, 660 falls to about
		// 660·0.04 ≈ 26 degrees per second.
		this._angularVelocity *= Mathf.Pow(0.9f, 60f * dt);
		if (this._timer >= SQUID_ANIM_LENGTH)
		{
			this._timer = 0f;
			// Every 0.51 s the spin is kicked back to 660 degrees per second. The first cycle
			// starts from the 180 set in reset.
			this._angularVelocity = 660f;
		}
		this._currentAngle += this._angularVelocity * dt;
		// Orbits at radius 0.8 around the original position, and the sprite angle equals the orbit
		// angle.
		Vector2 offset = new Vector2(Mathf.Cos(Mathf.Deg2Rad * this._currentAngle), Mathf.Sin(Mathf.Deg2Rad * this._currentAngle)) * SQUID_ROTATION_LENGTH;
		this.rotateTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, this._currentAngle));
		this._position = this._originalPosition + offset;
		this._cachedTransform.position = this._position;
	}

	private void deadUpdate(float dt)
	{
		this._timer += dt;
		// Returned to the pool 3.33 s after the hit.
		if (this._timer >= SQUID_DEATH_TIME)
		{
			this.StoreIntoPool();
		}
		this._position += this._velocity * dt;
		this._cachedTransform.position = this._position;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// After a hit that does not release the squid, _canHitPlayer blocks further player hits.
		// The crocodile branch applies in either state.
		if (this._canHitPlayer && other.gameObject.CompareTag("Player"))
		{
			if (Singleton<GameLogic>.Instance.mainChar.hitWaterSquid(this._position))
			{
				Singleton<ParticleManager>.Instance.releaseSquid(this._position);
				this.StoreIntoPool();
			}
			else
			{
				this.onUpdate = new Squid.UpdateDelegate(this.deadUpdate);
				this._timer = 0f;
				this._canHitPlayer = false;
				this.rotateTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				// Drifts ahead at 1.3 times the character's desired velocity plus 1.2. A desired
				// velocity of 6 gives 9.
				this._velocity.Set(Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() * 1.3f + 1.2f, 0f);
				Singleton<ParticleManager>.Instance.addParticle(this.inkParticle, base.transform.position, null);
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SquidHit);
			}
		}
		else if (other.gameObject.CompareTag("Crocodile"))
		{
			Singleton<WaterCrocodile>.Instance.collideWithWaterEnemy();
			Singleton<ParticleManager>.Instance.releaseSquid(this._position);
			this.StoreIntoPool();
		}
	}

	private void onTurtleEnd()
	{
		float cameraCenterX = Singleton<BKCamera>.Instance.cameraTransform.position.x;
		float cameraExtendsX = Singleton<BKCamera>.Instance.cameraBounds.extents.x;
		float leftLimit = cameraCenterX - cameraExtendsX;
		float rightLimit = cameraCenterX + cameraExtendsX;
		// The release particle appears only while the squid is in the camera's horizontal bounds.
		// It is pooled and counted in every case.
		if (this._position.x > leftLimit && this._position.x < rightLimit)
		{
			Singleton<ParticleManager>.Instance.releaseSquid(this._position);
		}
		this.StoreIntoPool();
		GameStats.addValue(Stats.OBSTACLES_DESTROYED_BY_SONIC_BOOM, 1);
	}

	public override void onStore()
	{
		base.onStore();
		// Removes the handler that onInit subscribed, since delegate removal matches on method and
		// target.
		UnderWater.onTurtleEnd -= new UnderWater.simpleDelegate(this.onTurtleEnd);
	}

	private delegate void UpdateDelegate(float dt);
}
