/*
 * Wins when the total banana count reaches the target after a double banana has been used. Using a
 * double banana sets a flag, and each banana grab compares the stored GameStats total with the
 * target only while that flag is set.
 */
using UnityEngine;

public class CollectBananaDoubleBananas : Mission
{
	/// <summary>
	/// Becomes true on the first double banana use and stays true until reset.
	/// </summary>
	private bool doubleBananaActive;

	///////////////////////////////////////////////////////////
	//Constructor
	public CollectBananaDoubleBananas(Missions indexToSave, string text, MissionManager.Group group, string image, int bananas, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, bananas, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// This branch does not check the total itself. The win can only come on a later banana
		// grab.
		if(stat == Stats.USED_DOUBLE_BANANA)
		{
			doubleBananaActive = true;
		}

		// Uses totalValue from GameStats, not a local count. With a target of 50, a total of 60
		// reached before any double banana does not win until the next grab after one is used.
		if(stat == Stats.GRABBED_BANANAS && totalValue >= _valueToCompare && doubleBananaActive)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}


	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		doubleBananaActive = false;
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.USED_DOUBLE_BANANA, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.GRABBED_BANANAS, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.USED_DOUBLE_BANANA, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.GRABBED_BANANAS, new GameStats.StatEvent(valueChanged));
	}
}
