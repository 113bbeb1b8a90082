/*
 * A log obstacle that rolls left. Once it is within distanceToActivate of the camera centre, it
 * spins, falls under gravity, lands on platforms through hitSomething, and keeps the camera
 * shaking and the rolling sound on. Before that, it drifts at its base velocity only when
 * _useLegacyMovement is set. It returns to the pool when it sinks below the level's y offset, and
 * the shake and sound are switched off on reset, on store and when it touches the player.
 */
using UnityEngine;

public class RollingLog : Obstacle
{
	private Vector2 _position;

	private Transform _cachedRotateTransform;

	private Vector2 _velocity;

	private float _gravity;

	public bool _rotate = true;

	public float _velX = -2.4f;

	public bool _useLegacyMovement = true;

	public float distanceToActivate = 5.52f;

	public override void reset()
	{
		base.reset();
		// Only the live sprite rotates, not the root that carries the position. liveSprite must be
		// set.
		this._cachedRotateTransform = this.liveSprite.transform;
		this._velocity = new Vector2(this._velX, 0f);
		this._gravity = -10.8f;
		// Switches off any shake and sound left over from a previous use.
		this.ToggleShakeBehavior(false);
	}

	public override void onInit()
	{
		this._position = new Vector2(this._cachedTransform.position.x, this._cachedTransform.position.y);
	}

	private void Update()
	{
		float customDt = Globals.customDt;
		// Worked example: with the camera centre at x 20, the log activates once its x drops below
		// 25.52.
		float activationX = Singleton<BKCamera>.Instance.cameraCenterX + this.distanceToActivate;
		if (this._position.x < activationX)
		{
			if (this._rotate)
			{
				// Spins at 180 degrees per second.
				this._cachedRotateTransform.Rotate(new Vector3(0f, 0f, 180f * customDt));
			}
			this._velocity.y += this._gravity * customDt;
			this._position += this._velocity * customDt;
			this._cachedTransform.position = this._position;
			// Called on every active frame, not only once.
			this.ToggleShakeBehavior(true);
		}
		else if (this._useLegacyMovement)
		{
			this._position += this._velocity * customDt;
			this._cachedTransform.position = this._position;
		}
		// Checked whether or not the log is active.
		if (this._position.y < Singleton<GameLogic>.Instance.currentYoffset)
		{
			this.StoreIntoPool();
			return;
		}
	}

	public override void hitSomething(Collider2D collider)
	{
		if (collider.gameObject.tag == "Platform" || collider.gameObject.tag == "GroundPlatform" || collider.gameObject.tag == "BreakablePlatform" || collider.gameObject.tag == "BreakableGroundPlatform")
		{
			BoxCollider2D boxCollider2D = base.GetComponent<BoxCollider2D>();
			// Lands only when the platform's top is less than 0.4 above the log's bottom. With a
			// top of 1.0, a bottom at 0.7 (difference 0.3) lands, while a bottom at 0.5
			// (difference 0.5) does not.
			if (collider.bounds.max.y - boxCollider2D.bounds.min.y < 0.4f)
			{
				// Places the centre at the platform top plus half the log's height, so the log's
				// bottom rests on the top.
				this.hitPlatform(collider.bounds.max.y + boxCollider2D.bounds.size.y * 0.5f);
			}
		}
		else if (collider.gameObject.tag == "Player")
		{
			this.ToggleShakeBehavior(false);
		}
	}

	private void hitPlatform(float height)
	{
		this._position.y = height;
		// Zeroing the vertical speed makes gravity build up again from rest.
		this._velocity.y = 0f;
	}

	private void ToggleShakeBehavior(bool enable)
	{
		// Logs flagged as crabs, and any paused game, leave the shake and sound untouched.
		if (this.isCrab || Singleton<GameLogic>.Instance.isPaused())
		{
			return;
		}
		if (enable)
		{
			Singleton<BKCamera>.Instance.doShake(0.5f, 0.133333f);
			Singleton<SoundManager>.Instance.ToggleRollingLogSound(true);
		}
		else
		{
			Singleton<BKCamera>.Instance.stopShake();
			Singleton<SoundManager>.Instance.ToggleRollingLogSound(false);
		}
	}

	public override void onStore()
	{
		base.onStore();
		this.ToggleShakeBehavior(false);
	}
}
