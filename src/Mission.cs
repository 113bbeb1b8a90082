/*
 * Base mission that holds the display and reward data and, by default, wins when a single linked
 * GameStats value reaches a threshold. registerEvents subscribes a handler to that stat.
 * unregisterEvents must pass the same stat to remove it. Subclasses override registration,
 * unregistration and reset to watch other stats with their own win rules.
 */
using UnityEngine;

public class Mission
{
	public string 				_titleTextKey;
	public MissionStatus 		_status;
	public MissionManager.Group _group;
	public Missions 			_missionIndex;
	public string 				_imageURL;

	//Values for checking if the mission is done
	public int _valueToCompare;
	public int _rewardValue;  
	public bool _heartType;
	public Stats 	_linkedStat;

	//Constructor
	public Mission(Missions indexToSave, string text, MissionManager.Group group, string image, int valueToCompare, Stats linkedStat, int rewardValue, bool isHeart = false)
	{
		_titleTextKey = text;
		_group = group;
		_missionIndex = indexToSave;
		_heartType = isHeart;
		_imageURL = image;
		_rewardValue = rewardValue;
		_valueToCompare = valueToCompare;
		_linkedStat = linkedStat;
	}

	///////////////////////////////////////////////////////////
	//Start the mission
	public virtual void registerEvents()
	{
		// Subscribes with _linkedStat as set in the constructor. Subclasses that pass Stats.NONE
		// override this method.
		GameStats.registerEvent(_linkedStat, new GameStats.StatEvent(linkedValueChanged));
	}

	public virtual void unregisterEvents()
	{
		GameStats.unregisterEvent(_linkedStat, new GameStats.StatEvent(linkedValueChanged));
	}

	private void linkedValueChanged(Stats stat, int totalValue, int increaseOrSetValue)
	{
		// Wins only for the linked stat, once its total reaches the threshold, and only while the
		// mission is not already marked Finnished. For example, with a threshold of 10, a total of
		// 10 wins.
		if(stat == _linkedStat && totalValue >= _valueToCompare && _status != MissionStatus.Finnished)
		{
			MissionManager.winMission(_missionIndex, true);
		}
	}

	///////////////////////////////////////////////////////////
	//Reset this mission
	public virtual void reset()
	{
		
	}
}
