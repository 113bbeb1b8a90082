/*
 * Counts rope grabs made without touching the ground in between, and wins when the streak reaches
 * the target. Distance events sample whether the character is on the ground and clear the streak
 * if so. Each rope grab adds one.
 */
using UnityEngine;

public class HangLianaInARow : Mission
{

	/// <summary>
	/// Rope grabs since the character was last seen on the ground or since reset.
	/// </summary>
	private int count;

	///////////////////////////////////////////////////////////
	//Constructor
	public HangLianaInARow(Missions indexToSave, string text, MissionManager.Group group, string image, int ropes, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, ropes, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Ground contact is only checked when a distance event arrives. A landing between two
		// distance events is caught only if the character is still grounded at the next one.
		if(stat == Stats.DISTANCE && Singleton<GameLogic>.Instance.mainChar.getMoveController().isOnGround())
		{
			count = 0;
		}

		// Adds 1 per rope grab regardless of increaseOrSetValue.
		if(stat == Stats.GRABBED_ROPES)
		{
			count += 1;
		}

		// With a target of 3, three grabs with no grounded distance event in between win.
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
		GameStats.registerEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.GRABBED_ROPES, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.DISTANCE, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.GRABBED_ROPES, new GameStats.StatEvent(valueChanged));
	}
}
