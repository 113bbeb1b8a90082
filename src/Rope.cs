/*
 * A swinging vine. reset hangs it at -45 degrees. hitSomething hands it to the main character and
 * disables the collider, so it is grabbed once per reset. jumpFromRope starts a swing whose
 * angular speed falls toward ±65 degrees and which reverses at ±60. setRopeAngle rotates the
 * transform and selects the matching animation frame.
 */
using UnityEngine;

public class Rope : Obstacle
{
	private const float ROPE_ANGLE_LIMIT = 65f;

	public Collider2D _collider;

	public SpriteAnimator spriteAnimatorRope;

	private bool _swinging;

	private float _currentAng;

	private float _direction = 1f;

	public override void reset()
	{
		base.reset();
		this._direction = 1f;
		this._swinging = false;
		this.setRopeAngle(-45f);
		this._collider.enabled = true;
	}

	private void Update()
	{
		float customDt = Globals.customDt;
		if (this._swinging)
		{
			// Speed scales with distance from the 65 degree limit. At 0 degrees the swing moves
			// 600 degrees per second; at 45 degrees it moves (20/65)·600 ≈ 185 degrees per second.
			float step = this._direction * ((ROPE_ANGLE_LIMIT - Mathf.Abs(this._currentAng)) / ROPE_ANGLE_LIMIT) * 600f * customDt;
			float nextAng = this._currentAng + step;
			// Reverses only near the end (60 degrees or more) and when the step is under 2
			// degrees, then clamps to exactly ±60. At 60 the speed is about 46 degrees per second,
			// so a 1/60 s step is about 0.77 degrees.
			if (Mathf.Abs(nextAng) >= 60f && Mathf.Abs(step) < 2f)
			{
				nextAng = this._direction * 60f;
				this._direction *= -1f;
			}
			this.setRopeAngle(nextAng);
		}
	}

	public float setRopeAngle(float newAng)
	{
		this._currentAng = newAng;
		base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, newAng));
		// Maps the angle to a frame position: -65 gives 0, 0 gives 0.5 and 65 gives 1.
		float framePos = newAng / 130f + 0.5f;
		this.spriteAnimatorRope.PlayFrameByPos(0, framePos);
		return framePos;
	}

	public void jumpFromRope()
	{
		// Every swing starts in the positive direction.
		this._direction = 1f;
		this._swinging = true;
	}

	public override void hitSomething(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			Singleton<GameLogic>.Instance.mainChar.PickRope(this);
			this._collider.enabled = false;
			GameStats.addValue(Stats.GRABBED_ROPES, 1);
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SwingVine);
		}
	}

	public Vector2 getPos()
	{
		Vector3 position = base.transform.position;
		return new Vector2(position.x, position.y);
	}
}
