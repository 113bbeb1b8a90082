/*
 * Wins once the combined number of treetop and cave accesses reaches three. It reads the stored
 * totals from GameStats on every access event instead of keeping its own counter, so it has
 * nothing to reset.
 */
using UnityEngine;

public class AccessCaveOrTreetopA : Mission
{
	//Constructor
	public AccessCaveOrTreetopA(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// With 2 treetop accesses and 1 cave access the sum is 3, which meets the threshold below.
		int totalAccesses = GameStats.getValue(Stats.ACCESS_TREETOP) + GameStats.getValue(Stats.ACCESS_CAVE);

		if(totalAccesses >= 3)
		{
			MissionManager.winMission(_missionIndex, true);
		}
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
