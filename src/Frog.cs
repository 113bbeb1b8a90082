using UnityEngine;

/// <summary>
/// Frog hazard: bounces the player when hit and counts an avoided frog once the player passes
/// without touching it.
/// </summary>
public class Frog : Obstacle 
{	
	public BoxCollider2D myCollider;
	// frogs
	public GameObject idleFrog, pressFrog;
	
	// status
	bool collided, avoided;

	// Update is called once per frame
	void Update () {
		checkIfAvoided();
	}
	
	//--------------------------------------------------
	// GAME FLOW
	//-------------------------------------------------- 
	public override void reset() 
	{
		base.reset();
		collided = false;
		avoided = false;
		idleFrog.SetActive(true);
		pressFrog.SetActive(false);
	}
	
	//--------------------------------------------------
	// Custom Functions
	//--------------------------------------------------
	public void hitFrog() 
	{
		// A tackling player gets no bounce, but the frog still shows as pressed and is marked
		// collided below.
		if (!Singleton<GameLogic>.Instance.mainChar.isTackling()) 
		{
			var mainChar = Singleton<GameLogic>.Instance.mainChar;
			if (mainChar.getMoveState() == MoveController.PlayerStates.FastFall) {
				GameStats.addValue(Stats.BOUNCES_FROG_HIGH, 1);
			}
			
			// force the player to move to the position of the center of the collider
			mainChar.forceMoveToHeight(myCollider.bounds.center.y);
			
			var accelerationFactor = mainChar.forceJump(1f, 1.3f);
			
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.FrogBounce);
			GameStats.addValue(Stats.BOUNCES_FROG, 1);
			Singleton<ObjectManager>.Instance.jumpOnFrogBananas(accelerationFactor);
		}
		
		// show the pressed frog to signal the bounce
		idleFrog.SetActive(false);
		pressFrog.SetActive(true);

		// Setting collided stops checkIfAvoided from also counting this frog as avoided.
		collided = true;
	}
	
	void checkIfAvoided()
	{
		var mainCharPos = Singleton<GameLogic>.Instance.mainCharTransform.position;
		// The player must be one unit past the frog; the two flags make the stat count at most
		// once per reset.
		if( _cachedTransform.position.x + 1 < mainCharPos.x && !collided && !avoided) 
		{
			GameStats.addValue(Stats.AVOIDED_FROGS, 1);
			avoided = true;
		}
	}
}
