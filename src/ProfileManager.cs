/*
 * Holds the profile values in a dictionary filled from PlayerPrefs the first time any accessor
 * runs, through ensureLoaded and loadData. Every setData or addData writes that one key back to
 * PlayerPrefs at once and then calls the handlers registered for it. Mission statuses live on the
 * Mission objects that MissionManager holds; they are read on each load and written only by
 * saveData. The first load after installing also pulls any old save through LoadOldData, using the
 * pairing tables below.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved profile: one int per ProfileData key, kept in PlayerPrefs under the key's name, plus
/// the status of every mission. It loads on first use; a new profile starts from the values the
/// game implies, and an old save file is migrated once. Changes raise events the way GameStats
/// raises its own: total is the stored value after the change, increaseOrSetValue the amount added
/// or the value set.
/// </summary>
public static class ProfileManager
{
	public delegate void ProfileEvent(ProfileData type, int totalValue, int increaseOrSetValue);

	/// <summary>
	/// Stays null until loadData runs, and ensureLoaded tests that null to load on first use. A
	/// load gives every key from 0 to ProfileData.MAX minus one an entry.
	/// </summary>
	public static Dictionary<ProfileData, int> _profileData;
	/// <summary>
	/// One multicast delegate per key. registerEvent and unregisterEvent create entries, and an
	/// entry can be null once its last handler is removed.
	/// </summary>
	private static Dictionary<ProfileData, ProfileEvent> _events = new Dictionary<ProfileData, ProfileEvent>();

	/// <summary>
	/// A mission's status is stored under this prefix followed by its _missionIndex as text.
	/// </summary>
	private const string MISSION_KEY_PREFIX = "mission_";

	/// <summary>
	/// Which old save stats fill which keys, in LoadOldData's order.
	/// </summary>
	private static readonly object[,] OLD_STATS = {
		{ LoadOldData.PlayerStats.PS_DistanceTotal, ProfileData.distanceTotal },
		{ LoadOldData.PlayerStats.PS_DistanceBest, ProfileData.bestDistance },
		{ LoadOldData.PlayerStats.PS_BananaTotal, ProfileData.bananaTotal },
		{ LoadOldData.PlayerStats.PS_BananaBest, ProfileData.bananaBest },
		{ LoadOldData.PlayerStats.PS_BananaCurrent, ProfileData.bananaCurrent },
		{ LoadOldData.PlayerStats.PS_ToucanDistanceTotal, ProfileData.toucanDistanceTotal },
		{ LoadOldData.PlayerStats.PS_ToucanDistanceBest, ProfileData.toucanDistanceBest },
		{ LoadOldData.PlayerStats.PS_BoarDistanceTotal, ProfileData.boarDistanceTotal },
		{ LoadOldData.PlayerStats.PS_BoarDistanceBest, ProfileData.boarDistanceBest },
		{ LoadOldData.PlayerStats.PS_CaveDistanceTotal, ProfileData.caveDistanceTotal },
		{ LoadOldData.PlayerStats.PS_CaveDistanceBest, ProfileData.caveDistanceBest },
		{ LoadOldData.PlayerStats.PS_TreetopDistanceTotal, ProfileData.treetopDistanceTotal },
		{ LoadOldData.PlayerStats.PS_TreetopDistanceBest, ProfileData.treetopDistanceBest },
		{ LoadOldData.PlayerStats.PS_RopesRodeTotal, ProfileData.ropesRodeTotal },
		{ LoadOldData.PlayerStats.PS_DestroyedRocksTotal, ProfileData.destroyedRocksTotal },
		{ LoadOldData.PlayerStats.PS_GlidedDistanceTotal, ProfileData.glidedDistanceTotal },
		{ LoadOldData.PlayerStats.PS_LianaSweetSpotTotal, ProfileData.lianaSweetSpotTotal },
		{ LoadOldData.PlayerStats.PS_TimesEnteredTreetopTotal, ProfileData.timesEnteredTreetopTotal },
		{ LoadOldData.PlayerStats.PS_TimesEnteredCaveTotal, ProfileData.timesEnteredCaveTotal },
		{ LoadOldData.PlayerStats.PS_TimesFellLavaPitTotal, ProfileData.timesFellLavaPitTotal },
		{ LoadOldData.PlayerStats.PS_DestroyedStalagtitesTotal, ProfileData.destroyedStalagtitesTotal },
		{ LoadOldData.PlayerStats.PS_DestroyedDinosaurHeadsTotal, ProfileData.destroyedDinosaurHeadsTotal },
		{ LoadOldData.PlayerStats.PS_WaterBouncesTotal, ProfileData.waterBouncesTotal },
		{ LoadOldData.PlayerStats.PS_SimpleBoostUsedTotal, ProfileData.simpleBoostUsedTotal },
		{ LoadOldData.PlayerStats.PS_DoubleBoostUsedTotal, ProfileData.doubleBoostUsedTotal },
		{ LoadOldData.PlayerStats.PS_PowerDashUsedTotal, ProfileData.powerDashUsedTotal },
		{ LoadOldData.PlayerStats.PS_ReviveUsedTotal, ProfileData.reviveUsedTotal },
		{ LoadOldData.PlayerStats.PS_RainbowBananaEatenTotal, ProfileData.rainbowBananaEatenTotal },
		{ LoadOldData.PlayerStats.PS_MagnetPickedTotal, ProfileData.grabbedMagnets },
		{ LoadOldData.PlayerStats.PS_DeathsBySmashingObstacleTotal, ProfileData.deathsBySmashingObstacleTotal },
		{ LoadOldData.PlayerStats.PS_DestroyedObstaclesTotal, ProfileData.destroyedObstaclesTotal },
		{ LoadOldData.PlayerStats.PS_DestroyedBananaRocksTotal, ProfileData.destroyedBananaRocksTotal },
		{ LoadOldData.PlayerStats.PS_GiraffeBouncesTotal, ProfileData.giraffeBouncesTotal },
		{ LoadOldData.PlayerStats.PS_JumpedFlowersTotal, ProfileData.jumpedFlowersTotal },
		{ LoadOldData.PlayerStats.PS_SpiderWebTotal, ProfileData.spiderWebTotal },
		{ LoadOldData.PlayerStats.PS_BatsTotal, ProfileData.batsTotal },
		{ LoadOldData.PlayerStats.PS_BarrelTotal, ProfileData.barrelTotal },
		{ LoadOldData.PlayerStats.PS_WaterTotal, ProfileData.waterTotal },
		{ LoadOldData.PlayerStats.PS_DeathsByBananaBallTotal, ProfileData.deathsByBananaBallTotal },
		{ LoadOldData.PlayerStats.PS_PlayingTime, ProfileData.playingTime },
		{ LoadOldData.PlayerStats.PS_TimesRodeToucan, ProfileData.timesRodeToucan },
		{ LoadOldData.PlayerStats.PS_TimesRodeBoar, ProfileData.timesRodeBoar },
		{ LoadOldData.PlayerStats.PS_TimesPlayed, ProfileData.timesPlayed },
		{ LoadOldData.PlayerStats.PS_UnderwaterAccess, ProfileData.underwaterAccess },
		{ LoadOldData.PlayerStats.PS_GrabbedTurtles, ProfileData.grabbedTurtles },
		{ LoadOldData.PlayerStats.PS_TreasuresTaken, ProfileData.treasuresTaken },
		{ LoadOldData.PlayerStats.PS_StreamsTaken, ProfileData.streamsTaken },
		{ LoadOldData.PlayerStats.PS_UnderwaterBanana, ProfileData.underwaterBanana },
		{ LoadOldData.PlayerStats.PS_UnderwaterDistance, ProfileData.underwaterDistance },
		{ LoadOldData.PlayerStats.PS_StreamsWithPranha, ProfileData.streamsWithPranha },
		{ LoadOldData.PlayerStats.PS_UnderwaterSwipedowns, ProfileData.underwaterSwipedowns },
		{ LoadOldData.PlayerStats.PS_ElectrocutedByEel, ProfileData.electrocutedByEel },
		{ LoadOldData.PlayerStats.PS_TurtleKnocks, ProfileData.turtleKnocks },
		{ LoadOldData.PlayerStats.PS_JungleDistance, ProfileData.jungleDistance },
		{ LoadOldData.PlayerStats.PS_CrocodileHit, ProfileData.crocodileHit },
		{ LoadOldData.PlayerStats.PS_BananaDash, ProfileData.bananaDash },
		{ LoadOldData.PlayerStats.PS_UnderwaterRainbowBanana, ProfileData.underwaterRainbowBanana },
		{ LoadOldData.PlayerStats.PS_CrocodileBite, ProfileData.crocodileBite },
		{ LoadOldData.PlayerStats.PS_PiranhaBite, ProfileData.piranhaBite },
		{ LoadOldData.PlayerStats.PS_BlowfishHit, ProfileData.blowfishHit },
		{ LoadOldData.PlayerStats.PS_DoubleBanana, ProfileData.doubleBananaUsed },
		{ LoadOldData.PlayerStats.PS_DistanceWithScuba, ProfileData.distanceWithScuba },
		{ LoadOldData.PlayerStats.PS_HatsBought, ProfileData.hatsBought },
		{ LoadOldData.PlayerStats.PS_CapesBought, ProfileData.capesBought },
		{ LoadOldData.PlayerStats.PS_BananasWithDoubleBanana, ProfileData.bananasWithDoubleBanana },
		{ LoadOldData.PlayerStats.PS_BananasWithTreasure, ProfileData.bananasWithTreasure },
	};

	/// <summary>
	/// Same layout as OLD_STATS: column 0 is an old enum whose int value indexes the old array, and
	/// column 1 is the key that receives it.
	/// </summary>
	private static readonly object[,] OLD_CONFIG = {
		{ LoadOldData.PlayerConfig.PC_IsMagnetNew, ProfileData.isMagnetNew },
		{ LoadOldData.PlayerConfig.PC_IsRainbowNew, ProfileData.isRainbowNew },
		{ LoadOldData.PlayerConfig.PC_CaveShowMsg, ProfileData.caveShowMsg },
		{ LoadOldData.PlayerConfig.PC_BirdShowMsg, ProfileData.birdShowMsg },
		{ LoadOldData.PlayerConfig.PC_HogShowMsg, ProfileData.hogShowMsg },
		{ LoadOldData.PlayerConfig.PC_AlreadyRated, ProfileData.alreadyRated },
		{ LoadOldData.PlayerConfig.PC_PipeShowMsg, ProfileData.pipeShowMsg },
		{ LoadOldData.PlayerConfig.PC_TurtleShowMsg, ProfileData.turtleShowMsg },
		{ LoadOldData.PlayerConfig.PC_InterstitialsOff, ProfileData.interstitialsOff },
	};

	/// <summary>
	/// The old items in LoadOldData.PowerUps order, COLORED_BANANA to BANANA_DASH.
	/// </summary>
	private static readonly ProfileData[] OLD_ITEMS = {
		ProfileData.bananaRainbowPowerup, ProfileData.toucanPowerup, ProfileData.magnetPowerup, ProfileData.boarPowerup,
		ProfileData.giraffePowerup, ProfileData.glidePowerup, ProfileData.oneUpUtil, ProfileData.simpleBoostUtil,
		ProfileData.doubleBoostUtil, ProfileData.fullPowerBarUtil, ProfileData.waterBounceUtil, ProfileData.doubleBananasUtil,
		ProfileData.turtlePowerup, ProfileData.treasurePowerup, ProfileData.bananaDashUtil
	};

	/// <summary>
	/// Filled from the old save's _megaBoosts array by copyOld, the same way as the stats.
	/// </summary>
	private static readonly object[,] OLD_MEGA_BOOSTS = {
		{ LoadOldData.MegaBoostItem.MBI_GoldenHeart, ProfileData.goldenHeartCurrent },
		{ LoadOldData.MegaBoostItem.MBI_GoldenHeartBought, ProfileData.goldenHeartAcquired },
		{ LoadOldData.MegaBoostItem.MBI_GoldenHeartUsed, ProfileData.goldenHeartUsed },
		{ LoadOldData.MegaBoostItem.MBI_LuckyCharm, ProfileData.luckyCharmItem },
		{ LoadOldData.MegaBoostItem.MBI_MegaSale, ProfileData.megaSaleItem },
		{ LoadOldData.MegaBoostItem.MBI_GoldenBanana, ProfileData.goldenBananaItem },
		{ LoadOldData.MegaBoostItem.MBI_IAPs_Total, ProfileData.IAPsTotal },
		{ LoadOldData.MegaBoostItem.MBI_RemoveAds, ProfileData.removeAdsItem },
	};

	/// <summary>
	/// Reads the profile from PlayerPrefs; nothing is loaded until this runs, and later calls
	/// reload it. The mission catalogue is registered on the first load.
	/// </summary>
	public static void loadData()
	{
		// Tested before anything is written. This load creates timesLoaded and saves it, so only
		// the very first load counts as new.
		bool newProfile = !PlayerPrefs.HasKey(ProfileData.timesLoaded.ToString());

		// A reload builds a fresh dictionary. Values changed through setData or addData come back,
		// because changed already wrote them to PlayerPrefs.
		_profileData = new Dictionary<ProfileData, int>();
		for (int i = 0; i < (int)ProfileData.MAX; i++)
		{
			ProfileData key = (ProfileData)i;
			// GetInt gives 0 for a key that was never stored, so every new key starts at 0.
			_profileData[key] = PlayerPrefs.GetInt(key.ToString());
		}

		// The catalogue is registered only while it is empty; a later reload only rereads the
		// statuses.
		if (MissionManager.getMissionsCount() == 0)
		{
			MissionManager.initMissions();
		}
		for (int i = 0; i < MissionManager.getMissionsCount(); i++)
		{
			Mission mission = MissionManager.getMission(i);
			// A mission never saved reads 0, which is Availible, so it starts out offered.
			mission._status = (MissionStatus)PlayerPrefs.GetInt(MISSION_KEY_PREFIX + mission._missionIndex);
		}

		if (newProfile)
		{
			// Acquired is raised with current, as addHearts does for every heart gained.
			_profileData[ProfileData.goldenHeartCurrent] = Constants.START_HEARTS;
			_profileData[ProfileData.goldenHeartAcquired] = Constants.START_HEARTS;
		}

		// The flag is set whether or not an old save was found, so the migration is tried only
		// once; saveData below writes the flag.
		if (_profileData[ProfileData.readDataFromOldFileOnlyOnce] == 0)
		{
			readOldData();
			_profileData[ProfileData.readDataFromOldFileOnlyOnce] = 1;
		}

		// Counts loads, so the first one leaves it at 1.
		_profileData[ProfileData.timesLoaded]++;
		// Saved to disk at once so the flag, the counter and the starting hearts are kept.
		saveData(true);
	}

	private static void ensureLoaded()
	{
		if (_profileData == null)
		{
			loadData();
		}
	}

	/// <summary>
	/// Copies an old save into the profile and the missions. Without one, nothing changes.
	/// </summary>
	private static void readOldData()
	{
		LoadOldData oldData = new LoadOldData();
		oldData.loadData();
		// Any other loading state leaves the profile and the missions as they were just read.
		if (oldData._loadingState != LoadOldData.LoadedDataResult.LDS_DataLoadedOK)
		{
			return;
		}

		// Each copied value replaces the one just read from PlayerPrefs.
		copyOld(OLD_STATS, oldData._playerStats);
		copyOld(OLD_CONFIG, oldData._playerConfig);
		copyOld(OLD_MEGA_BOOSTS, oldData._megaBoosts);
		// Position i of _itemsList goes to OLD_ITEMS[i]; the table has 15 entries.
		for (int i = 0; i < OLD_ITEMS.Length; i++)
		{
			_profileData[OLD_ITEMS[i]] = oldData._itemsList[i];
		}
		for (int i = 0; i < oldData._hatInfo.Length; i++)
		{
			// Old hat i goes to the key i steps past hat1; for example, i = 2 lands two keys after
			// hat1. The number of hats comes from the old array.
			_profileData[ProfileData.hat1 + i] = oldData._hatInfo[i];
		}
		for (int i = 0; i < oldData._parachuteInfo.Length; i++)
		{
			_profileData[ProfileData.parachute1 + i] = oldData._parachuteInfo[i];
		}
		for (int i = 0; i < MissionManager.getMissionsCount(); i++)
		{
			Mission mission = MissionManager.getMission(i);
			// A mission whose index is past the end of the old array keeps the status just read
			// from PlayerPrefs.
			if ((int)mission._missionIndex < oldData._missionInfo.Length)
			{
				mission._status = (MissionStatus)oldData._missionInfo[(int)mission._missionIndex];
			}
		}
	}

	/// <summary>
	/// For each row, the value at position (int)pairs[i, 0] goes to key pairs[i, 1]. For example,
	/// the row {PS_DistanceTotal, distanceTotal} copies values[(int)PS_DistanceTotal] into
	/// distanceTotal.
	/// </summary>
	private static void copyOld(object[,] pairs, int[] values)
	{
		for (int i = 0; i < pairs.GetLength(0); i++)
		{
			_profileData[(ProfileData)pairs[i, 1]] = values[(int)pairs[i, 0]];
		}
	}

	/// <summary>
	/// A key outside the loaded range, such as ProfileData.MAX, is not in the dictionary, and the
	/// indexer throws.
	/// </summary>
	public static int getData(ProfileData key)
	{
		ensureLoaded();
		return _profileData[key];
	}

	public static void setData(ProfileData key, int value)
	{
		ensureLoaded();
		_profileData[key] = value;
		// The value set is passed as both the total and the change.
		changed(key, value);
	}

	public static void addData(ProfileData key, int value)
	{
		ensureLoaded();
		// A negative value subtracts, as ShopManager.substractBananas uses it. With 10 stored,
		// adding -3 stores 7, and handlers receive (key, 7, -3).
		_profileData[key] += value;
		changed(key, value);
	}

	/// <summary>
	/// A change goes to PlayerPrefs at once, so what is there when the application quits is kept.
	/// </summary>
	private static void changed(ProfileData key, int increaseOrSetValue)
	{
		// Writes only this key and does not call PlayerPrefs.Save.
		PlayerPrefs.SetInt(key.ToString(), _profileData[key]);
		ProfileEvent evt;
		// The key may have no entry, or an entry whose handlers were all removed.
		if (_events.TryGetValue(key, out evt) && evt != null)
		{
			evt(key, _profileData[key], increaseOrSetValue);
		}
	}

	/// <summary>
	/// Writes the profile and the mission statuses into PlayerPrefs. Purchases save immediately, so
	/// real money is on disk at once; other saves reach the disk with the next immediate save, or
	/// when the application quits, as everything in PlayerPrefs does.
	/// </summary>
	public static void saveData(bool immediately = false)
	{
		// Mission statuses reach PlayerPrefs only here, so a status change is stored only when
		// saveData runs.
		ensureLoaded();
		foreach (KeyValuePair<ProfileData, int> entry in _profileData)
		{
			PlayerPrefs.SetInt(entry.Key.ToString(), entry.Value);
		}
		for (int i = 0; i < MissionManager.getMissionsCount(); i++)
		{
			Mission mission = MissionManager.getMission(i);
			PlayerPrefs.SetInt(MISSION_KEY_PREFIX + mission._missionIndex, (int)mission._status);
		}
		if (immediately)
		{
			// Only this call forces PlayerPrefs to be written to disk.
			PlayerPrefs.Save();
		}
	}

	public static void registerEvent(ProfileData key, ProfileEvent evt)
	{
		// The entry starts as null; += on null then leaves just the new handler. Registering the
		// same handler twice makes it run twice.
		if (!_events.ContainsKey(key))
		{
			_events.Add(key, null);
		}
		_events[key] += evt;
	}

	public static void unregisterEvent(ProfileData key, ProfileEvent evt)
	{
		// -= removes the last matching registration; on a null entry, or with a handler that was
		// never added, the entry is left as it was.
		if (!_events.ContainsKey(key))
		{
			_events.Add(key, null);
		}
		_events[key] -= evt;
	}
}
