/*
 * Selects the Android notification backend, then schedules three notifications with the same title
 * at one, two and four days out, each with a different localized text.
 */
using System;
using UnityEngine;



public class BKNotificationManager : MonoBehaviour
{
	private static BKNotificationInterface activeInterface;

	public static void initManager()
	{
		activeInterface = new BKAndroidNotificationManager();

		activeInterface.init();

		string[] textArray = { "push_note_1", "push_note_2", "push_note_3" };
		
		// Shuffling before indexing gives each delay a random one of the three texts, with no text
		// used twice.
		BKUtils.shuffleArray( textArray );

		scheduleNotification( 1, "Banana Kong", Localization.Get( textArray[ 0 ] ), 24 * 3600 );
		scheduleNotification( 2, "Banana Kong", Localization.Get( textArray[ 1 ] ), 48 * 3600 );
		scheduleNotification( 3, "Banana Kong", Localization.Get( textArray[ 2 ] ), 96 * 3600 );
	}

	/// <summary>
	/// initManager must run first, since activeInterface is set only there.
	/// </summary>
	public static void scheduleNotification(int id, String title, String text, int secondsFromNow)
	{	
		activeInterface.scheduleNotification(id, title, text, secondsFromNow);
	}
}
