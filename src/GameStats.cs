/*
 * Keeps per-session statistics in static dictionaries keyed by Stats, so all instances and callers
 * share one set of values. It also lets code register callbacks for each stat and folds the
 * session into the persistent profile at the end of a run. Instances only hook initGameStats to
 * GameLogic.onGameStart while enabled. setValue and addValue write a value and then notify
 * listeners. getValue reads with a zero default, and commitStats copies the results into
 * ProfileManager and the shop stash.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ParachuteType = Parachutes;

public class GameStats : MonoBehaviour {

	/// <summary>
	/// Listeners get the stat, its new stored total, and the value passed to the write: the new
	/// value for setValue, the increment for addValue.
	/// </summary>
	public delegate void StatEvent(Stats statType, int totalValue, int increaseOrSetValue);

	void OnEnable() {
		GameLogic.onGameStart += initGameStats;
	}

	void OnDisable() {
		GameLogic.onGameStart -= initGameStats;
	}
	
	/// <summary>
	/// When false, setValue and addValue return at once, so values freeze and no listener fires;
	/// reads, reset, registration and commits still run.
	/// </summary>
	public static bool updateStats = true;
	private static Dictionary<Stats, int> _values = new Dictionary<Stats, int>();
	private static Dictionary<Stats, StatEvent> _events = new Dictionary<Stats, StatEvent>();
	
	/// <summary>
	/// Adds a zero value and a null callback slot for each enum member below NUMBER_OF_VALUES and
	/// skips keys already present. Repeated game starts therefore neither throw on duplicate keys
	/// nor overwrite values or drop listeners; reset is what zeroes values.
	/// </summary>
	public static void initGameStats() {
		for (int i = 0; i < (int)Stats.NUMBER_OF_VALUES; i++) {
			Stats stat = (Stats)i;
			if (!_values.ContainsKey (stat)) {
				_values.Add (stat, 0);
			}
			if (!_events.ContainsKey (stat)) {
				_events.Add (stat, null);
			}
		}
	}
	
	public static void setValue (Stats index, int value) {
		if (!updateStats) {
			return;
		}
		if (_values.ContainsKey(index)) {
			_values[index] = value;
		} else {
			_values.Add (index, value);
		}
		// A callback fires only if the slot already existed; a slot created here starts null, so
		// that first write notifies nobody.
		if (!_events.ContainsKey(index)) {
			_events.Add (index, null);
		} else if (_events[index] != null) {
			_events[index](index, _values[index], value);
		}
	}
	
	public static void addValue (Stats index, int value) {
		if (!updateStats) {
			return;
		}
		if (_values.ContainsKey(index)) {
			// An absent stat starts at the increment itself, e.g. addValue(X, 5) stores 5, and a
			// second call stores 10 and passes 10 and 5 to listeners.
			_values[index] += value;
		} else {
			_values.Add (index, value);
		}
		if (!_events.ContainsKey(index)) {
			_events.Add (index, null);
		} else if (_events[index] != null) {
			_events[index](index, _values[index], value);
		}
	}
	
	public static int getValue (Stats index) {
		int value;
		if (_values.TryGetValue (index, out value)) {
			return value;
		}
		// Goes through addValue, which stores nothing while updateStats is false; the returned 0
		// is the same either way.
		addValue (index, 0);
		return 0;
	}

	/// <summary>
	/// Zeroes the enum range through the indexer, which inserts missing keys; callbacks are kept
	/// and no listener hears of the reset.
	/// </summary>
	public static void reset () {
		for (int i = 0; i < (int)Stats.NUMBER_OF_VALUES; i++) {
			_values[(Stats)i] = 0;
		}
	}

	/// <summary>
	/// A null slot is created first so += combines onto it; registering the same delegate twice
	/// makes it fire twice.
	/// </summary>
	public static void registerEvent (Stats stat, StatEvent evt) {
		if (!_events.ContainsKey(stat)) {
			_events.Add (stat, null);
		}
		_events[stat] += evt;
	}

	/// <summary>
	/// Removing the last handler leaves the slot null, which the writers treat as no listeners.
	/// </summary>
	public static void unregisterEvent (Stats stat, StatEvent evt) {
		if (!_events.ContainsKey(stat)) {
			_events.Add (stat, null);
		}
		_events[stat] -= evt;
	}
	
	public static int getBananas () {
		return getValue (Stats.GRABBED_BANANAS);
	}

	public static int getMeters () {
		return getValue (Stats.DISTANCE);
	}

	/// <summary>
	/// Keeps the larger of session and stored values, e.g. session 120 against stored 300 leaves
	/// 300, while 450 replaces it.
	/// </summary>
	public static void setIfHigherThanProfile (Stats stat, ProfileData data) {
		int oldValue = ProfileManager.getData (data);
		ProfileManager.setData (data, Math.Max (getValue (stat), oldValue));
	}
	/// <summary>
	/// Adds the session value to a cumulative profile field; the int overloads below take an
	/// already computed value instead of a stat.
	/// </summary>
	public static void addToProfile (Stats stat, ProfileData data) {
		ProfileManager.addData (data, getValue (stat));
	}
	public static void addToProfile (int value, ProfileData data) {
		ProfileManager.addData (data, value);
	}
	public static void setToProfile (int value, ProfileData data) {	
		ProfileManager.setData (data, value);
	}

	/// <summary>
	/// Counts every mission with status Finnished, not only those finished this session.
	/// </summary>
	public static int countObjectives () {
		int missionCount = MissionManager.getMissionsCount ();
		int completedMissions = 0;
		for (int i = 0; i < missionCount; i ++) {
			Mission mission = MissionManager.getMission(i);
			completedMissions += (mission._status == MissionStatus.Finnished) ? 1 : 0;
		}
		return completedMissions;
	}

	public static int countHatsBought () {
		int hatsCount = ShopManager.Instance._hats.Length;
		int hatsBought = 0;
		for (int i = 0; i < hatsCount; i ++) {
			Hat hat = ShopManager.Instance._hats[i];
			hatsBought += (hat.isBought()) ? 1 : 0;
		}
		return hatsBought;
	}

	/// <summary>
	/// Entries whose parachuteIndex is None are never counted, even if reported as bought.
	/// </summary>
	public static int countParachutesBought () {
		int parachutesCount = ShopManager.Instance._parachutes.Length;
		int parachutesBought = 0;
		for (int i = 0; i < parachutesCount; i ++) {
			Parachute para = ShopManager.Instance._parachutes[i];
			parachutesBought += (para.parachuteIndex != ParachuteType.None && para.isBought()) ? 1 : 0;
		}
		return parachutesBought;
	}

	/// <summary>
	/// Totals are added, so committing one session twice doubles them, while best fields and the
	/// absolute counts come out unchanged.
	/// </summary>
	public static void commitStats () {
		// Session statistics with effect outside the game
		ShopManager.Instance._stash.addTempBananas(getValue (Stats.GRABBED_BANANAS));

		// Best and total pairs read the same session stat: bests through setIfHigherThanProfile,
		// totals through addToProfile.
		setIfHigherThanProfile (Stats.DISTANCE, ProfileData.bestDistance);
		addToProfile (Stats.DISTANCE, ProfileData.distanceTotal);
		setIfHigherThanProfile (Stats.GRABBED_BANANAS, ProfileData.bananaBest);
		setToProfile (countObjectives (), ProfileData.completedObjectivesCount);

		setIfHigherThanProfile (Stats.DISTANCE_TOUCAN, ProfileData.toucanDistanceBest);
		addToProfile (Stats.DISTANCE_TOUCAN, ProfileData.toucanDistanceTotal);
		
		setIfHigherThanProfile (Stats.DISTANCE_HOG, ProfileData.boarDistanceBest);
		addToProfile (Stats.DISTANCE_HOG, ProfileData.boarDistanceTotal);
		
		setIfHigherThanProfile (Stats.DISTANCE_CAVE, ProfileData.caveDistanceBest);
		addToProfile (Stats.DISTANCE_CAVE, ProfileData.caveDistanceTotal);
		
		setIfHigherThanProfile (Stats.DISTANCE_TREETOP, ProfileData.treetopDistanceBest);
		addToProfile (Stats.DISTANCE_TREETOP, ProfileData.treetopDistanceTotal);
		
		setIfHigherThanProfile (Stats.DISTANCE_BEACH, ProfileData.beachDistanceBest);
		addToProfile (Stats.DISTANCE_BEACH, ProfileData.beachDistanceTotal);

		addToProfile (Stats.GRABBED_ROPES, ProfileData.ropesRodeTotal);
		addToProfile (Stats.COLLISION_WITH_HOG_ROCKS, ProfileData.destroyedRocksTotal);
		addToProfile (Stats.DISTANCE_GLIDE, ProfileData.glidedDistanceTotal);
		setIfHigherThanProfile (Stats.BEST_GLIDE_DISTANCE, ProfileData.glidedDistanceBest);
		addToProfile (Stats.JUMPS_ROPE_BOOST, ProfileData.lianaSweetSpotTotal);
		addToProfile (Stats.ACCESS_TREETOP, ProfileData.timesEnteredTreetopTotal);
		addToProfile (Stats.ACCESS_CAVE, ProfileData.timesEnteredCaveTotal);
		addToProfile (Stats.COLLISION_WITH_LAVA, ProfileData.timesFellLavaPitTotal);
		addToProfile (Stats.COLLISION_WITH_STALACTITAS, ProfileData.destroyedStalagtitesTotal);
		addToProfile (Stats.COLLISION_WITH_DINOSAURS, ProfileData.destroyedDinosaurHeadsTotal);
		addToProfile (Stats.BOUNCES_WATER, ProfileData.waterBouncesTotal);
		addToProfile (Stats.USED_SIMPLE_BOOST, ProfileData.simpleBoostUsedTotal);
		addToProfile (Stats.USED_DOUBLE_BOOST, ProfileData.doubleBoostUsedTotal);
		addToProfile (Stats.USED_POWER_DASHES, ProfileData.powerDashUsedTotal);
		addToProfile (Stats.USED_ONE_UP, ProfileData.reviveUsedTotal);
		addToProfile (Stats.GRABBED_RAINBOW_BANANAS, ProfileData.rainbowBananaEatenTotal);
		addToProfile (Stats.GRABBED_BANANAS_MAGNET, ProfileData.magnetBananasTotal);
		addToProfile (Stats.GRABBED_MAGNET, ProfileData.grabbedMagnets);
		addToProfile (Stats.DESTROYED_OBSTACLES, ProfileData.destroyedObstaclesTotal);
		addToProfile (Stats.COLLISION_WITH_BANANA_ROCKS, ProfileData.destroyedBananaRocksTotal);
		addToProfile (Stats.COLLISION_WITH_WALL, ProfileData.deathsAgainstWallTotal);
		addToProfile (Stats.BOUNCES_GIRAFFE, ProfileData.giraffeBouncesTotal);
		addToProfile (Stats.GRABBED_BIRDS, ProfileData.timesRodeToucan);
		addToProfile (Stats.GRABBED_HOGS, ProfileData.timesRodeBoar);
		addToProfile (Stats.BOUNCES_FLOWER, ProfileData.jumpedFlowersTotal);
		addToProfile (Stats.COLLISION_WITH_WEBS, ProfileData.spiderWebTotal);
		addToProfile (Stats.COLLISION_WITH_BATS, ProfileData.batsTotal);
		addToProfile (Stats.COLLISION_WITH_SLOWBARREL, ProfileData.barrelTotal);
		addToProfile (Stats.ACCESS_UNDERWATER, ProfileData.underwaterAccess);
		addToProfile (Stats.GRABBED_TURTLES, ProfileData.grabbedTurtles);
		addToProfile (Stats.COLLISION_WITH_TREASURE, ProfileData.treasuresTaken);
		addToProfile (Stats.GRABBED_STREAMS, ProfileData.streamsTaken);
		addToProfile (Stats.GRABBED_BANANAS_UNDERWATER, ProfileData.underwaterBanana);
		addToProfile (Stats.DISTANCE_UNDERWATER, ProfileData.underwaterDistance);
		addToProfile (Stats.COLLISION_WITH_STREAMS_WITH_PIRANHA, ProfileData.streamsWithPranha);
		addToProfile (Stats.SWIPEDOWN_UNDERWATER, ProfileData.underwaterSwipedowns);
		addToProfile (Stats.COLLISION_WITH_EEL, ProfileData.electrocutedByEel);
		addToProfile (Stats.TURTLE_COLLISION_WITH_OBSTACLE, ProfileData.turtleKnocks);
		addToProfile (Stats.DISTANCE_JUNGLE, ProfileData.jungleDistance);
		addToProfile (Stats.CROCODILE_COLLISION_WITH_OBSTACLE, ProfileData.crocodileHit);
		addToProfile (Stats.USED_BANANA_DASH, ProfileData.bananaDash);
		addToProfile (Stats.GRABBED_RAINBOW_BANANAS_UNDERWATER, ProfileData.underwaterRainbowBanana);
		addToProfile (Stats.CROCK_BITES, ProfileData.crocodileBite);
		addToProfile (Stats.COLLISION_WITH_PIRANA, ProfileData.piranhaBite);
		addToProfile (Stats.COLLISION_WITH_BLOWFISH, ProfileData.blowfishHit);
		addToProfile (Stats.USED_DOUBLE_BANANA, ProfileData.doubleBananaUsed);
		addToProfile (Stats.DISTANCE_WITH_SCUBA, ProfileData.distanceWithScuba);
		addToProfile (Stats.DISTANCE_SNAKE, ProfileData.distanceSnake);
		// Hat and parachute counts are recomputed from the shop and written absolutely, not added.
		setToProfile (countHatsBought (), ProfileData.hatsBought);
		setToProfile (countParachutesBought(), ProfileData.capesBought);
		addToProfile (Stats.GRABBED_BANANAS_DOUBLE, ProfileData.bananasWithDoubleBanana);
		addToProfile (Stats.GRABBED_BANANAS_TREASURE, ProfileData.bananasWithTreasure);
		addToProfile (Stats.COLLISION_WITH_BALLOON, ProfileData.totalBalloons);
		addToProfile (Stats.BOUNCES_FROG, ProfileData.totalFrogJumps);
		addToProfile (Stats.GRABBED_SNAKES, ProfileData.totalSnakes);
		addToProfile (Stats.GRABBED_ROCKETS, ProfileData.totalRockets);
		addToProfile (Stats.COLLISION_WITH_BEACH_CASTLE, ProfileData.totalSandCastles);
		addToProfile (Stats.COLLISION_WITH_CANOPY_PLANT, ProfileData.totalCanopyPlants);
		// BOUNCES_FROG already fed totalFrogJumps, so one session value grows both fields;
		// GRABBED_SNAKES and COLLISION_WITH_BEACH_CASTLE each feed two fields as well.
		addToProfile (Stats.BOUNCES_FROG, ProfileData.jumpedFrogsTotal);
		addToProfile (Stats.BOUNCES_FROG_HIGH, ProfileData.swipedDownFrogsTotal);
		addToProfile (Stats.AVOIDED_OVER_JUMP_CRAB, ProfileData.upPassedCrabsTotal);
		addToProfile (Stats.AVOIDED_BELLOW_JUMP_CRAB, ProfileData.downPassedCrabsTotal);
		addToProfile (Stats.COLLISION_WITH_BEACH_CASTLE, ProfileData.sinkedCastlesTotal);
		addToProfile (Stats.COLLISION_WITH_CRABS, ProfileData.crabsTotal);
		addToProfile (Stats.COLLISION_WITH_BEACH_COCONUT, ProfileData.coconutsTotal);
		addToProfile (Stats.DEATH_BY_BEACH_COCONUT, ProfileData.coconutDeathsTotal);
		addToProfile (Stats.GRABBED_SNAKES, ProfileData.snakesTotal);
		addToProfile (Stats.AVOIDED_BALLOONS, ProfileData.avoidedBalloonsTotal);


		// DEATH_TYPE holds a MainCharacter.DeathType as an int; each of the three listed types
		// adds one to its own counter, and any other value adds nothing.
		switch ((MainCharacter.DeathType) getValue (Stats.DEATH_TYPE)) {
		case MainCharacter.DeathType.Crash:
			addToProfile (1, ProfileData.deathsBySmashingObstacleTotal);
			break;
		case MainCharacter.DeathType.Water:
			addToProfile (1, ProfileData.waterTotal);
			break;
		case MainCharacter.DeathType.BananaBall:
			addToProfile (1, ProfileData.deathsByBananaBallTotal);
			break;
		}
	}
}
