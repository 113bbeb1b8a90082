/*
 * Drives one expandable row in the shop list: it fills its labels from an Item, computes how far
 * the lower background piece must move when the row opens or closes, and sets up the action
 * button's click handler. The static activeItem makes rows behave like an accordion, because
 * opening one closes the previously opened one without scrolling. Opening also scrolls the shared
 * ShopManager scroller so the expanded row stays inside the visible window. setContentForItem
 * clears the button's handlers, so one of the setButtonTo* methods must follow it to give the
 * button an action. Dirt defers that refresh to the next Update.
 */
using UnityEngine;

public class BarItem : MonoBehaviour
{
    public GameObject LevelBar;
    public UI2DSprite Banana;
    public GameObject Icon;
    public UI2DSprite BackGround;
    public UI2DSprite BackGroundOpenA;
    public UI2DSprite BackGroundOpenB;
    public UI2DSprite LevelBarGreen1;
    public UI2DSprite LevelBarGreen2;
    public UI2DSprite LevelBarGreen3;
    public UI2DSprite LevelBarGreen4;

    public UI2DSprite Arrow;
    public UI2DSprite Check;
    public UI2DSprite RedLine;

    public UILabel Title;
    public UILabel Description;
    public UILabel Price;
    public UILabel DiscountPrice;
    public UILabel AmmountText;
    public UIButton Button;
    public UILabel ButtonText;

    /// <summary>
    /// Current expanded state, toggled by OnClick and reported by isOpen.
    /// </summary>
    private bool _open = false;
    /// <summary>
    /// Set by Dirt and consumed in Update, so any number of Dirt calls in one frame cause a single
    /// refresh.
    /// </summary>
    private bool _dirty = false;
    public Item item;
    public TweenRotation _rotationTween;



    /// <summary>
    /// Shared by every BarItem: the row opened most recently. It is cleared only by a close with
    /// shouldReposition false, so a row closed by its own click stays recorded here.
    /// </summary>
    [HideInInspector]
    public static BarItem activeItem = null;

    [HideInInspector]
    public float closedBarPosition;
    [HideInInspector]
    public float openBarPosition;

    /// <summary>
    /// Whether the row should show its button on open; set by the setButtonTo* methods and cleared
    /// after a successful purchase.
    /// </summary>
    private bool _showingButtonTemp = false;

    public void OnEnable()
    {
        getItem();
    }

    public void Awake()
    {
        // Starts the row closed. With the default shouldReposition this already reads
        // ShopManager's scroller and currentList, so those must be ready. Both bar positions are
        // still 0 here, so OpenB lands at y = -1.
        open(false);
    }

    public Item getItem()
    {
        return item;
    }

    /// <summary>
    /// Example for the closed value: a BackGround of 120 and an OpenB of 20 give 60 - 10 = 50. The
    /// branch depends on whether the button is active at call time, which happens only while the
    /// row is open with a button to show.
    /// </summary>
    private void setOpenClosePositions()
    {
        
        closedBarPosition = BackGround.localSize.y / 2 - BackGroundOpenB.localSize.y / 2;
        if (Button.gameObject.activeInHierarchy)
        {
        
            // The open extent is the lowest of two bottoms. For example, a 40-high collider with a
            // 20-high OpenB at button y -80 gives 10 + 80 = 90, and a 60-high description at y -20
            // gives 80, so the result is 90.
            float openButtonDif = Mathf.Abs(Button.gameObject.GetComponent<BoxCollider2D>().size.y) / 2 - BackGroundOpenB.localSize.y / 2;
            float buttonPosFromCenterY = Mathf.Abs(Button.gameObject.transform.localPosition.y);
            float openDifDescription = Mathf.Abs(Description.localSize.y);
            float posFromCenterDescriptionY = Mathf.Abs(Description.gameObject.transform.localPosition.y);

            float biggestDif = openButtonDif + buttonPosFromCenterY;
            float biggestAnchor = openDifDescription + posFromCenterDescriptionY;

            openBarPosition = Mathf.Max(biggestDif, biggestAnchor);
        }
        else
        {
            float openDifDescription = Mathf.Abs(Description.localSize.y);
            float posFromCenterDescriptionY = Mathf.Abs(Description.gameObject.transform.localPosition.y);

            float biggerH = openDifDescription + posFromCenterDescriptionY;

            openBarPosition = biggerH;
        }
        
    }

    public void open(bool value, bool shouldReposition = true)
    {
        if (value)
        {
            // Closes the previous row without scrolling or re-enabling rows. If activeItem is this
            // row, it is closed and then immediately reopened.
            if (activeItem != null)
            {
                activeItem.open(false, false);
            }
            // OpenB's y sits one unit below the computed extent; the closed branch uses the same
            // -1 offset.
            Vector3 tempOpenBBpos = BackGroundOpenB.transform.localPosition;
            BackGroundOpenB.transform.localPosition = new Vector3(
                tempOpenBBpos.x,
                -openBarPosition - 1,
                tempOpenBBpos.z);

            BackGroundOpenA.gameObject.SetActive(true);
            BackGroundOpenB.gameObject.SetActive(true);
            Description.gameObject.SetActive(true);

            // The button is revealed only if a setButtonTo* call asked for it; otherwise the row
            // opens with just the description.
            if (_showingButtonTemp)
            {
                Button.gameObject.SetActive(true);
                ButtonText.gameObject.SetActive(true);
            }

            activeItem = this;
            
            _rotationTween.PlayForward();
        }
        else
        {
            Vector3 tempOpenBBpos = BackGroundOpenB.transform.localPosition;
            BackGroundOpenB.transform.localPosition = new Vector3(
                tempOpenBBpos.x,
                -closedBarPosition - 1,
                tempOpenBBpos.z);
            BackGroundOpenA.gameObject.SetActive(false);
            BackGroundOpenB.gameObject.SetActive(false);
            Description.gameObject.SetActive(false);
            Button.gameObject.SetActive(false);
            ButtonText.gameObject.SetActive(false);

            if (!shouldReposition)
            {
                activeItem = null;
            }
            _rotationTween.PlayReverse();
        }

        _open = value;
        Vector3 scrollerPos = Singleton<ShopManager>.Instance.scroller.transform.localPosition;

        // Visible window is the panel height centred on GUI_SCROLL_START_POSITION_Y. With a 400
        // view and a start of 0, the window runs from -200 to 200. A row bottom at -260 moves the
        // scroller up by 60.
        if(_open && shouldReposition)
        {
            float scrollVisibleHeight = Singleton<ShopManager>.Instance.scroller.panel.GetViewSize().y;
            float max_y = scrollVisibleHeight / 2 + Constants.GUI_SCROLL_START_POSITION_Y;
            float min_y = -scrollVisibleHeight / 2 + Constants.GUI_SCROLL_START_POSITION_Y;
            
            float local_max_y = BackGround.localSize.y / 2 + scrollerPos.y + transform.localPosition.y;
            float local_min_y = scrollerPos.y + transform.localPosition.y + (BackGroundOpenB.transform.localPosition.y - BackGroundOpenB.localSize.y/2);

            Item lastItem = Singleton<ShopManager>.Instance.currentList[Singleton<ShopManager>.Instance.currentList.Length - 1];
            // The last item is always aligned by its bottom edge, even when it already fits.
            // Otherwise the top edge is checked only when the bottom is visible.
            if(local_min_y < min_y || getItem() == lastItem)
            {
                Singleton<ShopManager>.Instance.setScrollPosition(
                    scrollerPos.y + (min_y - local_min_y)
                    );
            }
            else if (local_max_y > max_y)
            {
                Singleton<ShopManager>.Instance.setScrollPosition(
                    scrollerPos.y + (max_y - local_max_y)
                    );
            }

            Singleton<ShopManager>.Instance.scroller.DisableSpring();
        }

        // The next one and, when present, the second next row in currentList are deactivated and
        // reactivated so their OnDisable/OnEnable handlers run again. The last row triggers none,
        // and the second-to-last triggers one.
        if(_open == false && shouldReposition)
        {
            // FORCED RESIZE , HACK , FUCK THE WORLD
            Item[] items = Singleton<ShopManager>.Instance.currentList;
            for(int i = 0; i < items.Length; i++)
            {
                if(items[i] == getItem())
                {
                    if (i <= items.Length - 2)
                    {
                        items[i + 1].gameObject.SetActive(false);
                        items[i + 1].gameObject.SetActive(true);

                        if(i <= items.Length - 3)
                        {
                            items[i + 2].gameObject.SetActive(false);
                            items[i + 2].gameObject.SetActive(true);
                        }
                    }
                    break;
                }
            }
        }

        // Runs after every open or close, including the non-repositioning closes done on the
        // previous active row.
        Singleton<ShopManager>.Instance.updateItemPosition(null);
    }
    

    public void OnClick()
    {
        open(!_open);
    }

    public bool isOpen()
    {
        return _open;
    }


    public void shouldShowButton(bool value)
    {
        _showingButtonTemp = value;
    }

    /// <summary>
    /// Hides the button while the row is closed so it first appears through open. The handler is
    /// appended, so setContentForItem must have cleared onClick before this call. If the item
    /// cannot be bought, the popup offers the banana shop instead of a purchase.
    /// </summary>
    public void setButtonToBuy(string popupText, Item obj) {
        _showingButtonTemp = true;
        if (!isOpen())
        {
            Button.gameObject.SetActive(false);
            ButtonText.gameObject.SetActive(false);
        }
        ButtonText.text = Localization.Get("btnBuyPowerUps");
        if (obj.canBuy()) {
            Button.onClick.Add(new EventDelegate(() => {
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP, popupText,
                    () => {
                        // Only a successful purchase marks the stash for refresh and drops the
                        // button from future openings.
                        if (BuyEvent(obj)) {
                            Singleton<ShopManager>.Instance._stash.Dirt();
                            _showingButtonTemp = false;
                        }
                    }, null, null);
            })); // CLICKING LATER
        }
        else {
            Button.onClick.Add(new EventDelegate(() => {
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP,
                    "ctNobananasPowerUps",
                    () => {
                        // Switches the heart and banana buttons to their "No" variants before
                        // opening the banana shop window.
                        Singleton<GuiFunctionality>.Instance._heartButton.gameObject.SetActive(false);
                        Singleton<GuiFunctionality>.Instance._bananaButton.gameObject.SetActive(false);

                        Singleton<GuiFunctionality>.Instance._heartNoButton.gameObject.SetActive(true);
                        Singleton<GuiFunctionality>.Instance._bananaNoButton.gameObject.SetActive(true);

                        Singleton<GuiFunctionality>.Instance.clickShopMenu(GuiManager.WindowsName.banana);
                    }, null, null);
            })); // CLICKING LATER
        }

        // Check is shown only by setButtonToUnequip; buy and equip rows hide it.
        Check.gameObject.SetActive(false);
    }

    public void setButtonToEquip(Equipable obj)
    {
        _showingButtonTemp = true;
        if (!isOpen())
        {
            Button.gameObject.SetActive(false);
            ButtonText.gameObject.SetActive(false);
        }
        ButtonText.text = Localization.Get("btnEquip");
        Button.onClick.Add(new EventDelegate(() => { 
           EquipEvent(obj); }));
        Check.gameObject.SetActive(false);
    }

    public void setButtonToUnequip(Equipable obj)
    {
        _showingButtonTemp = true;
        if (!isOpen())
        {
            Button.gameObject.SetActive(false);
            ButtonText.gameObject.SetActive(false);
        }
        ButtonText.text = Localization.Get("btnUnequip");
        Button.onClick.Add(new EventDelegate(() => { 
            UnequipEvent(obj); }));
        Check.gameObject.SetActive(true);
    }



    public void setContentForItem()
    {
        Button.onClick.Clear();
        Title.text = Localization.Get(getItem().title);
        Description.text = Localization.Get(getItem().description);
        Price.text = getItem().getBasePrice().ToString();
        DiscountPrice.text = getItem().getDiscountPrice().ToString();
        
        Icon.gameObject.SetActive(false);
        Icon.gameObject.SetActive(true);
        
        getItem().updateContent();

        setOpenClosePositions();
    }

    /// <summary>
    /// Returns false without buying when the item is already bought. The profile is saved only
    /// after a successful buy; the sound plays on every call.
    /// </summary>
    private bool BuyEvent(Buyable item) {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        if (!item.isBought()) // safe zone
        {
            bool success = item.buy();
            if (success)
            {
                ProfileManager.saveData(true);
            }
            return success;
        }
        return false;
    }

    /// <summary>
    /// Equips only when not already equipped and saves the profile on success. The result is
    /// ignored by the button handler.
    /// </summary>
    private bool EquipEvent(Equipable item) {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        if (!item.isEquipped()) // safe zone
        {
            bool success = item.equip();
            if (success)
            {
                ProfileManager.saveData(true);
            }
            return success;
        }
        return false;
    }

    /// <summary>
    /// Mirror of EquipEvent: it acts only on an equipped item and saves the profile when unequip
    /// succeeds.
    /// </summary>
    private bool UnequipEvent(Equipable item) {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        if (item.isEquipped()) // safe zone
        {
            bool success = item.unequip();
            if (success)
            {
                ProfileManager.saveData(true);
            }
            return success;
        }
        return false;
    }

    public void Dirt()
    {
        _dirty = true;
    }

    public void Update()
    {
        // Skipped while no item is assigned, and the dirty flag is kept so the refresh happens
        // once an item appears.
        if (_dirty && getItem() != null)
        {
            setContentForItem();
            _dirty = false;
        }
    }
}
