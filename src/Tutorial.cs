/*
 * Runs the tutorial as a chain of steps. Each step is a handler on GameLogic.onGameUpdate that
 * removes itself and adds the next, usually after a short delay held in _moveToNextTutorial. The
 * steps run in this order: three jumps, a second jump, a fast fall, three glides, filling the
 * power bar to 0.8, a dash, filling the bar, a power dash into a rock, and a farewell. While they
 * run, SceneManager's own update is off and updateTutorialScenes fills the view with tutorial
 * scenes. resetTutorial removes every handler, so the tutorial can restart from any step, and
 * finishing sets tutorialEnabled to 1.
 */
using System.Collections.Generic;
using UnityEngine;


public class Tutorial : MonoBehaviour
{
    public GameObject guiJump1;
    public GameObject guiJump2;
    public GameObject guiSwipeDown;
    public GameObject guiHold;
    public GameObject guiSwipeRight;
    public GameObject guiPowerDash;
    public GameObject guiGoodLuck;
    public GameObject guiCollect;

    public GameObject[] guiJumpTick;
    public GameObject[] guiGlideTick;

    public AudioClip _checkSound;
    /// <summary>
    /// Countdown in seconds before the current step moves on. Zero means no countdown is running,
    /// and step handlers only count it down while it is above zero.
    /// </summary>
    private float _moveToNextTutorial = 0;
    /// <summary>
    /// The object that deactivateObject hides when a fade-out tween finishes.
    /// </summary>
    GameObject _currentTweenObj;

    /// <summary>
    /// Tutorial scenes keyed by their difficulty value. Keys are read in sequence from 0 upward.
    /// </summary>
    private Dictionary<int, GameObject> _tutorialScenes = new Dictionary<int, GameObject>();

    private MoveController _moveController;

    /// <summary>
    /// Key into _tutorialScenes; advanceTutorial raises it by two for each step.
    /// </summary>
    private int _currentTutorialLevel = 0;
    /// <summary>
    /// Counter for the current step's ticks. It indexes the three-element tick arrays, and a step
    /// stops counting at 3.
    /// </summary>
    private int _tutorialAux = 0;

    /// <summary>
    /// x where the current step's scene was placed. Each step shows its prompt once the player
    /// passes this point.
    /// </summary>
    private float _scenePos;

    private GameObject _currentTutorialScene;

    private float _timerGliding;
    /// <summary>
    /// Delay before a new control is given to the move controller after its prompt appears.
    /// </summary>
    private float _addControlNextSeconds;

    #region Unity callbacks
    void OnEnable()
    {
        GameLogic.onStartRunning += tutorialStart;
        GameLogic.onGameReset += resetTutorial;
    }

    void OnDisable()
    {
        GameLogic.onStartRunning -= tutorialStart;
        GameLogic.onGameReset -= resetTutorial;
    }

    /// <summary>
    /// Requires an object named scenes whose children all carry BKScene. Two tutorial scenes with
    /// the same difficulty leave only the later one.
    /// </summary>
    void Awake()
    {
        GameObject scenesContainer = GameObject.Find("scenes");
        foreach (Transform child in scenesContainer.transform)
        {
            BKScene scene = child.gameObject.GetComponent<BKScene>();
            if (scene.category == BKSceneCategory.TUTORIAL)
            {
                _tutorialScenes[scene.difficulty] = scene.gameObject;
            }
        }
    }
    #endregion

    #region Tutorial methods
    /// <summary>
    /// The bool argument is not used. Key 0 must exist in _tutorialScenes, or reading it throws.
    /// </summary>
    void resetTutorial(bool reset = true)
    {
        _currentTutorialLevel = 0;
        _tutorialAux = 0;
        _currentTutorialScene = _tutorialScenes[0];
        _moveToNextTutorial = 0;
        _addControlNextSeconds = 0;

        guiJump1.SetActive(false);
        guiJump2.SetActive(false);
        guiSwipeDown.SetActive(false);
        guiHold.SetActive(false);
        guiSwipeRight.SetActive(false);
        guiPowerDash.SetActive(false);
        guiGoodLuck.SetActive(false);
        guiCollect.SetActive(false);

        guiJumpTick[0].SetActive(false);
        guiJumpTick[1].SetActive(false);
        guiJumpTick[2].SetActive(false);
        guiGlideTick[0].SetActive(false);
        guiGlideTick[1].SetActive(false);
        guiGlideTick[2].SetActive(false);

        Singleton<BananaWave>.Instance.setTutorial(false);

        // Unregister tutorial update methods
        GameLogic.onGameUpdate -= updateTutorialScenes;
        GameLogic.onGameUpdate -= updateJumpLogo;
        GameLogic.onGameUpdate -= updateJumpLogo2;
        GameLogic.onGameUpdate -= updateSwipeDownLogo;
        GameLogic.onGameUpdate -= updateGlideLogo;
        GameLogic.onGameUpdate -= updateCollectBananas;
        GameLogic.onGameUpdate -= updateCollectBananas2;
        GameLogic.onGameUpdate -= finishTutorial;
        GameLogic.onGameUpdate -= updateDash;
        GameLogic.onGameUpdate -= updateDashForRock;

        // Unregister the handlers the steps add
        MoveController.onStartJump -= countJumps;
        MoveController.onStartFastFall -= triggeredFastFall;
        MoveController.onEndGlide -= resetGlideInfo;
        MoveController.onEndTackle -= onDashFinished;
        MoveController.onStartDash -= unpause;
        MoveController.onEndTackle -= onDestroyRock;

        GameStats.updateStats = true;
    }

    /// <summary>
    /// Skipped once the profile flag is 1, which finishTutorial sets. resetTutorial runs first to
    /// clear anything left from an earlier run.
    /// </summary>
    void tutorialStart()
    {
        int result = ProfileManager.getData(ProfileData.tutorialEnabled);
        if (result == 1)
            return;

        resetTutorial(true);
        Singleton<SceneManager>.Instance.disableUpdate();

        _moveController = Singleton<GameLogic>.Instance.mainChar.getMoveController();
        // The player starts with jump only; later steps add fast fall, glide and dash.
        MoveController.onInput(false);
        _moveController.addJumpInput();

        GameLogic.onGameUpdate += updateTutorialScenes;
        GameLogic.onGameUpdate += updateJumpLogo;

        Singleton<BananaWave>.Instance.stopWave();
        Singleton<BananaWave>.Instance.setTutorial(true);
        Singleton<GuiFunctionality>.Instance.hideHudnotPause();

        // Stats are not recorded during the tutorial; resetTutorial turns them back on.
        GameStats.updateStats = false;
        Singleton<ObjectManager>.Instance._bestDistanceSign.SetActive(false);
        Singleton<BananaWave>.Instance.resetWave(false);
        Singleton<BananaWave>.Instance.startWave();
    }

    /// <summary>
    /// Walks the active scenes from last to first, so removing one does not skip the next. A scene
    /// whose right end, posX + maxX − minX, is left of the camera is removed. For example, posX 10,
    /// minX 0 and maxX 20 give an end of 30, which is removed when the camera's left edge is 32.
    /// The furthest end still on screen is tracked, and copies of the current scene are appended
    /// until the right edge is covered.
    /// </summary>
    void updateTutorialScenes()
    {
        float cameraLeft = Singleton<BKCamera>.Instance.cameraLeft;
        float highX = cameraLeft;
        for (int i = (Singleton<SceneManager>.Instance.activeSceneList.Count - 1); i >= 0; --i)
        {
            BKScene scene = Singleton<SceneManager>.Instance.activeSceneList[i].GetComponent<BKScene>();
            float posX = scene.transform.position.x;
            float minX = scene.minX;
            float maxX = scene.maxX;

            float newPosition = posX + maxX - minX;
            if (newPosition < cameraLeft)
            {
                Singleton<SceneManager>.Instance.removeScene(scene);
            }
            else if (newPosition > highX)
            {
                highX = newPosition;
            }
        }

        float cameraRight = Singleton<BKCamera>.Instance.cameraRight;
        while (highX < cameraRight)
        {
            // The loop ends only when addScene moves highX past cameraRight through the ref
            // parameter.
            Singleton<SceneManager>.Instance.addScene(_currentTutorialScene, ref highX, true);
        }

        // The speed is forced every frame, so the tutorial always runs at the initial speed.
        _moveController.setDesiredVelocity(Constants.INITIAL_VELOCITY);
    }

    /// <summary>
    /// Uses two keys per step. The first is the step's own scene, placed once after lastSceneX,
    /// with its position kept in _scenePos. The second becomes the repeating filler. Starting from
    /// level 0, this places scene 1 and sets the filler to 2; the next step places 3 and uses 4.
    /// </summary>
    void advanceTutorial()
    {
        _tutorialAux = 0;
        _moveToNextTutorial = 0;
        _addControlNextSeconds = 0;
        _currentTutorialScene = _tutorialScenes[++_currentTutorialLevel];

        _scenePos = Singleton<SceneManager>.Instance.lastSceneX;
        Singleton<SceneManager>.Instance.addScene(_currentTutorialScene, ref _scenePos, true);
        _currentTutorialScene = _tutorialScenes[++_currentTutorialLevel];
    }

    void fadeIn(GameObject go)
    {
        go.SetActive(true);
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween)
        {
            // deactivateObject acts only on _currentTweenObj, which fadeIn never sets.
            tween.onFinished.Add(new EventDelegate(deactivateObject));
            tween.PlayForward();
        }
    }

    void deactivateObject()
    {
        if (_currentTweenObj != null)
        {
            _currentTweenObj.SetActive(false);
            _currentTweenObj = null;
        }
    }

    /// <summary>
    /// An object with no TweenAlpha is hidden at once; otherwise it fades backward and is hidden
    /// when the tween ends.
    /// </summary>
    void fadeOut(GameObject go)
    {
        if (go == null)
            return;

        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween)
        {
            _currentTweenObj = go;
            tween.onFinished.Add(new EventDelegate(deactivateObject));
            tween.PlayReverse();
        }
        else
        {
            go.SetActive(false);
        }
    }

    // First Jump Tutorial
    void updateJumpLogo()
    {
        // The first prompt waits until the player passes x 5, and jump counting starts at the same
        // time.
        if (!guiJump1.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > 5)
            {
                fadeIn(guiJump1);

                MoveController.onStartJump += countJumps;
            }
        }

        if (_moveToNextTutorial > 0)
        {
            _moveToNextTutorial -= Globals.customDt;
            if (_moveToNextTutorial <= 0)
            {
                // Each step removes itself before adding the next, so only one step handler runs
                // per frame.
                GameLogic.onGameUpdate -= updateJumpLogo;

                _moveToNextTutorial = 0;
                fadeOut(guiJump1);
                advanceTutorial();

                GameLogic.onGameUpdate += updateJumpLogo2;
            }
        }
    }

    /// <summary>
    /// Called on each jump start. Unsubscribing at 3 keeps the index inside guiJumpTick.
    /// </summary>
    void countJumps()
    {
        guiJumpTick[_tutorialAux].SetActive(true);
        ++_tutorialAux;

        Singleton<SoundManager>.Instance.playSound(_checkSound, false);

        if (_tutorialAux >= 3)
        {
            MoveController.onStartJump -= countJumps;
            _moveToNextTutorial = 0.3f;
        }
    }

    // Second Jump Tutorial
    void updateJumpLogo2()
    {
        if (!guiJump2.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
            {
                fadeIn(guiJump2);
            }
        }

        // This step counts no input. Whenever no countdown is running and the player's y is above
        // −0.1, it starts a 1.6 s countdown, even before the prompt is shown.
        if (_moveToNextTutorial > 0)
        {
            _moveToNextTutorial -= Globals.customDt;
            if (_moveToNextTutorial <= 0)
            {
                GameLogic.onGameUpdate -= updateJumpLogo2;

                _moveToNextTutorial = 0;
                fadeOut(guiJump2);
                advanceTutorial();

                GameLogic.onGameUpdate += updateSwipeDownLogo;
            }
        }
        else if (Singleton<GameLogic>.Instance.mainCharTransform.position.y > -0.1f)
        {
            _moveToNextTutorial = 1.6f;
        }
    }

    // Fast Fall Tutorial
    void updateSwipeDownLogo()
    {
        if (!guiSwipeDown.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
            {
                fadeIn(guiSwipeDown);

                MoveController.onStartFastFall += triggeredFastFall;
                // Fast fall is granted 0.3 s after the prompt appears.
                _addControlNextSeconds = 0.3f;
            }
        }

        if (_addControlNextSeconds > 0)
        {
            _addControlNextSeconds -= Globals.customDt;
            if (_addControlNextSeconds <= 0)
            {
                _addControlNextSeconds = 0;
                _moveController.addFastFall();
            }
        }

        if (_moveToNextTutorial > 0)
        {
            _moveToNextTutorial -= Globals.customDt;
            if (_moveToNextTutorial <= 0)
            {
                GameLogic.onGameUpdate -= updateSwipeDownLogo;

                _moveToNextTutorial = 0;
                fadeOut(guiSwipeDown);
                advanceTutorial();

                GameLogic.onGameUpdate += updateGlideLogo;
            }
        }
    }

    void triggeredFastFall()
    {
        // Only the first fast fall counts; it sets a 1.1 s delay before the next step.
        MoveController.onStartFastFall -= triggeredFastFall;
        _moveToNextTutorial = 1.1f;
    }

    // Glide Tutorial
    void resetGlideInfo()
    {
        // Called when a glide ends, so ticks only come from 0.4 s of unbroken gliding.
        _timerGliding = 0.0f;
    }

    void updateGlideLogo()
    {
        if (!guiHold.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
            {
                fadeIn(guiHold);
                // Glide is granted as soon as the prompt appears, with no delay.
                _moveController.addGlide();

                MoveController.onEndGlide += resetGlideInfo;
            }
        }

        if (_moveToNextTutorial > 0)
        {
            _moveToNextTutorial -= Globals.customDt;
            if (_moveToNextTutorial <= 0)
            {
                GameLogic.onGameUpdate -= updateGlideLogo;

                _moveToNextTutorial = 0;
                fadeOut(guiHold);
                // The power bar is cleared here so the collect step starts from empty.
                Singleton<GuiFunctionality>.Instance._tackleProgressBar.value = 0;
                Singleton<GuiFunctionality>.Instance._tackleReady.SetActive(false);
                advanceTutorial();
                GameLogic.onGameUpdate += updateCollectBananas;
            }
        }
        else if (_moveController.isGliding())
        {
            // The timer resets at each tick, so a long glide earns several ticks: a 0.9 s glide
            // ticks at 0.4 and 0.8 s.
            _timerGliding += Globals.customDt;
            if (_timerGliding >= 0.4f)
            {
                resetGlideInfo();
                guiGlideTick[_tutorialAux].SetActive(true);
                ++_tutorialAux;

                Singleton<SoundManager>.Instance.playSound(_checkSound, false);

                if (_tutorialAux >= 3)
                {
                    MoveController.onEndGlide -= resetGlideInfo;
                    _moveToNextTutorial = 0.3f;
                }
            }
        }
    }

    // Tackle Tutorial
    void updateCollectBananas()
    {
        if (!guiCollect.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
            {
                fadeIn(guiCollect);
                Singleton<GuiFunctionality>.Instance.showHudPowerbarOnly();
                Singleton<GuiFunctionality>.Instance._tackleProgressBar.value = 0;
                Singleton<GuiFunctionality>.Instance._tackleReady.SetActive(false);
                // Returning here pushes the bar check to the next frame. The step advances with no
                // delay once the bar reaches 0.8.
                return;
            }
        }

        if (Singleton<GuiFunctionality>.Instance._tackleProgressBar.value >= 0.8f)
        {
            GameLogic.onGameUpdate -= updateCollectBananas;
            fadeOut(guiCollect);
            advanceTutorial();
            GameLogic.onGameUpdate += updateDash;
        }
    }

    void updateDash()
    {
        if (!guiSwipeRight.activeSelf)
        {
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
            {
                fadeIn(guiSwipeRight);

                MoveController.onEndTackle += onDashFinished;

                // While the dash prompt is up, the banana wave gets a temporary acceleration of
                // 0.4.
                Singleton<BananaWave>.Instance.temporalVelocityAcceleration(0.4f);

                _addControlNextSeconds = 0.3f;
            }
        }

        if (_addControlNextSeconds > 0)
        {
            _addControlNextSeconds -= Globals.customDt;
            if (_addControlNextSeconds <= 0)
            {
                _addControlNextSeconds = 0;
                _moveController.addDash();
            }
        }

        if (_moveToNextTutorial > 0)
        {
            _moveToNextTutorial -= Globals.customDt;
            if (_moveToNextTutorial <= 0)
            {
                GameLogic.onGameUpdate -= updateDash;

                fadeOut(guiSwipeRight);

                _moveToNextTutorial = 0;
                advanceTutorial();
                // Dash is taken away again until the rock step grants it.
                _moveController.removeDash();

                GameLogic.onGameUpdate += updateCollectBananas2;
            }
        }
    }

    void onDashFinished()
    {
        MoveController.onEndTackle -= onDashFinished;
        // Ending a dash starts a 0.8 s delay before the dash control is removed and the step moves
        // on.
        _moveToNextTutorial = 0.8f;
    }

    void updateCollectBananas2()
    {
        // Calls no advanceTutorial, so the rock step measures from the same _scenePos.
        if (Singleton<GuiFunctionality>.Instance._tackleProgressBar.value >= 1.0f)
        {
            GameLogic.onGameUpdate -= updateCollectBananas2;
            GameLogic.onGameUpdate += updateDashForRock;
        }
    }

    void updateDashForRock()
    {
        if (!guiPowerDash.activeSelf)
        {
            // Once the player is 2.5 past the scene start, movement and the wave stop. The handler
            // removes itself right away, and the rest runs through events: starting a dash calls
            // unpause, and ending the tackle calls onDestroyRock.
            if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > (_scenePos + 2.5f))
            {
                 _moveController.stopPlayerMovement();

                Singleton<BananaWave>.Instance.stopWave();
                Singleton<GuiFunctionality>.Instance.hidePauseButton();
                fadeIn(guiPowerDash);

                _moveController.addDash();
                GameLogic.onGameUpdate -= updateDashForRock;

                MoveController.onStartDash += unpause;
                MoveController.onEndTackle += onDestroyRock;
            }
        }
    }

    void unpause()
    {
        _moveController.startPlayerMovement();
        Singleton<BananaWave>.Instance.startWave();
        MoveController.onStartDash -= unpause;
        // Tutorial scene generation ends here, and off-screen tutorial scenes are cleared.
        GameLogic.onGameUpdate -= updateTutorialScenes;
        Singleton<SceneManager>.Instance.clearOffscreenScenes(true);

    }

    void onDestroyRock()
    {
        guiPowerDash.SetActive(false);
        fadeIn(guiGoodLuck);

        MoveController.onEndTackle -= onDestroyRock;
        GameLogic.onGameUpdate += finishTutorial;
        // The farewell stays until the player is 15 units past the point where the rock was
        // destroyed.
        _scenePos = Singleton<GameLogic>.Instance.mainCharTransform.position.x + 15;

        // SceneManager takes scene generation back from the tutorial.
        Singleton<SceneManager>.Instance.enableUpdate();
        Singleton<SceneManager>.Instance.clearOffscreenScenes(true);

        // Sets these profile message flags to 0 when the tutorial ends.
        ProfileManager.setData(ProfileData.caveShowMsg, 0);
        ProfileManager.setData(ProfileData.pipeShowMsg, 0);
        ProfileManager.setData(ProfileData.hogShowMsg, 0);
        ProfileManager.setData(ProfileData.turtleShowMsg, 0);
        ProfileManager.setData(ProfileData.birdShowMsg, 0);
        ProfileManager.setData(ProfileData.snakeShowMsg, 0);
    }

    void finishTutorial()
    {
        if (Singleton<GameLogic>.Instance.mainCharTransform.position.x > _scenePos)
        {
            fadeOut(guiGoodLuck);
            Singleton<GuiFunctionality>.Instance.showHudEverything();
            GameLogic.onGameUpdate -= finishTutorial;
            // resetTutorial turns stats back on and removes any remaining handlers; the flag then
            // stops tutorialStart from running again.
            resetTutorial(true);
            ProfileManager.setData(ProfileData.tutorialEnabled, 1);

            Singleton<GuiFunctionality>.Instance._toggleTutorial.toggle = false;
            Singleton<GuiFunctionality>.Instance._optionsTutorialButton.text = Localization.Get("btnTutorialoffOptions");
            Singleton<ObjectManager>.Instance.ShowBestDistanceSign();
        }
    }
    #endregion
}
