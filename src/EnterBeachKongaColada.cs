/*
 * Wins when the player enters the beach while wearing the KongaColada hat. The hat is checked only
 * at the moment of each beach access.
 */
using UnityEngine;

public class EnterBeachKongaColada : Mission
{
	int status;

	//Constructor
	public EnterBeachKongaColada(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 1, Stats.NONE, rewardValue, isHeart)
	{
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// HatManager gives null when no hat is worn, so the null test must come before reading
		// hatIndex.
		Hat currentHat = Singleton<HatManager>.Instance.getCurrentHat();
   		if(currentHat != null && currentHat.hatIndex == Hats.KongaColada)
   			MissionManager.winMission(_missionIndex, true);
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.ACCESS_BEACH, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.ACCESS_BEACH, new GameStats.StatEvent(valueChanged));
	}
}
