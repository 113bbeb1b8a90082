/*
 * Wins when the player travels the target distance underwater without hitting an underwater
 * obstacle. Entering underwater or hitting an obstacle records the current meter position. Each
 * underwater distance event measures from that mark.
 */
using UnityEngine;

public class DontHitEnemyUnderwater : Mission
{
	
	/// <summary>
	/// Meter position where the current obstacle-free stretch began.
	/// </summary>
	private int lastPosition;
	/// <summary>
	/// Longest stretch seen so far. The win check below does not read it.
	/// </summary>
	private int maxDistance;

	//Constructor
	public DontHitEnemyUnderwater(Missions indexToSave, string text, MissionManager.Group group, string image, int meters, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, meters, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			// Both a new dive and an obstacle hit restart the stretch at the current position.
			case Stats.ACCESS_UNDERWATER:
			case Stats.COLLISION_WITH_UNDERWATER_OBSTACLE:
				lastPosition = GameStats.getMeters();
				break;
			
			case Stats.DISTANCE_UNDERWATER:
				int currentPosition = GameStats.getMeters();
				// Example: last hit at 300 meters, now at 420 meters, gives 120.
				int distance = currentPosition - lastPosition;
				
				if(maxDistance < distance)
				{
					maxDistance = distance;
				}
				
				// Compares the current stretch, not maxDistance, so an obstacle hit always
				// restarts progress toward the target.
				if(distance >= _valueToCompare)
				{
					MissionManager.winMission(_missionIndex, true);
				}
				break;
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		lastPosition = 0;
		maxDistance = 0;
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.DISTANCE_UNDERWATER, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.DISTANCE_UNDERWATER, new GameStats.StatEvent(valueChanged));
	}
}
