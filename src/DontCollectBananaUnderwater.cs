/*
 * Wins when the player travels the target distance underwater without grabbing a banana. Entering
 * underwater or grabbing an underwater banana records the current meter position. Each underwater
 * distance event measures from that mark.
 */
using UnityEngine;

public class DontCollectBananaUnderwater : Mission
{
	
	/// <summary>
	/// Meter position when the current banana-free stretch began. It is 0 after reset until an
	/// underwater access or banana grab sets it.
	/// </summary>
	private int lastPosition;

	//Constructor
	public DontCollectBananaUnderwater(Missions indexToSave, string text, MissionManager.Group group, string image, int distance, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, distance, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			// Entering underwater restarts the stretch as well, so distance covered before the
			// dive does not count.
			case Stats.ACCESS_UNDERWATER:
			case Stats.GRABBED_BANANAS_UNDERWATER:
				lastPosition = GameStats.getMeters();
				break;
			
			case Stats.DISTANCE_UNDERWATER:
				int currentPosition = GameStats.getMeters();
				// Example: mark at 500 meters, now at 650 meters, gives 150. A target of 150 wins.
				int distance = currentPosition - lastPosition;
				
				// Uses the current stretch only, so a grab restarts the measurement from zero.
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
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.GRABBED_BANANAS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.DISTANCE_UNDERWATER, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.GRABBED_BANANAS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.DISTANCE_UNDERWATER, new GameStats.StatEvent(valueChanged));
	}
}
