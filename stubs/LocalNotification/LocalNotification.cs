// A plain stand-in for the Android local notifications plugin: it records what is scheduled.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	/// <summary>Each scheduled notification as "id delaySeconds title: message".</summary>
	public static readonly List<string> scheduled = new List<string>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		scheduled.Add(id + " " + delay + " " + title + ": " + message);
		Debug.Log("Notification scheduled: " + scheduled[scheduled.Count - 1]);
	}
}
