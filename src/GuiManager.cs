/*
 * Keeps a stack of open windows, runs a callback once a menu animation reaches a given state, and
 * maps the back key to an action each frame. gotoScene pushes a window, goBackScene pops one, and
 * getCurrentScene returns the top window, or NONE when the stack is empty. callbackAfterAnimation
 * stores one pending callback with its Animator and state name. Update fires that callback when
 * layer 0 enters the state, or when a five-second fail-safe in unscaled time runs out. While a
 * callback is pending, isBeingAnimated is true and the back key does nothing outside popups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Manages all the Guis related stuff, which scene (screen) is on screen at a time,
// But also manages non-Gui stuff related to the game logic,
// mostly when to start/stop the game, sync data with profile, etc...
public class GuiManager : Singleton<GuiManager>
{
	public enum WindowsName
	{
		NONE,
		HUD,
		shop,
		missions,
		stats,
		options,
		super,
		missionsResolution,
		score,
		rebirth,
		notEnoughHearts,
		pause,
		parachutes,
		utilities,
		power,
		hat,
		banana,
		heart,
		credits,
	}

	public delegate void CallbackType();

	/// <summary>
	/// Seconds of unscaled time after which a pending callback fires even if the animator never
	/// reaches the awaited state.
	/// </summary>
	private const float callbackAfterAnimationFailSafeTime = 5f;

	private Stack<WindowsName> _sceneStack = new Stack<WindowsName>();
	protected CallbackType callbackFct;
	private Animator _currentAnimator;
	private string _animationState;
	private bool _menusBeingAnimated;

	private string _sFPS = string.Empty;
	private bool _fpsCounter = false; //para activarlo
	private int _nbDecimal = 1;
	private float _frequency = 0.5F; // The update frequency of the fps
	private float _accum = 0; // FPS accumulated over the interval
	private int _frames = 0; // Frames drawn over the interval
	public UILabel _fpslabel;

	public Camera guiCamera;

	bool _callbackFromPause = false;

	private float callbackAfterAnimationFailSafeTimer;

	private static EventDelegate.Callback dh;

	void Start ()
	{
		if (_fpsCounter)
			StartCoroutine (FPS ());
		else
			_fpslabel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Every _frequency seconds, averages the per-frame rates Update accumulated into _sFPS, then
	/// resets both sums. For example, 30 frames that each added 60 give "60.0" with one decimal.
	/// </summary>
	IEnumerator FPS ()
	{
		while (true) {
			
			float fps = _accum / _frames;
			_sFPS = fps.ToString ("f" + Mathf.Clamp (_nbDecimal, 0, 10));
			_accum = 0;
			_frames = 0;
			
			yield return new WaitForSeconds(_frequency);
		}
	}

	public int getScenesCount()
	{
		return _sceneStack.Count; 
	}

	public bool isBeingAnimated()
	{
		return _menusBeingAnimated;
	}    

	public void gotoScene(WindowsName newScene)
	{
		_sceneStack.Push(newScene);
	}

	public void goBackScene()
	{
		if(_sceneStack.Count > 0)
			_sceneStack.Pop();
	}

	public void reset()
	{
		_sceneStack.Clear();
	}

	public WindowsName getCurrentScene()
	{
		if (_sceneStack.Count > 0)
			return _sceneStack.Peek();
		else
			return WindowsName.NONE;
	}


	/// <summary>
	/// Only one callback can be pending: a second call replaces the first callback, animator and
	/// state, and restarts the fail-safe at 5 seconds.
	/// </summary>
	public void callbackAfterAnimation(CallbackType callback, Animator animator, string state, bool isPause = false)
	{
		callbackFct = callback;
		_currentAnimator = animator;
		_animationState = state;
		_callbackFromPause = isPause;
		_menusBeingAnimated = true;
		callbackAfterAnimationFailSafeTimer = GuiManager.callbackAfterAnimationFailSafeTime;
	}

	void Update()
	{
		if (_currentAnimator)
		{
			// Unscaled time keeps the fail-safe counting even while the game is paused with a time
			// scale of zero.
			callbackAfterAnimationFailSafeTimer -= Time.unscaledDeltaTime;
			AnimatorStateInfo stateInfo = _currentAnimator.GetCurrentAnimatorStateInfo(0);//We take de layer 0
			if (stateInfo.IsName(_animationState) || callbackAfterAnimationFailSafeTimer < 0f)
			{
				if (callbackFct != null)
				{
					// Cleared first, so a transition the callback starts keeps its own callback.
					CallbackType callback = callbackFct;
					callbackFct = null;
					_currentAnimator = null;
					_menusBeingAnimated = false;
					_callbackFromPause = false;
					callback();
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Open popups get the back key first. Only yes/no, continue and text-button yes/no
            // popups close; other popup types absorb the key.
            if (Singleton<Popup>.Instance.isPopupActive())
			{
                switch (Singleton<Popup>.Instance.getCurrentType())
				{
                    case Popup.PopupType.YES_NO_POPUP:
                    case Popup.PopupType.CONTINUE_POPUP:
                    case Popup.PopupType.TEXT_BUTTON_YES_NO_POPUP:
                        Singleton<Popup>.Instance.closePopup();
                        break;
                    default:
					break;
				}
			}
			else
			{
    			// A true result means the ad layer handled the key. The return then skips the rest
    			// of Update for this frame, FPS sampling included.
    			if(HeyzapAds.onBackPressed())
    			{
    			    return; //Heyzap has taken over the back press
    			}
                // The first match wins: an on-screen back button, pause or resume of a running
                // game, a quit prompt on the main menu, and last a restart from the score window.
                if (!_menusBeingAnimated)
				{
                    if (Singleton<GuiFunctionality>.Instance._showingBackButton)
					{
                        Singleton<GuiFunctionality>.Instance.backButtonPressed();
                    }
                    else if (Singleton<GameLogic>.Instance.isGameRunning()) //It could be running but stoped because the game has ended
					{
                        if (Singleton<GameLogic>.Instance.isPaused())
						{
                            Singleton<GuiFunctionality>.Instance.resumeButtonPressed();
						}
						else
						{
                            Singleton<GuiFunctionality>.Instance.pauseGame();
						}
					}
                    else if (Singleton<GameLogic>.Instance.isOnMainMenu())
					{
                        Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP, "closeGameMessage", delegate() { Application.Quit(); }, null, null);
                    }
                    else
					{
                        var windowsName = getCurrentScene();
                        switch (windowsName)
						{
                            // From the score window, back restarts the game and restores the back
                            // button, the stash, the social elements and the current missions.
                            case WindowsName.score:
                                Singleton<GuiFunctionality>.Instance.restartGame(false, true);
								Singleton<GuiFunctionality>.Instance._backButtonAnimator.gameObject.SetActive(true);
								Singleton<GuiFunctionality>.Instance._stashAnimator.gameObject.SetActive(true);
								Singleton<BKSocialManager>.Instance.resetSocialElements();
								MissionManager.resetCurrentMissions();
                            break;
                            default:
							break;
						}
					}
				}
			}
		}
		
		if(_fpsCounter)
		{
			_accum += Time.timeScale / Globals.customDt;
			++_frames;
		}
		
		// Show FPS if possible
		if (_fpsCounter && _fpslabel != null)
			_fpslabel.text = _sFPS + " FPS";
	}

	public bool isInPauseCallbackAnimation()
	{
		return _currentAnimator != null && _callbackFromPause == true;
	}

	public Animator getAnimatorFromCallbackAnimation()
	{
		return _currentAnimator;
	}

	/// <summary>
	/// Drops a pending callback without running it. _callbackFromPause is left as it is, but
	/// isInPauseCallbackAnimation still turns false because the animator is cleared.
	/// </summary>
	public void forceEndCallbackAnimation()
	{
		callbackFct = null;
		_currentAnimator = null;
		_menusBeingAnimated = false;
	}
}
