/*
 * Counts crab collisions made while the main character is tackling, and wins once that count
 * reaches the target value. The count is kept in this instance and cleared by reset.
 */
using UnityEngine;

public class HitCrabsDash : Mission
{
	private int count;

	///////////////////////////////////////////////////////////
	//Constructor
	public HitCrabsDash(Missions indexToSave, string text, MissionManager.Group group, string image, int value, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, value, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// The move state is sampled when the crab event arrives. Collisions in other states add
		// nothing.
		if (Singleton<GameLogic>.Instance.mainChar.getMoveState() == MoveController.PlayerStates.Tackle)
		{
			count += increaseOrSetValue;
		}

		// Checked after every crab event, whether or not it added to the count.
		if(count >= _valueToCompare)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		count = 0;
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.COLLISION_WITH_CRABS, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.COLLISION_WITH_CRABS, new GameStats.StatEvent(valueChanged));
	}
}
