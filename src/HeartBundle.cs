/*
 * Shows a paid heart pack in a shop row, using the store's localized title, description and price,
 * and credits heartAmmount hearts when IAP reports the purchase. The button calls buy, which IAP
 * runs through Unibiller. applyPurchase then logs the event, raises this pack's profile counter,
 * saves, plays the buy sound and redraws the row.
 */
using System;

// Represents a row in the shop that gives the player hearts
public class HeartBundle : IAP
{
    public int heartAmmount;

    public override void updateContent()
    {
        getBarItem().LevelBar.gameObject.SetActive(false);
        getBarItem().AmmountText.gameObject.SetActive(false);
        getBarItem().Banana.gameObject.SetActive(false);
        getBarItem().Check.gameObject.SetActive(false);

        PurchasableItem item = Unibiller.GetPurchasableItemById(iapKey);
        if (item != null)
        {
            getBarItem().Price.text = item.localizedPriceString;
            string title = item.localizedTitle;
            //Remove the text (name of the game) from the title
            int index = title.IndexOf(Constants.GAME_NAME_IN_PRODUCT_TITLE);
            // A title that starts with the game name, or lacks it (IndexOf returns -1), stays as
            // it is. Otherwise the name's characters are cut out from where they were found.
            if (index > 0)
            {
                title = title.Remove(index, Constants.GAME_NAME_IN_PRODUCT_TITLE.Length);
            }
            getBarItem().Title.text = title;
            getBarItem().Description.text = item.localizedDescription;
            getBarItem().Price.text = item.localizedPriceString;
        }

        getBarItem().shouldShowButton(true);

        if (getBarItem().isOpen() == false)
        {
            getBarItem().Button.gameObject.SetActive(false);
            getBarItem().ButtonText.gameObject.SetActive(false);
        }

        getBarItem().ButtonText.text = Localization.Get("btnBuyPowerUps");
        getBarItem().Button.onClick.Add(new EventDelegate(() => buy()));
    }
    
    public override void applyPurchase()
    {
        // Base logging runs first, before this pack's profile counter is raised.
        base.applyPurchase();

        Singleton<ShopManager>.Instance.addHearts(heartAmmount);
        Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id332_Purchase_GoldenHeart_IAP);
        ProfileManager.setData(profileIndex, ProfileManager.getData(profileIndex) + 1);
        ProfileManager.saveData(true);
        Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
        getBarItem().Dirt();
    }
}
