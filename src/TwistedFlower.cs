/*
 * A bounce flower. When the player is falling inside its trigger, it snaps the player to the
 * collider's top, forces a jump, plays its animation and sound, and disables the collider, so it
 * bounces once per reset.
 */
using UnityEngine;

public class TwistedFlower : BKObject
{
	private const float FLOWER_HEIGHT = -2.6f;

	public Animator animator;

	public BoxCollider2D myCollider;

	private MainCharacter _mainChar;

	protected override void onAwake()
	{
		// Caches the main character for the falling check, so it must exist when this object
		// wakes.
		this._mainChar = Singleton<GameLogic>.Instance.mainChar;
	}

	public override void reset()
	{
		base.reset();
		this.myCollider.enabled = true;
	}

	public override void onInit()
	{
		// Places the flower at its local x and a fixed world height of -2.6, whatever its spawn
		// height.
		this._cachedTransform.position = new Vector3(this._cachedTransform.localPosition.x, FLOWER_HEIGHT);
	}

	private void onCollision(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Player") && this._mainChar.isFalling())
		{
			// A fast fall onto the flower also counts as a high bounce.
			if (Singleton<GameLogic>.Instance.mainChar.getMoveState() == MoveController.PlayerStates.FastFall)
			{
				GameStats.addValue(Stats.BOUNCES_FLOWER_HIGH, 1);
			}
			Singleton<GameLogic>.Instance.mainChar.forceMoveToHeight(this.myCollider.bounds.max.y);
			Singleton<GameLogic>.Instance.mainChar.forceJump(1.3f, 1.6f);
			GameStats.addValue(Stats.BOUNCES_FLOWER, 1);
			this.animator.SetTrigger(GameLogic.ActionHash);
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.FlowerBounce);
			this.myCollider.enabled = false;
		}
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		this.onCollision(collider);
	}

	private void OnTriggerStay2D(Collider2D collider)
	{
		// Checking on stay as well as on enter means a player who entered while rising still
		// bounces once they begin to fall.
		this.onCollision(collider);
	}
}
