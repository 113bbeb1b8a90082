/*
 * A crab obstacle that rises out of the sand as the main character approaches, waits at the top,
 * and drops back once the character reaches it. Each frame, Update runs whatever handlers are
 * currently subscribed to onCrabUpdate. OnEnable adds checkDistance and checkIfAvoided, and each
 * phase swaps itself for the next: checkDistance hands over to updateJump, updateJump to
 * updateStay, updateStay to updateFall, and updateFall removes itself once the crab is back at its
 * resting height. onInit records that resting height, and reset restores the launch speed and
 * sprites before the next use.
 */
using UnityEngine;

public class CrabJump : Obstacle
{
	private const float VERTICAL_SPEED = 5.64f;

	private const float _horizontalSpeed = 0f;

	private const float _deltaVertical = -12f;

	private const float CRAB_JUMP_HIGH = 1.3f;

	public SpriteAnimator sandSpriteAnimator;

	public GameObject crabStatic;

	public GameObject crabJump;

	public AudioClip _CrabSound;

	private bool avoided;

	private float _verticalSpeed;

	private float _originalY;

	private Vector3 _originalSandPos;

	/// <summary>
	/// The phase chain. A phase runs only while it is subscribed. OnDisable clears the whole chain,
	/// so a re-enabled crab starts again from checkDistance.
	/// </summary>
	private event CrabJump.simpleDelegate onCrabUpdate;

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
		// At a start speed of 5.64 and gravity of -12, the crab would peak at about 5.64²/24 ≈
		// 1.325. The 1.3 height limit in updateJump therefore ends the rise just before the speed
		// reaches zero.
		this._verticalSpeed = VERTICAL_SPEED;
		this.avoided = false;
		// updateJump and updateFall pin this sprite to a world position, so its local offset is
		// put back to zero here.
		this.crabStatic.transform.localPosition = Vector3.zero;
	}

	public override void onInit()
	{
		// The resting height that both the jump limit and the landing check measure from.
		this._originalY = this._cachedTransform.position.y;
	}

	private void OnEnable()
	{
		this.onCrabUpdate += new CrabJump.simpleDelegate(this.checkDistance);
		this.onCrabUpdate += new CrabJump.simpleDelegate(this.checkIfAvoided);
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

	private void checkIfAvoided()
	{
		Vector3 position = Singleton<GameLogic>.Instance.mainCharTransform.position;
		if (!this.avoided)
		{
			// Counted once, on the first frame the character's x passes the crab. The avoided flag
			// blocks any further counting until reset.
			if (this._cachedTransform.position.x < position.x)
			{
				// Compares against a point 0.5 above the crab's origin: a character at or above it
				// counts as jumping over, otherwise as passing beneath.
				if (this._cachedTransform.position.y + 0.5f <= position.y)
				{
					GameStats.addValue(Stats.AVOIDED_OVER_JUMP_CRAB, 1);
				}
				else if (this._cachedTransform.position.y + 0.5f > position.y)
				{
					GameStats.addValue(Stats.AVOIDED_BELLOW_JUMP_CRAB, 1);
				}
				this.avoided = true;
			}
		}
	}

	private void checkDistance()
	{
		Vector3 position = Singleton<GameLogic>.Instance.mainCharTransform.position;
		// Fires when the crab is less than 5 units ahead of the character in x, and also once the
		// character is past it.
		if (this._cachedTransform.position.x - position.x < 5f)
		{
			this.crabJump.SetActive(true);
			Singleton<SoundManager>.Instance.playSound(this._CrabSound, false);
			this.sandSpriteAnimator.Play(0, false, 0);
			// Captures the sand position so the static sprite can be held there while the crab's
			// own transform moves.
			this._originalSandPos = this._cachedTransform.position;
			// Removing checkDistance means the jump is triggered only once per enable.
			this.onCrabUpdate -= new CrabJump.simpleDelegate(this.checkDistance);
			this.onCrabUpdate += new CrabJump.simpleDelegate(this.updateJump);
		}
	}

	private void updateJump()
	{
		this.updatePos();
		// Pins the static sprite at the captured sand position on every frame of the rise.
		this.crabStatic.transform.position = this._originalSandPos;
		// The rise ends on the height limit or when speed runs out. Speed is set to zero so that
		// updateFall starts from rest.
		if (this._cachedTransform.position.y - this._originalY > CRAB_JUMP_HIGH || this._verticalSpeed <= 0f)
		{
			this._verticalSpeed = 0f;
			this.onCrabUpdate -= new CrabJump.simpleDelegate(this.updateJump);
			this.onCrabUpdate += new CrabJump.simpleDelegate(this.updateStay);
		}
	}

	private void updateStay()
	{
		Vector3 position = Singleton<GameLogic>.Instance.mainCharTransform.position;
		// Waits at the top until the character is within 0.1 units of the crab in x, or has passed
		// it.
		if (this._cachedTransform.position.x - position.x < 0.1f)
		{
			this.onCrabUpdate -= new CrabJump.simpleDelegate(this.updateStay);
			this.onCrabUpdate += new CrabJump.simpleDelegate(this.updateFall);
		}
	}

	private void updateFall()
	{
		this.updatePos();
		this.crabStatic.transform.position = this._originalSandPos;
		// Stops as soon as the crab reaches or drops below _originalY. There is no snap, so the
		// crab can finish slightly below that height.
		if (this._cachedTransform.position.y <= this._originalY)
		{
			this.onCrabUpdate -= new CrabJump.simpleDelegate(this.updateFall);
		}
	}

	private void updatePos()
	{
		// Speed is updated before position, both scaled by Globals.customDt. Horizontal speed is
		// 0, so x never changes.
		this._verticalSpeed += _deltaVertical * Globals.customDt;
		Vector3 position = this._cachedTransform.position;
		position.y += this._verticalSpeed * Globals.customDt;
		position.x += _horizontalSpeed * Globals.customDt;
		this._cachedTransform.position = position;
	}

	private delegate void simpleDelegate();
}
