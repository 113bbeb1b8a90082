/*
 * Sets up the more-hearts popup. At start it copies the store's localized prices for three heart
 * products into the button labels. It then arranges the layout according to whether a free heart
 * video may be offered.
 */
using UnityEngine;

public class MoreHeartsPopup : Singleton<MoreHeartsPopup> 
{
    public UILabel button1Price;
    public UILabel button2Price;
    public UILabel button3Price;

    public GameObject heartsTitle;
    public GameObject noFreeHearts;
    public GameObject mainBg;
    public GameObject bgExtension;
    public GameObject freeHearts;
	
    public void Start()
    {
        PurchasableItem purch;
        purch = Unibiller.GetPurchasableItemById("bk3.appids.banana_kong_golden_heart_3");
        // A product the store doesn't return leaves that label's existing text in place.
        if (purch != null)
        {
            button1Price.text = purch.localizedPriceString;
        }
        purch = Unibiller.GetPurchasableItemById("bk3.appids.banana_kong_golden_heart_12");
        if (purch != null)
        {
            button2Price.text = purch.localizedPriceString;
        }
        purch = Unibiller.GetPurchasableItemById("bk3.appids.banana_kong_golden_heart_100");
        if (purch != null)
        {
            button3Price.text = purch.localizedPriceString;
        }

        if (BKAdManager.canShowHeartPromo())
            showFreeHeartPromo(true);
        else showFreeHeartPromo(false);

    }

    public void showFreeHeartPromo(bool val)
    {
        // With the promo, the background extension and free hearts panel appear and the other
        // parts move to fixed offsets. Without it, both are hidden, and the main background, title
        // and no-free-hearts group return to x = 0.
        if (val)
        {
            bgExtension.SetActive(true);
            mainBg.SetActive(true);
            mainBg.transform.localPosition = new Vector3(-81, 0, 0);
            heartsTitle.transform.localPosition = new Vector3(-5, 152, 0);
            noFreeHearts.transform.localPosition = new Vector3(-95, 0, 0);
            freeHearts.SetActive(true);
        }
        else
        {
            bgExtension.SetActive(false);
            mainBg.SetActive(true);
            mainBg.transform.localPosition = new Vector3(0, 0, 0);
            heartsTitle.transform.localPosition = new Vector3(0, 152, 0);
            noFreeHearts.transform.localPosition = new Vector3(0, 0, 0);
            freeHearts.SetActive(false);
        }
    }
}
