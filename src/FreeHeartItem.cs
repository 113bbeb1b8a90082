// Represents a row in the shop that gives the player a life for watching a video ad
public class FreeHeartItem : HeartBundle
{
    /// <summary>
    /// Fills the row from localization keys rather than store data, with a localized free label
    /// where a price would go. The red line and discount price are hidden, and the button calls buy
    /// like the paid rows do.
    /// </summary>
    public override void updateContent()
    {
        BarItem barI = getBarItem();
        barI.LevelBar.gameObject.SetActive(false);
        barI.AmmountText.gameObject.SetActive(false);
        barI.Banana.gameObject.SetActive(false);
        barI.Check.gameObject.SetActive(false);
        barI.RedLine.gameObject.SetActive(false);
        barI.DiscountPrice.gameObject.SetActive(false);
        barI.Price.gameObject.SetActive(true);
        barI.Title.text = Localization.Get(title);
        barI.Description.text = Localization.Get(description);
        barI.Price.text = Localization.Get("freeHeartButton");
        barI.shouldShowButton(true);

        if (barI.isOpen() == false)
        {
            barI.Button.gameObject.SetActive(false);
            barI.ButtonText.gameObject.SetActive(false);
        }

        barI.ButtonText.text = Localization.Get("btnGet");
        barI.Button.onClick.Add(new EventDelegate(() => buy()));
    }
    
    public override void OnEnable()
    {
        base.OnEnable();
        // The row is hidden on enable whenever BKAdManager.canShowHeartPromo is false, and
        // resetting the scroller repositions the rows that remain.
        if (BKAdManager.canShowHeartPromo() == false)
        {
            gameObject.SetActive(false);
            Singleton<ShopManager>.Instance.scroller.ResetPosition();
        }
    }

    /// <summary>
    /// HEART_VIDEO is stored in BKAdManager._currentPromoType before anything else, and the ad is
    /// fetched before the player answers the popup. The method returns true at once, without
    /// waiting for the ad or any reward.
    /// </summary>
    public override bool buy()
    {
        BKAdManager._currentPromoType = BKAdManager.PromoType.HEART_VIDEO;
        
        HZIncentivizedAd.fetch("default");
        
        Singleton<Popup>.Instance.showTextButtonPopup("msgVideoAdHeart", "btnYesVideoAd", "btnNoVideoAd",
                                () =>
                                {
                                    // Accepting keeps the popup from closing on its own and raises
                                    // the black LockScreen, which pauses gameplay if it was
                                    // running. It then plays the ad and removes this row from the
                                    // list.
                                    Singleton<Popup>.Instance.avoidNextPopupClose();
                                    LockScreen.showBlackScreen(true);
                                    HZIncentivizedAd.show("default");
                                    gameObject.SetActive(false);
                                    Singleton<ShopManager>.Instance.scroller.ResetPosition();
                                },
                                null,
                                null
                                );
        
        return true;
    }
    /// <summary>
    /// Only forwards to HeartBundle.applyPurchase, which credits heartAmmount. isBought and canBuy
    /// below are fixed, so the row can be used again and again.
    /// </summary>
    public override void applyPurchase()
    {
        base.applyPurchase();
    }
    public override bool isBought()
    {
        return false;
    }
    public override bool canBuy()
    {
        return true;
    }
}
