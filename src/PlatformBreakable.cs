/*
 * A platform that drops away once the character stands close to it. updateBreakable is called from
 * outside each frame. It arms a 0.14 s timer when the character touches a platform within 0.25
 * units of this piece's start position. After that, the piece falls under gravity until it sinks
 * below the level's y offset plus 0.3. There it plays a lava splash in the cave area or a water
 * splash elsewhere, hides its renderer, and stops updating.
 */
using UnityEngine;

public class PlatformBreakable : Platform
{
	private const float FALL_START_TIME = 0.14f;

	private const float DISTANCE_TO_FALL = 0.0625f;

	private bool _canFall;

	private bool _update;

	private float _fallTimer;

	private Vector2 _initialPosition;

	private Vector2 _localPosition;

	private Vector2 _velocity;

	private float _gravity;

	private float _outsideHeight;

	private SpriteRenderer _renderer;

	private MainCharacter _mainChar;

	public override void reset()
	{
		base.reset();
		this._canFall = false;
		this._velocity = new Vector2(0f, 0f);
		this._gravity = Constants.WORLD_GRAVITY;
		// The renderer is looked up on every reset and re-enabled, because a fall leaves it
		// hidden.
		this._renderer = base.GetComponent<SpriteRenderer>();
		this._renderer.enabled = true;
		this._mainChar = Singleton<GameLogic>.Instance.mainChar;
		this._update = true;
	}

	public override void onInit()
	{
		// Motion is applied to the local position. The world position is kept for the proximity
		// and camera checks.
		this._localPosition = base.transform.localPosition;
		this._initialPosition = base.transform.position;
	}

	public void updateBreakable()
	{
		if (!this._update)
		{
			return;
		}
		if (!this._canFall)
		{
			// Checked only once the start position is left of the camera's right edge and the
			// character is touching a platform.
			if (this._initialPosition.x < Singleton<BKCamera>.Instance.cameraRight && this._mainChar.isTouchingPlatform())
			{
				Vector2 offset = this._mainChar.getPosition() - this._initialPosition;
				// The squared distance 0.0625 means a radius of 0.25. For example, an offset of
				// (0.2, 0.1) gives 0.05, which arms the fall.
				if (offset.sqrMagnitude <= DISTANCE_TO_FALL)
				{
					this._canFall = true;
					this._fallTimer = FALL_START_TIME;
				}
			}
		}
		else
		{
			float customDt = Globals.customDt;
			this._fallTimer -= customDt;
			if (this._fallTimer <= 0f)
			{
				// Gravity comes from Constants.WORLD_GRAVITY. Velocity is updated before position
				// on every frame after the delay.
				this._velocity.y += this._gravity * customDt;
				this._localPosition += this._velocity * customDt;
				this._cachedTransform.localPosition = this._localPosition;
				if (this._cachedTransform.position.y < Singleton<GameLogic>.Instance.currentYoffset + 0.3f)
				{
					// Turning _update off ends all further work for this piece until reset.
					this._update = false;
					if (Singleton<GameLogic>.Instance.activeArea.type == eArea.CAVE)
					{
						Singleton<ParticleManager>.Instance.playLavaSplashSmall(base.transform.position.x);
						Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ObjectFallLava);
					}
					else
					{
						Singleton<ParticleManager>.Instance.playWaterSplashSmall(base.transform.position.x);
						Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ObjectFallWater);
					}
					this._renderer.enabled = false;
				}
			}
		}
	}

	public override void onStore()
	{
		base.onStore();
		// Stops a pooled piece from updating.
		this._update = false;
	}
}
