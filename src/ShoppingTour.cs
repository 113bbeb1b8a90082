/// <summary>
/// Tracks how many shop items have been bought across parachutes, hats, power-ups and utilities.
/// registerEvents walks each ShopManager item array and subscribes checkAchievement to every item's
/// profileIndex, so a change to any item's profile entry starts a recount. The handler ignores its
/// arguments and sums the four countBought results into the current value; for example, 2
/// parachutes, 1 hat, 0 power-ups and 3 utilities give 6. unregisterEvents reads the arrays again
/// to remove the same subscriptions, so it relies on them holding the same items as at
/// registration.
/// </summary>
public class ShoppingTour : BKAchievement
{

	private int count;

	public ShoppingTour(string outerID, int referenceValue) : base(outerID, referenceValue)
	{
	}

	private void checkAchievement(ProfileData type, int total, int increaseOrSetValue)
	{
		int totalBought = Singleton<ShopManager>.Instance.countBoughtParachutes() + 
			Singleton<ShopManager>.Instance.countBoughtHats() +
			Singleton<ShopManager>.Instance.countBoughtPowerups() + 
			Singleton<ShopManager>.Instance.countBoughtUtilities();
		updateAchievementCurrentValue(totalBought);

	}

	public override void registerEvents()
	{
		Parachute[] parachutes = Singleton<ShopManager>.Instance._parachutes;
		Hat[] hats = Singleton<ShopManager>.Instance._hats;
		PowerUp[] powerUps = Singleton<ShopManager>.Instance._powerUps;
		Utility[] utilities = Singleton<ShopManager>.Instance._utilities;

		for (int i = 0; i < parachutes.Length; i++)
		{
			Parachute parachute = parachutes[i];
			ProfileManager.registerEvent(parachute.profileIndex, checkAchievement);
		}

		for (int i = 0; i < hats.Length; i++)
		{
			Hat hat = hats[i];
			ProfileManager.registerEvent(hat.profileIndex, checkAchievement);
		}

		for (int i = 0; i < powerUps.Length; i++)
		{
			PowerUp powerUp = powerUps[i];
			ProfileManager.registerEvent(powerUp.profileIndex, checkAchievement);
		}

		for (int i = 0; i < utilities.Length; i++)
		{
			Utility utility = utilities[i];
			ProfileManager.registerEvent(utility.profileIndex, checkAchievement);
		}
	}

	public override void unregisterEvents()
	{
		Parachute[] parachutes = Singleton<ShopManager>.Instance._parachutes;
		Hat[] hats = Singleton<ShopManager>.Instance._hats;
		PowerUp[] powerUps = Singleton<ShopManager>.Instance._powerUps;
		Utility[] utilities = Singleton<ShopManager>.Instance._utilities;

		for (int i = 0; i < parachutes.Length; i++)
		{
			Parachute parachute = parachutes[i];
			ProfileManager.unregisterEvent(parachute.profileIndex, checkAchievement);
		}

		for (int i = 0; i < hats.Length; i++)
		{
			Hat hat = hats[i];
			ProfileManager.unregisterEvent(hat.profileIndex, checkAchievement);
		}

		for (int i = 0; i < powerUps.Length; i++)
		{
			PowerUp powerUp = powerUps[i];
			ProfileManager.unregisterEvent(powerUp.profileIndex, checkAchievement);
		}

		for (int i = 0; i < utilities.Length; i++)
		{
			Utility utility = utilities[i];
			ProfileManager.unregisterEvent(utility.profileIndex, checkAchievement);
		}
	}
}
