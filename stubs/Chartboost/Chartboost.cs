// A plain stand-in for the Chartboost SDK's "More Games" page: nothing is shown, so the page is
// up only for the moment between its display and dismiss events.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		static bool visible;
		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;

		public static bool isAnyViewVisible() { return visible; }

		public static void showMoreApps(CBLocation location)
		{
			visible = true;
			if (didDisplayMoreApps != null) didDisplayMoreApps(location);
			visible = false;
			if (didDismissMoreApps != null) didDismissMoreApps(location);
		}
	}
}
