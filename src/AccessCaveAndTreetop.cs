/*
 * Tracks whether the player has entered both the treetop and the cave during a run, in either
 * order, and wins the mission once both have been reached. Each access event sets its own flag,
 * and every event then re-checks the pair.
 */
using UnityEngine;

public class AccessCaveAndTreetop : Mission
{
	/// <summary>
	/// Set by the first treetop access event and cleared only by reset.
	/// </summary>
	bool treetop;
	bool cave;

	///////////////////////////////////////////////////////////
	//Constructor
	public AccessCaveAndTreetop(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
		// Clears both flags so that a new mission instance needs both areas again.
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			case Stats.ACCESS_TREETOP:
				treetop = true;
				break;
			case Stats.ACCESS_CAVE:
				cave = true;
				break;
		}

		// Runs after every event, so once both flags are set each later access event calls
		// winMission again.
		if(treetop && cave)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}


	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		treetop = false;
		cave = false;
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.ACCESS_TREETOP, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.ACCESS_CAVE, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.ACCESS_TREETOP, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.ACCESS_CAVE, new GameStats.StatEvent(valueChanged));
	}
}
