/*
 * Wins when the player is hit by the eel three times in a row with no other sea creature collision
 * in between. Eel hits raise a counter, and piranha, blowfish, squid or jellyfish hits set it back
 * to zero. The win is tested by exact equality with 3 after every event.
 */
using UnityEngine;

public class Electrocuted3Times : Mission
{
	/// <summary>
	/// Number of consecutive eel hits since the last other creature hit or reset.
	/// </summary>
	private int status;

	//Constructor
	public Electrocuted3Times(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{
		reset();
	}

	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			case Stats.COLLISION_WITH_EEL:
				// Adds 1 per eel event and ignores increaseOrSetValue.
				status += 1;
				break;
			
			// Any of these four creatures breaks the streak. For example, eel, eel, jellyfish
			// leaves 0.
			case Stats.COLLISION_WITH_PIRANA:
			case Stats.COLLISION_WITH_BLOWFISH:
			case Stats.COLLISION_WITH_SQUID:
			case Stats.COLLISION_WITH_JELLYFISH:
				status = 0;
				break;
		}

		// Equality rather than a threshold. The check fires on the event that brings the count to
		// exactly 3, and a fourth eel hit moves it to 4, which no longer matches.
		if(status == 3)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public override void reset()
	{
		status = 0;
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		GameStats.registerEvent(Stats.COLLISION_WITH_EEL, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_PIRANA, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_BLOWFISH, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_SQUID, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_JELLYFISH, new GameStats.StatEvent(valueChanged));
	}
	
	///////////////////////////////////////////////////////////
	//Unregister all events
	public override void unregisterEvents()
	{
		GameStats.unregisterEvent(Stats.COLLISION_WITH_EEL, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_PIRANA, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_BLOWFISH, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_SQUID, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_JELLYFISH, new GameStats.StatEvent(valueChanged));
	}
}
