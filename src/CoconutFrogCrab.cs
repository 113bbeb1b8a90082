/*
 * Wins once the player has hit a beach coconut, bounced on a frog and hit a crab, in any order.
 * Each of the three stats sets its own flag, and after every event the handler checks whether all
 * three are set.
 */
using UnityEngine;

public class CoconutFrogCrab : Mission
{
	/// <summary>
	/// One flag per required encounter. Each is set true only by its own stat and cleared only by
	/// reset.
	/// </summary>
	private bool coco;
	private bool frog;
	private bool crab;

	///////////////////////////////////////////////////////////
	//Constructor
	public CoconutFrogCrab(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Repeats of the same stat just set the same flag again, so hitting coconuts twice adds
		// nothing toward the other two.
		switch(stat)
		{
			case Stats.COLLISION_WITH_BEACH_COCONUT:
				coco = true;
				break;
			case Stats.BOUNCES_FROG:
				frog = true;
				break;
			case Stats.COLLISION_WITH_CRABS:
				crab = true;
				break;
		}

		// All three flags must be true. For example, coconut then crab is not enough until a frog
		// bounce arrives.
		if(coco && frog && crab)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		coco = false;
		frog = false;
		crab = false;
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.COLLISION_WITH_BEACH_COCONUT, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.BOUNCES_FROG, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_CRABS, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BEACH_COCONUT, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.BOUNCES_FROG, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_CRABS, new GameStats.StatEvent(valueChanged));
	}
}
