// A plain stand-in for the Heyzap ads SDK: no ad network is reached. A fetch reports "available",
// an interstitial reports "show" then "hide", and a rewarded video is always watched to the end.
public static class HeyzapAds
{
	public static int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

	public static void start(string publisherId, int flags) { UnityEngine.Debug.Log("Heyzap started"); }

	/// <summary>No ad is ever on screen, so the back key is never taken.</summary>
	public static bool onBackPressed() { return false; }
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string state, string tag);
	static AdDisplayListener listener;
	static string unheard;

	/// <summary>A fetch made before any listener was set is reported to the first one, as a network's answer would come later.</summary>
	public static void setDisplayListener(AdDisplayListener l)
	{
		listener = l;
		if (unheard != null) report("available", unheard);
		unheard = null;
	}

	public static void fetch(string tag)
	{
		if (listener == null) unheard = tag;
		else report("available", tag);
	}

	public static void show(string tag)
	{
		UnityEngine.Debug.Log("Heyzap: interstitial " + tag);
		report("show", tag);
		report("hide", tag);
	}

	static void report(string state, string tag) { if (listener != null) listener(state, tag); }
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string state, string tag);
	static AdDisplayListener listener;

	public static void setDisplayListener(AdDisplayListener l) { listener = l; }
	public static void fetch(string tag) { report("available", tag); }

	public static void show(string tag)
	{
		UnityEngine.Debug.Log("Heyzap: rewarded video " + tag);
		report("show", tag);
		report("incentivized_result_complete", tag);
		report("hide", tag);
	}

	static void report(string state, string tag) { if (listener != null) listener(state, tag); }
}
