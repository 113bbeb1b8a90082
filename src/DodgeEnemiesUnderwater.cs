/*
 * Wins when the player leaves an underwater section into the jungle or the beach having hit the
 * squid there but none of the eel, piranha, blowfish or jellyfish. Entering underwater starts a
 * fresh attempt by clearing the collision flags. Collision events during the visit set flags. The
 * win is decided only at the moment of leaving, so the order matters: underwater access, then
 * collisions, then jungle or beach access.
 */
using UnityEngine;

public class DodgeEnemiesUnderwater : Mission
{
	/// <summary>
	/// True once any underwater access has been seen. It is cleared only by reset, not by leaving
	/// the water.
	/// </summary>
	private bool inWater;
	/// <summary>
	/// Set by any of the four counted enemy collisions in the current underwater visit.
	/// </summary>
	private bool collided;
	/// <summary>
	/// Set by a squid collision. It is required for the win, not forbidden.
	/// </summary>
	private bool collidedWithSquid;

	///////////////////////////////////////////////////////////
	//Constructor
	public DodgeEnemiesUnderwater(Missions indexToSave, string text, MissionManager.Group group, string image, int rewardValue, bool isHeart = false) 
		: base(indexToSave, text, group, image, 0, Stats.NONE, rewardValue, isHeart)
	{	
		reset();
	}

	///////////////////////////////////////////////////////////
	private void valueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		switch(stat)
		{
			// Each new underwater visit starts a fresh attempt. Hits from an earlier visit no
			// longer count, but inWater stays set.
			case Stats.ACCESS_UNDERWATER:
				inWater = true;
				collided = false;
				collidedWithSquid = false;
				break;

			// Leaving into either area ends the visit. With inWater true, no counted enemy hit,
			// and a squid hit, the mission is won. Otherwise nothing happens here and the next
			// underwater access starts over.
			case Stats.ACCESS_JUNGLE:
			case Stats.ACCESS_BEACH:
				if(inWater && !collided && collidedWithSquid)
				{
					MissionManager.winMission(_missionIndex, true);
				}

				break;

			// Any one of these four collisions is enough to spoil the current visit.
			case Stats.COLLISION_WITH_EEL:
			case Stats.COLLISION_WITH_PIRANA:
			case Stats.COLLISION_WITH_BLOWFISH:
			case Stats.COLLISION_WITH_JELLYFISH:
				collided = true;
				break;
				
			// A squid hit does not spoil the visit. It is the collision the win requires.
			case Stats.COLLISION_WITH_SQUID:
				collidedWithSquid = true;
				break;
		}
	}

	/// <summary>
	/// Clears all three flags, so a jungle or beach access before any underwater access cannot win.
	/// </summary>
	public override void reset()
	{
		collided = false;
		inWater = false;
		collidedWithSquid = false;
	}

	///////////////////////////////////////////////////////////
	//Register all events
	public override void registerEvents()
	{
		// Each registered stat must be matched by an unregister call with the same stat in
		// unregisterEvents.
		GameStats.registerEvent(Stats.COLLISION_WITH_EEL, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_PIRANA, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_BLOWFISH, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_SQUID, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_JELLYFISH, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.ACCESS_JUNGLE, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.ACCESS_BEACH, new GameStats.StatEvent(valueChanged));
		GameStats.registerEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, new GameStats.StatEvent(valueChanged));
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
		GameStats.unregisterEvent(Stats.ACCESS_UNDERWATER, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.ACCESS_JUNGLE, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.ACCESS_BEACH, new GameStats.StatEvent(valueChanged));
		GameStats.unregisterEvent(Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, new GameStats.StatEvent(valueChanged));
	}
}
