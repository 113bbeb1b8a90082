/*
 * Runs a popup queue that shows one popup at a time. The public show methods only build a
 * PopupConfig and enqueue it. While not busy, Update dequeues the next one, sets its localized
 * texts, rewires the button handlers and turns on the widgets for its type. Every button handler
 * ends with closePopup, which hides the popup and clears busy so the next Update can show the
 * following entry. Conditional popups have no buttons: Update polls their delegates each frame and
 * closes them once the success or fail condition holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup : Singleton<Popup>
{
    public class PopupConfig
    {
        public string title;

        public string yesButtonText;

        public string noButtonText;

        /// <summary>
        /// Runs before closePopup on the matching button; null means the button only closes the
        /// popup.
        /// </summary>
        public EventDelegate.Callback yesCallback;

        public EventDelegate.Callback noCallback;

        public EventDelegate.Callback continueCallback;

        public UpdateDelegate updateDelegate;

        public ConditionDelegate succeedCondition;

        public ConditionDelegate failCondition;

        public PopupDelegate succeedEvent;

        public PopupDelegate failEvent;

        /// <summary>
        /// Set only for conditional popups and cleared once a condition fires, so its event runs a
        /// single time.
        /// </summary>
        public bool conditionsActive;

        /// <summary>
        /// When set, the next closePopup leaves the popup on screen but still releases the queue,
        /// then clears this flag.
        /// </summary>
        public bool avoidClose;

        /// <summary>
        /// BLACK_SCREEN matches no case in showPopup, so it shows popupBG alone with every other
        /// widget hidden.
        /// </summary>
        public PopupType type = PopupType.BLACK_SCREEN;
    }

    public enum PopupType
    {
        YES_NO_POPUP,
        CONTINUE_POPUP,
        CONDITIONAL_POPUP,
        TEXT_BUTTON_YES_NO_POPUP,
        BLACK_SCREEN
    }

    public delegate void UpdateDelegate();

    public delegate bool ConditionDelegate();

    public delegate void PopupDelegate();

    /// <summary>
    /// Pending popups in request order; Update takes one only when busy is false.
    /// </summary>
    private Queue<PopupConfig> popupQueue = new Queue<PopupConfig>();

    private PopupConfig currentPopup;

    /// <summary>
    /// True from the moment a popup is shown until closePopup runs.
    /// </summary>
    private bool busy;

    public GameObject Background;

    public UIButton YesButton;

    public UIButton NoButton;

    public UIButton TextYesButton;

    public UILabel TextYesLabel;

    public UIButton TextNoButton;

    public UILabel TextNoLabel;

    public UIButton ContinueButton;

    public UILabel CenteredLabel;

    public GameObject popupBG;

    /// <summary>
    /// Hides every optional widget but leaves popupBG alone, so showPopup can build each layout
    /// from a blank state.
    /// </summary>
    public void resetContent()
    {
        Background.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        TextYesButton.gameObject.SetActive(false);
        TextNoButton.gameObject.SetActive(false);
        ContinueButton.gameObject.SetActive(false);
        CenteredLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// popupBG is turned on first, then resetContent clears leftovers from the previous popup
    /// before the widgets for this type are enabled.
    /// </summary>
    private void showPopup(PopupType type)
    {
        popupBG.SetActive(true);
        resetContent();
        switch (type)
        {
            case PopupType.YES_NO_POPUP:
                Background.gameObject.SetActive(true);
                CenteredLabel.gameObject.SetActive(true);
                YesButton.gameObject.SetActive(true);
                NoButton.gameObject.SetActive(true);
                break;
            case PopupType.CONTINUE_POPUP:
                Background.gameObject.SetActive(true);
                CenteredLabel.gameObject.SetActive(true);
                ContinueButton.gameObject.SetActive(true);
                break;
            case PopupType.CONDITIONAL_POPUP:
                Background.gameObject.SetActive(true);
                CenteredLabel.gameObject.SetActive(true);
                break;
            case PopupType.TEXT_BUTTON_YES_NO_POPUP:
                Background.gameObject.SetActive(true);
                CenteredLabel.gameObject.SetActive(true);
                TextYesButton.gameObject.SetActive(true);
                TextNoButton.gameObject.SetActive(true);
                break;
        }
    }

    public void showTextButtonPopup(string title, string yesButtonText, string noButtonText, EventDelegate.Callback yesCallback = null, EventDelegate.Callback noCallback = null, EventDelegate.Callback continueCallback = null)
    {
        PopupConfig popupConfig = new PopupConfig();
        popupConfig.type = PopupType.TEXT_BUTTON_YES_NO_POPUP;
        popupConfig.yesCallback = yesCallback;
        popupConfig.noCallback = noCallback;
        popupConfig.continueCallback = continueCallback;
        popupConfig.title = title;
        popupConfig.yesButtonText = yesButtonText;
        popupConfig.noButtonText = noButtonText;
        popupQueue.Enqueue(popupConfig);
    }

    /// <summary>
    /// Shows no buttons, so it closes only through its conditions or an outside call to closePopup.
    /// </summary>
    public void showPopup(string title, UpdateDelegate updateDelegate, ConditionDelegate succeedCondition, ConditionDelegate failCondition, PopupDelegate succeedEvent, PopupDelegate failEvent)
    {
        PopupConfig popupConfig = new PopupConfig();
        popupConfig.type = PopupType.CONDITIONAL_POPUP;
        popupConfig.updateDelegate = updateDelegate;
        popupConfig.succeedCondition = succeedCondition;
        popupConfig.failCondition = failCondition;
        popupConfig.succeedEvent = succeedEvent;
        popupConfig.failEvent = failEvent;
        popupConfig.conditionsActive = true;
        popupConfig.title = title;
        popupQueue.Enqueue(popupConfig);
    }

    public void showBlackScreen()
    {
        PopupConfig popupConfig = new PopupConfig();
        popupConfig.type = PopupType.BLACK_SCREEN;
        popupQueue.Enqueue(popupConfig);
    }

    public void showPopup(PopupType type, string title, EventDelegate.Callback yesCallback = null, EventDelegate.Callback noCallback = null, EventDelegate.Callback continueCallback = null)
    {
        PopupConfig popupConfig = new PopupConfig();
        popupConfig.yesCallback = yesCallback;
        popupConfig.noCallback = noCallback;
        popupConfig.continueCallback = continueCallback;
        popupConfig.title = title;
        popupConfig.type = type;
        popupQueue.Enqueue(popupConfig);
    }

    /// <summary>
    /// Shared final handler of every button. It reads currentPopup, so a popup must be current.
    /// Even when avoidClose keeps the popup on screen, busy is cleared, so a queued popup replaces
    /// its content on the next frame.
    /// </summary>
    public void closePopup()
    {
        if (currentPopup.avoidClose)
        {
            currentPopup.avoidClose = false;
        }
        else
        {
            popupBG.SetActive(false);
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
            resetContent();
        }
        busy = false;
    }

    /// <summary>
    /// Checks popupBG rather than busy, so a popup kept open by avoidClose still counts as active.
    /// </summary>
    public bool isPopupActive()
    {
        return popupBG.activeInHierarchy;
    }

    /// <summary>
    /// Clears both yes buttons, then adds the callback before closePopup so the callback runs
    /// first. Update calls all three setters for each popup, so this sound plays three times
    /// whenever a popup is shown.
    /// </summary>
    public void setYesEvent(EventDelegate.Callback ev)
    {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        YesButton.onClick.Clear();
        TextYesButton.onClick.Clear();
        if (ev != null)
        {
            YesButton.onClick.Add(new EventDelegate(ev));
            TextYesButton.onClick.Add(new EventDelegate(ev));
        }
        YesButton.onClick.Add(new EventDelegate(closePopup));
        TextYesButton.onClick.Add(new EventDelegate(closePopup));
    }

    public void setNoEvent(EventDelegate.Callback ev)
    {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        NoButton.onClick.Clear();
        TextNoButton.onClick.Clear();
        if (ev != null)
        {
            NoButton.onClick.Add(new EventDelegate(ev));
            TextNoButton.onClick.Add(new EventDelegate(ev));
        }
        NoButton.onClick.Add(new EventDelegate(closePopup));
        TextNoButton.onClick.Add(new EventDelegate(closePopup));
    }

    public void setContinueEvent(EventDelegate.Callback ev)
    {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
        ContinueButton.onClick.Clear();
        if (ev != null)
        {
            ContinueButton.onClick.Add(new EventDelegate(ev));
        }
        ContinueButton.onClick.Add(new EventDelegate(closePopup));
    }

    public PopupType getCurrentType()
    {
        return currentPopup.type;
    }

    /// <summary>
    /// Each argument is a localization key; a null argument leaves that label's previous text.
    /// </summary>
    public void setPopupTexts(string text, string yesButton, string noButton)
    {
        if (text != null)
        {
            CenteredLabel.text = Localization.Get(text);
        }
        if (yesButton != null)
        {
            TextYesLabel.text = Localization.Get(yesButton);
        }
        if (noButton != null)
        {
            TextNoLabel.text = Localization.Get(noButton);
        }
    }

    /// <summary>
    /// Called from a button callback, it takes effect on the closePopup that the same click runs
    /// right afterwards.
    /// </summary>
    public void avoidNextPopupClose()
    {
        currentPopup.avoidClose = true;
    }

    public void Update()
    {
        if (!busy)
        {
            // At most one entry is taken per frame, and only when nothing is showing.
            if (popupQueue.Count > 0)
            {
                currentPopup = popupQueue.Dequeue();
                setPopupTexts(currentPopup.title, currentPopup.yesButtonText, currentPopup.noButtonText);
                setYesEvent(currentPopup.yesCallback);
                setNoEvent(currentPopup.noCallback);
                setContinueEvent(currentPopup.continueCallback);
                showPopup(currentPopup.type);
                busy = true;
            }
            else if (currentPopup != null)
            {
                // With the queue empty and nothing busy, the finished popup is dropped, which
                // stops the condition checks below.
                currentPopup = null;
            }
        }
        // The updateDelegate runs every frame before the checks; success is tested first, so if
        // both conditions hold only succeedEvent runs.
        if (currentPopup != null && currentPopup.conditionsActive)
        {
            if (currentPopup.updateDelegate != null)
            {
                currentPopup.updateDelegate();
            }
            if (currentPopup.succeedCondition != null && currentPopup.succeedCondition())
            {
                // closePopup runs before the event, so a popup queued by the event is shown on the
                // next frame.
                closePopup();
                // Cleared so the conditions are not checked again while currentPopup stays set
                // until the next Update.
                currentPopup.conditionsActive = false;
                if (currentPopup.succeedEvent != null)
                {
                    currentPopup.succeedEvent();
                }
            }
            else if (currentPopup.failCondition != null && currentPopup.failCondition())
            {
                closePopup();
                currentPopup.conditionsActive = false;
                if (currentPopup.failEvent != null)
                {
                    currentPopup.failEvent();
                }
            }
        }
    }
}
