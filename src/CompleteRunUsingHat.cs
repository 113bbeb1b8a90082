/*
 * Wins the mission when a run ends while the player is wearing a hat. The end of the run is
 * detected through the death-type stat.
 */
using UnityEngine;

public class CompleteRunUsingHat : Mission
{

	//Constructor
	public CompleteRunUsingHat(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		if(stat == Stats.DEATH_TYPE)
		{
			// Any hat counts. HatManager returns null here when no hat is worn.
			if(Singleton<HatManager>.Instance.getCurrentHat() != null)
			{
				MissionManager.winMission(_missionIndex, true);
			}
		}
	}

	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.DEATH_TYPE, new GameStats.StatEvent(valueChanged));
	}
	
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.DEATH_TYPE, new GameStats.StatEvent(valueChanged));
	}

}
