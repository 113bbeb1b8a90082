/*
 * A crab that sits still until the character has passed it by more than 1 unit while above it,
 * then leaps up and forward, falls back, and shows its static sprite again. As in CrabJump, Update
 * runs the onCrabUpdate chain, where checkDistance hands over to updateJump, then to updateFall,
 * which unsubscribes itself. onPlayerHit clears the chain so that a crab which hit the player
 * stops moving at once.
 */
using UnityEngine;

public class CrabStatic : Obstacle
{
	private const float VERTICAL_SPEED = 5.64f;

	private const float _horizontalSpeed = 2.4f;

	private const float _deltaVertical = -12f;

	private const float CRAB_JUMP_HIGH = 1.3f;

	public GameObject crabStatic;

	public GameObject crabJump;

	public AudioClip _CrabSound;

	private float _verticalSpeed;

	private float _originalY;

	private event CrabStatic.simpleDelegate onCrabUpdate;

	public override void reset()
	{
		base.reset();
		if (this.liveSprite != null)
		{
			this.liveSprite.SetActive(true);
		}
		this.crabStatic.SetActive(true);
		this.crabJump.SetActive(false);
		this.collider2D.enabled = true;
		// Restores the launch speed. The rise uses the same 5.64 start speed and -12 gravity as
		// CrabJump.
		this._verticalSpeed = VERTICAL_SPEED;
	}

	public override void onInit()
	{
		this._originalY = this._cachedTransform.position.y;
	}

	private void OnEnable()
	{
		this.onCrabUpdate += new CrabStatic.simpleDelegate(this.checkDistance);
	}

	private void OnDisable()
	{
		this.onCrabUpdate = null;
	}

	private void Update()
	{
		if (this.onCrabUpdate != null)
		{
			this.onCrabUpdate();
		}
	}

	private void checkDistance()
	{
		Vector3 position = Singleton<GameLogic>.Instance.mainCharTransform.position;
		// Worked example: crab x of 10 and character x of 11.5 gives -1.5 < -1, which passes. The
		// character's y must then also exceed the crab's y + 0.5.
		if (this._cachedTransform.position.x - position.x < -1f)
		{
			if (this._cachedTransform.position.y + 0.5f < position.y)
			{
				this.crabStatic.SetActive(false);
				this.crabJump.SetActive(true);
				Singleton<SoundManager>.Instance.playSound(this._CrabSound, false);
				this.onCrabUpdate -= new CrabStatic.simpleDelegate(this.checkDistance);
				this.onCrabUpdate += new CrabStatic.simpleDelegate(this.updateJump);
			}
		}
	}

	private void updateJump()
	{
		this.updatePos();
		// The peak would be about 1.325, so the 1.3 limit normally ends the rise first. Zeroing
		// the speed makes the fall start from rest.
		if (this._cachedTransform.position.y - this._originalY > CRAB_JUMP_HIGH || this._verticalSpeed <= 0f)
		{
			this._verticalSpeed = 0f;
			this.onCrabUpdate -= new CrabStatic.simpleDelegate(this.updateJump);
			this.onCrabUpdate += new CrabStatic.simpleDelegate(this.updateFall);
		}
	}

	private void updateFall()
	{
		this.updatePos();
		// On landing, the static sprite comes back. No handler is left after this, so the crab
		// stays inert until it is re-enabled.
		if (this._cachedTransform.position.y <= this._originalY)
		{
			this.onCrabUpdate -= new CrabStatic.simpleDelegate(this.updateFall);
			this.crabStatic.SetActive(true);
			this.crabJump.SetActive(false);
		}
	}

	private void updatePos()
	{
		this._verticalSpeed += _deltaVertical * Globals.customDt;
		Vector3 position = this._cachedTransform.position;
		position.y += this._verticalSpeed * Globals.customDt;
		// Unlike CrabJump, x advances 2.4 units per second through both the rise and the fall.
		position.x += _horizontalSpeed * Globals.customDt;
		this._cachedTransform.position = position;
	}

	public override void onPlayerHit(bool hasExtraLives = false)
	{
		base.onPlayerHit(hasExtraLives);
		this.crabJump.SetActive(false);
		// Clearing the event stops any phase immediately. OnEnable adds checkDistance again on the
		// next enable.
		this.onCrabUpdate = null;
	}

	private delegate void simpleDelegate();
}
