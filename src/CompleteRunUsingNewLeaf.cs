/*
 * Wins the mission when a run ends while the player uses any parachute other than the first one in
 * the shop's parachute list. The end of the run is detected through the death-type stat.
 */
using UnityEngine;

public class CompleteRunUsingNewLeaf : Mission
{
	//Constructor
	public CompleteRunUsingNewLeaf(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		if(stat == Stats.DEATH_TYPE)
		{
			// The shop's first parachute entry is treated as the one that does not count. Any
			// other current parachute satisfies the mission.
			if(Singleton<ParachuteManager>.Instance.getCurrentParachute() != Singleton<ShopManager>.Instance._parachutes[0])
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
