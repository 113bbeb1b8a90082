/*
 * Holds the full catalogue of missions and picks up to three of them to be active at once.
 * initMissions must run first to fill _missionList in a fixed order. getCurrentMissions then walks
 * that order, skips finished missions and any whose group is already in the active set, and hooks
 * the chosen ones to their events. winMission marks an active, in-progress mission as won and
 * saves the profile; isAnyMissionCompleted reports whether such a won mission is still waiting,
 * and getNextMission refills one slot under the same group rule. All state lives in the two static
 * lists, so every caller shares one catalogue and one active set.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Every member is static, so the class is used without creating instances and its lists live for
/// the whole program.
/// </summary>
public class MissionManager
{
	/// <summary>
	/// Missions in the same non-NONE group are never active together: getCurrentMissions and
	/// getNextMission both refuse a candidate whose group matches an already chosen mission. NONE
	/// means no such limit, so a NONE mission can sit beside any other mission, including other
	/// NONE missions.
	/// </summary>
	public enum Group
	{
		NONE,
		GROUP1,
		GROUP2,
		GROUP3,
		GROUP4,
		GROUP5,
		GROUP6,
		GROUP7,
		GROUP8,
		GROUP9,
		GROUP10,
		GROUP11,
		GROUP12,
		GROUP13,
		GROUP14,
		GROUP15,
		GROUP16,
		GROUP17,
		GROUP18,
		GROUP19,
		GROUP20,
		GROUP21,
		GROUP22,
		GROUP23,
		GROUP24,
		GROUP25,
		GROUP26,
		GROUP27,
		GROUP28,
		GROUP29,
		GROUP30,
		GROUP31,
		GROUP32,
		GROUP33,
		GROUP34
	}
	/// <summary>
	/// Missions.MAX is only an initial capacity. The list grows past it if more missions are
	/// registered, and it has no effect on how many are actually used.
	/// </summary>
	public static List<Mission> _missionList = new List<Mission>((int)Missions.MAX);
	/// <summary>
	/// The active missions, at most three. getCurrentMissions stops adding at three, and
	/// getNextMission indexes slots 0 to 2 directly, so it needs all three filled.
	/// getCurrentMissions(false) hands out this same list object, so any caller holding it sees
	/// later rebuilds and slot changes.
	/// </summary>
	public static List<Mission> _currentMissions = new List<Mission>(3);
	
	/// <summary>
	/// Appends without checking for an existing entry, so a mission's position in the list equals
	/// its registration order, and that order is the priority used when active missions are chosen.
	/// </summary>
	private static void registerMission(Mission mission)
	{
		_missionList.Add(mission);	
	}
	
	/// <summary>
	/// Must run once before any selection. Each call appends every mission again, so a second call
	/// would leave each Missions value in the list twice as separate objects. Registration order
	/// matters because getCurrentMissions and getNextMission both take the first eligible mission
	/// they meet.
	/// </summary>
	public static void initMissions()
	{
		// First entry, so whenever it is not finished it is the first active pick. If none of the
		// first three entries is finished, the scan takes this GROUP1 mission, then ReachMetersA
		// (GROUP3), then AccessCaveA (GROUP8), and stops at three.
		registerMission(new Mission(Missions.CollectBananasA, "ctMission1Missions", Group.GROUP1, "BK_01_Collect100Bananas", 100, Stats.GRABBED_BANANAS, 100));
		registerMission(new Mission(Missions.ReachMetersA, "ctMission2Missions", Group.GROUP3, "BK_2_Reach500Meters", 500, Stats.DISTANCE, 200));
		registerMission(new Mission(Missions.AccessCaveA, "ctMission26Missions", Group.GROUP8, "BK_26_EnterThe-Cave1Time", 1, Stats.ACCESS_CAVE, 1, true));
		registerMission(new Mission(Missions.AccessTreetopA, "ctMission3Missions", Group.GROUP7, "BK_3_UsePowerDashWhileHangingOnLiana", 1, Stats.ACCESS_TREETOP, 100));
		// Specialised subclasses are registered alongside plain Mission objects. The manager
		// handles all of them only through the base type, so each subclass's own rules live in
		// that class.
		registerMission(new AccessCaveAndTreetop(Missions.AccessCaveAndTreetopA, "ctMission4Missions", Group.GROUP8, "BK_4_ReachTreetopAndCaveArea", 400));
		registerMission(new Mission(Missions.EnterUnderwaterArea, "ctMission72Missions", Group.GROUP19, "BK_70_EnterUnderwaterArea", 1, Stats.ACCESS_UNDERWATER, 1, true));
		registerMission(new Mission(Missions.FlowerJumpsA, "ctMission5Missions", Group.GROUP13, "BK_5_Do5FlowerJumps", 5, Stats.BOUNCES_FLOWER, 150));
		registerMission(new Mission(Missions.HangLianaA, "ctMission6Missions", Group.GROUP14, "BK_6_Ride2Lianas", 2, Stats.GRABBED_ROPES, 50));
		// Shares GROUP3 with ReachMetersA above, so only one of them can be active at a time.
		// Because the scan goes in list order, the earlier one is taken first while it remains
		// unfinished.
		registerMission(new Mission(Missions.ReachMetersB, "ctMission7Missions", Group.GROUP3, "BK_7_Reach1000-Meters", 1000, Stats.DISTANCE, 200));
		registerMission(new Mission(Missions.PowerDashThroughObstaclesA, "ctMission8Missions", Group.GROUP7, "BK_8_PowerDashThrough2Obstacles", 2, Stats.TACKLED_OBSTACLES, 50));
		registerMission(new Mission(Missions.ReachMetersInCaveA, "ctMission9Missions", Group.GROUP4, "BK_9_Reach500MetersInCave", 500, Stats.DISTANCE_CAVE, 200));
		registerMission(new Mission(Missions.RideToucanA, "ctMission10Missions", Group.GROUP15, "BK_10_RideTheToucan", 1, Stats.GRABBED_BIRDS, 100));
		registerMission(new Mission(Missions.CollectBananasB, "ctMission11Missions", Group.GROUP1, "BK_11_Collect150Bananas", 150, Stats.GRABBED_BANANAS, 150));
		registerMission(new Mission(Missions.RideBoar, "ctMission17Missions", Group.GROUP5, "BK_17_RideTheBoarInTheCave", 1, Stats.GRABBED_HOGS, 100));
		// A Group.NONE entry. It never competes for a group, so it can share the active set with
		// anything once the earlier picks leave room.
		registerMission(new CompleteRunUsingHat(Missions.CompleteRunUsingHat, "ctMission75Missions", Group.NONE, "BK_74_CompleteARunUsingAHat", 1, true));
		registerMission(new Mission(Missions.Collect75BananasUnderwater, "ctMission74Missions", Group.GROUP18, "BK_73_Collect75BananasUnderwater", 75, Stats.GRABBED_BANANAS_UNDERWATER, 75));
		registerMission(new Mission(Missions.RideTurtle, "ctMission82Missions", Group.NONE, "BK_81_RideTheTurtle", 1, Stats.GRABBED_TURTLES, 50));
		registerMission(new Mission(Missions.Reach500mUnderwater, "ctMission78Missions", Group.GROUP17, "BK_77_Reach500MetersInUnderwater", 500, Stats.DISTANCE_UNDERWATER, 50));
		// Joins the other GROUP8 entries, which include AccessCaveA and AccessCaveAndTreetopA. In
		// getCurrentMissions, the earliest unfinished GROUP8 mission that the scan reaches takes
		// the group's place, and every later GROUP8 entry is skipped.
		registerMission(new AccessCaveOrTreetopA(Missions.AccessCaveOrTreetopA, "ctMission12Missions", Group.GROUP8, "BK_12_EnterCaveOrTreetopArea3Times", 150));
		registerMission(new Mission(Missions.ReachMetersInBeach1, "ctMission137Missions", Group.GROUP24, "ReachMetersBeach1", 500, Stats.DISTANCE_BEACH, 100));
		registerMission(new Mission(Missions.CollectBananasBeach1, "ctMission138Missions", Group.GROUP23, "CollectBananasBeach1", 75, Stats.GRABBED_BANANAS_BEACH, 50));
		registerMission(new Mission(Missions.BounceInTreesA, "ctMission13Missions", Group.NONE, "BK_13_BounceOnTheTopOf8Trees", 8, Stats.BOUNCES_TREETOP, 100));
		registerMission(new Mission(Missions.JumpFrogs1, "ctMission139Missions", Group.GROUP26, "JumpFrogs", 5, Stats.BOUNCES_FROG, 100));
		registerMission(new EnterBeachKongaColada(Missions.EnterBeachKongaColada, "ctMission140Missions", Group.NONE, "EnterBeachKongaColada", 150));
		registerMission(new Mission(Missions.RunUnderCrabs1, "ctMission141Missions", Group.GROUP30, "RunUnderCrabs", 5, Stats.AVOIDED_BELLOW_JUMP_CRAB, 100));
		registerMission(new Mission(Missions.SinkSandCastles1, "ctMission142Missions", Group.NONE, "SinkSandCastle", 3, Stats.COLLISION_WITH_BEACH_CASTLE, 50));
		registerMission(new Mission(Missions.RideToucanForMetersA, "ctMission14Missions", Group.GROUP15, "BK_14_RideTheToucanFor500Meters", 500, Stats.DISTANCE_TOUCAN, 100));
		registerMission(new Mission(Missions.FlowerJumpsB, "ctMission15Missions", Group.GROUP13, "BK_15_Do10FlowerJumps", 10, Stats.BOUNCES_FLOWER, 100));
		registerMission(new CompleteRunUsingNewLeaf(Missions.CompleteRunUsingNewLeaf, "ctMission81Missions", Group.NONE, "BK_80_CompleteARunUsingANewLeaf", 1, true));
		registerMission(new Mission(Missions.JumpOverCrabs1, "ctMission143Missions", Group.GROUP30, "JumpOverCrabs", 3, Stats.AVOIDED_OVER_JUMP_CRAB, 200));
		registerMission(new Swim3Currents(Missions.Swim3Currents, "ctMission73Missions", Group.NONE, "BK_72_SwimThrough3CurrentsInARow", 80));
		registerMission(new Mission(Missions.FallIntoLavaPitA, "ctMission16Missions", Group.NONE, "BK_16_FallIntoALavaPit", 1, Stats.COLLISION_WITH_LAVA, 50));
		registerMission(new Mission(Missions.GetHitByCoconut, "ctMission144Missions", Group.GROUP27, "GetHitByCoconut", 1, Stats.DEATH_BY_BEACH_COCONUT, 50));
		registerMission(new Mission(Missions.AvoidJumpingFrogs1, "ctMission145Missions", Group.GROUP26, "AvoidJumpingFrogs", 5, Stats.AVOIDED_FROGS, 200));
		registerMission(new HitCrabsDash(Missions.HitCrabsDash, "ctMission163Missions", Group.GROUP28, "HitCrabsDash", 3, 100));
		registerMission(new Mission(Missions.JumpConsecutiveFrogs1, "ctMission171Missions", Group.GROUP33, "Jump3FrogsConsecutively", 3, Stats.CONSECUTIVE_FROGS, 75));
		registerMission(new Mission(Missions.Collect150BananasUnderwater, "ctMission83Missions", Group.GROUP18, "BK_82_Collect150BananasUnderwater", 150, Stats.GRABBED_BANANAS_UNDERWATER, 100));
		registerMission(new Mission(Missions.ObstaclesBananaDash60, "ctMission110Missions", Group.NONE, "BK_107_Get60BananasByDestroyingObstaclesWithBananaDash", 60, Stats.GRABBED_BANANAS_DASH, 50));
		registerMission(new Mission(Missions.RideSnake, "ctMission146Missions", Group.GROUP29, "RideSnake", 1, Stats.GRABBED_SNAKES, 50));
		registerMission(new Mission(Missions.CollectBananasBeach2, "ctMission147Missions", Group.GROUP23, "CollectBananasBeach2", 150, Stats.GRABBED_BANANAS_BEACH, 100));
		registerMission(new Mission(Missions.HangLianaB, "ctMission18Missions", Group.GROUP14, "BK_18_Ride5Lianas", 5, Stats.GRABBED_ROPES, 100));
		registerMission(new Mission(Missions.DestroyBoarBlocksA, "ctMission19Missions", Group.GROUP10, "BK_19_Destroy10BoarBlocksInTheCave", 10, Stats.COLLISION_WITH_HOG_ROCKS, 50));
		registerMission(new Mission(Missions.Hit3OrLessEnemiesRidingTurtle, "ctMission106Missions", Group.GROUP22, "BK_103_Hit3EnemiedOrLessWhileRidingTheTurtle", 20, Stats.TURTLE_COLLISION_WITH_OBSTACLE, 80));
		registerMission(new Mission(Missions.ReachMetersC, "ctMission20Missions", Group.GROUP3, "BK_20_Reach1500Meters", 1500, Stats.DISTANCE, 150));
		registerMission(new PowerDashInAllAreas(Missions.PowerDashInAllAreas, "ctMission21Missions", Group.NONE, "BK_21_PowerDash-1xOrMoreInAll3Areas", 200));
		registerMission(new Mission(Missions.RunThroughSpiderwebsA, "ctMission22Missions", Group.GROUP16, "BK_22_RunThrough5Spiderwebs", 5, Stats.COLLISION_WITH_WEBS, 50));
		// Another GROUP29 entry after RideSnake. While an earlier GROUP29 mission is unfinished
		// and gets picked, getCurrentMissions passes over this one and the following GROUP29
		// entries.
		registerMission(new RideSnakeAndBoar(Missions.RideSnakeAndBoar, "ctMission150Missions", Group.GROUP29, "RideSnakeAndBoar", 150));
		registerMission(new RideSnakeAndTurtleBeach(Missions.RideSnakeAndTurtleBeach, "ctMission151Missions", Group.GROUP29, "RideSnakeAndTurtle", 150));
		registerMission(new StaySameRope(Missions.StaySameRope, "ctMission152Missions", Group.GROUP29, "StaySameRope", 50, 75));
		registerMission(new Mission(Missions.StartWithFullPowerBar, "ctMission23Missions", Group.GROUP6, "BK_23_StartWithAFullPowerBar", 1, Stats.USED_FULL_POWER_BAR, 1, true));
		registerMission(new Mission(Missions.ReachMetersInCaveB, "ctMission24Missions", Group.GROUP4, "BK_24_Reach1000MetersInTheCave", 1000, Stats.DISTANCE_CAVE, 250));
		registerMission(new Mission(Missions.OpenTreasureChest, "ctMission86Missions", Group.NONE, "BK_84_OpenATreasureChest", 1, Stats.COLLISION_WITH_TREASURE, 1, true));
		registerMission(new Mission(Missions.Make10EnemiesHitCrocodile, "ctMission96Missions", Group.NONE, "BK_93_Make10EnemiesHitTheCrocodileUnderwater", 5, Stats.CROCODILE_COLLISION_WITH_OBSTACLE, 200));
		registerMission(new Mission(Missions.PassCurrentWithPiranha, "ctMission97Missions", Group.GROUP20, "BK_94_PassACurrentTogetherWithAPiranha", 1, Stats.COLLISION_WITH_STREAMS_WITH_PIRANHA, 50));
		registerMission(new Mission(Missions.Reach1000mUnderwater, "ctMission79Missions", Group.GROUP17, "BK_78_Reach1000MetersInUnderwater", 1000, Stats.DISTANCE_UNDERWATER, 75));
		registerMission(new Mission(Missions.VisitBeach, "ctMission168Missions", Group.NONE, "VisitBeachTwice", 2, Stats.VISIT_BEACH_TIMES, 100));
		registerMission(new Mission(Missions.ReachMetersBeach2, "ctMission153Missions", Group.GROUP24, "ReachMetersBeach2", 1000, Stats.DISTANCE_BEACH, 200));
		registerMission(new Mission(Missions.CollectBananasBeach3, "ctMission154Missions", Group.GROUP23, "CollectBananasBeach3", 300, Stats.GRABBED_BANANAS_BEACH, 150));
		registerMission(new Mission(Missions.CollectBananasC, "ctMission25Missions", Group.GROUP1, "BK_25_Collect200Bananas", 200, Stats.GRABBED_BANANAS, 100));
		registerMission(new Mission(Missions.Revive, "ctMission27Missions", Group.NONE, "BK_27_ReviveOneTime", 1, Stats.USED_ONE_UP, 500));
		registerMission(new Mission(Missions.CollectBalloons1, "ctMission155Missions", Group.GROUP25, "CollectBalloons1", 1, Stats.COLLISION_WITH_BALLOON, 100));
		registerMission(new Mission(Missions.CollectBananasSnake1, "ctMission156Missions", Group.GROUP29, "CollectBananasSnake", 50, Stats.GRABBED_BANANAS_SNAKE, 200));
		registerMission(new Mission(Missions.EnterUnderwater2Times, "ctMission85Missions", Group.GROUP19, "BK_71_EnterTheUnderwater2Times", 2, Stats.ACCESS_UNDERWATER, 250));
		registerMission(new Mission(Missions.CollectRainbowA, "ctMission28Missions", Group.GROUP2, "BK_28_Collect5RainbowBananas", 5, Stats.GRABBED_RAINBOW_BANANAS, 200));
		registerMission(new DontPowerDash(Missions.DontPowerDashA, "ctMission29Missions", Group.NONE, "BK_29_DontUse-PowerDashFor-500Meters", 500, 50));
		registerMission(new Mission(Missions.GlideNewlyLead500m, "ctMission105Missions", Group.NONE, "BK_102_GlideWithNewlyPurchasedLeaf-ParachuteFor500MetersInASingleRun", 500, Stats.DISTANCE_WITH_NEW_PARACHUTE, 1, true));
		registerMission(new CollectBalloonsInARow(Missions.CollectBalloonsInARow, "ctMission158Missions", Group.GROUP25, "CollectBalloons2", 3, 100));
		registerMission(new RunIntoPiranhaBlowfishSquidOrder(Missions.RunIntoPiranhaBlowfishSquidOrder, "ctMission92Missions", Group.NONE, "BK_89_RunIntoAPiranhaBlowfishAndSquidInTheExactSameOrder", 300));
		registerMission(new PassCurrentHitObstacle(Missions.PassCurrentHitObstacle, "ctMission102Missions", Group.NONE, "BK_99_PassACurrentThenHitAnObstacleAndPassTheNextCurrentWithoutMissingOne", 100));
		registerMission(new Mission(Missions.RideSnakeTwice, "ctMission159Missions", Group.GROUP29, "RideSnakeTwice", 2, Stats.GRABBED_SNAKES, 75));
		registerMission(new Mission(Missions.RideSnakeMeters1, "ctMission169Missions", Group.GROUP32, "RideSnake200", 200, Stats.DISTANCE_SNAKE, 100));
		registerMission(new NeverTouchGround(Missions.NeverTouchGround, "ctMission103Missions", Group.NONE, "BK_100_NeverTouchTheGroundWhilePassingOneUnderwaterSection", 80));
		registerMission(new Mission(Missions.RideToucanForMetersB, "ctMission30Missions", Group.GROUP15, "BK_30_RideTheToucanFor500Meters", 1000, Stats.DISTANCE_TOUCAN, 200));
		registerMission(new DontCollectBanana(Missions.DontCollectA, "ctMission31Missions", Group.NONE, "BK_31_DontCollectBananasFor300Meters", 300, 100));
		registerMission(new Mission(Missions.ReachMetersInCaveC, "ctMission32Missions", Group.GROUP4, "BK_32_Reach1500MetersInTheCave", 1500, Stats.DISTANCE_CAVE, 400));
		registerMission(new DontBumpObstaclesBeach(Missions.DontBumpObstaclesBeach1, "ctMission161Missions", Group.GROUP24, "DontBumpObstaclesBeach1", 500, 300));
		registerMission(new StartWithPowerDash(Missions.StartWithPowerDash, "ctMission33Missions", Group.GROUP6, "BK_33_StartWithAPowerDash", 300));
		registerMission(new BreakCoconutsDash(Missions.BreakCoconutsDash, "ctMission162Missions", Group.GROUP27, "BreakCoconutsDash", 2, 100));
		registerMission(new Mission(Missions.DestroyDinosaurSkullA, "ctMission34Missions", Group.GROUP9, "BK_34_Destroy1DinosaurSkulls", 1, Stats.COLLISION_WITH_DINOSAURS, 50));
		registerMission(new UseDivingEquipmentUnderwater(Missions.UseDivingEquipmentUnderwater, "ctMission93Missions", Group.NONE, "BK_90_UseTheDivingEquipmentAndEnterUnderwaterArea", 1, true));
		registerMission(new Mission(Missions.RideBoarForMetersA, "ctMission35Missions", Group.GROUP5, "BK_35_RideTheBoarFor500Meters", 500, Stats.DISTANCE_HOG, 50));
		registerMission(new Mission(Missions.DestroyBananaRockA, "ctMission36Missions", Group.GROUP11, "BK_36_Destroy1BananaRockInTheCave", 1, Stats.COLLISION_WITH_BANANA_ROCKS, 100));
		registerMission(new Mission(Missions.Knockover50ObstaclesRidingTurtle, "ctMission88Missions", Group.GROUP22, "BK_86_KnockOver50ObstaclesWhileRidingTheTurtle", 40, Stats.TURTLE_COLLISION_WITH_OBSTACLE, 150));
		registerMission(new DontHitEnemyUnderwater(Missions.DontHitEnemy500mUnderwater, "ctMission108Missions", Group.GROUP21, "BK_105_DontGetHitByTheEnemyfor500mInUnderwater", 500, 100));
		registerMission(new RideSnakeBoarTurtle(Missions.RideSnakeBoarTurtle, "ctMission160Missions", Group.GROUP29, "RideSnakeBoarTurtle", 1, true));
		registerMission(new Mission(Missions.Reach3000mUnderwater, "ctMission80Missions", Group.GROUP17, "BK_79_Reach3000MetersInUnderwater", 2000, Stats.DISTANCE_UNDERWATER, 300));
		registerMission(new Mission(Missions.PowerDashThroughObstaclesB, "ctMission37Missions", Group.GROUP7, "BK_37_PowerDashThrough5Obstacles", 5, Stats.TACKLED_OBSTACLES, 200));
		registerMission(new Mission(Missions.Swim8Current, "ctMission77Missions", Group.NONE, "BK_76_SwimThrough8CurrentsInUnderwaterArea", 8, Stats.GRABBED_STREAMS, 800));
		registerMission(new SkipOnePickSecondSnake(Missions.SkipOnePickSecondSnake, "ctMission173Missions", Group.NONE, "SkipOneSnake", 200));
		registerMission(new Mission(Missions.GlideSnakeMeters1, "ctMission174Missions", Group.GROUP34, "Glide50whitSnake.", 50, Stats.DISTANCE_GLIDE_SNAKE, 120));
		registerMission(new Mission(Missions.JumpConsecutiveFrogs2, "ctMission172Missions", Group.GROUP33, "Jump5FrogsConsecutively", 5, Stats.CONSECUTIVE_FROGS, 150));
		registerMission(new Electrocuted3Times(Missions.Electrocuted3Times, "ctMission101Missions", Group.NONE, "BK_98_GetElectrocuted3TimesInARowWhileUnderwater", 500));
		registerMission(new Mission(Missions.RideBoarForMetersB, "ctMission39Missions", Group.GROUP5, "BK_39_RideTheBoarFor1000Meters", 1000, Stats.DISTANCE_HOG, 200));
		registerMission(new Mission(Missions.BounceInWaterA, "ctMission40Missions", Group.NONE, "BK_40_UseWaterBounceAbility-2Times", 2, Stats.BOUNCES_WATER, 1, true));
		registerMission(new Mission(Missions.DestroyDinosaurSkullB, "ctMission41Missions", Group.GROUP9, "BK_41_Destroy3DinosaurSkulls", 3, Stats.COLLISION_WITH_DINOSAURS, 150));
		registerMission(new Mission(Missions.UseSimpleBoost, "ctMission42Missions", Group.NONE, "BK_42_StartWithA-Leopard", 1, Stats.USED_ANY_CHEETAH_BOOST, 1, true));
		registerMission(new RunCaveHat(Missions.Run1000CaveHat, "ctMission95Missions", Group.NONE, "BK_92_Run1000mTroughTheCaveWearingTheMinerHat", 1000, 300));
		registerMission(new Mission(Missions.ReachMetersInCaveD, "ctMission43Missions", Group.GROUP4, "BK_43_Reach2000MetersInTheCave", 2000, Stats.DISTANCE_CAVE, 600));
		registerMission(new Mission(Missions.RideSnakeMeters2, "ctMission170Missions", Group.GROUP32, "RideSnake500", 500, Stats.DISTANCE_SNAKE, 200));
		registerMission(new Mission(Missions.GlideSnakeMeters2, "ctMission175Missions", Group.GROUP34, "Glide100whitSnake.", 100, Stats.DISTANCE_GLIDE_SNAKE, 150));
		registerMission(new Mission(Missions.PowerDashA, "ctMission44Missions", Group.GROUP7, "BK_44_PowerDash10Times", 10, Stats.USED_POWER_DASHES, 150));
		registerMission(new Mission(Missions.DestroyStalagtitesA, "ctMission45Missions", Group.GROUP12, "BK_45_Destroy1Stalactite", 1, Stats.COLLISION_WITH_STALACTITAS, 50));
		registerMission(new CollectBananaDoubleBananas(Missions.Collect1000BananaDoubleBananas, "ctMission87Missions", Group.NONE, "BK_85_Collect1000BananasUsingDoubleBananaUtility", 1000, 800));
		registerMission(new Mission(Missions.RunThroughSpiderwebsB, "ctMission46Missions", Group.GROUP16, "BK_46_RunThrough10Spiderwebs", 10, Stats.COLLISION_WITH_WEBS, 100));
		registerMission(new Mission(Missions.PowerDashB, "ctMission47Missions", Group.GROUP7, "BK_47_PowerDash15Times", 15, Stats.USED_POWER_DASHES, 400));
		registerMission(new Mission(Missions.DestroyStalagtitesB, "ctMission48Missions", Group.GROUP12, "BK_48_Destroy3Stalactite", 3, Stats.COLLISION_WITH_STALACTITAS, 150));
		registerMission(new Mission(Missions.Pass2CurrentWithPiranha, "ctMission98Missions", Group.GROUP20, "BK_95_Pass2CurrentTogetherWithAPiranha", 2, Stats.COLLISION_WITH_STREAMS_WITH_PIRANHA, 100));
		registerMission(new Mission(Missions.ReachMetersD, "ctMission49Missions", Group.GROUP3, "BK_49_Reach2000Meters", 2000, Stats.DISTANCE, 250));
		registerMission(new Mission(Missions.DestroyDinosaurSkullC, "ctMission50Missions", Group.GROUP9, "BK_50_Destroy5DinosaurSkulls", 5, Stats.COLLISION_WITH_DINOSAURS, 350));
		registerMission(new Mission(Missions.AccessCaveB, "ctMission51Missions", Group.GROUP8, "BK_51_EnterThe-Cave2Time", 2, Stats.ACCESS_CAVE, 150));
		registerMission(new Mission(Missions.SwipeDown20Times, "ctMission104Missions", Group.NONE, "BK_101_DashDownwards20TimesWhilePassingAnUnderwaterSection", 20, Stats.SWIPEDOWN_UNDERWATER, 80));
		registerMission(new Mission(Missions.DestroyBananaRockB, "ctMission52Missions", Group.GROUP11, "BK_52_Destroy3BananaRocksInTheCave", 3, Stats.COLLISION_WITH_BANANA_ROCKS, 500));
		registerMission(new Mission(Missions.BounceOnGiraffeA, "ctMission53Missions", Group.NONE, "BK_53_BounceTheGiraffe3Times", 3, Stats.BOUNCES_GIRAFFE, 1, true));
		registerMission(new UseAllPowerUps(Missions.UseAllPowerUps, "ctMission38Missions", Group.NONE, "BK_38_UseAllPowerUpsAsSeenInTheShopOnce", 800));
		registerMission(new RunIntoBatBarrelSpiderWeb(Missions.RunIntoBatBarrelSpiderWeb, "ctMission54Missions", Group.NONE, "BK_54_RunIntoBarrelSpiderwebAndBat", 150));	
		registerMission(new Mission(Missions.DestroyStalagtitesC, "ctMission55Missions", Group.GROUP12, "BK_55_Destroy5Stalactite", 5, Stats.COLLISION_WITH_STALACTITAS, 250));
		registerMission(new RunJungleHat(Missions.Run2000JungleHat, "ctMission94Missions", Group.NONE, "BK_91_Run2000mThroughTheJungleWearingAHat", 2000, 300));
		registerMission(new Mission(Missions.ReachMetersE, "ctMission56Missions", Group.GROUP3, "BK_56_Reach2500Meters", 2500, Stats.DISTANCE, 350));
		registerMission(new Mission(Missions.HighFlowerJumpsA, "ctMission57Missions", Group.GROUP13, "BK_57_Make5FlowerHighJumps", 5, Stats.BOUNCES_FLOWER_HIGH, 100));
		registerMission(new Mission(Missions.RideToucanB, "ctMission58Missions", Group.GROUP15, "BK_58_RideTheToucan2Times", 2, Stats.GRABBED_BIRDS, 250));
		// The same class backs a second entry with a different Missions value and group. Each
		// registration is its own object, so status is tracked per entry. Unlike the GROUP24
		// entry, this one carries no group limit.
		registerMission(new DontBumpObstaclesBeach(Missions.DontBumpObstaclesBeach2, "ctMission164Missions", Group.NONE, "DontBumpObstaclesBeach2", 1000, 500));
		registerMission(new Mission(Missions.DestroyBoarBlocksB, "ctMission59Missions", Group.GROUP10, "BK_59_Destroy30BoarBlocksInTheCave", 30, Stats.COLLISION_WITH_HOG_ROCKS, 500));
		registerMission(new ReachTreetopCaveUnderwater(Missions.ReachTreetopCaveUnderwater, "ctMission76Missions", Group.NONE, "BK_75_ReachTreetopCaveAndUnderwaterArea", 600));
		registerMission(new Mission(Missions.ReachMetersBeach3, "ctMission165Missions", Group.GROUP24, "ReachMetersBeach3", 2500, Stats.DISTANCE_BEACH, 500));
		registerMission(new CoconutFrogCrab(Missions.CoconutFrogCrab, "ctMission166Missions", Group.NONE, "CoconutFrogCrab", 250));
		registerMission(new HangLianaInARow(Missions.HangLianaInARowA, "ctMission60Missions", Group.GROUP14, "BK_60_Ride-3LianasIn-ARow", 3, 100));
		registerMission(new Mission(Missions.AccessCaveC, "ctMission61Missions", Group.GROUP8, "BK_61_EnterThe-Cave3Time", 3, Stats.ACCESS_CAVE, 600));
		registerMission(new Mission(Missions.CollectBalloons2, "ctMission167Missions", Group.GROUP25, "CollectBalloons3", 5, Stats.COLLISION_WITH_BALLOON, 1, true));
		registerMission(new Mission(Missions.HangLianaC, "ctMission62Missions", Group.GROUP14, "BK_62_Ride10Lianas", 10, Stats.GRABBED_ROPES, 300));
		registerMission(new Mission(Missions.Collect300BananasUnderwater, "ctMission84Missions", Group.GROUP18, "BK_83_Collect300BananasUnderwater", 300, Stats.GRABBED_BANANAS_UNDERWATER, 250));
		registerMission(new Mission(Missions.CollectRainbowB, "ctMission63Missions", Group.GROUP2, "BK_63_Collect10RainbowBananas", 10, Stats.GRABBED_RAINBOW_BANANAS, 500));
		registerMission(new DestroyBoarBlocksInRow(Missions.DestroyBoarBlocksInRowA, "ctMission64Missions", Group.GROUP10, "BK_64_Destroy10-BoarBlocksInARow", 10, 100));
		registerMission(new Mission(Missions.CollectBananasD, "ctMission65Missions", Group.GROUP1, "BK_65_Collect300Bananas", 300, Stats.GRABBED_BANANAS, 200));
		registerMission(new DontCollectBananaUnderwater(Missions.DontCollectBananasUnderwater, "ctMission89Missions", Group.NONE, "BK_87_DontCollectBananasInUnderwaterFor100Meters", 100, 100));
		registerMission(new Mission(Missions.DestroyBananaRockC, "ctMission66Missions", Group.GROUP11, "BK_66_Destroy5BananaRocksInTheCave", 5, Stats.COLLISION_WITH_BANANA_ROCKS, 800));
		registerMission(new Mission(Missions.ReachMetersF, "ctMission67Missions", Group.GROUP3, "BK_67_Reach3000-Meters", 3000, Stats.DISTANCE, 500));
		registerMission(new Mission(Missions.CollectBananasE, "ctMission68Missions", Group.GROUP1, "BK_69_Collect1000Bananas", 1000, Stats.GRABBED_BANANAS, 800));
		registerMission(new Mission(Missions.ReachMetersG, "ctMission69Missions", Group.GROUP3, "BK_68_Reach5000-Meters", 5000, Stats.DISTANCE, 800));
		registerMission(new Mission(Missions.Pass3CurrentWithPiranha, "ctMission99Missions", Group.GROUP20, "BK_96_Pass3CurrentsTogetherWithAPiranha", 3, Stats.COLLISION_WITH_STREAMS_WITH_PIRANHA, 250));
		registerMission(new DontHitEnemyUnderwater(Missions.DontHitEnemy1000mUnderwater, "ctMission109Missions", Group.GROUP21, "BK_106_DontGetHitByAnEnemyFor1000mInUnderwater", 1000, 500));
		registerMission(new Mission(Missions.Collect2000Bananas, "ctMission91Missions", Group.GROUP1, "BK_88_Collect2000Bananas", 2000, Stats.GRABBED_BANANAS, 500));
		// Last entry, so it is considered only after every earlier mission has been finished or
		// blocked by group.
		registerMission(new DodgeEnemiesUnderwater(Missions.DofgeEnemiesUnderwater, "ctMission100Missions", Group.NONE, "BK_97_DodgeAllEnemiesWhileUnderwaterAndOnlyGetBittenByTheCrocodile", 500));
	}
	
	public static int getMissionsCount()
	{
		// Zero until initMissions has run.
		return _missionList.Count;	
	}
	
	public static Mission getMission(int index)
	{
		// The index follows registration order. Nothing checks the range here, so an index outside
		// 0 to getMissionsCount()-1 throws from the list.
		return _missionList[index]; 
	}
	
	/// <summary>
	/// Affects only active missions. A Missions value that is not in _currentMissions, or whose
	/// active entry is not InProgress, is ignored. The status check also makes a repeated call for
	/// the same win do nothing, so the popup and the save happen once.
	/// </summary>
	public static void winMission(Missions index, bool showPopup = true)
	{
		// The loop does not stop at the first match; every active entry that matches index and is
		// InProgress is switched and saved.
		for(int i = 0; i < _currentMissions.Count; i++)
		{
			if(_currentMissions[i]._missionIndex == index && _currentMissions[i]._status == MissionStatus.InProgress)
			{
				if(showPopup)
				{
					// Shown before the status change and given the mission object itself. Pass
					// showPopup as false to record the win without the popup.
					GuiFunctionality.Instance.showMissionPopup(_currentMissions[i]);
				}
				
				// NotResolved is the state isAnyMissionCompleted looks for, and it also stops this
				// method from matching the same mission again.
				_currentMissions[i]._status = MissionStatus.NotResolved;

				// Saves the change right away, once per matched mission.
				ProfileManager.saveData(false);
			}
		}
	}

	public static bool isAnyMissionCompleted()
	{
		// Returns true as soon as one active mission is in the NotResolved state left by
		// winMission. An empty active list gives false.
		for(int i = 0; i < _currentMissions.Count; i++)
		{
			if(_currentMissions[i]._status == MissionStatus.NotResolved)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Refills slot index (0, 1 or 2) with the first Availible mission in registration order that
	/// is not already in either of the other two slots and does not share a non-NONE group with
	/// them. The slot is overwritten in place and the mission is returned. If no mission qualifies,
	/// the slot is left as it was and the method returns null.
	/// </summary>
	public static Mission getNextMission(int index )
	{
		for(int i= 0; i < _missionList.Count; i++)
		{
			Mission candidate = _missionList[i];
			
			// Only Availible missions qualify here. This is a narrower test than the one in
			// getCurrentMissions, which takes any mission that is not Finnished.
			if(candidate._status == MissionStatus.Availible)
			{	
				// Each branch reads the two other slots, so _currentMissions must already hold
				// three entries; with fewer, these reads throw. The slot's current occupant is not
				// excluded, so it is picked again if it is still Availible and comes first.
				// Example: if slots 1 and 2 hold GROUP1 and GROUP3 missions, the GROUP1 and GROUP3
				// candidates are skipped for slot 0, and the first Availible GROUP8 or NONE
				// mission in the list is chosen.
				if( index == 0 && candidate != _currentMissions[1] && candidate != _currentMissions[2] && (candidate._group == Group.NONE || (candidate._group != _currentMissions[1]._group && candidate._group != _currentMissions[2]._group )))
				{
					// The slot is written before returning, so anyone holding the shared list from
					// getCurrentMissions sees the swap.
					_currentMissions[index] = candidate;
					return candidate;
				}
				else if( index == 1 && candidate != _currentMissions[0] && candidate != _currentMissions[2] && (candidate._group == Group.NONE || (candidate._group != _currentMissions[0]._group && candidate._group != _currentMissions[2]._group )))
				{
					_currentMissions[index] = candidate;
					return candidate;
				}
				else if( index == 2 && candidate != _currentMissions[0] && candidate != _currentMissions[1] && (candidate._group == Group.NONE || (candidate._group != _currentMissions[0]._group && candidate._group != _currentMissions[1]._group )))
				{
					_currentMissions[index] = candidate;
					return candidate;
				}
			}
		}

		// Also the result for any index other than 0, 1 or 2, since no branch can match it.
		return null;
	}
	
	public static void resetCurrentMissions()
	{
		// Calls getCurrentMissions with refresh on, so the active set is rebuilt from the
		// catalogue first. reset then runs on the newly chosen missions, not on the ones that were
		// active before.
		List<Mission> currentMissions = getCurrentMissions();
		
		for(int i = 0; i < currentMissions.Count; i++)
		{
			Mission mission = currentMissions[i];
			mission.reset();
		}
	}
	
	/// <summary>
	/// With refresh false, returns the live active list unchanged. Otherwise it rebuilds the list:
	/// the old active missions are unhooked, the list is cleared, and the catalogue is scanned in
	/// order for missions that are not Finnished and whose non-NONE group is not already present,
	/// until three are held. Fewer than three come back if the catalogue runs out. The returned
	/// list is always the shared static one.
	/// </summary>
	public static List<Mission> getCurrentMissions(bool refresh = true)
	{
		if(refresh == false)
		{
			// Nothing is unhooked or rescanned: the slots come back exactly as they are, including
			// any change made by getNextMission.
			return _currentMissions;
		}

		for(int i = 0; i < _currentMissions.Count; i++)
		{
			Mission mission = _currentMissions[i];
			// Unhooked before the clear, so missions that leave the set stop reacting. Missions
			// that are chosen again are hooked again below.
			mission.unregisterEvents();
		}

		// The list object stays the same, so references handed out earlier now see the new
		// selection.
		_currentMissions.Clear();
		
		for(int i = 0; i < _missionList.Count; i++)
		{
			Mission mission = _missionList[i];
			
			// Any status other than Finnished qualifies, including InProgress and NotResolved, so
			// a mission that was won but not yet resolved stays in the set.
			if(mission._status != MissionStatus.Finnished)
			{
				// With no pick yet there is nothing to compare against, so the first mission that
				// is not finished is always taken.
				if(_currentMissions.Count == 1)
				{
					// Skips a grouped mission whose group matches the one already chosen. NONE is
					// exempt only on the candidate side, but a NONE mission already in the set
					// never equals a real group, so it blocks nothing.
					if(mission._group != Group.NONE && mission._group == _currentMissions[0]._group)
					{
						continue;
					}
				}
				else if(_currentMissions.Count == 2)
				{
					// The same rule, checked against both picks. Example: with GROUP1 and GROUP3
					// already held, CollectBananasB (GROUP1) and ReachMetersB (GROUP3) are passed
					// over, while any GROUP8 or NONE mission is accepted.
					if(mission._group != Group.NONE && (mission._group == _currentMissions[0]._group || mission._group == _currentMissions[1]._group))
					{
						continue;
					}
				}
				
				_currentMissions.Add(mission);
				// Hooked only once it is in the list, so every mission registered here is one that
				// the next refresh will unhook.
				mission.registerEvents();
				
				// Stops the scan at three, the full set of slots that getNextMission relies on.
				if(_currentMissions.Count == 3)
				{
					break;
				}
			}
		}
		
		return _currentMissions;
	}
}
