// A plain stand-in for the Flurry analytics plugin: each event is written to standard error.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { UnityEngine.Debug.Log("Flurry session started"); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters) list.Add(p.Key + "=" + p.Value);
		UnityEngine.Debug.Log("Flurry: " + eventName + " " + string.Join(" ", list));
	}

	public static void logEvent(string eventName, bool isTimed) { UnityEngine.Debug.Log("Flurry: " + eventName); }
}
