/*
 * Base shop entry priced in bananas. When enabled it shows its sale state on the linked BarItem.
 * During a mega sale its price is halved, and a purchase subtracts bananas through ShopManager and
 * writes 1 to its profile slot. Subclasses override the content, price, buy and ownership checks.
 */
using UnityEngine;

public class Item : MonoBehaviour, Buyable
{
    public enum ItemStatus
    {
        AVAILABLE,
        BOUGHT,
        EQUIPPED
    }

    public BarItem barItem;

    public ProfileData profileIndex;

    public string iconSpriteName;

    public string title;

    public string description;

    public float price;

    public virtual void updateContent()
    {
    }

    public virtual void OnEnable()
    {
        // The sale styling applies to every item except IAP subclasses, which keep the normal
        // look.
        if (Singleton<ShopManager>.Instance.megaSaleActive() && !base.GetType().IsSubclassOf(typeof(IAP)))
        {
            Singleton<ShopManager>.Instance.Discount.SetActive(true);
            getBarItem().DiscountPrice.gameObject.SetActive(true);
            getBarItem().Price.color = new Color(255f, 255f, 255f, 0.5f);
            // The strike line is shown only on items not yet owned.
            getBarItem().RedLine.gameObject.SetActive(!isBought());
        }
        else
        {
            Singleton<ShopManager>.Instance.Discount.SetActive(false);
            getBarItem().DiscountPrice.gameObject.SetActive(false);
            getBarItem().Price.color = new Color(255f, 255f, 255f, 255f);
            getBarItem().RedLine.gameObject.SetActive(false);
        }
        getBarItem().setContentForItem();
    }

    public virtual float getDiscountPrice()
    {
        // The divisor is an int but the division is done on float, so a base price of 25 becomes
        // 12.5 during a sale.
        int divisor = (!Singleton<ShopManager>.Instance.megaSaleActive()) ? 1 : 2;
        return getBasePrice() / divisor;
    }

    public virtual float getBasePrice()
    {
        return price;
    }

    public virtual bool buy()
    {
        // The price is truncated to int here, so 12.5 costs 12 bananas.
        bool bought = Singleton<ShopManager>.Instance.substractBananas((int)getDiscountPrice());
        if (bought)
        {
            // Writes 1; isBought also accepts 2, which Parachute uses for an equipped item.
            ProfileManager.setData(profileIndex, 1);
        }
        return bought;
    }

    public virtual bool canBuy()
    {
        int bananas = Singleton<ShopManager>.Instance.currentBananas();
        // Compares the untruncated price, so with a price of 12.5 a balance of 12 fails and 13
        // passes.
        return getDiscountPrice() <= bananas;
    }

    public virtual bool isBought()
    {
        int data = ProfileManager.getData(profileIndex);
        return data == 1 || data == 2;
    }

    public BarItem getBarItem()
    {
        return barItem;
    }
}
