/*
 * Real-money shop entry. updateContent fills the bar with the store's localized title, description
 * and price when the product is found, and hooks the button to buy while the item is not owned.
 * Any non-zero profile value counts as owned. applyPurchase writes 1, saves at once and refreshes
 * the bar.
 */
using UnityEngine;

public class SuperPower : UnlockableIAP
{
    public override void updateContent()
    {
        getBarItem().LevelBar.gameObject.SetActive(false);
        getBarItem().AmmountText.gameObject.SetActive(false);
        getBarItem().Banana.gameObject.SetActive(false);
        getBarItem().Check.gameObject.SetActive(false);
        PurchasableItem purchasableItemById = Unibiller.GetPurchasableItemById(iapKey);
        if (purchasableItemById != null)
        {
            getBarItem().Price.text = purchasableItemById.localizedPriceString;
            string storeTitle = purchasableItemById.localizedTitle;
            // The game name is removed only when found after index 0; a title that starts with it
            // is left whole.
            int index = storeTitle.IndexOf(Constants.GAME_NAME_IN_PRODUCT_TITLE);
            if (index > 0)
            {
                storeTitle = storeTitle.Remove(index, Constants.GAME_NAME_IN_PRODUCT_TITLE.Length);
            }
            getBarItem().Title.text = storeTitle;
            getBarItem().Description.text = purchasableItemById.localizedDescription;
            getBarItem().Price.text = purchasableItemById.localizedPriceString;
        }
        getBarItem().shouldShowButton(true);
        if (!getBarItem().isOpen())
        {
            getBarItem().Button.gameObject.SetActive(false);
            getBarItem().ButtonText.gameObject.SetActive(false);
        }
        getBarItem().ButtonText.text = Localization.Get("btnBuyPowerUps");
        if (!isBought())
        {
            getBarItem().Button.onClick.Add(new EventDelegate(delegate
            {
                buy();
            }));
        }
        else
        {
            getBarItem().Button.gameObject.SetActive(false);
            getBarItem().ButtonText.gameObject.SetActive(false);
            getBarItem().shouldShowButton(false);
        }
    }

    public override bool isBought()
    {
        // Unlike Item.isBought, any non-zero value counts, not only 1 or 2.
        return ProfileManager.getData(profileIndex) != 0;
    }

    public override void applyPurchase()
    {
        base.applyPurchase();
        Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
        ProfileManager.setData(profileIndex, 1);
        // Saved at once, whereas the banana purchases only call setData.
        ProfileManager.saveData(true);
        getBarItem().Dirt();
    }
}
