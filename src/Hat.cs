/*
 * A shop hat whose state lives in its profile slot: 0 is locked, 1 is unlocked but not worn, and 2
 * is equipped. updateContent reads that slot to choose between the buy, equip and unequip buttons.
 * A successful Item.buy unlocks the hat, and unlocking equips it. equip first unequips whatever
 * hat the static equippedHat holds, so these methods leave at most one hat equipped, and
 * HatManager hears of each change.
 */
using System;

// Represents a wearable the player can use to improve in game
public class Hat : Item, Equipable, Unlockable
{
    public string ingameAssetUrl;
    public Hats hatIndex;

    /// <summary>
    /// Shared by all hats. isEquipped also sets it when it finds a hat stored as equipped, so the
    /// equipped hat is known again after a profile load.
    /// </summary>
    private static Hat equippedHat;

    public Hat()
    {
        ingameAssetUrl = String.Empty;
    }
    
    public override void updateContent()
    {
        BarItem barI = getBarItem();
        barI.LevelBar.SetActive(false);
        barI.AmmountText.gameObject.SetActive(false);
        if (isBought())
        {
            barI.Banana.gameObject.SetActive(false);
            barI.Price.gameObject.SetActive(false);
            barI.DiscountPrice.gameObject.SetActive(false);
            if (isEquipped())
            {
                barI.setButtonToUnequip(this);
            }
            else
            {
                barI.setButtonToEquip(this);
            }
        }
        else
        {
            barI.setButtonToBuy("ctAreyousurePowerUps", this);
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
        // Equipping the hat that is already worn first unequips it (slot set to 1) and then sets
        // the slot back to 2, so it ends equipped.
        if (equippedHat != null)
        {
            equippedHat.getBarItem().Dirt();
            equippedHat.unequip();
        }
        equippedHat = this;
        
        ProfileManager.setData(profileIndex, 2);
        Singleton<HatManager>.Instance.setCurrentHat(this);
        getBarItem().Dirt();
        return true;
    }
    
    public bool unequip()
    {
        ProfileManager.setData(profileIndex, 1);
        Singleton<HatManager>.Instance.setCurrentHat(null);
        equippedHat = null;
        getBarItem().Dirt();
        return true;
    }

    public bool isEquipped()
    {
        int data = ProfileManager.getData(profileIndex);
        bool equipped = data == 2;
        if (equipped)
        {
            equippedHat = this;
        }
        return equipped;
    }
    
    public override bool buy()
    {
        bool purchaseSucceeded = base.buy();
        if (purchaseSucceeded)
        {
            Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
            Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id307_Buy_Item_With_Bananas);
            unlock();
            // The hats-bought stat is recounted after the unlock, so it includes this purchase.
            GameStats.setToProfile(GameStats.countHatsBought(), ProfileData.hatsBought);
        }
        return purchaseSucceeded;
    }
}
