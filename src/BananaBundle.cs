/*
 * Shows a paid banana pack in a shop row and credits it once the store reports success.
 * updateContent hides the row parts a pack doesn't use and fills title, description and price from
 * the store's localized product data. Its button calls buy, which IAP runs through Unibiller. When
 * IAP reports the purchase, applyPurchase adds bananaAmmount to the shop, raises this pack's
 * profile counter and marks the row for redraw.
 */
using System;

// Represents a bundle of bananas that can be purchesed via IAP
public class BananaBundle : IAP
{
    public int bananaAmmount;

    public override void updateContent()
    {
        PurchasableItem purch;
        purch = Unibiller.GetPurchasableItemById(iapKey);
        BarItem barI = getBarItem();
        barI.LevelBar.gameObject.SetActive(false);
        barI.AmmountText.gameObject.SetActive(false);
        barI.Banana.gameObject.SetActive(false);
        barI.Check.gameObject.SetActive(false);

        if (purch != null)
        {
            barI.Price.text = purch.localizedPriceString;
            string title = purch.localizedTitle;
            //Remove the text (name of the game) from the title
            int index = title.IndexOf(Constants.GAME_NAME_IN_PRODUCT_TITLE);
            // Only a match after the first character is cut. If IndexOf finds nothing (-1), or the
            // title starts with the name, the title is shown unchanged.
            if (index > 0)
            {
                title = title.Remove(index, Constants.GAME_NAME_IN_PRODUCT_TITLE.Length);
            }
            barI.Title.text = title;
            barI.Description.text = purch.localizedDescription;
        }

        barI.shouldShowButton(true);

        if (barI.isOpen() == false)
        {
            barI.Button.gameObject.SetActive(false);
            barI.ButtonText.gameObject.SetActive(false);
        }

        barI.ButtonText.text = Localization.Get("btnBuyPowerUps");
        barI.Button.onClick.Add(new EventDelegate(() => buy()));
    }

    public override void applyPurchase()
    {
        // Base analytics logging runs before this pack's own counter is raised.
        base.applyPurchase();
        
        Singleton<SoundManager>.Instance.playSound(Singleton<GuiFunctionality>.Instance._buySound, false);
        Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id322_Purchase_Banana_IAP);

        Singleton<ShopManager>.Instance.addBananas(bananaAmmount);
        // This pack's profile slot counts its purchases, one per call, and the profile is saved
        // after the bananas are added.
        ProfileManager.setData(profileIndex, ProfileManager.getData(profileIndex) + 1);
        ProfileManager.saveData(true);
        getBarItem().Dirt();
    }
}
