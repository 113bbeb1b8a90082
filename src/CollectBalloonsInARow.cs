/*
 * Counts balloons collected in an unbroken streak and wins when the streak reaches the target.
 * Each collision adds to the streak, and any avoided-balloon event sets it back to zero.
 */
using UnityEngine;

public class CollectBalloonsInARow : Mission
{
	private int count;

	///////////////////////////////////////////////////////////
	//Constructor
	public CollectBalloonsInARow(Missions indexToSave, string text, MissionManager.Group group, string image, int ammount, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, ammount, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// The reset branch and the add branch are separate cases, so one event can never both add
		// and reset.
		switch(stat)
		{
			case Stats.AVOIDED_BALLOONS:
				// A single missed balloon discards the whole streak. For example, 4 collected then
				// 1 avoided leaves the count at 0.
				count = 0;
				break;
			case Stats.COLLISION_WITH_BALLOON:
				// Adds the event's increase rather than a fixed 1, so a collision event reporting
				// 2 counts as two balloons.
				count += increaseOrSetValue;
				break;
		}

		// Checked after every event, including the avoided-balloon reset, which can never meet a
		// positive target.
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
		GameStats.registerEvent(Stats.COLLISION_WITH_BALLOON, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.AVOIDED_BALLOONS, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BALLOON, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.AVOIDED_BALLOONS, new GameStats.StatEvent(valueChanged));
	}
}
