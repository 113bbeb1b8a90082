using UnityEngine;

/// <summary>
/// The shop: bananas and golden hearts (profile values), the item lists the shop rows show, and
/// the equipment. Levels, counts and ownership live in each item's profile key.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
	public enum Items
	{
		Rainbow_Banana,
		Toucan,
		Magnet,
		Boar,
		Giraffe,
		Glide,
		Turtle,
		Treasure,
		Snake,
		OneUp,
		SimpleBoost,
		DoubleBoost,
		FullPowerBar,
		WaterBounce,
		DoubleBananas,
		BananaDash
	}

	public Hat[] _hats;
	public Parachute[] _parachutes;
	public PowerUp[] _powerUps;
	public Utility[] _utilities;
	public SuperPower[] _superPowers;
	public HeartBundle[] _heartBundles;
	public BananaBundle[] _bananaBundles;

	public Stash _stash;
	public UIScrollView scroller;
	public GameObject Discount;

	[HideInInspector]
	public Item[] currentList = new Item[0];
	[HideInInspector]
	public GameObject lastShopVisited;

	protected override void onAwake()
	{
		// The store's products and prices are fetched once, when the shop starts.
		Unibiller.Initialise();
	}

	void Start()
	{
		equipDefaultParachuteIfNoneEquipped();
		updateEquipment();
	}

	public int currentBananas()
	{
		return ProfileManager.getData(ProfileData.bananaCurrent);
	}

	public int currentHearts()
	{
		return ProfileManager.getData(ProfileData.goldenHeartCurrent);
	}

	/// <summary>
	/// Bananas earned also count toward the lifetime total.
	/// </summary>
	public void addBananas(int amount)
	{
		ProfileManager.addData(ProfileData.bananaCurrent, amount);
		ProfileManager.addData(ProfileData.bananaTotal, amount);
		_stash.Dirt();
	}

	public void addHearts(int amount)
	{
		ProfileManager.addData(ProfileData.goldenHeartCurrent, amount);
		ProfileManager.addData(ProfileData.goldenHeartAcquired, amount);
		_stash.Dirt();
	}

	/// <summary>
	/// Takes nothing and returns false when there are not enough bananas.
	/// </summary>
	public bool substractBananas(int amount)
	{
		if (currentBananas() < amount)
			return false;

		ProfileManager.addData(ProfileData.bananaCurrent, -amount);
		_stash.Dirt();
		return true;
	}

	public bool substractHearts(int amount)
	{
		if (currentHearts() < amount)
			return false;

		ProfileManager.addData(ProfileData.goldenHeartCurrent, -amount);
		ProfileManager.addData(ProfileData.goldenHeartUsed, amount);
		_stash.Dirt();
		return true;
	}

	public bool megaSaleActive()
	{
		return ProfileManager.getData(ProfileData.megaSaleItem) != 0;
	}

	/// <summary>
	/// A power-up's level, or how many of a utility are owned.
	/// </summary>
	public int getItemLevel(Items item)
	{
		for (int i = 0; i < _powerUps.Length; i++)
		{
			if (_powerUps[i].itemID == item)
				return _powerUps[i].getCurrentLevel();
		}
		Utility utility = getUtility(item);
		return utility != null ? utility.getAmmount() : 0;
	}

	public void useItem(Items item, int amount = 1)
	{
		Utility utility = getUtility(item);
		for (int i = 0; i < amount && utility != null; i++)
		{
			utility.consume();
		}
	}

	Utility getUtility(Items item)
	{
		for (int i = 0; i < _utilities.Length; i++)
		{
			if (_utilities[i].utilityId == item)
				return _utilities[i];
		}
		return null;
	}

	/// <summary>
	/// How many items of the list can be bought now, for the shop's red counters.
	/// </summary>
	public int getItemsAvailableCount(Item[] list)
	{
		int count = 0;
		for (int i = 0; i < list.Length; i++)
		{
			if (!list[i].isBought() && list[i].canBuy())
				count++;
		}
		return count;
	}

	public int getAllItemsAvailableCount()
	{
		return getItemsAvailableCount(_superPowers) + getItemsAvailableCount(_parachutes) + getItemsAvailableCount(_utilities) +
			getItemsAvailableCount(_powerUps) + getItemsAvailableCount(_hats);
	}

	/// <summary>
	/// An in-app item's profile value counts its purchases.
	/// </summary>
	public int countBoughtIAPS(IAP[] list)
	{
		int count = 0;
		for (int i = 0; i < list.Length; i++)
		{
			count += ProfileManager.getData(list[i].profileIndex);
		}
		return count;
	}

	public int countBoughtHats()
	{
		return GameStats.countHatsBought();
	}

	/// <summary>
	/// As GameStats counts them: the free default parachute is not bought.
	/// </summary>
	public int countBoughtParachutes()
	{
		return GameStats.countParachutesBought();
	}

	public int countBoughtPowerups()
	{
		int count = 0;
		for (int i = 0; i < _powerUps.Length; i++)
			count += _powerUps[i].getCurrentLevel() > 0 ? 1 : 0;
		return count;
	}

	public int countBoughtUtilities()
	{
		int count = 0;
		for (int i = 0; i < _utilities.Length; i++)
			count += _utilities[i].getAmmount() > 0 ? 1 : 0;
		return count;
	}

	public SuperPower getSuperPower(ProfileData profileIndex)
	{
		return (SuperPower)findIAP(_superPowers, profileIndex, null);
	}

	public HeartBundle getHeartBundle(ProfileData profileIndex)
	{
		return (HeartBundle)findIAP(_heartBundles, profileIndex, null);
	}

	/// <summary>
	/// Applies a purchase the store reports by product id, as when purchases are restored.
	/// </summary>
	public void applyPurchaseOfIAPNamed(string name)
	{
		IAP iap = findIAP(_superPowers, ProfileData.MAX, name) ?? findIAP(_heartBundles, ProfileData.MAX, name) ?? findIAP(_bananaBundles, ProfileData.MAX, name);
		if (iap != null)
		{
			iap.applyPurchase();
		}
	}

	IAP findIAP(IAP[] list, ProfileData profileIndex, string iapKey)
	{
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].profileIndex == profileIndex || list[i].getIAPKey() == iapKey)
				return list[i];
		}
		return null;
	}

	public void equipDefaultParachuteIfNoneEquipped()
	{
		for (int i = 0; i < _parachutes.Length; i++)
		{
			if (_parachutes[i].isEquipped())
				return;
		}
		_parachutes[0].equip();
	}

	/// <summary>
	/// Puts the saved hat and parachute back on the gorilla.
	/// </summary>
	public void updateEquipment()
	{
		Hat hat = null;
		for (int i = 0; i < _hats.Length; i++)
		{
			if (_hats[i].isEquipped())
				hat = _hats[i];
		}
		Singleton<HatManager>.Instance.setCurrentHat(hat);

		for (int i = 0; i < _parachutes.Length; i++)
		{
			if (_parachutes[i].isEquipped())
				Singleton<ParachuteManager>.Instance.setCurrentParachute(_parachutes[i]);
		}
	}

	public void setScrollPosition(float y)
	{
		Vector3 pos = scroller.transform.localPosition;
		scroller.transform.localPosition = new Vector3(pos.x, y, pos.z);
	}

	/// <summary>
	/// Lays the rows of the list out from the top, each as tall as its background plus what an open
	/// row shows below it. A null list lays out the current one again.
	/// </summary>
	public void updateItemPosition(Item[] list)
	{
		if (list != null)
			currentList = list;

		float y = Constants.GUI_SCROLL_ELEMENT_START_POSITION_Y;
		for (int i = 0; i < currentList.Length; i++)
		{
			BarItem bar = currentList[i].getBarItem();
			currentList[i].transform.localPosition = new Vector3(0, y, 0);
			y -= bar.BackGround.localSize.y;
			if (bar.isOpen())
				y -= bar.openBarPosition - bar.closedBarPosition;
		}
	}
}
