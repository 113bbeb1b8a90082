/*
 * Drives the game's interface from one singleton. Button presses arrive as names and pass through
 * a chain of per-screen handlers. Window changes animate the main menu, shop panel and background
 * before GuiManager switches scene, often through callbacks that run once an animator reaches a
 * named idle state. During a run it updates the HUD every frame: score, metres, power-dash bar,
 * magnet, and the boost and heart buttons. Death leads through a timed revive popup to either an
 * animated mission-resolution sequence or the score screen, which commits run stats and publishes
 * scores. Application pause and focus loss force the pause menu during play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiFunctionality : Singleton<GuiFunctionality>
{
	/// <summary>
	/// Seconds the revive popup stays up. updateRevive drains _rebirthTime's fill from 1 to 0 over
	/// this span, so after 1.5 s the fill is 0.5.
	/// </summary>
	private const float POPUP_REBIRTH_TIME = 3f;

	/// <summary>
	/// Seconds the banana label keeps pulsing after a score change, about one sixth of a second.
	/// </summary>
	private const float TIME_UPDATING_LABEL_SIZE = 0.166667f;

	/// <summary>
	/// Base magnet time. activateMagnetHud multiplies it by one plus the Magnet item level, so
	/// level 2 gives 10 × 3 = 30 s.
	/// </summary>
	private const float MAGNET_DURATION = 10f;

	/// <summary>
	/// Bananas needed to fill the power-dash bar. Each banana adds 1/11, and the drain in updateHUD
	/// is scaled by the same divisor.
	/// </summary>
	private const float REQUIRED_BANANAS = 11f;

	/// <summary>
	/// Metres after which unused cheetah boost buttons are removed for the rest of the run.
	/// </summary>
	private const int BOOST_BUTTON_DISSAPEAR_DISTANCE = 40;

	/// <summary>
	/// Seconds the red heart revive button stays available before the golden-heart revive popup
	/// replaces it.
	/// </summary>
	private const float RESUCITATE_TIME = 4f;

	/// <summary>
	/// Seconds between steps of the mission-resolution sequence, and the wait before that sequence
	/// leaves for the score screen.
	/// </summary>
	private const float TIME_START_ANIM = 1f;

	private const int DontShowRateMessage = 1;

	public UILabel _reviveCost;

	public UILabel _currentHearts;

	public UIWidget _notEnoughGoldenHearts;

	public GameObject _notEnoughGoldenBackground;

	public HeartBundle _heartBundle5;

	public HeartBundle _heartBundle25;

	public HeartBundle _heartBundle100;

	/// <summary>
	/// True while the golden-heart revive popup is counting down. Update calls updateRevive only
	/// while it is set.
	/// </summary>
	private bool _rebirthPopupPresent;

	/// <summary>
	/// Time elapsed on the revive popup in Globals.customDt units. It is reset whenever the popup
	/// is resolved.
	/// </summary>
	private float _rebirthTimer;

	/// <summary>
	/// Animator parameter hash for the revive popup's In-Out bool, computed once in the static
	/// constructor.
	/// </summary>
	private static int InOut;

	public UI2DSprite _waterBounceIcon;

	public UI2DSprite _bananaDashIcon;

	public UI2DSprite _magnetIcon;

	public UIButton _buttonHeart;

	public UIButton _buttonSimpleBoost;

	public UIButton _buttonDoubleBoost;

	public UITexture _boarEnergy;

	public UIWidget _boarBar;

	public UIProgressBar _tackleProgressBarRed;

	public UI2DSprite _tackleReadyRed;

	public UIWidget _powerDashBar;

	public UILabel _bananaCounter;

	public UILabel _metresCounter;

	public UI2DSprite _bananaHUD;

	public UILabel _heartNumber;

	public UILabel _cheetahNumber;

	public UILabel _cheetah2Number;

	[HideInInspector]
	public bool _showingPowerbarOnly;

	public bool _showingBackButton;

	/// <summary>
	/// Tracks the stash panel's requested visibility, so showStash and hideStash only send a change
	/// to the animator.
	/// </summary>
	private bool _showingStash;

	/// <summary>
	/// Ensures the magnet blink coroutine starts only once per activation.
	/// </summary>
	private bool _magnetStartBlinking;

	/// <summary>
	/// Remaining magnet time, counted down in updateHUD. A positive value means the magnet is
	/// active.
	/// </summary>
	private float _magnetTime;

	/// <summary>
	/// Last banana count shown. updateScore rewrites the label and restarts the pulse only when the
	/// count changes.
	/// </summary>
	private int _score;

	/// <summary>
	/// Last metre value shown. updateMeters counts distance stats only when this value changes.
	/// </summary>
	private int _meters;

	/// <summary>
	/// Only one cheetah boost can be used per run. Each flag blocks the other boost in doActionHUD
	/// and keeps both buttons hidden in setHudVisible.
	/// </summary>
	private bool _simpleBoostUsed;

	private bool _doubleBoostUsed;

	/// <summary>
	/// True while a boost button is on screen. While it is set, updateHUD checks the distance
	/// cutoff each frame.
	/// </summary>
	private bool _showingBoostIcon;

	/// <summary>
	/// Keeps the FullPowerBar item from being consumed more than once per HUD initialisation.
	/// </summary>
	private bool _fullPowerDashUsed;

	/// <summary>
	/// Seconds left on the red heart button's revive window. It is zero when no button is pending.
	/// </summary>
	private float _resucitateRemaining;

	/// <summary>
	/// Seconds left in the banana label pulse. updateHUD turns it into the label scale.
	/// </summary>
	private float _newBananaCounter;

	private Transform _bananaLabelTransform;

	/// <summary>
	/// Stops a running blinkOut coroutine at its next step. blinkOut clears the flag when it obeys
	/// it.
	/// </summary>
	private bool _cancelBlink;

	/// <summary>
	/// Lets FixedUpdate show the HUD once, after _canShowBars first becomes true in a run.
	/// restartGame re-arms it on a full reset.
	/// </summary>
	private bool _firstTimeShowingHUD = true;

	/// <summary>
	/// Allows the red heart revive button only once per run. restartGame re-arms it on a full
	/// reset.
	/// </summary>
	private bool _oneTimePerRun = true;

	/// <summary>
	/// Hashed animator parameter names shared by several animators, set up in the static
	/// constructor.
	/// </summary>
	public static int Visible;

	public UILabel _shopCounter;

	public GameObject mainMenuRedIndicator;

	public static int MenuVisible;

	public static int MenuOpen;

	public UIWidget _popupMissions;

	public Animator _popupMissionsAnimator;

	public UISprite _popupMissionIcon;

	public UILabel _popupMissionText;

	public Animator _barAnimator1;

	public Animator _barAnimator2;

	public Animator _barAnimator3;

	public UI2DSprite _missionCheck1;

	public UI2DSprite _missionCheck2;

	public UI2DSprite _missionCheck3;

	public AudioClip _winMission;

	public Animator[] _arrayAnimator;

	/// <summary>
	/// Index of the mission whose completion animation is playing or queued, or -1 when there is
	/// none.
	/// </summary>
	private int _currentAnimationIndex = -1;

	/// <summary>
	/// Set after a mission animator gets its start trigger. The next updateMissionScreen call then
	/// registers a callback for when that animator returns to MissionIdle.
	/// </summary>
	private bool _executeNextStep;

	/// <summary>
	/// Set when animateMissionComplete picks a mission. The start trigger is fired once the step
	/// timer runs out.
	/// </summary>
	private bool _startAnimate;

	/// <summary>
	/// Countdown between mission-sequence steps, in unscaled seconds, so it keeps running while the
	/// game is paused.
	/// </summary>
	private float _startAnimationTime = TIME_START_ANIM;

	/// <summary>
	/// Set once no mission is left to animate. The next timer expiry leaves for the score screen.
	/// </summary>
	private bool _readyToChangeWindow;

	/// <summary>
	/// While true, Update advances the mission-resolution sequence each frame.
	/// </summary>
	private bool _showingMissionResolutionScreen;

	/// <summary>
	/// One flag for each of the three mission slots, marking which missions have been animated in
	/// this sequence. gotoMissionScreen clears them.
	/// </summary>
	private bool[] _missionTmpState = new bool[3];

	public UILabel _optionsCloudButton;

	public UILabel _optionsTutorialButton;

	public UILabel _pauseMissionComplete;

	public UILabel _pauseBestDistance;

	public UI2DSprite _pauseCheck1;

	public UI2DSprite _pauseCheck2;

	public UI2DSprite _pauseCheck3;

	public static int ClosePause;

	/// <summary>
	/// Blocks score-screen buttons after Play Again starts a restart, so repeated taps during the
	/// transition do nothing. initScoreScreen clears it.
	/// </summary>
	private bool _restartingGUI;

	public UILabel _bananasValue;

	public UILabel _distanceValue;

	public UILabel _scoreBananaLabel;

	public UILabel _scoreDistanceLabel;

	public UILabel _scoreShopCounter;

	public GameObject _shopButtonAnimation;

	public GameObject _shopRedIndicator;

	/// <summary>
	/// Run results captured by commitStats before GameStats is reset. They keep the first nonzero
	/// value until Play Again or Home clears them.
	/// </summary>
	private int tempBananas;

	private int tempDistance;

	public GameObject _guiPanel;

	/// <summary>
	/// Makes the game-over ad and the times-played count happen once per game over, even if the
	/// score screen is entered again from the shop or the missions window.
	/// </summary>
	private bool scoreScreenLoaded;

	public UILabel _hatCounter;

	public UILabel _parachuteCounter;

	public UILabel _utilityCounter;

	public UILabel _powerUpCounter;

	public UILabel _superPowerCounter;

	public GameObject hatRedIndicator;

	public GameObject parachuteRedIndicator;

	public GameObject powerUpRedIndicator;

	public GameObject utilityRedIndicator;

	public GameObject superPowerRedIndicator;

	public AnimationClip openMenuAnimation;

	public Transform shopTopBarPosition;

	/// <summary>
	/// Hash of the background screen animator's ScreenInOut bool.
	/// </summary>
	private static int ScreenInOut;

	/// <summary>
	/// Unscaled seconds until the shop intro animation should be finished. setShopOpen sets it from
	/// openMenuAnimation's length, and -1 means nothing is being waited for.
	/// </summary>
	private float _openMenuAnimTimer = -1f;

	/// <summary>
	/// Whether the game was already paused when the last forced pause or resume event arrived.
	/// </summary>
	private bool wasPaused;

	public Camera guiCamera;

	public GameObjectThrower _bananaThrower;

	public GameObject _scoreScreen;

	public GameObject _shopMain;

	public GameObject _options;

	public GameObject _stats;

	public GameObject _bars;

	public GameObject _credits;

	public GameObject _missions;

	public GameObject _pauseScreen;

	public GameObject _titleSmall;

	public GameObject _titleLarge;

	public GameObject _titleGameOver;

	public GameObject _statsParent;

	/// <summary>
	/// Filled in Start with every GuiStat under _statsParent, inactive ones included. sortStats
	/// orders them and lays them out.
	/// </summary>
	public List<GuiStat> _statList;

	public Animator _backButtonAnimator;

	public Animator _stashAnimator;

	public Animator _shopAnimator;

	public Animator _mainMenuAnimator;

	public Animator _screenAnimator;

	public GameObject _greenBGScreen;

	public GameObject _blueBGScreen;

	public UIWidget _pauseButton;

	public UIWidget _hudLeftElement;

	public UIProgressBar _tackleProgressBar;

	public GameObject _tackleReady;

	public UILabel _bananaLabel;

	public UILabel _meterLabel;

	public Animator _rebirthAnimator;

	public UITexture _rebirthTime;

	public UIButtonToggle _toggleMusic;

	public UIButtonToggle _toggleSound;

	public UIButtonToggle _toggleCloud;

	public UIButtonToggle _toggleTutorial;

	public DragTweenPosition _creditsTween;

	public GameObject _deadPic1;

	public GameObject _deadPic2;

	public GameObject _deadPic3;

	public UILabel _titleGameOverDistance;

	public GameObject _titleGameOverNewBest;

	public UILabel _titleSmallText;

	public UILabel _titleLargeText;

	public UILabel _metersText;

	public UIWidget _missionBar1;

	public UIWidget _missionBar2;

	public UIWidget _missionBar3;

	public UISprite _missionSprite1;

	public UISprite _missionSprite2;

	public UISprite _missionSprite3;

	public UILabel _missionText1;

	public UILabel _missionText2;

	public UILabel _missionText3;

	public UILabel _missionPrize1;

	public UILabel _missionPrize2;

	public UILabel _missionPrize3;

	public UI2DSprite _missionBanana1;

	public UI2DSprite _missionBanana2;

	public UI2DSprite _missionBanana3;

	public UI2DSprite _missionHeart1;

	public UI2DSprite _missionHeart2;

	public UI2DSprite _missionHeart3;

	public UIWidget _pauseBar1;

	public UIWidget _pauseBar2;

	public UIWidget _pauseBar3;

	public UISprite _pauseSprite1;

	public UISprite _pauseSprite2;

	public UISprite _pauseSprite3;

	public UILabel _pauseText1;

	public UILabel _pauseText2;

	public UILabel _pauseText3;

	public UILabel _pausePrize1;

	public UILabel _pausePrize2;

	public UILabel _pausePrize3;

	public UI2DSprite _pauseBanana1;

	public UI2DSprite _pauseBanana2;

	public UI2DSprite _pauseBanana3;

	public UI2DSprite _pauseHeart1;

	public UI2DSprite _pauseHeart2;

	public UI2DSprite _pauseHeart3;

	public UIButton _heartButton;

	public UIButton _bananaButton;

	public GameObject _heartNoButton;

	public GameObject _bananaNoButton;

	public UIButton _shareButton;

	public UILabel _missionCompletedText;

	public UIButton _giftButton;

	public UIScrollView statScroll;

	public UIPanel _scrollPanel;

	public GameObject _scrollContainer;

	public AudioClip _windowSound;

	public AudioClip _lateralWindowSound;

	public AudioClip _buySound;

	public AudioClip _gorillaChewingSound;

	/// <summary>
	/// Static, so one value covers every instance. It gates the HUD's left block, power-up icons
	/// and boost buttons. A full restart and hideHudnotPause clear it; showHudEverything,
	/// showCompleteHUD and a partial restart set it.
	/// </summary>
	private static bool _canShowBars;

	/// <summary>
	/// Turns the animator parameter names into hashes once for the class, so the SetBool and
	/// SetTrigger calls do not hash strings on each call.
	/// </summary>
	static GuiFunctionality()
	{
		Visible = Animator.StringToHash("visible");
		MenuVisible = Animator.StringToHash("menuVisible");
		MenuOpen = Animator.StringToHash("menuOpen");
		ClosePause = Animator.StringToHash("ClosePause");
		ScreenInOut = Animator.StringToHash("ScreenInOut");
		InOut = Animator.StringToHash("In-Out");
	}

	/// <summary>
	/// Starts the not-enough-hearts popup and its background hidden.
	/// </summary>
	private void initNeedGoldenHearts()
	{
		setNotEnoughHeartsPopupActive(false);
	}

	/// <summary>
	/// Runs each frame while the revive popup is up. When the fill reaches zero the popup closes
	/// without a revive and the game is paused. After the popup animator returns to RevivirIdle,
	/// play moves to the mission-resolution screen if any mission was completed, and to the score
	/// screen otherwise.
	/// </summary>
	private void updateRevive()
	{
		_rebirthTimer += Globals.customDt;
		_rebirthTime.fillAmount = 1f - _rebirthTimer / POPUP_REBIRTH_TIME;
		if (_rebirthTime.fillAmount <= 0f)
		{
			_rebirthPopupPresent = false;
			if (!MissionManager.isAnyMissionCompleted())
			{
				Singleton<GuiManager>.Instance.callbackAfterAnimation(gotoScoreScreen, _rebirthAnimator, "Base Layer.RevivirIdle");
			}
			else
			{
				Singleton<GuiManager>.Instance.callbackAfterAnimation(gotoMissionScreen, _rebirthAnimator, "Base Layer.RevivirIdle");
			}
			_rebirthTimer = 0f;
			Singleton<GameLogic>.Instance.Pause(true);
			showRebirthPopup(false);
		}
	}

	/// <summary>
	/// Drives the popup's In-Out animator bool: true slides it in, false slides it out.
	/// </summary>
	private void showRebirthPopup(bool visible)
	{
		_rebirthAnimator.SetBool(InOut, visible);
	}

	/// <summary>
	/// Callback after the revive popup has animated out. It brings the GUI panel back, hides the
	/// popup, opens the score window, switches to menu music and fades in the background.
	/// </summary>
	private void gotoScoreScreen()
	{
		showGUIObjects();
		_rebirthAnimator.gameObject.SetActive(false);
		leaveCurrentMenuTo(GuiManager.WindowsName.score);
		Singleton<MusicManager>.Instance.playMenuLoop();
		setShopBackgroundVisible(true);
	}

	/// <summary>
	/// Entry point of the golden-heart revive popup. It fills in the cost and the current heart
	/// count, hides the HUD, and starts the countdown by setting _rebirthPopupPresent.
	/// </summary>
	public void showDeathGUI()
	{
		Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id430_Show_ReviveMenu);
		_reviveCost.text = Singleton<PowerupManager>.Instance.getGolderHeartsNeeded().ToString();
		_currentHearts.text = Singleton<ShopManager>.Instance.currentHearts().ToString();
		_rebirthAnimator.gameObject.SetActive(true);
		showRebirthPopup(true);
		setHudVisible(false);
		showGUIObjects();
		Singleton<GuiManager>.Instance.gotoScene(GuiManager.WindowsName.rebirth);
		_rebirthPopupPresent = true;
		setShopBackgroundVisible(false);
	}

	/// <summary>
	/// Accepts a revive request and animates the popup out in either case. Once the popup reaches
	/// RevivirIdle, the revive plays if there are enough golden hearts, and the buy-hearts screen
	/// opens otherwise. Clearing _rebirthPopupPresent first stops updateRevive from also timing
	/// out.
	/// </summary>
	public void rebirth()
	{
		_rebirthTimer = 0f;
		_rebirthPopupPresent = false;
		_rebirthAnimator.gameObject.SetActive(true);
		// The heart balance is checked when the button is pressed, not when the animation ends.
		if (Singleton<ShopManager>.Instance.currentHearts() >= Singleton<PowerupManager>.Instance.getGolderHeartsNeeded())
		{
			Singleton<GuiManager>.Instance.callbackAfterAnimation(rebirthAnimation, _rebirthAnimator, "Base Layer.RevivirIdle");
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id431_Revive_GoldenHeart);
		}
		else
		{
			Singleton<GuiManager>.Instance.callbackAfterAnimation(moreHeartsScene, _rebirthAnimator, "Base Layer.RevivirIdle");
		}
		showRebirthPopup(false);
		setNotEnoughHeartsPopupActive(false);
	}

	private void setNotEnoughHeartsPopupActive(bool active)
	{
		_notEnoughGoldenHearts.gameObject.SetActive(active);
		_notEnoughGoldenBackground.gameObject.SetActive(active);
	}

	/// <summary>
	/// Handles revive-screen buttons. A bundle purchase calls rebirth only from its purchase
	/// callback, so the heart check then sees the new balance. Names this handler does not own
	/// return false, so onClickGeneric can try the next handler.
	/// </summary>
	private bool doActionRebirth(string option)
	{
		if (option == "RebirthButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			rebirth();
			return true;
		}
		if (option == "100heartButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			_heartBundle100.buy((EventDelegate.Callback)delegate
			{
				rebirth();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id433_Purchase_GoldenHeart_in_ReviveShop);
			});
			return true;
		}
		if (option == "25heartButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			_heartBundle25.buy((EventDelegate.Callback)delegate
			{
				rebirth();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id433_Purchase_GoldenHeart_in_ReviveShop);
			});
			return true;
		}
		if (option == "5heartsButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			_heartBundle5.buy((EventDelegate.Callback)delegate
			{
				rebirth();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id433_Purchase_GoldenHeart_in_ReviveShop);
			});
			return true;
		}
		if (option == "freeheartButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			// The free revive is requested through a video ad call. This handler does not call
			// rebirth itself.
			BKAdManager.reviveHeartVideo();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs after the popup animates out with enough hearts. It charges the current price, raises
	/// the price for the next revive, and starts the character's revive.
	/// </summary>
	private void rebirthAnimation()
	{
		hideBackButton();
		_rebirthAnimator.gameObject.SetActive(false);
		// The price is read before setNewGolderHeartsPrice changes it, so these two calls must
		// stay in this order.
		Singleton<ShopManager>.Instance.substractHearts(Singleton<PowerupManager>.Instance.getGolderHeartsNeeded());
		Singleton<PowerupManager>.Instance.setNewGolderHeartsPrice();
		_rebirthPopupPresent = false;
		Singleton<GameLogic>.Instance.playRebirthAnimation();
	}

	/// <summary>
	/// Runs after the popup animates out without enough hearts. It shows the back button and opens
	/// the not-enough-hearts screen with its bundles.
	/// </summary>
	private void moreHeartsScene()
	{
		showBackButton();
		_rebirthAnimator.gameObject.SetActive(false);
		_rebirthPopupPresent = false;
		Singleton<GuiManager>.Instance.gotoScene(GuiManager.WindowsName.notEnoughHearts);
		setNotEnoughHeartsPopupActive(true);
		Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id432_Visit_Revive_Shop);
	}

	/// <summary>
	/// Resets per-run HUD state and hides the power-up icons and buttons. With fullReset false, as
	/// on a continuing run, the power-dash progress is kept. The banana label transform is cached
	/// here for the pulse in updateHUD.
	/// </summary>
	private void initHUD(bool fullReset = true)
	{
		_simpleBoostUsed = false;
		_doubleBoostUsed = false;
		_resucitateRemaining = 0f;
		_showingBoostIcon = false;
		_fullPowerDashUsed = false;
		_showingBackButton = false;
		_newBananaCounter = 0f;
		_magnetTime = 0f;
		_showingPowerbarOnly = false;
		_cancelBlink = true;
		_bananaLabelTransform = _bananaLabel.transform;
		if (fullReset)
		{
			_tackleProgressBar.value = 0f;
			_tackleProgressBarRed.value = 0f;
			_tackleProgressBarRed.gameObject.SetActive(false);
		}
		_waterBounceIcon.gameObject.SetActive(false);
		_bananaDashIcon.gameObject.SetActive(false);
		_magnetIcon.gameObject.SetActive(false);
		_buttonHeart.gameObject.SetActive(false);
		_buttonSimpleBoost.gameObject.SetActive(false);
		_buttonDoubleBoost.gameObject.SetActive(false);
		_boarBar.gameObject.SetActive(false);
		_tackleReadyRed.gameObject.SetActive(false);
		_hudLeftElement.gameObject.SetActive(false);
		_powerDashBar.gameObject.SetActive(true);
		_bananaCounter.gameObject.SetActive(true);
		_metresCounter.gameObject.SetActive(true);
		_bananaHUD.gameObject.SetActive(true);
	}

	/// <summary>
	/// Pauses play and shows the pause window. The HUD is passed as the scene being left instead of
	/// being read from GuiManager. The back button and stash objects are then deactivated.
	/// </summary>
	public void pauseGame()
	{
		Singleton<MusicManager>.Instance.playMenuLoop();
		Singleton<GuiFunctionality>.Instance.setShopBackgroundVisible(true);
		Singleton<GuiFunctionality>.Instance.setHudVisible(false);
		Singleton<GameLogic>.Instance.Pause(true);
		Singleton<GuiFunctionality>.Instance.showGUIObjects();
		Singleton<GuiFunctionality>.Instance.leaveCurrentMenuTo(GuiManager.WindowsName.pause, GuiManager.WindowsName.HUD);
		Singleton<GuiFunctionality>.Instance._backButtonAnimator.gameObject.SetActive(false);
		Singleton<GuiFunctionality>.Instance._stashAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// Handles in-run HUD buttons. The heart button spends a OneUp item and replays the revive
	/// animation.
	/// </summary>
	private bool doActionHUD(string option)
	{
		switch (option)
		{
			case "HudPauseButton":
				pauseGame();
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id401_Pause);
				return true;
			case "Heart":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				fadeOutButton(_buttonHeart);
				// Zeroing the window stops updateHeartIcon from calling showDeathGUI after the
				// revive.
				_resucitateRemaining = 0f;
				Singleton<ShopManager>.Instance.useItem(ShopManager.Items.OneUp);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id422_Revive_RedHeart);
				Singleton<GameLogic>.Instance.playRebirthAnimation();
				return true;
			case "Cheetah":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				// Each boost fires only if the other was not used. Using one removes both buttons
				// and adds one use to the stats.
				if (!_doubleBoostUsed)
				{
					fadeOutButton(_buttonSimpleBoost);
					fadeOutButton(_buttonDoubleBoost);
					_simpleBoostUsed = true;
					_showingBoostIcon = false;
					Singleton<GameLogic>.Instance.mainChar.startCheeta(false);
					GameStats.addValue(Stats.USED_SIMPLE_BOOST, 1);
					GameStats.addValue(Stats.USED_ANY_CHEETAH_BOOST, 1);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id420_Use_Cheetah_Normal);
				}
				return true;
			case "Cheetah2":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				if (!_simpleBoostUsed)
				{
					fadeOutButton(_buttonDoubleBoost);
					fadeOutButton(_buttonSimpleBoost);
					_doubleBoostUsed = true;
					_showingBoostIcon = false;
					Singleton<GameLogic>.Instance.mainChar.startCheeta(true);
					GameStats.addValue(Stats.USED_DOUBLE_BOOST, 1);
					GameStats.addValue(Stats.USED_ANY_CHEETAH_BOOST, 1);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id421_Use_Cheetah_Advanced);
				}
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// showBackButton, hideBackButton, showStash and hideStash follow one pattern. They act only
	/// when the tracked flag changes, and first reactivate the object and enable its animator, so
	/// the Visible bool reaches a running animator.
	/// </summary>
	private void showBackButton()
	{
		if (!_showingBackButton)
		{
			_showingBackButton = true;
			if (!_backButtonAnimator.gameObject.activeInHierarchy)
			{
				_backButtonAnimator.gameObject.SetActive(true);
				_backButtonAnimator.enabled = true;
			}
			_backButtonAnimator.SetBool(Visible, _showingBackButton);
		}
	}

	private void hideBackButton()
	{
		if (_showingBackButton)
		{
			_showingBackButton = false;
			// Resets playback speed so the hide animation plays at the normal rate.
			_backButtonAnimator.speed = 1f;
			if (!_backButtonAnimator.gameObject.activeInHierarchy)
			{
				_backButtonAnimator.gameObject.SetActive(true);
				_backButtonAnimator.enabled = true;
			}
			_backButtonAnimator.SetBool(Visible, _showingBackButton);
		}
	}

	private void showStash()
	{
		if (!_showingStash)
		{
			_showingStash = true;
			if (!_stashAnimator.gameObject.activeInHierarchy)
			{
				_stashAnimator.gameObject.SetActive(true);
				_stashAnimator.enabled = true;
			}
			_stashAnimator.SetBool(Visible, _showingStash);
		}
	}

	private void hideStash()
	{
		if (_showingStash)
		{
			_showingStash = false;
			if (!_stashAnimator.gameObject.activeInHierarchy)
			{
				_stashAnimator.gameObject.SetActive(true);
				_stashAnimator.enabled = true;
			}
			_stashAnimator.SetBool(Visible, _showingStash);
		}
	}

	/// <summary>
	/// Picks the upper-corner buttons for the current scene. No scene on the stack, pause or HUD
	/// shows neither button; score and mission resolution show only the stash; every other scene
	/// shows both.
	/// </summary>
	private void animateUpperButtons()
	{
		GuiManager.WindowsName currentScene = Singleton<GuiManager>.Instance.getCurrentScene();
		if (Singleton<GuiManager>.Instance.getScenesCount() == 0 || currentScene == GuiManager.WindowsName.pause || currentScene == GuiManager.WindowsName.HUD)
		{
			hideBackButton();
			hideStash();
		}
		else if (currentScene == GuiManager.WindowsName.score || currentScene == GuiManager.WindowsName.missionsResolution)
		{
			showStash();
			hideBackButton();
		}
		else
		{
			showBackButton();
			showStash();
		}
	}

	/// <summary>
	/// Despite the names, showing and hiding are immediate activations. fadeOutButton skips objects
	/// that are already inactive.
	/// </summary>
	private void fadeInButton(UIButton button)
	{
		button.gameObject.SetActive(true);
	}

	private void fadeOutButton(UIButton button)
	{
		if (button.gameObject.activeSelf)
		{
			button.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows a full hog energy bar. It does nothing when no bar is assigned.
	/// </summary>
	public void activateHogHud()
	{
		if (_boarBar)
		{
			_boarBar.gameObject.SetActive(true);
			_boarEnergy.fillAmount = 1f;
		}
	}

	/// <summary>
	/// The fill is the energy fraction, so 3 of 4 gives 0.75. The bar hides at zero energy or
	/// below.
	/// </summary>
	public void updateBoarBar(int energy, int maxEnergy)
	{
		if (_boarBar)
		{
			_boarEnergy.fillAmount = (float)energy / (float)maxEnergy;
			if (energy <= 0)
			{
				_boarBar.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called on death. On the first death of a run with OneUp items owned, it offers the red heart
	/// button for RESUCITATE_TIME seconds and hides the boost buttons. Any later death, or a death
	/// with no items, opens the golden-heart popup.
	/// </summary>
	public void showHearts()
	{
		int itemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.OneUp);
		if (_oneTimePerRun && itemLevel > 0)
		{
			fadeOutButton(_buttonDoubleBoost);
			fadeOutButton(_buttonSimpleBoost);
			// The item level is shown as the count on the button.
			_heartNumber.text = itemLevel.ToString();
			_resucitateRemaining = RESUCITATE_TIME;
			fadeInButton(_buttonHeart);
			_oneTimePerRun = false;
		}
		else
		{
			showDeathGUI();
		}
	}

	public bool isMagnetActive()
	{
		return _magnetTime > 0f;
	}

	/// <summary>
	/// Toggles the magnet icon every 0.2 s. The loop step is 0.2 × (1/5) = 0.04, so 25 toggles span
	/// the 5 s. WaitForSeconds uses scaled time. The loop stops early when _cancelBlink is set and
	/// clears that flag, and the icon is always hidden at the end.
	/// </summary>
	private IEnumerator blinkOut()
	{
		float duration = 5f;
		float blinkTime = 0.2f;
		GameObject go = _magnetIcon.gameObject;
		for (double i = 0.0; i < 1.0; i += blinkTime * (1f / duration))
		{
			if (_cancelBlink)
			{
				_cancelBlink = false;
				break;
			}
			go.SetActive(!go.activeInHierarchy);
			yield return new WaitForSeconds(blinkTime);
		}
		go.SetActive(false);
	}

	/// <summary>
	/// Starts or refreshes the magnet for MAGNET_DURATION × (1 + level) seconds. Clearing
	/// _cancelBlink and _magnetStartBlinking lets a new blink start near the end.
	/// </summary>
	public void activateMagnetHud()
	{
		_cancelBlink = false;
		_magnetIcon.gameObject.SetActive(true);
		_magnetTime = MAGNET_DURATION * (1f + Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Magnet));
		_magnetStartBlinking = false;
	}

	public void deactivateMagnetHud()
	{
		_magnetIcon.gameObject.SetActive(false);
		_magnetTime = 0f;
	}

	/// <summary>
	/// Updates the banana label only when the count changes, and restarts the pulse timer. A null
	/// label is ignored.
	/// </summary>
	public void updateScore(int qty)
	{
		if (_bananaLabel != null && qty != _score)
		{
			_bananaLabel.text = qty.ToString();
			_score = qty;
			_newBananaCounter = TIME_UPDATING_LABEL_SIZE;
		}
	}

	/// <summary>
	/// Ends a power dash: it empties the bar and hides both ready markers and the red bar.
	/// </summary>
	public void finishPowerDash()
	{
		_tackleReady.SetActive(false);
		_tackleProgressBar.value = 0f;
		_tackleProgressBarRed.gameObject.SetActive(false);
		_tackleReadyRed.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the red bar full for the duration of a dash.
	/// </summary>
	public void activatePowerDash()
	{
		_tackleProgressBarRed.value = 1f;
		_tackleProgressBarRed.gameObject.SetActive(true);
		_tackleReadyRed.gameObject.SetActive(true);
	}

	/// <summary>
	/// Per-frame HUD upkeep in Globals.customDt time. The magnet is cancelled at once if the game
	/// stops running, and its blink starts once 5 s or less remain.
	/// </summary>
	private void updateHUD()
	{
		if (_magnetTime > 0f)
		{
			if (!Singleton<GameLogic>.Instance.isGameRunning())
			{
				_magnetTime = 0f;
				deactivateMagnetHud();
				_cancelBlink = true;
			}
			else
			{
				_magnetTime -= Globals.customDt;
				if (_magnetTime <= 0f)
				{
					deactivateMagnetHud();
				}
				else if (!_magnetStartBlinking && _magnetTime <= 5f)
				{
					StartCoroutine("blinkOut");
					_magnetStartBlinking = true;
				}
			}
		}
		// A partly filled bar drains in proportion to its value. At 0.5 with customDt 1 it loses
		// 0.5/11 × 0.06 ≈ 0.0027. An empty or full bar does not change.
		if (Singleton<GameLogic>.Instance.isGameRunning() && _tackleProgressBar.value > 0f && _tackleProgressBar.value < 1f)
		{
			_tackleProgressBar.value -= _tackleProgressBar.value / REQUIRED_BANANAS * 0.06f * Globals.customDt;
		}
		if (_resucitateRemaining > 0f)
		{
			updateHeartIcon();
		}
		if (_showingBoostIcon)
		{
			updateBoostIcons();
		}
		if (_newBananaCounter > 0f)
		{
			_newBananaCounter -= Globals.customDt;
			// pulse runs from 1 down to 0 over about 0.1667 s and is scaled by 2π/5 ≈ 1.257. The
			// label starts near 2.26× and shrinks back to 1×.
			float pulse = _newBananaCounter / TIME_UPDATING_LABEL_SIZE;
			pulse *= (float)Math.PI * 2f / 5f;
			_bananaLabelTransform.localScale = new Vector3(1f + pulse, 1f + pulse);
		}
		else if (_bananaLabelTransform.localScale.x != 1f)
		{
			// Snaps the scale back to exactly 1 when the pulse ends, because the last pulse frame
			// can leave it slightly above 1.
			_bananaLabelTransform.localScale = new Vector3(1f, 1f);
		}
	}

	/// <summary>
	/// Counts down the red heart window. At zero the button goes away and the golden-heart popup
	/// opens.
	/// </summary>
	private void updateHeartIcon()
	{
		_resucitateRemaining -= Globals.customDt;
		if (_resucitateRemaining <= 0f)
		{
			fadeOutButton(_buttonHeart);
			_resucitateRemaining = 0f;
			showDeathGUI();
		}
	}

	/// <summary>
	/// Past 40 m both boosts are marked used, so setHudVisible will not show them again this run.
	/// </summary>
	private void updateBoostIcons()
	{
		if (GameStats.getMeters() > BOOST_BUTTON_DISSAPEAR_DISTANCE)
		{
			fadeOutButton(_buttonSimpleBoost);
			fadeOutButton(_buttonDoubleBoost);
			_simpleBoostUsed = true;
			_doubleBoostUsed = true;
			_showingBoostIcon = false;
		}
	}

	/// <summary>
	/// Adds qty/11 to the bar, so 11 bananas fill it from empty. The call is ignored while the
	/// character is tackling. The ready marker appears once the value reaches 1.
	/// </summary>
	public void updatePowerDashBar(int qty)
	{
		if (Singleton<GameLogic>.Instance.mainChar.isTackling())
		{
			return;
		}
		_tackleProgressBar.value += qty / REQUIRED_BANANAS;
		if (_tackleProgressBar.value >= 1f)
		{
			if (_tackleReady)
			{
				_tackleReady.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills the bar outright unless a tackle is in progress.
	/// </summary>
	public void setPowerDashFull()
	{
		if (Singleton<GameLogic>.Instance.mainChar.isTackling())
		{
			return;
		}
		_tackleProgressBar.value = 1f;
		if (_tackleReady)
		{
			_tackleReady.SetActive(true);
		}
	}

	/// <summary>
	/// Ready means the ready marker exists and is active.
	/// </summary>
	public bool isPowerDashReady()
	{
		return _tackleReady && _tackleReady.activeSelf;
	}

	/// <summary>
	/// Shows the distance and, during play, adds one metre to the per-area, per-form and glide
	/// stats. Each changed value counts as one metre whatever the step, so going from 10 to 12
	/// still adds one.
	/// </summary>
	public void updateMeters(int meters)
	{
		if (_meterLabel != null && meters != _meters)
		{
			_meterLabel.text = meters + "m";
			_meters = meters;
			if (Singleton<GameLogic>.Instance.isGameRunning())
			{
				switch (Singleton<GameLogic>.Instance.currentAreaType)
				{
					case eArea.CAVE:
						GameStats.addValue(Stats.DISTANCE_CAVE, 1);
						break;
					case eArea.UNDERWATER:
						GameStats.addValue(Stats.DISTANCE_UNDERWATER, 1);
						if (Singleton<HatManager>.Instance.getCurrentHat() != null && Singleton<HatManager>.Instance.getCurrentHat().hatIndex == Hats.DivingGoggles)
						{
							GameStats.addValue(Stats.DISTANCE_WITH_SCUBA, 1);
						}
						break;
					case eArea.JUNGLE:
						GameStats.addValue(Stats.DISTANCE_JUNGLE, 1);
						break;
					case eArea.TREE_TOP:
						GameStats.addValue(Stats.DISTANCE_TREETOP, 1);
						break;
					case eArea.BEACH:
						GameStats.addValue(Stats.DISTANCE_BEACH, 1);
						break;
				}
				// Gliding is read once and used for both the snake-specific and the general glide
				// stats below.
				bool isGliding = Singleton<GameLogic>.Instance.mainChar.getMoveController().isGliding();
				switch (Singleton<GameLogic>.Instance.mainChar.getPlayerState())
				{
					case MainCharacter.PlayerState.Toucan:
						GameStats.addValue(Stats.DISTANCE_TOUCAN, 1);
						break;
					case MainCharacter.PlayerState.Hog:
						GameStats.addValue(Stats.DISTANCE_HOG, 1);
						break;
					case MainCharacter.PlayerState.Snake:
						GameStats.addValue(Stats.DISTANCE_SNAKE, 1);
						if (isGliding)
						{
							GameStats.addValue(Stats.DISTANCE_GLIDE_SNAKE, 1);
						}
						break;
				}
				// Glide distance builds up within one jump. The first metre without gliding
				// compares it with the stored best and resets it; a 30 m glide after a best of 25
				// stores 30.
				if (isGliding)
				{
					GameStats.addValue(Stats.DISTANCE_GLIDE, 1);
					GameStats.addValue(Stats.DISTANCE_GLIDE_SINGLE_JUMP, 1);
					// Parachute index 0 does not count as a new parachute.
					if (Singleton<ParachuteManager>.Instance.getCurrentParachute().parachuteIndex != 0)
					{
						GameStats.addValue(Stats.DISTANCE_WITH_NEW_PARACHUTE, 1);
					}
				}
				else
				{
					int glideDistance = GameStats.getValue(Stats.DISTANCE_GLIDE_SINGLE_JUMP);
					int bestGlideDistance = GameStats.getValue(Stats.BEST_GLIDE_DISTANCE);
					if (glideDistance > bestGlideDistance)
					{
						GameStats.setValue(Stats.BEST_GLIDE_DISTANCE, glideDistance);
					}
					GameStats.setValue(Stats.DISTANCE_GLIDE_SINGLE_JUMP, 0);
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides HUD parts, touching each object only when its state differs. Unless only the
	/// power bar is shown, the left block and the power-up parts also need _canShowBars, and each
	/// icon has its own condition. Changing a boost button also refreshes its count label and
	/// _showingBoostIcon.
	/// </summary>
	public void setHudVisible(bool visible)
	{
		bool show = visible;
		if (_pauseButton.gameObject.activeInHierarchy != show)
		{
			_pauseButton.gameObject.SetActive(show);
		}
		show = visible;
		if (_powerDashBar.gameObject.activeInHierarchy != show)
		{
			_powerDashBar.gameObject.SetActive(show);
		}
		if (!_showingPowerbarOnly)
		{
			show = visible && _canShowBars;
			if (_hudLeftElement.gameObject.activeInHierarchy != show)
			{
				_hudLeftElement.gameObject.SetActive(show);
			}
			show = visible && _canShowBars && Singleton<PowerupManager>.Instance.hasBananaDash();
			if (_bananaDashIcon.gameObject.activeInHierarchy != show)
			{
				_bananaDashIcon.gameObject.SetActive(show);
			}
			show = visible && _canShowBars && Singleton<PowerupManager>.Instance.hasWaterBounce();
			if (_waterBounceIcon.gameObject.activeInHierarchy != show)
			{
				_waterBounceIcon.gameObject.SetActive(show);
			}
			show = visible && _canShowBars && _magnetTime > 0f;
			if (_magnetIcon.gameObject.activeInHierarchy != show)
			{
				_magnetIcon.gameObject.SetActive(show);
			}
			show = visible && _canShowBars && _resucitateRemaining > 0f;
			if (_buttonHeart.gameObject.activeInHierarchy != show)
			{
				_buttonHeart.gameObject.SetActive(show);
			}
			int itemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.SimpleBoost);
			show = visible && _canShowBars && itemLevel > 0 && !_simpleBoostUsed && !_doubleBoostUsed;
			if (_buttonSimpleBoost.gameObject.activeInHierarchy != show)
			{
				_buttonSimpleBoost.gameObject.SetActive(show);
				_cheetahNumber.text = itemLevel.ToString();
				_showingBoostIcon = show;
			}
			int itemLevel2 = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.DoubleBoost);
			show = visible && _canShowBars && itemLevel2 > 0 && !_doubleBoostUsed && !_simpleBoostUsed;
			if (_buttonDoubleBoost.gameObject.activeInHierarchy != show)
			{
				_buttonDoubleBoost.gameObject.SetActive(show);
				_cheetah2Number.text = itemLevel2.ToString();
				// The double boost is checked last, so when both buttons change in one call, its
				// state is the one kept in _showingBoostIcon.
				_showingBoostIcon = show;
			}
			// FullPowerBar is spent the first time the HUD is shown with bars allowed. It records
			// the stat and fills the bar through updatePowerDashBar(11), which adds 11/11.
			int itemLevel3 = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.FullPowerBar);
			show = visible && _canShowBars && itemLevel3 > 0 && !_fullPowerDashUsed;
			if (show)
			{
				GameStats.setValue(Stats.USED_FULL_POWER_BAR, 1);
				_fullPowerDashUsed = true;
				updatePowerDashBar(11);
				Singleton<ShopManager>.Instance.useItem(ShopManager.Items.FullPowerBar);
			}
		}
	}

	public void hidePauseButton()
	{
		_pauseButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows only the power-dash bar and sets the flag that keeps setHudVisible from touching the
	/// other parts.
	/// </summary>
	public void showHudPowerbarOnly()
	{
		_showingPowerbarOnly = true;
		_hudLeftElement.gameObject.SetActive(true);
		_powerDashBar.gameObject.SetActive(true);
		_bananaCounter.gameObject.SetActive(false);
		_metresCounter.gameObject.SetActive(false);
		_bananaHUD.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows every HUD part and allows bars, undoing showHudPowerbarOnly.
	/// </summary>
	public void showHudEverything()
	{
		_showingPowerbarOnly = false;
		_canShowBars = true;
		_hudLeftElement.gameObject.SetActive(true);
		_powerDashBar.gameObject.SetActive(true);
		_bananaCounter.gameObject.SetActive(true);
		_metresCounter.gameObject.SetActive(true);
		_bananaHUD.gameObject.SetActive(true);
		_pauseButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only allows bars. They appear on the next setHudVisible(true), or from FixedUpdate on the
	/// first show of a run.
	/// </summary>
	public void showCompleteHUD()
	{
		_canShowBars = true;
	}

	/// <summary>
	/// Hides the HUD except the pause button, and blocks the bars until they are allowed again.
	/// </summary>
	public void hideHudnotPause()
	{
		_canShowBars = false;
		setHudVisible(false);
		_pauseButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Handles main-menu buttons. Play hides the background, logs the event, moves to the HUD
	/// window and starts the run.
	/// </summary>
	private bool doActionOnMainMenu(string option)
	{
		switch (option)
		{
			case "googleSignIcon":
				Singleton<BKSocialManager>.Instance.login();
				return true;
			case "PlayButton":
				setShopBackgroundVisible(false);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id400_Play);
				leaveCurrentMenuTo(GuiManager.WindowsName.HUD);
				Singleton<GameLogic>.Instance.startPlaying();
				return true;
			case "Shop":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				leaveCurrentMenuTo(GuiManager.WindowsName.shop);
				initShop();
				return true;
			case "GameCenterButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<BKSocialManager>.Instance.showLeaderboards();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id104_Visit_GameCenter);
				return true;
			case "MissionsButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				leaveCurrentMenuTo(GuiManager.WindowsName.missions);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id102_Visit_Missions);
				return true;
			case "StatsButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				leaveCurrentMenuTo(GuiManager.WindowsName.stats);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id103_Visit_Stats);
				return true;
			case "OptionsButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				leaveCurrentMenuTo(GuiManager.WindowsName.options);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id200_Visit_Options);
				return true;
			case "FacebookButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				// Social links open outside the game through Application.OpenURL.
				Application.OpenURL("http://www.facebook.com/examplegamestudio");
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id105_Visit_Facebook_Page);
				return true;
			case "TwitterButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Application.OpenURL("http://www.twitter.com/examplegamestudio");
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id106_Visit_Twitter_Page);
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// These main-menu setters enable the animator first and set parameters only while the menu
	/// object is active. The getters report false for an inactive menu.
	/// </summary>
	private void setMainMenuVisible(bool value = true)
	{
		_mainMenuAnimator.enabled = true;
		if (_mainMenuAnimator.gameObject.activeInHierarchy)
		{
			_mainMenuAnimator.SetBool(MenuVisible, value);
		}
	}

	private bool getMainMenuVisible()
	{
		return _mainMenuAnimator.gameObject.activeInHierarchy && _mainMenuAnimator.GetBool(MenuVisible);
	}

	private void setMainMenuOpen(bool value = true)
	{
		_mainMenuAnimator.enabled = true;
		if (_mainMenuAnimator.gameObject.activeInHierarchy)
		{
			_mainMenuAnimator.SetBool(MenuOpen, value);
		}
	}

	private bool getMainMenuOpen()
	{
		return _mainMenuAnimator.gameObject.activeInHierarchy && _mainMenuAnimator.GetBool(MenuOpen);
	}

	private void setMainMenuActive(bool value)
	{
		_mainMenuAnimator.enabled = true;
		_mainMenuAnimator.gameObject.SetActive(value);
	}

	private bool getMainMenuActive()
	{
		return _mainMenuAnimator.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Only MAIN_MENU has an action. It plays both window sounds, flips the menu's open state, and
	/// refreshes the shop counter, showing the red indicator only when items are available.
	/// </summary>
	public void doClickAction(GUIAction action)
	{
		switch (action)
		{
			case GUIAction.MAIN_MENU:
				Singleton<SoundManager>.Instance.playSound(_windowSound, false);
				Singleton<SoundManager>.Instance.playSound(_lateralWindowSound, false);
				setMainMenuOpen(!getMainMenuOpen());
				{
					int allItemsAvailableCount = Singleton<ShopManager>.Instance.getAllItemsAvailableCount();
					if (allItemsAvailableCount > 0)
					{
						mainMenuRedIndicator.SetActive(true);
						_shopCounter.text = allItemsAvailableCount.ToString();
					}
					else
					{
						mainMenuRedIndicator.SetActive(false);
						_shopCounter.text = allItemsAvailableCount.ToString();
					}
				}
				break;
			default:
				Debug.LogWarning("no action taken for click");
				break;
		}
	}

	/// <summary>
	/// Shows the in-run mission-complete popup with the mission's icon and localized title, and
	/// plays the win sound.
	/// </summary>
	public void showMissionPopup(Mission mission)
	{
		_popupMissions.gameObject.SetActive(true);
		_popupMissionIcon.spriteName = mission._imageURL;
		_popupMissionText.text = Localization.Get(mission._titleTextKey);
		Singleton<SoundManager>.Instance.playSound(_winMission, false);
		Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id404_Complete_Mission);
	}

	/// <summary>
	/// Entered after the revive popup times out, or when back is pressed on the buy-hearts screen
	/// with a mission completed. It resets every sequence flag and the step timer before
	/// animateMissionComplete picks the first mission, then commits the run's stats. The heart and
	/// banana buttons are swapped for their inactive versions while the sequence runs.
	/// </summary>
	private void gotoMissionScreen()
	{
		showGUIObjects();
		for (int i = 0; i < _missionTmpState.Length; i++)
		{
			_missionTmpState[i] = false;
		}
		setShopBackgroundVisible(true);
		_rebirthAnimator.gameObject.SetActive(false);
		_showingMissionResolutionScreen = true;
		leaveCurrentMenuTo(GuiManager.WindowsName.missionsResolution);
		_startAnimationTime = TIME_START_ANIM;
		_currentAnimationIndex = -1;
		_executeNextStep = false;
		_readyToChangeWindow = false;
		_startAnimate = false;
		Singleton<MusicManager>.Instance.playMenuLoop();
		animateMissionComplete();
		_heartButton.gameObject.SetActive(false);
		_bananaButton.gameObject.SetActive(false);
		_heartNoButton.gameObject.SetActive(true);
		_bananaNoButton.gameObject.SetActive(true);
		commitStats();
	}

	/// <summary>
	/// Picks the first current mission that is NotResolved and not yet animated, and queues it for
	/// updateMissionScreen. When none remain, it marks the sequence ready to leave. It is also the
	/// callback after each mission animation, so each call advances one mission.
	/// </summary>
	private void animateMissionComplete()
	{
		List<Mission> currentMissions = MissionManager.getCurrentMissions(false);
		for (int i = 0; i < currentMissions.Count; i++)
		{
			if (currentMissions[i]._status == MissionStatus.NotResolved && !_missionTmpState[i])
			{
				_currentAnimationIndex = i;
				_missionTmpState[i] = true;
				_startAnimate = true;
				return;
			}
		}
		_currentAnimationIndex = -1;
		continueToScoreScreen();
	}

	/// <summary>
	/// A step machine on unscaled time. Once ready and the timer has expired, it leaves for the
	/// score screen. Right after a trigger, it registers animateMissionComplete to run when that
	/// animator returns to MissionIdle. Otherwise it fires the queued start trigger when the 1 s
	/// timer expires, so at most one trigger fires per expiry.
	/// </summary>
	private void updateMissionScreen()
	{
		if (!_showingMissionResolutionScreen)
		{
			return;
		}
		_startAnimationTime -= Time.unscaledDeltaTime;
		if (_readyToChangeWindow)
		{
			if (_startAnimationTime <= 0f)
			{
				_readyToChangeWindow = false;
				_showingMissionResolutionScreen = false;
				leaveCurrentMenuTo(GuiManager.WindowsName.score);
				_startAnimationTime = TIME_START_ANIM;
			}
		}
		else if (_executeNextStep)
		{
			Animator animator = _arrayAnimator[_currentAnimationIndex];
			Singleton<GuiManager>.Instance.callbackAfterAnimation(animateMissionComplete, animator, "Base Layer.MissionIdle");
			// Clears any start trigger still pending on this animator.
			animator.ResetTrigger("start");
			_executeNextStep = false;
		}
		else if (_startAnimationTime <= 0f)
		{
			if (_startAnimate)
			{
				Animator animator2 = _arrayAnimator[_currentAnimationIndex];
				_startAnimate = false;
				animator2.SetTrigger("start");
				_executeNextStep = true;
			}
			_startAnimationTime = TIME_START_ANIM;
		}
	}

	private void continueToScoreScreen()
	{
		_readyToChangeWindow = true;
	}

	/// <summary>
	/// Refreshes one mission slot after a mission is replaced. A next mission fills the slot and
	/// clears its check, and the component's own object is cycled off and on. With no next mission,
	/// the bar is hidden by setting its alpha to 0.
	/// </summary>
	public void changeMission(int index)
	{
		Mission nextMission = MissionManager.getNextMission(index);
		if (nextMission != null)
		{
			switch (index)
			{
				case 0:
					_missionSprite1.spriteName = nextMission._imageURL;
					_missionText1.text = Localization.Get(nextMission._titleTextKey);
					_missionPrize1.text = nextMission._rewardValue.ToString();
					_missionBanana1.gameObject.SetActive(!nextMission._heartType);
					_missionHeart1.gameObject.SetActive(nextMission._heartType);
					_missionCheck1.gameObject.SetActive(false);
					break;
				case 1:
					_missionSprite2.spriteName = nextMission._imageURL;
					_missionText2.text = Localization.Get(nextMission._titleTextKey);
					_missionPrize2.text = nextMission._rewardValue.ToString();
					_missionBanana2.gameObject.SetActive(!nextMission._heartType);
					_missionHeart2.gameObject.SetActive(nextMission._heartType);
					_missionCheck2.gameObject.SetActive(false);
					break;
				case 2:
					_missionSprite3.spriteName = nextMission._imageURL;
					_missionText3.text = Localization.Get(nextMission._titleTextKey);
					_missionPrize3.text = nextMission._rewardValue.ToString();
					_missionBanana3.gameObject.SetActive(!nextMission._heartType);
					_missionHeart3.gameObject.SetActive(nextMission._heartType);
					_missionCheck3.gameObject.SetActive(false);
					break;
			}
			base.gameObject.SetActive(false);
			base.gameObject.SetActive(true);
			return;
		}
		switch (index)
		{
			case 0:
				_missionBar1.alpha = 0f;
				break;
			case 1:
				_missionBar2.alpha = 0f;
				break;
			case 2:
				_missionBar3.alpha = 0f;
				break;
		}
	}

	/// <summary>
	/// Fills up to three mission bars. On the main menu missions are read with true, during a run
	/// with false. An empty list shows the all-completed text, and NotResolved missions get a
	/// check. All bars get full alpha again, undoing changeMission's fade.
	/// </summary>
	public void initMissionScene()
	{
		List<Mission> list;
		if (Singleton<GameLogic>.Instance.isOnMainMenu())
		{
			list = MissionManager.getCurrentMissions(true);
		}
		else
		{
			list = MissionManager.getCurrentMissions(false);
		}
		_missionBar1.gameObject.SetActive(false);
		_missionBar2.gameObject.SetActive(false);
		_missionBar3.gameObject.SetActive(false);
		_missionCompletedText.gameObject.SetActive(false);
		if (list.Count == 0)
		{
			_missionCompletedText.gameObject.SetActive(true);
		}
		if (list.Count >= 1)
		{
			_missionBar1.gameObject.SetActive(true);
			_missionSprite1.spriteName = list[0]._imageURL;
			_missionText1.text = Localization.Get(list[0]._titleTextKey);
			_missionPrize1.text = list[0]._rewardValue.ToString();
			_missionBanana1.gameObject.SetActive(!list[0]._heartType);
			_missionHeart1.gameObject.SetActive(list[0]._heartType);
			if (list[0]._status == MissionStatus.NotResolved)
			{
				_missionCheck1.gameObject.SetActive(true);
			}
			else
			{
				_missionCheck1.gameObject.SetActive(false);
			}
		}
		if (list.Count >= 2)
		{
			_missionBar2.gameObject.SetActive(true);
			_missionSprite2.spriteName = list[1]._imageURL;
			_missionText2.text = Localization.Get(list[1]._titleTextKey);
			_missionPrize2.text = list[1]._rewardValue.ToString();
			_missionBanana2.gameObject.SetActive(!list[1]._heartType);
			_missionHeart2.gameObject.SetActive(list[1]._heartType);
			if (list[1]._status == MissionStatus.NotResolved)
			{
				_missionCheck2.gameObject.SetActive(true);
			}
			else
			{
				_missionCheck2.gameObject.SetActive(false);
			}
		}
		if (list.Count >= 3)
		{
			_missionBar3.gameObject.SetActive(true);
			_missionSprite3.spriteName = list[2]._imageURL;
			_missionText3.text = Localization.Get(list[2]._titleTextKey);
			_missionPrize3.text = list[2]._rewardValue.ToString();
			_missionBanana3.gameObject.SetActive(!list[2]._heartType);
			_missionHeart3.gameObject.SetActive(list[2]._heartType);
			if (list[2]._status == MissionStatus.NotResolved)
			{
				_missionCheck3.gameObject.SetActive(true);
			}
			else
			{
				_missionCheck3.gameObject.SetActive(false);
			}
		}
		_missionBar1.alpha = 1f;
		_missionBar2.alpha = 1f;
		_missionBar3.alpha = 1f;
	}

	/// <summary>
	/// Handles options buttons. The tutorial and cloud profile values use 1 for off and 2 for on;
	/// any value other than 2, 0 included, is switched to 2.
	/// </summary>
	private bool doActionOptions(string option)
	{
		switch (option)
		{
			case "CreditsButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				clickShopMenu(GuiManager.WindowsName.credits);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id201_Visit_Credits);
				return true;
			case "TutorialButton":
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					int data = ProfileManager.getData(ProfileData.tutorialEnabled);
					if (data == 2)
					{
						data = 1;
						// In-game score tabs are shown when the tutorial is off and hidden when it
						// is on.
						Singleton<BKSocialManager>.Instance.setShowIngameScoreTabs(true);
						_optionsTutorialButton.text = Localization.Get("btnTutorialoffOptions");
					}
					else
					{
						Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id202_TurnOn_Tutorial);
						data = 2;
						Singleton<BKSocialManager>.Instance.setShowIngameScoreTabs(false);
						_optionsTutorialButton.text = Localization.Get("btnTutorialonOptions");
					}
					ProfileManager.setData(ProfileData.tutorialEnabled, data);
					ProfileManager.saveData();
					return true;
				}
			case "MoreGamesButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				BKAdManager.moreGames();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id203_MoreGames);
				return true;
			case "RestoreButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				// Handlers are added before restoreTransactions, so restored purchases reach
				// onPurchasesCompleteCallback.
				Unibiller.onTransactionsRestored += restorePurchasesCallback;
				Unibiller.onPurchaseComplete += onPurchasesCompleteCallback;
				Unibiller.restoreTransactions();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id204_Restore_Purchase);
				return true;
			case "CloudButton":
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					int data = ProfileManager.getData(ProfileData.cloudEnabled);
					if (data == 2)
					{
						data = 1;
						Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id206_CloudOff);
						_optionsCloudButton.text = Localization.Get("cloud_menu_button_off");
					}
					else
					{
						data = 2;
						Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id205_CloudOn);
						_optionsCloudButton.text = Localization.Get("cloud_menu_button_on");
						if (Singleton<BKSocialManager>.Instance.isAuthenticated())
						{
							// Turning cloud saving on while signed in loads the default save
							// snapshot at once.
							Prime31.PlayGameServices.loadSnapshot(Constants.DEFAULT_SAVE_NAME);
						}
					}
					ProfileManager.setData(ProfileData.cloudEnabled, data);
					ProfileManager.saveData(false);
					return true;
				}
			case "SoundButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<SoundManager>.Instance.muteUnmuteSound();
				// Mute flags flip between 1 and 0; any value other than 1 becomes 1.
				ProfileManager.setData(ProfileData.soundMuted, ProfileManager.getData(ProfileData.soundMuted) == 1 ? 0 : 1);
				ProfileManager.saveData();
				return true;
			case "MusicButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<MusicManager>.Instance.muteUnmuteMusic();
				ProfileManager.setData(ProfileData.musicMuted, ProfileManager.getData(ProfileData.musicMuted) == 1 ? 0 : 1);
				ProfileManager.saveData();
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Unsubscribes both purchase handlers once restoration reports success.
	/// </summary>
	private void restorePurchasesCallback(bool response)
	{
		if (response)
		{
			Unibiller.onTransactionsRestored -= restorePurchasesCallback;
			Unibiller.onPurchaseComplete -= onPurchasesCompleteCallback;
		}
	}

	/// <summary>
	/// Applies a restored or completed purchase by its IAP name.
	/// </summary>
	private void onPurchasesCompleteCallback(PurchasableItem item)
	{
		Singleton<ShopManager>.Instance.applyPurchaseOfIAPNamed(item.name);
	}

	/// <summary>
	/// Syncs the option toggles and labels with the profile. The mute toggles are only ever turned
	/// on here, never cleared.
	/// </summary>
	public void initOptionsMenu()
	{
		if (ProfileManager.getData(ProfileData.soundMuted) == 1)
		{
			_toggleSound.toggle = true;
		}
		if (ProfileManager.getData(ProfileData.musicMuted) == 1)
		{
			_toggleMusic.toggle = true;
		}
		int setting = ProfileManager.getData(ProfileData.tutorialEnabled);
		// A missing value is stored as 2 (on) but not saved here. The toggle still reads the old
		// setting, and 0 displays as on.
		if (setting == 0)
		{
			ProfileManager.setData(ProfileData.tutorialEnabled, 2);
		}
		if (setting != 1)
		{
			_toggleTutorial.toggle = true;
			_optionsTutorialButton.text = Localization.Get("btnTutorialonOptions");
		}
		else
		{
			_toggleTutorial.toggle = false;
			_optionsTutorialButton.text = Localization.Get("btnTutorialoffOptions");
		}
		setting = ProfileManager.getData(ProfileData.cloudEnabled);
		if (setting == 0)
		{
			ProfileManager.setData(ProfileData.cloudEnabled, 2);
		}
		if (setting != 1)
		{
			_toggleCloud.toggle = true;
			_optionsCloudButton.text = Localization.Get("cloud_menu_button_on");
		}
		else
		{
			_toggleCloud.toggle = false;
			_optionsCloudButton.text = Localization.Get("cloud_menu_button_off");
		}
	}

	/// <summary>
	/// Pause window buttons. Restart and MainMenu both go through restartGame, differing only in
	/// whether play starts, and both reset the current missions.
	/// </summary>
	private bool doActionPause(string option)
	{
		switch (option)
		{
			case "Resume":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				resumeButtonPressed();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id403_Continue);
				return true;
			case "Restart":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				setShopBackgroundVisible(false);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id402_Restart);
				restartGame(true);
				hideBackButton();
				hideStash();
				Singleton<BKSocialManager>.Instance.resetSocialElements();
				MissionManager.resetCurrentMissions();
				return true;
			case "MainMenu":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				restartGame(false);
				hideBackButton();
				hideStash();
				Singleton<BKSocialManager>.Instance.resetSocialElements();
				MissionManager.resetCurrentMissions();
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Starts the close-pause animation and resumes the game only after the shop animator returns
	/// to ShopIdle.
	/// </summary>
	public void resumeButtonPressed()
	{
		_shopAnimator.enabled = true;
		setShopBackgroundVisible(false);
		_shopAnimator.SetTrigger(ClosePause);
		Singleton<GuiManager>.Instance.callbackAfterAnimation(resumeGame, _shopAnimator, "Base Layer.ShopIdle", true);
		hideBackButton();
		hideStash();
	}

	/// <summary>
	/// Fills the pause window with the best distance and up to three mission bars, checking
	/// NotResolved ones. With no missions it shows the completion text instead.
	/// </summary>
	private void initPauseScene()
	{
		List<Mission> currentMissions = MissionManager.getCurrentMissions(false);
		_pauseBar1.gameObject.SetActive(false);
		_pauseBar2.gameObject.SetActive(false);
		_pauseBar3.gameObject.SetActive(false);
		_pauseCheck1.gameObject.SetActive(false);
		_pauseCheck2.gameObject.SetActive(false);
		_pauseCheck3.gameObject.SetActive(false);
		_pauseBestDistance.text = ProfileManager.getData(ProfileData.bestDistance) + "m";
		_pauseMissionComplete.gameObject.SetActive(false);
		if (currentMissions.Count == 0)
		{
			_pauseMissionComplete.gameObject.SetActive(true);
		}
		if (currentMissions.Count >= 1)
		{
			_pauseBar1.gameObject.SetActive(true);
			_pauseSprite1.spriteName = currentMissions[0]._imageURL;
			_pauseText1.text = Localization.Get(currentMissions[0]._titleTextKey);
			_pausePrize1.text = currentMissions[0]._rewardValue.ToString();
			_pauseBanana1.gameObject.SetActive(!currentMissions[0]._heartType);
			_pauseHeart1.gameObject.SetActive(currentMissions[0]._heartType);
			if (currentMissions[0]._status == MissionStatus.NotResolved)
			{
				_pauseCheck1.gameObject.SetActive(true);
			}
		}
		if (currentMissions.Count >= 2)
		{
			_pauseBar2.gameObject.SetActive(true);
			_pauseSprite2.spriteName = currentMissions[1]._imageURL;
			_pauseText2.text = Localization.Get(currentMissions[1]._titleTextKey);
			_pausePrize2.text = currentMissions[1]._rewardValue.ToString();
			_pauseBanana2.gameObject.SetActive(!currentMissions[1]._heartType);
			_pauseHeart2.gameObject.SetActive(currentMissions[1]._heartType);
			if (currentMissions[1]._status == MissionStatus.NotResolved)
			{
				_pauseCheck2.gameObject.SetActive(true);
			}
		}
		if (currentMissions.Count >= 3)
		{
			_pauseBar3.gameObject.SetActive(true);
			_pauseSprite3.spriteName = currentMissions[2]._imageURL;
			_pauseText3.text = Localization.Get(currentMissions[2]._titleTextKey);
			_pausePrize3.text = currentMissions[2]._rewardValue.ToString();
			_pauseBanana3.gameObject.SetActive(!currentMissions[2]._heartType);
			_pauseHeart3.gameObject.SetActive(currentMissions[2]._heartType);
			if (currentMissions[2]._status == MissionStatus.NotResolved)
			{
				_pauseCheck3.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Builds the score screen. commitStats fixes the run's distance and bananas, and a distance
	/// equal to the stored best counts as a new best and may bring up the rate popup. Scores go to
	/// both leaderboards, and the stash's pending values are committed before the profile is saved.
	/// </summary>
	private void initScoreScreen()
	{
		Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id500_Show_GameOver);
		_heartButton.gameObject.SetActive(true);
		_bananaButton.gameObject.SetActive(true);
		_heartNoButton.gameObject.SetActive(false);
		_bananaNoButton.gameObject.SetActive(false);
		setShopBackgroundVisible(true);
		_scoreBananaLabel.text = Localization.Get("ctBananasGameOver") + ":";
		_scoreDistanceLabel.text = Localization.Get("ctBestdistanceGameOver") + ":";
		commitStats();
		bool rateShown = false;
		// Equality also holds when the run only tied an earlier best.
		if (tempDistance == ProfileManager.getData(ProfileData.bestDistance))
		{
			_titleGameOverNewBest.gameObject.SetActive(true);
			rateShown = rateProcess();
		}
		else
		{
			_titleGameOverNewBest.gameObject.SetActive(false);
		}
		_titleGameOverDistance.text = tempDistance + "m";
		Singleton<FlurryUtil>.Instance.logEventWithParamenters(FlurryUtil.Event.id409_Distance_Reached, "distance", tempDistance);
		Singleton<BKSocialManager>.Instance.publishScore(ProfileManager.getData(ProfileData.bestDistance), Constants.SERVICE_LEADERBOARD_DISTANCE_ID);
		Singleton<BKSocialManager>.Instance.publishScore(ProfileManager.getData(ProfileData.bananaBest), Constants.SERVICE_LEADERBOARD_BANANA_ID);
		_restartingGUI = false;
		_scoreScreen.gameObject.SetActive(true);
		_metersText.gameObject.SetActive(true);
		_titleLargeText.text = Localization.Get("ctDistanceGameOver");
		_bananasValue.text = tempBananas.ToString();
		_distanceValue.text = ProfileManager.getData(ProfileData.bestDistance).ToString() + "m";
		Singleton<ShopManager>.Instance._stash.commitTempValues();
		int allItemsAvailableCount = Singleton<ShopManager>.Instance.getAllItemsAvailableCount();
		if (allItemsAvailableCount > 0)
		{
			_scoreShopCounter.text = allItemsAvailableCount.ToString();
			_shopRedIndicator.SetActive(true);
			_shopButtonAnimation.SetActive(true);
		}
		else
		{
			_shopRedIndicator.SetActive(false);
			_shopButtonAnimation.SetActive(false);
		}
		if (Singleton<BKAdManager>.Instance.showPromos())
		{
			setPromotionActive(true);
		}
		else
		{
			setPromotionActive(false);
		}
		ProfileManager.saveData();
		MissionManager.resetCurrentMissions();
		// The ad is skipped when the rate popup was shown, so the two never appear together.
		if (!scoreScreenLoaded)
		{
			if (!rateShown)
			{
				BKAdManager.showGameOverAd();
			}
			ProfileManager.addData(ProfileData.timesPlayed, 1);
			scoreScreenLoaded = true;
		}
		// Forces a garbage collection while the game sits on the score screen.
		GC.Collect();
	}

	/// <summary>
	/// Commits GameStats, copies meters and bananas into the temp fields only while those are still
	/// zero, then resets GameStats. When it runs twice in one game over (mission screen, then score
	/// screen), the second call reads reset stats but keeps the first values.
	/// </summary>
	private void commitStats()
	{
		GameStats.commitStats();
		if (tempDistance == 0)
		{
			tempDistance = GameStats.getMeters();
		}
		if (tempBananas == 0)
		{
			tempBananas = GameStats.getBananas();
		}
		GameStats.reset();
	}

	/// <summary>
	/// Shows the rate request once the player reaches their fifth game (stored count plus this one)
	/// and has not been asked before. Both answers grant 500 bananas, and only accepting opens the
	/// store page. Returns whether the popup was shown.
	/// </summary>
	private bool rateProcess()
	{
		if (ProfileManager.getData(ProfileData.alreadyRated) < 1)
		{
			int gamesPlayed = ProfileManager.getData(ProfileData.timesPlayed) + 1;
			if (gamesPlayed >= 5)
			{
				ProfileManager.setData(ProfileData.alreadyRated, ProfileManager.getData(ProfileData.alreadyRated) + 1);
				Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "Rateme_new_1");
				Singleton<Popup>.Instance.showTextButtonPopup("Rate_me_popup2", "msgRateButton", "msgNotNowButton", delegate
				{
					Singleton<ShopManager>.Instance.addBananas(500);
					Singleton<ShopManager>.Instance._stash.Dirt();
					ProfileManager.saveData();
					Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.bananakong");
				}, delegate
				{
					Singleton<ShopManager>.Instance.addBananas(500);
					Singleton<ShopManager>.Instance._stash.Dirt();
					ProfileManager.saveData();
				});
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Score screen buttons, all ignored while _restartingGUI is set. Play Again and Home clear the
	/// temp results and scoreScreenLoaded, so the next game over is counted fresh.
	/// </summary>
	private bool doActionScoreScreen(string option)
	{
		switch (option)
		{
			case "PlayAgainButton":
				if (!_restartingGUI)
				{
					_restartingGUI = true;
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					setShopBackgroundVisible(false);
					hideBackButton();
					hideStash();
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id400_Play);
					restartGame(true);
					tempDistance = 0;
					tempBananas = 0;
					Singleton<BKSocialManager>.Instance.resetSocialElements();
					scoreScreenLoaded = false;
				}
				return true;
			case "MissionButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					leaveCurrentMenuTo(GuiManager.WindowsName.missions);
				}
				return true;
			case "ScoreGameCenterButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					Singleton<BKSocialManager>.Instance.showLeaderboard(Constants.SERVICE_LEADERBOARD_DISTANCE_ID);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id504_Visit_Leaderboards);
				}
				return true;
			case "ScoreTwitterButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					// The localized text is URL-escaped, '+' becomes %20, and the escaped %d
					// placeholder (%25d) takes the distance. For 120 m, "ran %d m" becomes
					// ran%20120%20m.
					string tweetUrl = "https://twitter.com/intent/tweet?";
					string tweetText = WWW.EscapeURL(Localization.Get("obtaro_twitter_text_android")).Replace("+", "%20");
					tweetText = tweetText.Replace("%25d", tempDistance.ToString());
					Application.OpenURL(tweetUrl + "text=" + tweetText);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id505_Post_Twitter);
				}
				return true;
			case "ShareButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					// The mail link has an empty recipient, so the player fills in the address.
					string recipient = string.Empty;
					string subject = WWW.EscapeURL(Localization.Get("obtaro_email_recommendation_header")).Replace("+", "%20");
					string body = WWW.EscapeURL(Localization.Get("obtaro_email_recommendation_text_android")).Replace("+", "%20");
					body = body.Replace("%25d", tempDistance.ToString());
					Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id506_Send_Email);
				}
				return true;
			case "HomeButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					restartGame(false);
					hideBackButton();
					hideStash();
					tempDistance = 0;
					tempBananas = 0;
					Singleton<BKSocialManager>.Instance.resetSocialElements();
					scoreScreenLoaded = false;
				}
				return true;
			case "PromoBuy":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					BKAdManager.promoClicked();
				}
				return true;
			case "ShopButton":
				if (!_restartingGUI)
				{
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					leaveCurrentMenuTo(GuiManager.WindowsName.shop);
					initShop();
				}
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// The share button shows only while no promotion is active.
	/// </summary>
	public void setPromotionActive(bool active)
	{
		Singleton<BKAdManager>.Instance.setPromoActive(active);
		_shareButton.gameObject.SetActive(!active);
	}

	/// <summary>
	/// Plays the click sound and moves to the given shop window.
	/// </summary>
	public void clickShopMenu(GuiManager.WindowsName option)
	{
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
		leaveCurrentMenuTo(option);
	}

	/// <summary>
	/// Shop menu buttons. Achievements and back are handled directly, and the section buttons go
	/// through clickShopMenu. The super power, hearts and bananas sections first check
	/// isIapShopLoaded and show a not-connected popup if it fails.
	/// </summary>
	private bool doActionShopMenu(string option)
	{
		bool result = false;
		if (option == "AchievementsShopButton")
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
			Singleton<BKSocialManager>.Instance.showAchievements();
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id305_Visit_Achievements);
			result = true;
		}
		else
		{
			switch (option)
			{
				case "ParachutesShopButton":
					// Equips the default parachute first when none is equipped.
					Singleton<ShopManager>.Instance.equipDefaultParachuteIfNoneEquipped();
					clickShopMenu(GuiManager.WindowsName.parachutes);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id304_Visit_Parachutes);
					result = true;
					break;
				case "UtilitiesShopButton":
					clickShopMenu(GuiManager.WindowsName.utilities);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id303_Visit_Utilities);
					return true;
				case "PowerShopButton":
					clickShopMenu(GuiManager.WindowsName.power);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id302_Visit_PowerUps);
					return true;
				case "HatsShopButton":
					clickShopMenu(GuiManager.WindowsName.hat);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id301_Visit_Hats);
					return true;
				case "SuperPowerShopButton":
					if (isIapShopLoaded())
					{
						Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id306_Visit_SuperPowers);
						clickShopMenu(GuiManager.WindowsName.super);
					}
					else
					{
						Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "ctNotConnected");
					}
					result = true;
					break;
				case "MoreHearts":
					if (isIapShopLoaded())
					{
						// Swaps the heart and banana buttons for their inactive versions while a
						// purchase section is open. goBackDefault restores them.
						_heartButton.gameObject.SetActive(false);
						_bananaButton.gameObject.SetActive(false);
						_heartNoButton.gameObject.SetActive(true);
						_bananaNoButton.gameObject.SetActive(true);
						clickShopMenu(GuiManager.WindowsName.heart);
					}
					else
					{
						Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "ctNotConnected");
					}
					result = true;
					break;
				case "MoreBananas":
					if (isIapShopLoaded())
					{
						_heartButton.gameObject.SetActive(false);
						_bananaButton.gameObject.SetActive(false);
						_heartNoButton.gameObject.SetActive(true);
						_bananaNoButton.gameObject.SetActive(true);
						clickShopMenu(GuiManager.WindowsName.banana);
					}
					else
					{
						Singleton<Popup>.Instance.showPopup(Popup.PopupType.CONTINUE_POPUP, "ctNotConnected");
					}
					result = true;
					break;
				case "BackButton":
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
					backButtonPressed();
					result = true;
					break;
			}
		}
		return result;
	}

	/// <summary>
	/// Decides whether store data has loaded by checking the first super power. A localized title
	/// still equal to its IAP key counts as not loaded.
	/// </summary>
	public bool isIapShopLoaded()
	{
		SuperPower superPower = Singleton<ShopManager>.Instance._superPowers[0];
		PurchasableItem purchasableItemById = Unibiller.GetPurchasableItemById(superPower.iapKey);
		bool result = ((purchasableItemById.localizedTitle.CompareTo(superPower.iapKey) != 0) ? true : false);
		return result;
	}

	/// <summary>
	/// Back from the buy-hearts screen closes that popup and returns to the mission or score
	/// screen, as a timed-out revive would. On any other screen it goes back one step.
	/// </summary>
	public void backButtonPressed()
	{
		if (Singleton<GuiManager>.Instance.getCurrentScene() == GuiManager.WindowsName.notEnoughHearts)
		{
			_notEnoughGoldenHearts.gameObject.SetActive(false);
			_notEnoughGoldenBackground.gameObject.SetActive(false);
			if (!MissionManager.isAnyMissionCompleted())
			{
				gotoScoreScreen();
			}
			else
			{
				gotoMissionScreen();
			}
		}
		else
		{
			goBackDefault();
		}
	}

	/// <summary>
	/// Goes back one window. It reads and removes the current scene, then reads the scene below it
	/// as the destination. That scene is removed too, because leaveCurrentMenuTo goes to it again.
	/// Returning to the shop refreshes its counters.
	/// </summary>
	private void goBackDefault()
	{
		GuiManager.WindowsName currentScene = Singleton<GuiManager>.Instance.getCurrentScene();
		Singleton<GuiManager>.Instance.goBackScene();
		_heartButton.gameObject.SetActive(true);
		_bananaButton.gameObject.SetActive(true);
		_heartNoButton.gameObject.SetActive(false);
		_bananaNoButton.gameObject.SetActive(false);
		GuiManager.WindowsName previousScene = Singleton<GuiManager>.Instance.getCurrentScene();
		Singleton<GuiManager>.Instance.goBackScene();
		leaveCurrentMenuTo(previousScene, currentScene);
		if (previousScene == GuiManager.WindowsName.shop)
		{
			initShop();
		}
	}

	/// <summary>
	/// Updates each shop section's count badge from its available items, and logs the shop visit.
	/// </summary>
	public void initShop()
	{
		setShopIndicatorActive(Singleton<ShopManager>.Instance.getItemsAvailableCount(Singleton<ShopManager>.Instance._superPowers), _superPowerCounter, superPowerRedIndicator);
		setShopIndicatorActive(Singleton<ShopManager>.Instance.getItemsAvailableCount(Singleton<ShopManager>.Instance._parachutes), _parachuteCounter, parachuteRedIndicator);
		setShopIndicatorActive(Singleton<ShopManager>.Instance.getItemsAvailableCount(Singleton<ShopManager>.Instance._utilities), _utilityCounter, utilityRedIndicator);
		setShopIndicatorActive(Singleton<ShopManager>.Instance.getItemsAvailableCount(Singleton<ShopManager>.Instance._powerUps), _powerUpCounter, powerUpRedIndicator);
		setShopIndicatorActive(Singleton<ShopManager>.Instance.getItemsAvailableCount(Singleton<ShopManager>.Instance._hats), _hatCounter, hatRedIndicator);
		Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id300_Visit_Shop);
	}

	/// <summary>
	/// Shows the count and the indicator only for a positive count. At zero the label keeps its old
	/// text behind the hidden indicator.
	/// </summary>
	private void setShopIndicatorActive(int count, UILabel text, GameObject indicator)
	{
		if (count > 0)
		{
			text.text = count.ToString();
			indicator.SetActive(true);
		}
		else
		{
			indicator.SetActive(false);
		}
	}

	/// <summary>
	/// Empties the scroll container. Items go back under the last shop they came from and are
	/// hidden; with no such shop recorded, they are destroyed.
	/// </summary>
	private void clearShopScrollList()
	{
		if (Singleton<ShopManager>.Instance.lastShopVisited != null)
		{
			// Iterating from the last child keeps the indices valid while children are reparented.
			for (int i = _scrollContainer.transform.childCount - 1; i >= 0; i--)
			{
				Transform child = _scrollContainer.transform.GetChild(i);
				child.parent = Singleton<ShopManager>.Instance.lastShopVisited.transform;
				child.gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = _scrollContainer.transform.childCount - 1; i >= 0; i--)
			{
				Transform child = _scrollContainer.transform.GetChild(i);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Moves a section's item objects into the scroll container. Each item's widgets get depth %
	/// 100 + 100 × index, so depth 7 in item 2 becomes 207, and each item draws in its own band
	/// above earlier items. lastShopVisited ends as the last item's former parent, which is where
	/// clearShopScrollList returns the items.
	/// </summary>
	private void setShopScrollWithList(Item[] list)
	{
		Singleton<ShopManager>.Instance.scroller.ResetPosition();
		clearShopScrollList();
		for (int i = 0; i < list.Length; i++)
		{
			Item item = list[i];
			Singleton<ShopManager>.Instance.lastShopVisited = item.transform.parent.gameObject;
			item.transform.parent = _scrollContainer.transform;
			item.gameObject.SetActive(true);
			UIWidget[] widgets = item.gameObject.GetComponentsInChildren<UIWidget>(true);
			foreach (UIWidget widget in widgets)
			{
				widget.depth = widget.depth % 100 + 100 * i;
			}
			item.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (!_bars.gameObject.activeInHierarchy)
		{
			_bars.gameObject.SetActive(true);
		}
		// The scroll view is reset both before and after updateItemPosition lays out the items.
		Singleton<ShopManager>.Instance.scroller.ResetPosition();
		Singleton<ShopManager>.Instance.updateItemPosition(list);
		Singleton<ShopManager>.Instance.scroller.ResetPosition();
	}

	/// <summary>
	/// Opens or closes the shop panel while it is active, and closing plays the window sound.
	/// Unless ShopAnimationScript is already set, it arms _openMenuAnimTimer with the intro clip's
	/// length, so Update can run the script when the intro ends.
	/// </summary>
	private void setShopOpen(bool value = true)
	{
		_shopAnimator.enabled = true;
		if (_shopAnimator.gameObject.activeInHierarchy)
		{
			if (!value)
			{
				Singleton<SoundManager>.Instance.playSound(_windowSound, false);
			}
			_shopAnimator.SetBool(MenuOpen, value);
			if (!Singleton<ShopAnimationScript>.Instance.set)
			{
				if (openMenuAnimation == null)
				{
					Debug.LogWarning("missing menu animation clip");
				}
				else
				{
					_openMenuAnimTimer = openMenuAnimation.length;
				}
			}
		}
	}

	private bool getShopOpen()
	{
		return _shopAnimator.gameObject.activeInHierarchy && _shopAnimator.GetBool(MenuOpen);
	}

	private void setShopActive(bool value)
	{
		_shopAnimator.enabled = true;
		if (_shopAnimator.gameObject.activeInHierarchy)
		{
			_shopAnimator.gameObject.SetActive(value);
		}
	}

	private bool getShopActive()
	{
		return _shopAnimator.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Fires the shop animator's OpenClose trigger while the panel is active.
	/// </summary>
	private void triggerShopPauseClose(bool value = true)
	{
		_shopAnimator.enabled = true;
		if (_shopAnimator.gameObject.activeInHierarchy)
		{
			_shopAnimator.SetTrigger("OpenClose");
		}
	}

	/// <summary>
	/// Slides the area background in or out. getCurrentBGScreenAnimator first switches to the blue
	/// or green background.
	/// </summary>
	public void setShopBackgroundVisible(bool visible)
	{
		Animator currentBGScreenAnimator = getCurrentBGScreenAnimator();
		currentBGScreenAnimator.enabled = true;
		if (currentBGScreenAnimator.gameObject.activeInHierarchy)
		{
			currentBGScreenAnimator.SetBool(ScreenInOut, visible);
		}
	}

	/// <summary>
	/// Entry point for every button press by name. Presses are ignored while GuiManager is
	/// animating or an ad view is up. Otherwise the handlers are tried in order and the first to
	/// claim the name ends the search, so a name shared by two screens goes to the earlier handler.
	/// </summary>
	public void onClickGeneric(string buttonName)
	{
		if (Singleton<GuiManager>.Instance.isBeingAnimated() || ChartboostSDK.Chartboost.isAnyViewVisible())
		{
			return;
		}
		if (doActionHUD(buttonName))
		{
			return;
		}
		if (doActionPause(buttonName))
		{
			return;
		}
		if (doActionOnMainMenu(buttonName))
		{
			return;
		}
		if (doActionShopMenu(buttonName))
		{
			return;
		}
		if (doActionOptions(buttonName))
		{
			return;
		}
		if (doActionRebirth(buttonName))
		{
			return;
		}
		if (doActionScoreScreen(buttonName))
		{
			return;
		}
		if (doActionStatsScreen(buttonName))
		{
			return;
		}
	}

	/// <summary>
	/// Stats screen buttons: achievements and the distance leaderboard.
	/// </summary>
	private bool doActionStatsScreen(string option)
	{
		switch (option)
		{
			case "CupButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<BKSocialManager>.Instance.showAchievements();
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id305_Visit_Achievements);
				return true;
			case "CrownButton":
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitButton);
				Singleton<BKSocialManager>.Instance.showLeaderboard(Constants.SERVICE_LEADERBOARD_DISTANCE_ID);
				return true;
			default:
				return false;
		}
	}

	public GameObjectThrower getBananaThrower()
	{
		return _bananaThrower;
	}

	/// <summary>
	/// Sets up the options, HUD and revive popup, then handles the notification choice. A value of
	/// 0 asks the player and stores 2 for yes or 1 for no; 2 starts notifications at once. Finally
	/// the main menu is shown and the stat list collected.
	/// </summary>
	private void Start()
	{
		initOptionsMenu();
		initHUD();
		initNeedGoldenHearts();
		switch (ProfileManager.getData(ProfileData.notificationsOn))
		{
			case 0:
				Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP, "notification_alert", delegate
				{
					ProfileManager.setData(ProfileData.notificationsOn, 2);
					BKNotificationManager.initManager();
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id107_Accept_Notifications);
					ProfileManager.saveData(false);
				}, delegate
				{
					ProfileManager.setData(ProfileData.notificationsOn, 1);
					Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id108_Reject_Notifications);
					ProfileManager.saveData(false);
				});
				break;
			case 2:
				BKNotificationManager.initManager();
				break;
		}
		if (!_mainMenuAnimator.gameObject.activeInHierarchy)
		{
			_mainMenuAnimator.gameObject.SetActive(true);
		}
		setMainMenuVisible();
		_statsParent.GetComponentsInChildren(true, _statList);
	}

	/// <summary>
	/// Sorts stats by title text, then stacks them 52 units apart from y 158, so the fourth (index
	/// 3) sits at y 2.
	/// </summary>
	private void sortStats()
	{
		_statList.Sort((GuiStat i1, GuiStat i2) => i1.titleText.text.CompareTo(i2.titleText.text));
		float startY = 158f;
		float spacingY = -52f;
		for (int i = 0; i < _statList.Count; i++)
		{
			_statList[i].gameObject.transform.localPosition = new Vector3(-11f, startY + spacingY * i, 0f);
		}
	}

	/// <summary>
	/// Frame loop: mission sequence, revive countdown, banana thrower, shop intro timer, then HUD.
	/// </summary>
	private void Update()
	{
		if (_showingMissionResolutionScreen)
		{
			updateMissionScreen();
		}
		if (_rebirthPopupPresent)
		{
			updateRevive();
		}
		if (_bananaThrower)
		{
			_bananaThrower.update();
		}
		// Once the intro time runs out the timer holds at 0, and the check repeats each frame
		// until ShopIntro is past 99% of its length. The script then runs once and the timer is
		// disarmed.
		if (_openMenuAnimTimer >= 0f)
		{
			_openMenuAnimTimer -= Time.unscaledDeltaTime;
			if (_openMenuAnimTimer <= 0f)
			{
				_openMenuAnimTimer = 0f;
				AnimatorStateInfo currentAnimatorStateInfo = _shopAnimator.GetCurrentAnimatorStateInfo(0);
				if (currentAnimatorStateInfo.IsName("ShopIntro") && currentAnimatorStateInfo.normalizedTime > 0.99f)
				{
					Singleton<ShopAnimationScript>.Instance.execute();
					_openMenuAnimTimer = -1f;
				}
			}
		}
		updateHUD();
	}

	/// <summary>
	/// Shows the HUD once per run, on the first physics step after bars are allowed.
	/// </summary>
	private void FixedUpdate()
	{
		if (_canShowBars && _firstTimeShowingHUD && _hudLeftElement)
		{
			setHudVisible(true);
			_firstTimeShowingHUD = false;
		}
	}

	/// <summary>
	/// Pause and focus loss lead to the same forced pause, and regaining focus counts as unpausing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		DoForcedPauseFlow(pauseStatus);
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		DoForcedPauseFlow(!focusStatus);
	}

	/// <summary>
	/// Ignored on the main menu. Leaving the app while playing or waiting to start opens the pause
	/// menu, as the pause button does; other unpaused states only pause the logic. If the game is
	/// already paused during a resume animation, the animator is forced back to pause and the
	/// callback ends. On return, the game unpauses only when play is neither running nor waiting,
	/// so an open pause menu stays.
	/// </summary>
	private void DoForcedPauseFlow(bool pauseStatus)
	{
		if (Singleton<GameLogic>.Instance.isOnMainMenu())
		{
			return;
		}
		wasPaused = Singleton<GameLogic>.Instance.isPaused();
		if (pauseStatus)
		{
			if (!wasPaused)
			{
				if (Singleton<GameLogic>.Instance.isWaitingForStart() || Singleton<GameLogic>.Instance.isGameRunning())
				{
					doActionHUD("HudPauseButton");
				}
				else
				{
					Singleton<GameLogic>.Instance.Pause(pauseStatus);
				}
			}
			else if (Singleton<GuiManager>.Instance.isInPauseCallbackAnimation())
			{
				Singleton<GuiManager>.Instance.getAnimatorFromCallbackAnimation().SetTrigger("ForceBackToPause");
				Singleton<GuiManager>.Instance.forceEndCallbackAnimation();
			}
		}
		else if (wasPaused && !Singleton<GameLogic>.Instance.isWaitingForStart() && !Singleton<GameLogic>.Instance.isGameRunning())
		{
			Singleton<GameLogic>.Instance.Pause(false);
		}
	}

	/// <summary>
	/// Resets the GUI and game for a new run or for the main menu. A full reset zeroes counters and
	/// stats and re-arms the once-per-run flags; a partial reset keeps bars allowed. Popups close,
	/// GameLogic restarts and the HUD resets, and the scene stack is cleared before moving to the
	/// HUD or to no window.
	/// </summary>
	public void restartGame(bool startPlaying, bool fullreset = true)
	{
		_rebirthPopupPresent = false;
		wasPaused = false;
		if (fullreset)
		{
			updateMeters(0);
			updateScore(0);
			_firstTimeShowingHUD = true;
			_canShowBars = false;
			_oneTimePerRun = true;
			GameStats.reset();
		}
		else
		{
			_canShowBars = true;
		}
		_popupMissions.gameObject.SetActive(false);
		_rebirthAnimator.gameObject.SetActive(false);
		_popupMissionsAnimator.gameObject.SetActive(false);
		Singleton<GameLogic>.Instance.restart(startPlaying, fullreset);
		initHUD(fullreset);
		if (fullreset)
		{
			_tackleProgressBar.value = 0f;
			_tackleProgressBarRed.value = 0f;
			_tackleReady.SetActive(false);
		}
		if (startPlaying)
		{
			setHudVisible(true);
		}
		// Main music plays only when bars are allowed, which after this point means a partial
		// restart.
		if (_canShowBars)
		{
			Singleton<MusicManager>.Instance.playMainLoop();
		}
		Singleton<GuiManager>.Instance.reset();
		if (startPlaying)
		{
			leaveCurrentMenuTo(GuiManager.WindowsName.HUD);
		}
		else
		{
			leaveCurrentMenuTo(GuiManager.WindowsName.NONE);
		}
	}

	/// <summary>
	/// Callback after the pause close animation. It unpauses, shows the HUD, hides the GUI panel,
	/// and resumes game music when bars are allowed.
	/// </summary>
	private void resumeGame()
	{
		Singleton<GameLogic>.Instance.Pause(false);
		setHudVisible(true);
		hideGUIObjects();
		if (_canShowBars)
		{
			Singleton<MusicManager>.Instance.resumeGameMusic();
		}
	}

	public void hideGUIObjects()
	{
		_guiPanel.SetActive(false);
	}

	public void showGUIObjects()
	{
		_guiPanel.SetActive(true);
	}

	/// <summary>
	/// Registers the window with GuiManager, then rebuilds the visible content for the new current
	/// scene.
	/// </summary>
	public void showWindow(GuiManager.WindowsName window)
	{
		Singleton<GuiManager>.Instance.gotoScene(window);
		showCurrentMenu();
	}

	public void leaveCurrentMenuTo(GuiManager.WindowsName window)
	{
		leaveCurrentMenuTo(window, Singleton<GuiManager>.Instance.getCurrentScene());
	}

	/// <summary>
	/// Moves to a window in one of three ways, with NONE meaning the main menu. If the main menu is
	/// visible, it is hidden, and after its idle state either the HUD or the shop panel with the
	/// window is shown. If the shop is open, it is closed first, and after ShopIdle the main menu,
	/// the HUD or the next window follows. Otherwise the change is immediate.
	/// </summary>
	public void leaveCurrentMenuTo(GuiManager.WindowsName window, GuiManager.WindowsName from)
	{
		if (getMainMenuVisible())
		{
			setMainMenuVisible(false);
			Singleton<GuiManager>.Instance.callbackAfterAnimation(delegate
			{
				if (window == GuiManager.WindowsName.HUD)
				{
					Singleton<GuiManager>.Instance.gotoScene(GuiManager.WindowsName.HUD);
					setHudVisible(true);
				}
				else
				{
					setShopOpen();
					Singleton<SoundManager>.Instance.playSound(_windowSound, false);
					showWindow(window);
				}
				setMainMenuActive(false);
				animateUpperButtons();
			}, _mainMenuAnimator, "Base Layer.MainMenuIdle");
		}
		else if (getShopOpen())
		{
			setShopOpen(false);
			// Upper buttons update before the shop closes when returning to the main menu, and
			// after it closes otherwise.
			if (window == GuiManager.WindowsName.NONE)
			{
				animateUpperButtons();
			}
			Singleton<GuiManager>.Instance.callbackAfterAnimation(delegate
			{
				if (window == GuiManager.WindowsName.NONE)
				{
					setMainMenuActive(true);
					setMainMenuOpen(false);
					setMainMenuVisible();
				}
				else if (window == GuiManager.WindowsName.HUD)
				{
					animateUpperButtons();
				}
				else
				{
					showWindow(window);
					animateUpperButtons();
					setShopOpen();
				}
			}, _shopAnimator, "Base Layer.ShopIdle");
		}
		else
		{
			if (window == GuiManager.WindowsName.NONE)
			{
				setMainMenuActive(true);
				setMainMenuOpen(false);
				setMainMenuVisible();
			}
			else
			{
				showWindow(window);
				setShopOpen();
				Singleton<SoundManager>.Instance.playSound(_windowSound, false);
			}
			animateUpperButtons();
		}
	}

	/// <summary>
	/// Hides every window part, then shows the parts for the current scene and runs its setup.
	/// Missions and mission resolution share one layout.
	/// </summary>
	private void showCurrentMenu()
	{
		GuiManager.WindowsName currentScene = Singleton<GuiManager>.Instance.getCurrentScene();
		if (_shopMain.activeInHierarchy)
		{
			_shopMain.SetActive(false);
		}
		if (_options.activeInHierarchy)
		{
			_options.SetActive(false);
		}
		if (_stats.activeInHierarchy)
		{
			_stats.SetActive(false);
		}
		if (_bars.activeInHierarchy)
		{
			_bars.SetActive(false);
		}
		if (_credits.activeInHierarchy)
		{
			_credits.SetActive(false);
		}
		if (_missions.activeInHierarchy)
		{
			_missions.SetActive(false);
		}
		if (_pauseScreen.activeInHierarchy)
		{
			_pauseScreen.SetActive(false);
		}
		if (_scoreScreen.activeInHierarchy)
		{
			_scoreScreen.SetActive(false);
		}
		if (_titleSmall.activeInHierarchy)
		{
			_titleSmall.SetActive(false);
		}
		if (_titleLarge.activeInHierarchy)
		{
			_titleLarge.SetActive(false);
		}
		if (_titleGameOver.activeInHierarchy)
		{
			_titleGameOver.SetActive(false);
		}
		if (_metersText.gameObject.activeInHierarchy)
		{
			_metersText.gameObject.SetActive(false);
		}
		switch (currentScene)
		{
			case GuiManager.WindowsName.score:
				_titleGameOver.SetActive(true);
				initScoreScreen();
				break;
			case GuiManager.WindowsName.credits:
				_creditsTween.resetToBeginning();
				// The credits scroll restarts from y -185 each time it opens.
				_creditsTween.from.y = -185f;
				_credits.gameObject.SetActive(true);
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("ctCreditsCredits");
				break;
			case GuiManager.WindowsName.pause:
				initPauseScene();
				_titleLarge.SetActive(true);
				_pauseScreen.gameObject.SetActive(true);
				_titleLargeText.text = Localization.Get("ctCurrentmissionPause");
				break;
			case GuiManager.WindowsName.shop:
				_shopMain.gameObject.SetActive(true);
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("ctStoreStore");
				break;
			case GuiManager.WindowsName.super:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnMegaBoost");
				setShopScrollWithList(Singleton<ShopManager>.Instance._superPowers);
				break;
			case GuiManager.WindowsName.heart:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnGoldenHearts");
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id330_Visit_MoreGoldenHearts);
				setShopScrollWithList(Singleton<ShopManager>.Instance._heartBundles);
				break;
			case GuiManager.WindowsName.banana:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnMorebananasStore");
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id320_Visit_MoreBananas);
				setShopScrollWithList(Singleton<ShopManager>.Instance._bananaBundles);
				break;
			case GuiManager.WindowsName.hat:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnHatStore");
				setShopScrollWithList(Singleton<ShopManager>.Instance._hats);
				break;
			case GuiManager.WindowsName.power:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnPowerupsStore");
				setShopScrollWithList(Singleton<ShopManager>.Instance._powerUps);
				break;
			case GuiManager.WindowsName.utilities:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnUtilitiesStore");
				setShopScrollWithList(Singleton<ShopManager>.Instance._utilities);
				break;
			case GuiManager.WindowsName.parachutes:
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("btnParachuteStore");
				setShopScrollWithList(Singleton<ShopManager>.Instance._parachutes);
				break;
			case GuiManager.WindowsName.options:
				_giftButton.gameObject.SetActive(false);
				_options.gameObject.SetActive(true);
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("ctOptionsOptions");
				break;
			case GuiManager.WindowsName.stats:
				// Counts derived from owned items are written to the profile before the stats
				// window shows.
				GameStats.setToProfile(GameStats.countObjectives(), ProfileData.completedObjectivesCount);
				GameStats.setToProfile(GameStats.countHatsBought(), ProfileData.hatsBought);
				GameStats.setToProfile(GameStats.countParachutesBought(), ProfileData.capesBought);
				_stats.gameObject.SetActive(true);
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("ctStatsStats");
				statScroll.ResetPosition();
				break;
			case GuiManager.WindowsName.missions:
			case GuiManager.WindowsName.missionsResolution:
				_missions.gameObject.SetActive(true);
				initMissionScene();
				_titleSmall.SetActive(true);
				_titleSmallText.text = Localization.Get("ctObjectivesObjectives");
				break;
		}
	}

	/// <summary>
	/// Shows the blue background in beach, cave and underwater areas and the green one elsewhere.
	/// The same animator is returned in both cases.
	/// </summary>
	public Animator getCurrentBGScreenAnimator()
	{
		Animator result = _screenAnimator;
		if (Singleton<GameLogic>.Instance.currentAreaType == eArea.BEACH || Singleton<GameLogic>.Instance.currentAreaType == eArea.CAVE || Singleton<GameLogic>.Instance.currentAreaType == eArea.UNDERWATER)
		{
			_blueBGScreen.gameObject.SetActive(true);
			_greenBGScreen.gameObject.SetActive(false);
		}
		else
		{
			_blueBGScreen.gameObject.SetActive(false);
			_greenBGScreen.gameObject.SetActive(true);
		}
		return result;
	}

	/// <summary>
	/// Data for a promotional offer: its image, texts, the super power it sells, and a banana bonus
	/// label.
	/// </summary>
	public class Promotion
	{
		public string _imageURL;

		public string _title;

		public string _imageTitle;

		public string _imageDesc;

		public SuperPower _itemToBuy;

		public string _bananaPlus = "+1000";

		public Promotion(string url, string title, string imageTitle, string imageDesc, SuperPower itemToBuy)
		{
			_imageURL = url;
			_title = title;
			_imageTitle = imageTitle;
			_imageDesc = imageDesc;
			_itemToBuy = itemToBuy;
		}
	}

	/// <summary>
	/// Actions for doClickAction, of which only MAIN_MENU has a handler.
	/// </summary>
	public enum GUIAction
	{
		MAIN_MENU,
		MAX
	}
}
