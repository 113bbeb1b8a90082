/*
 * Holds the game's shared tuning values and service identifiers, grouped into regions for
 * services, GUI, movement, platforms and persistence. The one piece of logic is getRealServiceID,
 * which uses a single string switch to turn the game's internal leaderboard and achievement ids
 * into platform resource names. Other classes read everything here directly through the type name.
 * Every value is a compile-time constant except GUI_SCROLL_START_POSITION_Y, which is a static
 * field and can be reassigned at runtime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Constants
{
    #region Global parameters
    /// <summary>
    /// Because this flag is const, checks against it are fixed when the code is built, so switching
    /// it needs a rebuild rather than a runtime change.
    /// </summary>
    public const bool DEBUG = false;
	#endregion
	
	#region Services IDs
	public const string SERVICE_ID_PREFIX = "bk3.appids.";
	
	/// <summary>
	/// These two internal leaderboard ids are exactly the values that getRealServiceID matches to
	/// the LEADERBOARD_ID_ names, so renaming one here also changes what that switch accepts.
	/// </summary>
	public const string SERVICE_LEADERBOARD_DISTANCE_ID = "leaderboard_bananakong_distance";
	public const string SERVICE_LEADERBOARD_BANANA_ID = "leaderboard_bananakong_bananas";	
	
	public const string GAME_NAME_IN_PRODUCT_TITLE = "(Banana Kong)";
	
	/// <summary>
	/// These are counts of games between promotion, ad and video-ad opportunities; video ads come
	/// five times less often than regular ads (20 versus 4).
	/// </summary>
	public const int GAMES_BETWEEN_PROMOTIONS = 6;
	public const int GAMES_BETWEEN_ADS = 4;
	public const int GAMES_BETWEEN_VIDEO_ADS = 20;
	public const int VIDEO_AD_HEARTS = 2;
	public const int VIDEO_AD_BANANAS = 250;
	
	private static Dictionary<string, int> additionalAchievements;

	/// <summary>
	/// Returns the platform resource name for an internal id by exact, case-sensitive match; for
	/// example, "BananaKong_Batman" gives "ACHIEVEMENT_ID_BATMAN". Unknown ids match no case and
	/// fall through to String.Empty, and so does a null id. Callers should therefore treat an empty
	/// result as meaning no mapping exists.
	/// </summary>
	public static string getRealServiceID(string id)
	{
		switch(id)
		{
		case SERVICE_LEADERBOARD_DISTANCE_ID:
			return "LEADERBOARD_ID_DISTANCE";
		case SERVICE_LEADERBOARD_BANANA_ID:
			return "LEADERBOARD_ID_BANANAS";

		case "BananaKong_Repdigit":
			return "ACHIEVEMENT_ID_REPDIGIT";
		case "BananaKong_StupidMonkey":
			return "ACHIEVEMENT_ID_STUPID_MONKEY";
		case "BananaKong_SeeYouLaterAlligator":
			return "ACHIEVEMENT_ID_SEE_YOU_LATER_ALLIGATOR";
		case "BananaKong_Tarzan":
			return "ACHIEVEMENT_ID_TARZAN";
		case "BananaKong_Speeding":
			return "ACHIEVEMENT_ID_SPEEDING";
		case "BananaKong_GentleBreeze":
			return "ACHIEVEMENT_ID_GENTLE_BREEZE";
		case "BananaKong_Stuntman":
			return "ACHIEVEMENT_ID_STUNTMAN";
		case "BananaKong_AtTheLastSecond":
			return "ACHIEVEMENT_ID_AT_THE_LAST_SECOND";
		case "BananaKong_PotOfGold":
			return "ACHIEVEMENT_ID_POT_OF_GOLD";
		case "BananaKong_Magneto":
			return "ACHIEVEMENT_ID_MAGNETO";
		case "BananaKong_Upgrade":
			return "ACHIEVEMENT_ID_UPGRADE";
		case "BananaKong_ShoppingTour":
			return "ACHIEVEMENT_ID_SHOPPING_TOUR";
		case "BananaKong_SonicSpeed":
			return "ACHIEVEMENT_ID_SONIC_SPEED";
		case "BananaKong_FirstKongisBorn":
			return "ACHIEVEMENT_ID_FIRST_KONG_IS_BORN";
		case "BananaKong_UnexpectedStopover":
			return "ACHIEVEMENT_ID_UNEXPECTED_STOPOVER";
		case "BananaKong_HoneyBee":
			return "ACHIEVEMENT_ID_HONEY_BEE";
		case "BananaKong_Marathon":
			return "ACHIEVEMENT_ID_MARATHON";
		case "BananaKong_BeatIt":
			return "ACHIEVEMENT_ID_BEAT_IT";
		case "BananaKong_LoseGround":
			return "ACHIEVEMENT_ID_LOSE_GROUND";
		case "BananaKong_BananaBeatsGorilla":
			return "ACHIEVEMENT_ID_BANANA_BEATS_GORILLA";
		case "BananaKong_WellFunded":
			return "ACHIEVEMENT_ID_WELL_FUNDED";
		case "BananaKong_Batman":
			return "ACHIEVEMENT_ID_BATMAN";
		case "BananaKong_TheGiraffeWatchesYou":
			return "ACHIEVEMENT_ID_THE_GIRAFFE_WATCHES_YOU";
		case "BananaKong_FreeAsABird":
			return "ACHIEVEMENT_ID_FREE_AS_A_BIRD";
		case "BananaKong_Rodeo":
			return "ACHIEVEMENT_ID_RODEO";
		case "BananaKong_Unstoppable":
			return "ACHIEVEMENT_ID_UNSTOPPABLE";
		case "BananaKong_ILoveFlowers":
			return "ACHIEVEMENT_ID_I_LOVE_FLOWERS";
		case "BananaKong_CollisionCourse":
			return "ACHIEVEMENT_ID_COLLISION_COURSE";
		case "BananaKong_Arachnophobia":
			return "ACHIEVEMENT_ID_ARACHNOPHOBIA";
		case "BananaKong_Booster":
			return "ACHIEVEMENT_ID_BOOSTER";
		case "BananaKong_TurboBoostManiac":
			return "ACHIEVEMENT_ID_TURBO_BOOST_MANIAC";
		case "BananaKong_JumpStarter":
			return "ACHIEVEMENT_ID_JUMP_STARTER";
		case "BananaKong_FullyEquipped":
			return "ACHIEVEMENT_ID_FULLY_EQUIPPED";
		case "BananaKong_SparklingWater":
			return "ACHIEVEMENT_ID_SPARKLING_WATER";
		case "BananaKong_WetFruit":
			return "ACHIEVEMENT_ID_WET_FRUIT";
		case "BananaKong_RainbowReef":
			return "ACHIEVEMENT_ID_RAINBOW_REEF";
		case "BananaKong_SonicBoom":
			return "ACHIEVEMENT_ID_SONIC_BOOM";
		case "BananaKong_HoldYourBreath":
			return "ACHIEVEMENT_ID_HOLD_YOUR_BREATH";
		case "BananaKong_HotPursuit":
			return "ACHIEVEMENT_ID_HOT_PURSUIT";
		case "BananaKong_TastesLikeChicken":
			return "ACHIEVEMENT_ID_TASTES_LIKE_CHICKEN";
		case "BananaKong_BestFriendsForever":
			return "ACHIEVEMENT_ID_BEST_FRIENDS_FOREVER";
		case "BananaKong_PrimateBate":
			return "ACHIEVEMENT_ID_PRIMATE_BATE";
		case "BananaKong_LivingCactus":
			return "ACHIEVEMENT_ID_LIVING_CACTUS";
		case "BananaKong_DoubleCalories":
			return "ACHIEVEMENT_ID_DOUBLE_CALORIES";
		case "BananaKong_TreasureDiving":
			return "ACHIEVEMENT_ID_TREASURE_DIVING";
		case "BananaKong_TankRiding":
			return "ACHIEVEMENT_ID_TANK_RIDING";
		case "BananaKong_WellArmored":
			return "ACHIEVEMENT_ID_WELL_ARMORED";
		case "BananaKong_GoldenGround":
			return "ACHIEVEMENT_ID_GOLDEN_GROUND";
		case "BananaKong_ScubaDiver":
			return "ACHIEVEMENT_ID_SCUBA_DIVER";
		case "BananaKong_FashionVictim":
			return "ACHIEVEMENT_ID_FASHION_VICTIM";
		case "BananaKong_TrendSetter":
			return "ACHIEVEMENT_ID_TREND_SETTER";
		case "BananaKong_BananaDash":
			return "ACHIEVEMENT_ID_BANANA_DASH";
		case "BananaKong_TurtleRodeo":
			return "ACHIEVEMENT_ID_TURTLE_RODEO";
		// All nine beach achievement ids map to the same name, "UPDATE", so the returned value
		// cannot tell them apart.
		case "BananaKong_BeachAchievement1":
			return "UPDATE";
		case "BananaKong_BeachAchievement2":
			return "UPDATE";
		case "BananaKong_BeachAchievement3":
			return "UPDATE";
		case "BananaKong_BeachAchievement4":
			return "UPDATE";
		case "BananaKong_BeachAchievement5":
			return "UPDATE";
		case "BananaKong_BeachAchievement6":
			return "UPDATE";
		case "BananaKong_BeachAchievement7":
			return "UPDATE";
		case "BananaKong_BeachAchievement8":
			return "UPDATE";
		case "BananaKong_BeachAchievement9":
			return "UPDATE";
		}
		
		return String.Empty;
	}

	#endregion

    #region Gui parameters
    /// <summary>
    /// Initial position(in Y Axis) at gui after scrolling one gui element
    /// </summary>
    public const float GUI_SCROLL_ELEMENT_START_POSITION_Y = 174;
    /// <summary>
    /// Unlike the constants around it, this is a mutable static field, so any class can change it
    /// at runtime and every later reader sees the change.
    /// </summary>
    public static float GUI_SCROLL_START_POSITION_Y = -52;
    #endregion

    #region Ramp top configs
    /// <summary>
    /// MAX_VELOCITY is 4.5 above INITIAL_VELOCITY, and that gap is exactly 125 times
    /// HORIZONTAL_ACCELERATION (4.5 / 0.036).
    /// </summary>
    public const float INITIAL_VELOCITY = 4.2f;
    public const float MAX_VELOCITY = 8.7f;

    public const float HORIZONTAL_ACCELERATION = 0.036f;

    public const float JUMP_STRENGTH = 10.8f;

    /// <summary>
    /// The gravities are negative, which pulls toward negative Y in Unity's y-up space. Underwater
    /// gravity is 0.24 of world gravity and toucan gravity is 0.4 of it (-8.64 and -14.4 against
    /// -36).
    /// </summary>
    public const float WORLD_GRAVITY = -36;
    public const float UNDERWATER_GRAVITY = -8.64f;
    public const float TOUCAN_GRAVITY = -14.4f;

    public const float TOUCAN_INITIAL_IMPULSE = 2.4f;
    public const float TOUCAN_JUMP_STRENGTH = 5.76f;

    public const float ROPE_END_JUMP = 2.4f;
    public const float ROPE_BOOST = 2.0f;
    public const float ROPE_SLOW = 0.6f;

    public const float TACKLE_START_TIME = 0.31f; 
    public const float TACKLE_TIME = 0.67f;
    public const float TACKLE_EXTRA_TIME = 0.2f;
    public const float TACKLE_VELOCITY_FACTOR = 3f;
    #endregion

    #region Others Config
    public const float PIXELS_TO_METERS = 23;
    public const float PLATFORM_SEPARATION = 1.22f;
    /// <summary>
    /// This value is negative, the same sign as the gravities above, so it sits on the downward
    /// side of vertical speed.
    /// </summary>
    public const float ROLL_ON_FALL_VELOCITY = -11.4f;

    public const float BATS_SLOW_FACTOR = 0.6f;
    public const float TOUCHING_PLATFORM_MIN_TIME = 0.05f;

    public const float STREAM_NO_CONTROL_TIME = 0.35f;
    public const float STREAM_MIN_TIME = 0.5f;
    public const float STREAM_VERTICAL_PUSH = 5.4f;

    /// <summary>
    /// Width and height are in a 3:2 ratio (9.6 by 6.4).
    /// </summary>
    public const float SCREEN_WIDTH = 9.6f;
    public const float SCREEN_HEIGHT = 6.4f;

    /// <summary>
    /// The rush bubble time is the shorter of the two, 1.0 against 2.5.
    /// </summary>
    public const float BUBBLE_TIME = 2.5f;
    public const float BUBBLE_TIME_RUSH = 1.0f;

    public const float TURTLE_CONTROL_TIME = 5;
    /// <summary>
    /// The centre height and the pickup radius share the value 0.44 but are separate constants, so
    /// changing one leaves the other as it is.
    /// </summary>
    public const float GORRILA_CENTER_HEIGHT = 0.44f;
    public const float GORRILA_PICKUP_RADIUS = 0.44f;

    public const float MAGNET_DURATION = 10.0f;

    public const float FAST_FALL_MIN_HEIGHT = 0.779f;

    #endregion

    #region Platform parameters
    /// <summary>
    /// Threshold of position used to identify if the player collided with any obstacle
    /// </summary>
    public const float PLATFORM_COLLISION_THRESHOLD = 0.4f;
    /// <summary>
    /// Threshold of position used to identify if player collided with running platform
    /// </summary>
    public const float RUNNING_PLATFORM_COLLISION_THRESHOLD = 0.1f;

    public const float GROUND_HEIGHT = 0.46f;
    public const float GROUND_WATER_DISTANCE = -0.5f;
    #endregion

    #region Persistence and Privacy

    /// <summary>
    ///     This string represents the name used for save game data
    /// </summary>
    public const string DEFAULT_SAVE_NAME = "BKSave";
	
	public const int START_HEARTS = 5;
    #endregion
}
