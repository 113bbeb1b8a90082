/// <summary>
/// Consumable shop item whose profile slot holds a count, shown on the bar as for example "x3". A
/// banana purchase adds one, refreshes the bar and plays the buy sound. consume removes one and
/// returns false without change at zero. isBought is always false, so during a sale the strike line
/// is always shown.
/// </summary>
public class Utility : Item, Consumable
{
    public ShopManager.Items utilityId;

    public override void updateContent()
    {
        getBarItem().LevelBar.SetActive(false);
        getBarItem().setButtonToBuy("ctAreyousurePowerUps", this);
        getBarItem().AmmountText.text = "x" + getAmmount();
    }

    public bool consume()
    {
        if (getAmmount() > 0)
        {
            setAmmout(getAmmount() - 1);
            return true;
        }
        return false;
    }

    private void setAmmout(int ammount)
    {
        ProfileManager.setData(profileIndex, ammount);
    }

    public int getAmmount()
    {
        return ProfileManager.getData(profileIndex);
    }

    public override bool buy()
    {
        if (Singleton<ShopManager>.Instance.substractBananas((int)getDiscountPrice()))
        {
            setAmmout(getAmmount() + 1);
            getBarItem().Dirt();
            Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
            Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id307_Buy_Item_With_Bananas);
            return true;
        }
        return false;
    }

    public override bool isBought()
    {
        return false;
    }
}
