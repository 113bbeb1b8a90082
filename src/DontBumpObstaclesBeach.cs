/*
 * Accumulates beach distance travelled since the last collision with a sand castle or beach bush,
 * and wins when that stretch reaches the target in meters. Either collision starts the stretch
 * over from zero.
 */
using UnityEngine;

public class DontBumpObstaclesBeach : Mission
{
	/// <summary>
	/// Meters covered on the beach since the last castle or bush hit or reset.
	/// </summary>
	int distance;

	//Constructor
	public DontBumpObstaclesBeach(Missions indexToSave, string text, MissionManager.Group group, string image, int meters, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, meters, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			case Stats.DISTANCE_BEACH:
				// Adds each distance increase reported by the event, not the total beach distance.
				distance += increaseOrSetValue;
				break;

			// Hitting either obstacle throws away the current stretch. For example, 80 meters then
			// a bush leaves 0.
			case Stats.COLLISION_WITH_BEACH_CASTLE:
			case Stats.COLLISION_WITH_BEACH_BUSH:
				distance = 0;
				break;
		}

		// With a target of 100, increases of 60 and 40 with no obstacle in between reach 100 and
		// win.
		if(distance >= _valueToCompare)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		distance = 0;
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.DISTANCE_BEACH, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_BEACH_CASTLE, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_BEACH_BUSH, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.DISTANCE_BEACH, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BEACH_CASTLE, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BEACH_BUSH, new GameStats.StatEvent(valueChanged));
	}
}
