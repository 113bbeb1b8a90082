/*
 * Wins when the player covers the target distance without grabbing a banana. Each banana grab
 * records the current meter position, and each distance event measures from that mark. The longest
 * gap seen is kept in maxDistance and compared with the target.
 */
using UnityEngine;

public class DontCollectBanana : Mission
{
	
	/// <summary>
	/// Meter position of the most recent banana grab, or 0 after reset, so the first gap is
	/// measured from 0.
	/// </summary>
	private int lastPosition;
	/// <summary>
	/// Largest gap between a banana grab and a later distance event seen so far. It only grows
	/// until reset.
	/// </summary>
	private int maxDistance;

	//Constructor
	public DontCollectBanana(Missions indexToSave, string text, MissionManager.Group group, string image, int meters, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, meters, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			case Stats.GRABBED_BANANAS:
				// Moves the start mark forward, so the gap is measured from this grab.
				lastPosition = GameStats.getMeters();
				break;
			
			case Stats.DISTANCE:
				// Example: last grab at 120 meters, now at 350 meters, gives a gap of 230.
				int currentPosition = GameStats.getMeters();
				int distance = currentPosition - lastPosition;

				if(maxDistance < distance)
				{
					maxDistance = distance;
				}
				
				// Tests the kept maximum rather than the current gap. Once the maximum reaches the
				// target, every later distance event meets it.
				if(maxDistance >= _valueToCompare)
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
		GameStats.registerEvent(Stats.GRABBED_BANANAS, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.GRABBED_BANANAS, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
	}
}
