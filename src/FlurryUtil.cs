/*
 * Reports named analytics events to Flurry through the FlurryAndroid wrapper, reached as one
 * shared singleton instance. initFlurry starts the Flurry session. The logging methods send an
 * Event value's enum name, either alone or with a single key/value parameter. The int and float
 * overloads turn their value into text and forward to the string overload, so every event with a
 * parameter goes through one path.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryUtil : Singleton<FlurryUtil>
{
	public void initFlurry()
	{
		// The two false flags are passed unchanged to FlurryAndroid.onStartSession.
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
	}
	
	/// <summary>
	/// Each member's identifier text is sent as the event name, so renaming a member changes the
	/// name recorded in the analytics data.
	/// </summary>
	public enum Event
	{
		id100_Main_Menu, id101_Check_Ads, id102_Visit_Missions, id103_Visit_Stats,
		id104_Visit_GameCenter, id105_Visit_Facebook_Page, id106_Visit_Twitter_Page, id107_Accept_Notifications,
		id108_Reject_Notifications,
		
		id200_Visit_Options, id201_Visit_Credits, id202_TurnOn_Tutorial,
		id203_MoreGames, id204_Restore_Purchase, id205_CloudOn, id206_CloudOff,
		
		id300_Visit_Shop, id301_Visit_Hats, id302_Visit_PowerUps, id303_Visit_Utilities,
		id304_Visit_Parachutes, id305_Visit_Achievements, id306_Visit_SuperPowers, id307_Buy_Item_With_Bananas,
		
		id320_Visit_MoreBananas, id321_Get_Free_Bananas, id322_Purchase_Banana_IAP,
		id330_Visit_MoreGoldenHearts, id331_Get_Free_GoldenHearts, id332_Purchase_GoldenHeart_IAP,
		
		id400_Play, id401_Pause, id402_Restart, id403_Continue, id404_Complete_Mission,
		id405_Visit_TreeTop, id406_Visit_Cave, id407_Visit_Underwater, id408_Visit_Beach,
		id409_Distance_Reached,        
		id410_Ride_Toucan, id411_Ride_Boar, id412_Ride_Turtle, id413_Ride_Snake,
		
		id420_Use_Cheetah_Normal, id421_Use_Cheetah_Advanced, id422_Revive_RedHeart,
		id430_Show_ReviveMenu, id431_Revive_GoldenHeart,
		id432_Visit_Revive_Shop,  id433_Purchase_GoldenHeart_in_ReviveShop,
		
		id500_Show_GameOver, id502_Show_FreeGoldenHeartPopUp,
		id504_Visit_Leaderboards, 
		id505_Post_Twitter, id506_Send_Email,		
		
		id510_Show_Promo, id511_Press_CallToAction_Promo, id512_Perform_Action_Promo,
		id513_Runs_Until_Twitter, id514_Runs_Until_Facebook, 
		
		
		id600_NumberRuns_First_IAP, id601_NumberRuns_Second_IAP, id602_NumberRuns_Third_IAP,
		id610_IAP_First_ID, id611_IAP_Second_ID, id612_IAP_Third_ID,
		id613_IAPs_after_30, id614_IAPs_after_60, id615_IAPs_after_90,  
		
		
		id621_Hats_after_30, id621_Hats_after_90,
		id622_Parachutes_after_30, id623_Parachutes_after_90
	}
	
	public enum Item
	{
		FIBId_PARACHUTE = 0,
		FIBId_HAT,
		FIBId_RAINBOWBANANA,
		FIBId_TOUCAN,
		FIBId_MAGNET,
		FIBId_BOAR,
		FIBId_GIRAFFE,
		FIBId_GLIDE,
		FIBId_TURTLE,
		FIBId_TREASURE,
		FIBId_1UP,
		FIBId_SIMPLEBOOST,
		FIBId_DOUBLEBOOST,
		FIBId_FULLPOWERUP,
		FIBId_WATERBOUNCE,
		FIBId_DOUBLEBANANAS,
		FIBId_BANANADASH,
		/// <summary>
		/// Numbered implicitly one past the last item, so it equals 17, the count of the items
		/// before it.
		/// </summary>
		FIBId_MAX
	}
	
	public void logEventWithParamenters(Event ev, string key, string value)
	{
		// A new one-entry dictionary is built on every call; Dictionary.Add throws if key is null.
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add(key, value);
		FlurryAndroid.logEvent(ev.ToString(), parameters, false);
	}

	public void logEventWithParamenters(Event ev, string key, int value)
	{
		logEventWithParamenters(ev,key,value.ToString());
	}
	
	public void logEventWithParamenters(Event ev, string key, float value)
	{
		// ToString formats with the current culture, so 2.5 may be sent as "2,5" on some locales.
		logEventWithParamenters(ev,key,value.ToString());
	}

	public void logEvent(Event ev)
	{
		// Unlike the parameterized path, no dictionary is built here; the false flag is passed
		// through unchanged.
		FlurryAndroid.logEvent(ev.ToString(), false);
	}

}
