/*
 * Runs the game's interstitial, rewarded video and more-apps ads, and picks which in-game
 * promotion to show. init starts the ad SDK, decides from the play count and the remove-ads
 * purchase whether an interstitial is due, and registers listeners that toggle the lock screen and
 * route video results. At game over, gameOverAdFetch counts games and fetches an ad after every
 * 4th, then 5th, game, and showGameOverAd shows it. mainGameStarted instead polls each fixed
 * update until a fetched ad may show. showPromos stores its choice in the static
 * _currentPromoType, which promoClicked and videoAdCompleted later read to grant the reward.
 */
using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Ad manager.
/// </summary>
public class BKAdManager : Singleton<BKAdManager>
{
    /// <summary>
    /// One object per promo slot; checkCurrentPromo maps slot indexes 0 to 6 to fixed offers, so
    /// the order of this array decides which object shows for which offer.
    /// </summary>
    public GameObject[] promos;
    public enum PromoType{
	    NONE,
	    SUPERPOWER,
        BANANA_VIDEO,
        HEART_VIDEO,
        HEART_PROMO,
        REVIVE_HEART,
        MAX
    }
    /// <summary>
    /// Public gate that waitForAd requires along with adFetched; it is separate from _canShowAd,
    /// which only says an interstitial is due.
    /// </summary>
    public static bool canShowAd = false;
    /// <summary>
    /// Set by the interstitial listener's "available" state and cleared by waitForAd when the ad is
    /// shown, so each fetch is shown at most once there.
    /// </summary>
    private static bool adFetched = false;
    static bool _canShowAd = true;

    /// <summary>
    /// Games between interstitials, used alternately: with the index wrapping modulo 2 in
    /// gameOverAdFetch, ads come after 4 games, then 5, then 4 again. The array must keep exactly
    /// two entries.
    /// </summary>
    static int[] ADS_SHOW_FREQ = new int[2] { 4, 5 };
    static int _currentAdFreqIndex = 0;
    static int _currentAdCount=0;

    /// <summary>
    /// True only while the heart video popup was opened automatically by showPromos; declining it
    /// then records showVideoAdFirstTime so it is not opened automatically again.
    /// </summary>
    static bool firstHeartPopUp=false;
	//promos
	static SuperPower _currentSuperPower = null;
    static int _currentPromoIndex = 0;
    /// <summary>
    /// Shared selection read by promoClicked and videoAdCompleted. It is written by
    /// checkCurrentPromo, by showHeartVideo and showBananaVideo when fromShop is true, and by
    /// reviveHeartVideo.
    /// </summary>
    public static PromoType _currentPromoType = PromoType.NONE;


    /// <summary>
    /// Darkens the screen while the more-apps page is displayed; OnDisable removes the same
    /// handlers so a disabled instance gets no callbacks.
    /// </summary>
    void OnEnable(){
		Chartboost.didDisplayMoreApps += addLockScreen;
		Chartboost.didDismissMoreApps += removeLockScreen;
	}
	
	void OnDisable(){
		Chartboost.didDisplayMoreApps -= addLockScreen;
		Chartboost.didDismissMoreApps -= removeLockScreen;
	}
   
	/// <summary>
	/// Init this instance.
	/// </summary>
	public static void init(){
        // Automatic fetching is turned off, so every interstitial and video in this class is
        // fetched explicitly before it is shown.
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);

        int times = PlayerPrefs.GetInt(ProfileData.timesPlayed.ToString());
        if(PlayerPrefs.GetInt(ProfileData.removeAdsItem.ToString()) == 0)
            _canShowAd = true;
        else
            _canShowAd = false;
        // No interstitial in a player's first session: with times 0 the flag is false even without
        // the remove-ads purchase; with times 3 and no purchase it stays true.
        _canShowAd = times > 0 && _canShowAd;

           if (_canShowAd) { HZInterstitialAd.fetch("default"); }

        addListeners();
	}

    private static void addListeners(){
        // Interstitial events: "show" and "hide" toggle the black screen, "available" marks the ad
        // as fetched, and "failed" or "fetch_failed" unhook waitForAd so it stops polling for an
        // ad that will not come.
        HZInterstitialAd.AdDisplayListener adListener = (string adState, string adTag)=>{
            if(adState.Equals("show")){
                LockScreen.showBlackScreen(true);
            }

            if(adState.Equals("hide")){
                LockScreen.showBlackScreen(false);
            }

            if (adState.Equals("click"))
            {
                Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id101_Check_Ads);
            }

            if(adState.Equals("failed")){
                GameLogic.onGameFixedUpdate -= waitForAd;
            }

            if(adState.Equals("available")){
                adFetched = true;
            }

            if(adState.Equals("fetch_failed")){
                GameLogic.onGameFixedUpdate -= waitForAd;
            }

            if(adState.Equals("audio_starting")){ }
            if(adState.Equals("audio_finished")){ }
        };

        // assign to the interstiial ad listener
        HZInterstitialAd.setDisplayListener(adListener);

        // Video events: only "incentivized_result_complete" grants a reward through
        // videoAdCompleted; "failed", "fetch_failed" and an incomplete view go to
        // videoAdNotCompleted, which shows a failure popup and lifts the lock screen.
        HZIncentivizedAd.AdDisplayListener video_adListener = (string adState, string adTag)=>{

            if (adState.Equals("show"))
            {

            }

            if (adState.Equals("hide"))
            {

            }

            if (adState.Equals("click"))
            {

            }

            if (adState.Equals("failed"))
            {
                videoAdNotCompleted();

            }

            if (adState.Equals("available"))
            {

            }

            if (adState.Equals("fetch_failed"))
            {
                videoAdNotCompleted();
            }

            if (adState.Equals("incentivized_result_complete"))
            {
                Debug.Log("video full shown");
                videoAdCompleted();
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                Debug.Log("video full not watched");
                videoAdNotCompleted();
            }
        };

        // assign to the incentivized ad listener
        HZIncentivizedAd.setDisplayListener(video_adListener);
    }

    /// <summary>
    /// Desactivate the game over ad.
    /// </summary>
    public static void mainGameStarted(){
            // An ad that was due is handed to the fixed-update poll. Clearing _canShowAd
            // afterwards stops showGameOverAd from also showing it.
            if (_canShowAd) { GameLogic.onGameFixedUpdate += waitForAd; }

        _canShowAd = false;
	}

    private static void waitForAd(){
        // Both flags are needed. After showing, the handler unhooks itself, so the poll ends after
        // a single show.
        if (adFetched && canShowAd)
        {
            adFetched = false;
            HZInterstitialAd.show("default");
            GameLogic.onGameFixedUpdate -= waitForAd;
        }

    }

	/// <summary>
	/// Cached Games menu.
	/// </summary>
	public static void moreGames(){
		Chartboost.showMoreApps(CBLocation.Default);
	}

	/// <summary>
	/// Show lock screen.
	/// </summary>
	/// <param name="location">Location.</param>
	private void addLockScreen(CBLocation location){
		LockScreen.showBlackScreen(true);
	}

	/// <summary>
	/// Hide lock screen.
	/// </summary>
	/// <param name="location">Location.</param>
	private void removeLockScreen(CBLocation location){
		LockScreen.showBlackScreen(false);
	}

	
	/// <summary>
	/// Method to check if ad should be shown, if it should it fetch it.
	/// </summary>
	public static void gameOverAdFetch(){
        // Trace with index 0 (freq 4): calls 1 to 3 do nothing; call 4 fetches, sets the index to
        // 1 and resets the count. The next fetch then comes after 5 more calls. Because the count
        // resets, the modulo check works as an equality test.
        _currentAdCount++;

            int freq = ADS_SHOW_FREQ[_currentAdFreqIndex];
            if (_currentAdCount % freq == 0)
            {
                HZInterstitialAd.fetch("default");
                _canShowAd = true;
                _currentAdFreqIndex = (_currentAdFreqIndex + 1) % 2;
                _currentAdCount = 0;
            }
	}

	/// <summary>
	/// Shows the game over ad.
	/// </summary>
	public static void showGameOverAd(){
        // gameOverAdFetch sets _canShowAd without reading the remove-ads purchase, so this check
        // is what keeps buyers from seeing the game over ad.
        if (PlayerPrefs.GetInt(ProfileData.removeAdsItem.ToString()) != 0)
        {
            return;
        }

		// The flag is cleared after showing, so each due ad leads to at most one call to show
		// here.
		if(_canShowAd){
            HZInterstitialAd.show("default");
            _canShowAd = false;
		}
	}

    public static void promoClicked(){
        // Acts on the type chosen last. REVIVE_HEART and NONE fall through with no action.
        switch (_currentPromoType)
        {
            case PromoType.SUPERPOWER:
                // SUPERPOWER relies on _currentSuperPower having been set in the same
                // checkCurrentPromo call that set the type. The callback passed to buy adds 1000
                // bananas and hides the promotion.
                _currentSuperPower.buy(() => { 
                        Singleton<ShopManager>.Instance.addBananas(1000);
                        Singleton<GuiFunctionality>.Instance.setPromotionActive(false); });
                break;
            case PromoType.HEART_VIDEO:
                showHeartVideo();
                break;
            case PromoType.BANANA_VIDEO:
                showBananaVideo();
                break;
            case PromoType.HEART_PROMO:

                // Setting usedGoldenHeartPromo to 1 makes checkCurrentPromo reject slot 6 from
                // then on.
                Singleton<ShopManager>.Instance.getHeartBundle(ProfileData.heartbundle2).buy(() => {
                    Singleton<ShopManager>.Instance.addHearts(10);
                    ProfileManager.setData(ProfileData.usedGoldenHeartPromo, 1);
                    ProfileManager.saveData(true);
                    Singleton<GuiFunctionality>.Instance.setPromotionActive(false);
                });
                break;
        }   
    }

    /// <summary>
    /// fromShop sets the type so a completed video grants a heart. From the promo path,
    /// checkCurrentPromo has already set HEART_VIDEO.
    /// </summary>
    public static void showHeartVideo(bool fromShop = false){
        if(fromShop){
            _currentPromoType = PromoType.HEART_VIDEO;
        }

        // The fetch starts as the popup opens, so the video can load while the player decides.
        HZIncentivizedAd.fetch("default");

        Singleton<Popup>.Instance.showTextButtonPopup("msgVideoAdHeart", "btnYesVideoAd", "btnNoVideoAd",
            () =>
            {
                // The lock screen raised here is lifted by videoAdCompleted or videoAdNotCompleted
                // when the video listener reports the outcome.
                Singleton<Popup>.Instance.avoidNextPopupClose();
                HZIncentivizedAd.show("default");
                LockScreen.showBlackScreen(true);
            },
            () =>
            {
                // Declining only persists anything when showPromos opened this popup
                // automatically.
                if (firstHeartPopUp)
                {
                    firstHeartPopUp = false;
                    ProfileManager.setData(ProfileData.showVideoAdFirstTime, 1);
                    ProfileManager.saveData(false);
                }
            });
    }
    
    /// <summary>
    /// Same flow as showHeartVideo, but without a decline callback, since nothing needs recording
    /// when the player says no.
    /// </summary>
    public static void showBananaVideo(bool fromShop = false){
        if (fromShop)
        {
            _currentPromoType = PromoType.BANANA_VIDEO;
        }

        HZIncentivizedAd.fetch("default");

        Singleton<Popup>.Instance.showTextButtonPopup("msgVideoAdBanana", "btnYesVideoAd", "btnNoVideoAd", () =>
        {
            Singleton<Popup>.Instance.avoidNextPopupClose();
            LockScreen.showBlackScreen(true);
            HZIncentivizedAd.show("default");
        });
    }

    /// <summary>
    /// Grants the reward for _currentPromoType. The hour stamps written here feed the 24-hour
    /// checks in canShowBananaPromo and canShowHeartPromo. Any other type gets no reward but still
    /// runs the shared cleanup below.
    /// </summary>
    private static void videoAdCompleted(){
        switch (_currentPromoType ){
            case PromoType.HEART_VIDEO:
                Singleton<ShopManager>.Instance.addHearts(1);
                Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id331_Get_Free_GoldenHearts);
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "msgCongratulationsVideoAdHearts");
                ProfileManager.setData(ProfileData.videoPromoHeartLastDate, BKUtils.getHoursSince1601());
                ProfileManager.setData(ProfileData.usedVideoPromoHeart, 1);
                break;
            case PromoType.BANANA_VIDEO:
                Singleton<ShopManager>.Instance.addBananas(Constants.VIDEO_AD_BANANAS);
                Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id321_Get_Free_Bananas);
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "msgCongratulationsVideoAdBananas");
                ProfileManager.setData(ProfileData.videoPromoBananaLastDate, BKUtils.getHoursSince1601());
                break;
            // A revive also grants the heart and brings the character back through rebirth.
            case PromoType.REVIVE_HEART:
                Singleton<ShopManager>.Instance.addHearts(1);
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "msgCongratulationsVideoAdHearts");
                ProfileManager.setData(ProfileData.videoPromoHeartLastDate, BKUtils.getHoursSince1601());
                ProfileManager.setData(ProfileData.usedVideoPromoHeart, 1);
                Singleton<MoreHeartsPopup>.Instance.showFreeHeartPromo(false);
                Singleton<GuiFunctionality>.Instance.rebirth();
                break;
        
        }

        // Runs for every type: saves the profile, lifts the lock screen and hides the promotion.
        ProfileManager.saveData(false);
        LockScreen.showBlackScreen(false);
        Singleton<GuiFunctionality>.Instance.setPromotionActive(false);
    }
    
    private static void videoAdNotCompleted(){
        Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "msgFailedToLoadVideoAd");
        LockScreen.showBlackScreen(false);
    }

    /// <summary>
    /// Check if should shows promo and if so which one.
    /// </summary>
    public bool showPromos(){
        // Promos appear only when the play count is a multiple of GAMES_BETWEEN_PROMOTIONS. When
        // it isn't, show stays false and _currentPromoType keeps its earlier value.
        int counter = ProfileManager.getData(ProfileData.timesPlayed);
        bool show = false;
        // Every promo object is hidden first, so at most one is active after this call.
        for(int i = 0; i < promos.Length; ++i){
            promos[i].SetActive(false);
        }

        if (counter % Constants.GAMES_BETWEEN_PROMOTIONS == 0)
        {
			// Rotating start slot: a count of 3 × GAMES_BETWEEN_PROMOTIONS starts the search at
			// slot 3 modulo the number of promos.
			_currentPromoIndex = (counter / Constants.GAMES_BETWEEN_PROMOTIONS) % promos.Length;
            
			int index = -1;
            // Tries each slot once from the start slot; checkCurrentPromo wraps the index with
            // modulo, and the first eligible slot wins.
            for(int i = 0; i < promos.Length; ++i){
				index = checkCurrentPromo(_currentPromoIndex);
				
                if(index != -1){
                    show = true;
					_currentPromoIndex = index;
                    break;
                }
				_currentPromoIndex++;
            }
        }

        if(show){
            Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id510_Show_Promo);
            promos[_currentPromoIndex % promos.Length].SetActive(show);

            // Opens the heart video popup automatically the first time, when golden hearts still
            // equal the starting amount.
            if(_currentPromoType == PromoType.HEART_VIDEO){
                int showFirstTime = ProfileManager.getData(ProfileData.showVideoAdFirstTime);
                int goldenHeartsAcquired = ProfileManager.getData(ProfileData.goldenHeartAcquired);
                if (showFirstTime == 0 && goldenHeartsAcquired == Constants.START_HEARTS){
                    firstHeartPopUp = true;
                    showHeartVideo();
                }
            }
        }

        return show;
    }

    /// <summary>
    /// Returns the wrapped slot if that offer is eligible, otherwise -1. Either way it overwrites
    /// _currentSuperPower and _currentPromoType, so after a fully failed search they hold the last
    /// slot checked.
    /// </summary>
    private int checkCurrentPromo(int index){
        _currentSuperPower = null;
		int result = -1;
		int realInd = index % promos.Length;

        bool showPromo = false;
		// Slots 0, 1, 2 and 5 are super power items, 3 is the banana video, 4 the heart video and
		// 6 the golden heart bundle. Any other slot leaves the type as it was, with no super
		// power.
		switch(realInd){
	        case 0:
				_currentSuperPower = Singleton<ShopManager>.Instance.getSuperPower(ProfileData.goldenBananaItem);
                _currentPromoType = PromoType.SUPERPOWER;
		        break;
	        case 1:
				_currentSuperPower = Singleton<ShopManager>.Instance.getSuperPower(ProfileData.luckyCharmItem);
                _currentPromoType = PromoType.SUPERPOWER;
		        break;
	        case 2:
				_currentSuperPower = Singleton<ShopManager>.Instance.getSuperPower(ProfileData.removeAdsItem);
                _currentPromoType = PromoType.SUPERPOWER;
		        break;
	        case 3:
                _currentPromoType = PromoType.BANANA_VIDEO;
	            break;
	        case 4:
                _currentPromoType = PromoType.HEART_VIDEO;
	            break;
            case 5: //offer of the day
				_currentSuperPower = Singleton<ShopManager>.Instance.getSuperPower(ProfileData.megaSaleItem);
                _currentPromoType = PromoType.SUPERPOWER;
		        break;
	        case 6:
                _currentPromoType = PromoType.HEART_PROMO;
                break;
	    }

        // A super power is eligible only if it is not bought. A bought one reaches the switch as
        // SUPERPOWER, which matches no case, so it is not shown.
        if (_currentSuperPower != null && !_currentSuperPower.isBought()){
			showPromo = true;
		}
		else{
            switch (_currentPromoType)
            {
                case PromoType.HEART_VIDEO:
                    if (canShowHeartPromo())
                    {
                        showPromo = true;
                    }
                    break;
                case PromoType.BANANA_VIDEO:
                    if (canShowBananaPromo())
                    {
                        showPromo = true;
                    }
                    break;
                case PromoType.HEART_PROMO:
                    if (ProfileManager.getData(ProfileData.usedGoldenHeartPromo) == 0)
                    {
                        showPromo = true;
                    }
                    break;
            }
		}

        if(showPromo){
            result = realInd;
        }
        return result;
    }

    /// <summary>
    /// REVIVE_HEART makes a completed video also revive the character in videoAdCompleted.
    /// </summary>
    public static void reviveHeartVideo(){
        _currentPromoType = PromoType.REVIVE_HEART;
        HZIncentivizedAd.fetch("default");

        Singleton<Popup>.Instance.showTextButtonPopup("msgVideoAdHeart", "btnYesVideoAd", "btnNoVideoAd", () =>
        {
            Singleton<Popup>.Instance.avoidNextPopupClose();
            HZIncentivizedAd.show("default");
        });
    }
    
    public static bool canShowBananaPromo(){
        int lastHour = ProfileManager.getData(ProfileData.videoPromoBananaLastDate);
        int currHour = BKUtils.getHoursSince1601();
        // Strictly more than 24 hours: last stamp 100 gives false at hour 124 and true at hour
        // 125.
        if(currHour > lastHour + 24){
            return true;
        }
        return false;
    }

    public static bool canShowHeartPromo(){
        // This class only ever sets usedVideoPromoHeart to 1, after a completed heart video, so
        // one completion blocks this offer whatever the hour.
        if(ProfileManager.getData(ProfileData.usedVideoPromoHeart) == 1)
        {
            return false;
        }

        int lastHour = ProfileManager.getData(ProfileData.videoPromoHeartLastDate);
        int currHour = BKUtils.getHoursSince1601();
        if(currHour > lastHour + 24){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses modulo like showPromos, so an index past the array length still selects a valid object.
    /// </summary>
    public void setPromoActive(bool active){
        promos[_currentPromoIndex % promos.Length].SetActive(active);
    }
}
