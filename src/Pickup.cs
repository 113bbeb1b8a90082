/*
 * The base for pickups. Every frame, checkPick compares the character's position with this
 * pickup's cached _position against a combined radius. The first time they overlap it sets _picked
 * and calls onPick. Subclasses must keep _position up to date for the check to follow them.
 */
using UnityEngine;

public class Pickup : BKObject 
{
	public SpriteRenderer spriteRenderer;

	public float collisionHeight = 0.0f;
	public float radius = 0.12f; 
	private float distToCheckSqr;
	
	protected MainCharacter _mainChar;
	
	protected Vector2 _position;
	
	protected bool _picked;

	void Start() 
	{		 
		_mainChar = Singleton<GameLogic>.Instance.mainChar;
		// The squared sum of the two radii is compared with sqrMagnitude, so no square root is
		// needed.
		distToCheckSqr = radius + Constants.GORRILA_PICKUP_RADIUS;
		distToCheckSqr *= distToCheckSqr;
	}

	public override void reset() 
	{
		base.reset();
		
		if( spriteRenderer != null )
		{
			spriteRenderer.enabled = true;	
		}
	}

	public override void onInit() 
	{
		_mainChar = Singleton<GameLogic>.Instance.mainChar;
		_position = new Vector2(_cachedTransform.position.x,_cachedTransform.position.y);
		_picked = false;
	}

	public virtual void objectUpdate() { }

	protected bool checkUpdate()
	{
		if(gameObject.activeInHierarchy)
		{
			checkPick();
			return true;
		}
		
		return false;
	}

	protected void checkPick() 
	{
		// Pickups to the right of the camera's right edge are not yet checked.
		if (_picked || _position.x > Singleton<BKCamera>.Instance.cameraRight)
		{
			return;
		}

		Vector2 vecDiff = _mainChar.getPosition() - _position;
		// The character's centre height, minus the pickup's own collision height, aligns the two
		// centres before the distance test.
		vecDiff.y += Constants.GORRILA_CENTER_HEIGHT - collisionHeight;
		
		if (vecDiff.sqrMagnitude <= distToCheckSqr)
		{
			// _picked is set before onPick, so onPick runs at most once per onInit even if it
			// returns early.
			_picked = true;

			onPick();
		}
	}

	protected virtual void onPick() 
	{
	}

	public override void onStore()
	{
		base.onStore();
	}

}
