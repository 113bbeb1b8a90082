/*
 * Shop item whose level is the value stored in its profile slot. Each purchase pays the current
 * level's price from pricePerLevel and raises the level by one. Once the level reaches the array
 * length, the item counts as bought and its price is 0. updateContent lights one green bar segment
 * per level and hides the price and button at level 4.
 */
using UnityEngine;

public class PowerUp : Item, Levelable
{
	public float[] pricePerLevel;

	public ShopManager.Items itemID;

	public PowerUp()
	{
		// Defaults to a single level priced 0.
		pricePerLevel = new float[1];
		price = 0f;
	}

	public override void updateContent()
	{
		getBarItem().AmmountText.gameObject.SetActive(false);
		getBarItem().setButtonToBuy("ctAreyousurePowerUps", this);
		// Only levels 0 to 4 have cases; any other value leaves the segments unchanged.
		switch (getCurrentLevel())
		{
		case 4:
			getBarItem().LevelBarGreen1.gameObject.SetActive(true);
			getBarItem().LevelBarGreen2.gameObject.SetActive(true);
			getBarItem().LevelBarGreen3.gameObject.SetActive(true);
			getBarItem().LevelBarGreen4.gameObject.SetActive(true);
			getBarItem().ButtonText.gameObject.SetActive(false);
			getBarItem().Button.gameObject.SetActive(false);
			getBarItem().Banana.gameObject.SetActive(false);
			getBarItem().Price.gameObject.SetActive(false);
			getBarItem().DiscountPrice.gameObject.SetActive(false);
			getBarItem().shouldShowButton(false);
			break;
		case 3:
			getBarItem().LevelBarGreen1.gameObject.SetActive(true);
			getBarItem().LevelBarGreen2.gameObject.SetActive(true);
			getBarItem().LevelBarGreen3.gameObject.SetActive(true);
			getBarItem().LevelBarGreen4.gameObject.SetActive(false);
			break;
		case 2:
			getBarItem().LevelBarGreen1.gameObject.SetActive(true);
			getBarItem().LevelBarGreen2.gameObject.SetActive(true);
			getBarItem().LevelBarGreen3.gameObject.SetActive(false);
			getBarItem().LevelBarGreen4.gameObject.SetActive(false);
			break;
		case 1:
			getBarItem().LevelBarGreen1.gameObject.SetActive(true);
			getBarItem().LevelBarGreen2.gameObject.SetActive(false);
			getBarItem().LevelBarGreen3.gameObject.SetActive(false);
			getBarItem().LevelBarGreen4.gameObject.SetActive(false);
			break;
		case 0:
			getBarItem().LevelBarGreen1.gameObject.SetActive(false);
			getBarItem().LevelBarGreen2.gameObject.SetActive(false);
			getBarItem().LevelBarGreen3.gameObject.SetActive(false);
			getBarItem().LevelBarGreen4.gameObject.SetActive(false);
			break;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public void levelUp()
	{
		setCurrentLevel(getCurrentLevel() + 1);
		getBarItem().Dirt();
	}

	public override float getBasePrice()
	{
		// With pricePerLevel {100, 200, 300}, level 1 costs 200, and level 3 or above costs 0.
		return (getCurrentLevel() >= pricePerLevel.Length) ? 0f : pricePerLevel[getCurrentLevel()];
	}

	public int getCurrentLevel()
	{
		return ProfileManager.getData(profileIndex);
	}

	public void setCurrentLevel(int level)
	{
		ProfileManager.setData(profileIndex, level);
	}

	public int getTotalLevels()
	{
		return pricePerLevel.Length;
	}

	public override bool isBought()
	{
		// A fully upgraded item counts as bought, which Item.OnEnable uses to hide the strike
		// line.
		return getCurrentLevel() >= getTotalLevels();
	}

	public override bool buy()
	{
		// Pays the discounted price truncated to int, as Item.buy does, but raises the level
		// instead of writing 1.
		if (Singleton<ShopManager>.Instance.substractBananas((int)getDiscountPrice()))
		{
			Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
			levelUp();
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id307_Buy_Item_With_Bananas);
			return true;
		}
		return false;
	}

	public override bool canBuy()
	{
		bool result = base.canBuy();
		// Also refuses at max level, where the price is 0 and the banana check alone would pass.
		return result && getCurrentLevel() < pricePerLevel.Length;
	}
}
