/*
 * Wins when the player travels the target distance without using a power dash. Each dash records
 * the current meter position, and each distance event measures the gap from that mark against the
 * target.
 */
using UnityEngine;

public class DontPowerDash : Mission
{
	/// <summary>
	/// Meter position of the last power dash, or 0 after reset, so the first stretch is measured
	/// from the start.
	/// </summary>
	private int lastPosition;
	private int maxDistance;

	//Constructor
	public DontPowerDash(Missions indexToSave, string text, MissionManager.Group group, string image, int meters, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, meters, Stats.NONE, rewardValue, isHeart)
	{
		reset();
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			case Stats.USED_POWER_DASHES:
				// A dash restarts the stretch from the current position.
				lastPosition = GameStats.getMeters();
				break;

			case Stats.DISTANCE:
				int currentPosition = GameStats.getMeters();
				// Example: dash at 200 meters, now at 700 meters, gives 500.
				int distance = currentPosition - lastPosition;
				
				if(maxDistance < distance)
				{
					maxDistance = distance;
				}

				// Tests the current gap; maxDistance is kept but not used for the win.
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
		GameStats.registerEvent(Stats.USED_POWER_DASHES, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.USED_POWER_DASHES, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
	}
}
