/*
 * Counts beach bananas grabbed while the main character is in the FastFall move state, and wins
 * when that count reaches the target. The count lives in this instance and is cleared by reset.
 */
using UnityEngine;

public class CollectBananasSwipeDownBeach : Mission
{
	/// <summary>
	/// This instance's count of qualifying grabs. It is separate from any GameStats total.
	/// </summary>
	int ammount;

	//Constructor
	public CollectBananasSwipeDownBeach(Missions indexToSave, string text, MissionManager.Group group, string image, int bananas, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, bananas, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		ammount = 0;
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Grabs made in any other move state are ignored, but they still reach the threshold
		// check.
		if (Singleton<GameLogic>.Instance.mainChar.getMoveState() == MoveController.PlayerStates.FastFall)
		{
			ammount += increaseOrSetValue;
		}

		if(ammount >= _valueToCompare)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.GRABBED_BANANAS_BEACH, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.GRABBED_BANANAS_BEACH, new GameStats.StatEvent(valueChanged));
	}

}
