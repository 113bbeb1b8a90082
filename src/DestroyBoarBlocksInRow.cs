/*
 * Counts hog rock collisions in a row and wins when the streak reaches the target. A collision
 * with an ordinary obstacle sets the streak back to zero, so only rocks broken without an obstacle
 * hit in between count.
 */
using UnityEngine;

public class DestroyBoarBlocksInRow : Mission
{

	/// <summary>
	/// Current streak of rock collisions since the last obstacle hit or reset.
	/// </summary>
	private int count;

	///////////////////////////////////////////////////////////
	//Constructor
	public DestroyBoarBlocksInRow(Missions indexToSave, string text, MissionManager.Group group, string image, int blocks, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, blocks, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// An obstacle collision discards the whole streak. For example, 3 rocks then 1 obstacle
		// leaves the count at 0.
		if(stat == Stats.COLLISION_WITH_OBSTACLES)
		{
			count = 0;
		}

		if(stat == Stats.COLLISION_WITH_HOG_ROCKS)
		{
			// Adds exactly 1 per rock event and ignores increaseOrSetValue.
			count += 1;
		}

		// With a target of 5, the fifth rock in a row without an obstacle hit wins.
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

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.COLLISION_WITH_OBSTACLES, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_HOG_ROCKS, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.COLLISION_WITH_OBSTACLES, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_HOG_ROCKS, new GameStats.StatEvent(valueChanged));
	}
}
