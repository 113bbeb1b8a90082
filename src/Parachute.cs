/// <summary>
/// Shop item for a parachute whose profile slot holds its state: 0 locked, 1 bought, 2 equipped. A
/// static field remembers the equipped parachute. equip resets the previous one to 1, sets this one
/// to 2, hands it to ParachuteManager for display and dirties both bar items. unequip falls back to
/// the first entry of ShopManager's parachute list. isEquipped also fills the static field when it
/// finds a 2, so the field is rebuilt from saved data when bar content refreshes. A successful
/// banana purchase plays the buy sound, logs an event, equips the parachute at once and records the
/// bought count under capesBought.
/// </summary>
public class Parachute : Item, Equipable, Unlockable
{
    public string ingameAssetUrl;

    public Parachutes parachuteIndex;

    private static Parachute equippedParachute;

    public Parachute()
    {
        ingameAssetUrl = string.Empty;
    }

    public override void updateContent()
    {
        getBarItem().LevelBar.SetActive(false);
        getBarItem().AmmountText.gameObject.SetActive(false);
        if (isBought())
        {
            getBarItem().Banana.gameObject.SetActive(false);
            getBarItem().Price.gameObject.SetActive(false);
            getBarItem().DiscountPrice.gameObject.SetActive(false);
            if (isEquipped())
            {
                getBarItem().setButtonToUnequip(this);
            }
            else
            {
                getBarItem().setButtonToEquip(this);
            }
        }
        else
        {
            getBarItem().setButtonToBuy("ctAreyousurePowerUps", this);
        }
    }

    public void unlock()
    {
        equip();
    }

    public bool isLocked()
    {
        int data = ProfileManager.getData(profileIndex);
        return data == 0;
    }

    public bool equip()
    {
        if (equippedParachute != null)
        {
            ProfileManager.setData(equippedParachute.profileIndex, 1);
            equippedParachute.getBarItem().Dirt();
        }
        equippedParachute = this;
        ProfileManager.setData(profileIndex, 2);
        Singleton<ParachuteManager>.Instance.setCurrentParachute(this);
        getBarItem().Dirt();
        return true;
    }

    public bool unequip()
    {
        Parachute parachute = Singleton<ShopManager>.Instance._parachutes[0];
        equippedParachute = parachute;
        Singleton<ParachuteManager>.Instance.setCurrentParachute(parachute);
        ProfileManager.setData(profileIndex, 1);
        ProfileManager.setData(parachute.profileIndex, 2);
        parachute.getBarItem().Dirt();
        getBarItem().Dirt();
        return true;
    }

    public bool isEquipped()
    {
        int data = ProfileManager.getData(profileIndex);
        bool equipped = data == 2;
        if (equipped)
        {
            equippedParachute = this;
        }
        return equipped;
    }

    public override bool buy()
    {
        bool bought = base.buy();
        if (bought)
        {
            Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
            Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id307_Buy_Item_With_Bananas);
            unlock();
            GameStats.setToProfile(GameStats.countParachutesBought(), ProfileData.capesBought);
        }
        return bought;
    }
}
