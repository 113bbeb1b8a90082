/*
 * Runs a store purchase for a shop item and reports the outcome through a popup. buy subscribes
 * three Unibiller handlers, marks the state WAITING, shows a waiting popup and starts the
 * purchase. Whichever handler fires first unsubscribes all three and sets the final state; on
 * success it calls applyPurchase, which subclasses override to credit the goods. The popup's
 * callback reads that state, shows success or failure or closes on cancel, and sets NOT_STARTED
 * again.
 */
using System;

// Base class for all in app purchases, bundles of bananas or hearts for example
public abstract class IAP : Item
{
	public string iapKey;
	
	enum PurchaseState
	{
		NOT_STARTED,
		WAITING,
		COMPLETED,
		FAILED,
		CANCELED,
	}
	
	PurchaseState purchaseState = PurchaseState.NOT_STARTED;
	
	public IAP()
	{
		iapKey = String.Empty;
	}
	
	public string getIAPKey()
	{
		return iapKey;
	}
	
	/// <summary>
	/// Store packs are treated as repeatable here: never reported as bought and always buyable.
	/// </summary>
	public override bool isBought()
	{
		return false;
	}
	
	public override bool canBuy()
	{
		return true;
	}
	
	public override bool buy()
	{
		return buy(null, null, null);
	}
	/// <summary>
	/// Always returns true. The real outcome arrives later through the handlers, and the optional
	/// callbacks run only from the popup message for the matching state.
	/// </summary>
	public virtual bool buy(EventDelegate.Callback succeedEvent, EventDelegate.Callback failEvent = null, EventDelegate.Callback canceledEvent = null)
	{
		// Subscribing before initiatePurchase means a result reported during that call is still
		// caught.
		Unibiller.onPurchaseCompleteEvent += onPurchaseComplete;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onPurchaseCancelled += onPurchaseCancelled;
		
		purchaseState = PurchaseState.WAITING;
		Singleton<Popup>.Instance.showPopup("ctPurchasemadeMoreBananas", null,
		                        () => purchaseState != PurchaseState.WAITING, null,
		                        () =>
		                        {
			string text = String.Empty;
			
			switch (purchaseState)
			{
			case IAP.PurchaseState.CANCELED:
				Singleton<Popup>.Instance.closePopup();
				if (canceledEvent != null)
					canceledEvent();
				break;
				
			case IAP.PurchaseState.COMPLETED:
				text = "ctPurchasesucceededMoreBananas";
				Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, text, null, null, succeedEvent);
				break;
				
			case IAP.PurchaseState.FAILED:
				text = "ctPurchasefailedMoreBananas";
				Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, text, null, null, failEvent);
				break;
			}
			
			purchaseState = PurchaseState.NOT_STARTED;
		}, null);
		
		
		Unibiller.initiatePurchase(iapKey, String.Empty);
		return true;
	}
	
	private void onPurchaseComplete(PurchaseEvent item)
	{
		Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onPurchaseCancelled -= onPurchaseCancelled;
		
		purchaseState = IAP.PurchaseState.COMPLETED;
		ProfileManager.addData(ProfileData.IAPsTotal, 1);
		applyPurchase();
	}
	
	private void onPurchaseFailed(PurchasableItem item)
	{
		Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onPurchaseCancelled -= onPurchaseCancelled;
		
		// A failure still counts as success when Unibiller reports a purchase count above zero for
		// the item, and the goods are applied.
		if (Unibiller.GetPurchaseCount(item) > 0)
		{
			purchaseState = PurchaseState.COMPLETED;
			applyPurchase();
		}
		else
		{
			purchaseState = PurchaseState.FAILED;
		}
	}
	
	private void onPurchaseCancelled(PurchasableItem item)
	{
		Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onPurchaseCancelled -= onPurchaseCancelled;
		
		purchaseState = PurchaseState.CANCELED;
	}
	
	bool onPurchaseWait()
	{
		return true;
	}
	
	public virtual void applyPurchase()
	{
		// Counts bought packs across the heart, super power and banana lists. BananaBundle and
		// HeartBundle call this before raising their own counters. A total of 0 logs the
		// first-purchase events with runs played and this key, 1 logs the second, 2 the third, and
		// 3 or more logs nothing.
		var totalHeartPacks = Singleton<ShopManager>.Instance.countBoughtIAPS(Singleton<ShopManager>.Instance._heartBundles);
		var totalSuperPowers = Singleton<ShopManager>.Instance.countBoughtIAPS(Singleton<ShopManager>.Instance._superPowers);
		var totalBananaPacks = Singleton<ShopManager>.Instance.countBoughtIAPS(Singleton<ShopManager>.Instance._bananaBundles);
		var totalIAP = totalHeartPacks + totalSuperPowers + totalBananaPacks;
		var totalRuns = ProfileManager.getData(ProfileData.timesPlayed);
		
		switch (totalIAP)
		{
		case 0:
			//1 IAP, Run #
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id600_NumberRuns_First_IAP, "runs", totalRuns);
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id610_IAP_First_ID, "id", iapKey);
			break;
		case 1:
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id601_NumberRuns_Second_IAP, "runs", totalRuns);
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id611_IAP_Second_ID, "id", iapKey);
			break;
		case 2:
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id602_NumberRuns_Third_IAP, "runs", totalRuns);
			Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id612_IAP_Third_ID, "id", iapKey);
			break;
		}
	}
}
