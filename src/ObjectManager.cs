/*
 * Coordinates several in-game effects driven by GameLogic events. It resets them when the game
 * resets, steps a timed banana emitter on each update, records banana pickup statistics and runs a
 * rocket sequence. The rocket sequence is a chain of update handlers: setGlow, waitForGlow,
 * waitForRocket, spawnGorilla, despawnRocket. Each handler counts down the shared _waitTimer, then
 * unsubscribes itself and subscribes the next stage. Because all stages share one timer and one
 * event, resetObjects removes every stage handler and rewinds the timer, which stops a sequence in
 * progress. The emitter's state lives in the _bananaCreator fields, written by setBananaCreator
 * and consumed by updateBananaCreator.
 */
using UnityEngine;

public class ObjectManager : Singleton<ObjectManager>
{
    //Creator consts
    const float GLOW_WAIT_TIMER = 0.4f;
    /// <summary>
    /// Delay after the area switch before the rocket appears; spawnGorilla also writes this value,
    /// but despawnRocket does not read the timer.
    /// </summary>
    const float GLOW_WAIT_TIMER_END = 0.15f;
    /// <summary>
    /// Delay between the rocket starting to fall and the gorilla being shown.
    /// </summary>
    const float ROCKET_FALL_TIMER = 0.75f;


    /// <summary>
    /// Marker placed at the player's stored best distance; only a full reset hides it.
    /// </summary>
    public GameObject _bestDistanceSign;

    public GameObject glow;
    /// <summary>
    /// Rocket used by the sequence; its variant is chosen on each area switch, and the stage
    /// handlers show and hide it.
    /// </summary>
    public RocketFall rocketFall;

    //BananaCreator
    float _bananaCreatorInterval;
    /// <summary>
    /// Countdown to the next banana; setBananaCreator zeroes it so the first banana spawns on the
    /// first sub-step.
    /// </summary>
    float _bananaCreatorRemainingTime;
    /// <summary>
    /// Bananas still to emit; at zero or below, updateBananaCreator returns at once.
    /// </summary>
    int _bananaCreatorNumberOfBananas;
    /// <summary>
    /// Emitter position, integrated from velocity and acceleration on every sub-step, so successive
    /// bananas spawn along a curved path.
    /// </summary>
    Vector2 _bananaCreatorPosition = new Vector2();
    Vector2 _bananaCreatorVelocity = new Vector2();
    Vector2 _bananaCreatorAcceleration = new Vector2();


    //Creator
    float _waitTimer;

    //Score Manager
    int _consecutiveFrogs = 0;

    /// <summary>
    /// Paired with OnDisable so that a disabled manager receives no GameLogic callbacks.
    /// </summary>
    void OnEnable()
    {
        GameLogic.onGameReset += resetObjects;
        GameLogic.onUpdate += UpdateOM;
        GameLogic.onSwitchArea += onSwitchArea;
    }

    void OnDisable()
    {
        GameLogic.onGameReset -= resetObjects;
        GameLogic.onUpdate -= UpdateOM;
        GameLogic.onSwitchArea -= onSwitchArea;
    }

    //--Creator--

    void resetObjects(bool fullreset = true)
    {
        if (fullreset)
        {
            // A partial reset leaves the best-distance marker as it is.
            _bestDistanceSign.SetActive(false);
        }
 
        glow.SetActive(false);
        rocketFall.gameObject.SetActive(false);

        // Removes every rocket-sequence stage, whichever one is currently subscribed; removing a
        // handler that is not subscribed has no effect, so the order of these lines does not
        // matter.
        GameLogic.onUpdate -= waitForGlow;
        GameLogic.onUpdate -= waitForRocket;
        GameLogic.onUpdate -= despawnRocket;
        GameLogic.onUpdate -= spawnGorilla;

        _waitTimer = GLOW_WAIT_TIMER;
    }

    public void ShowBestDistanceSign()
    {
        // Shown only once a best distance has been stored; Unity's implicit bool check on the
        // GameObject also skips a missing or destroyed sign.
        if (_bestDistanceSign && ProfileManager.getData(ProfileData.bestDistance) != 0)
        {
            //we need an X-position from the "dist" value.
            float platformSize = (ProfileManager.getData(ProfileData.bestDistance) / 100.0f) * Constants.PIXELS_TO_METERS * 2.0f;
            // The sign takes the current y offset of the play area, so it sits at the same height
            // as the current area.
            float y = Singleton<GameLogic>.Instance.currentYoffset;
            _bestDistanceSign.SetActive(true);
            _bestDistanceSign.transform.position = new Vector3(platformSize, y, 0.0f);
        }
    }

    /// <summary>
    /// Spawns pickup effects at pos and credits the multiplied banana value to the global counter
    /// and the situational counters. Example: a character multiplier of 2, a powerup multiplier of
    /// 2 and ammount 3 give 12, which becomes both the score object's bananaValue and the amount
    /// added to every counter that applies.
    /// </summary>
    public void onPickBanana(Vector3 pos, int ammount = 1, bool shouldCount = true)
    {
        GameObject bananaSkin = ParticlePoolManager.Instance.spawn(BKParticleId.BananaSkinParticleNormal);
        bananaSkin.transform.position = pos;
        BKObject b = PoolManager.Instance.spawnObject(BKId.BANANA_SCORE, pos);
        int charMult = Singleton<GameLogic>.Instance.mainChar.getBananaMultiplier();
        int powerupBananaMult = Singleton<PowerupManager>.Instance.getPowerUpBananaMultiplier();
        int totalMult = charMult * powerupBananaMult * ammount;
        (b as scoreBanana).bananaValue = totalMult;
        GameStats.addValue(Stats.GRABBED_BANANAS, totalMult);

        // The situational counters below are added on top of GRABBED_BANANAS, not instead of it.
        if (Singleton<GameLogic>.Instance.mainChar.hasBeenRived())
        {
            GameStats.addValue(Stats.GRABBED_BANANAS_AFTER_REVIVE, totalMult);
        }

        // An area without a case here adds to no per-area counter.
        switch (Singleton<GameLogic>.Instance.currentAreaType)
        {
            case eArea.UNDERWATER:
                {
                    GameStats.addValue(Stats.GRABBED_BANANAS_UNDERWATER, totalMult);
                    break;
                }
            case eArea.BEACH:
                {
                    GameStats.addValue(Stats.GRABBED_BANANAS_BEACH, totalMult);
                    break;
                }
            case eArea.JUNGLE:
                {
                    GameStats.addValue(Stats.GRABBED_BANANAS_JUNGLE, totalMult);
                    break;
                }
            case eArea.CAVE:
                {
                    GameStats.addValue(Stats.GRABBED_BANANAS_CAVE, totalMult);
                    break;
                }
            case eArea.TREE_TOP:
                {
                    GameStats.addValue(Stats.GRABBED_BANANAS_TREETOP, totalMult);
                    break;
                }
        }

        // Only this counter honours shouldCount; every other counter is updated regardless of it.
        if (shouldCount && Singleton<GameLogic>.Instance.mainChar.getPlayerState() == MainCharacter.PlayerState.Snake)
        {
            GameStats.addValue(Stats.GRABBED_BANANAS_SNAKE, totalMult);
        }

        if (GameStats.getValue(Stats.USED_DOUBLE_BANANA) == 1)
        {
            GameStats.addValue(Stats.GRABBED_BANANAS_DOUBLE, totalMult);
        }

        if (Singleton<GuiFunctionality>.Instance.isMagnetActive())
        {
            GameStats.addValue(Stats.GRABBED_BANANAS_MAGNET, totalMult);
        }

    }

    void UpdateOM()
    {
        // Uses Globals.customDt, the same delta the rocket-sequence timers in this class count
        // down with.
        float dt = Globals.customDt;
        updateBananaCreator(dt);
    }

    /// <summary>
    /// Replaces any emitter in progress; bananas it had not yet emitted are discarded.
    /// </summary>
    public void setBananaCreator(int numberOfBananas, float interval, float x, float y, float velX, float velY, float accX, float accY)
    {
        _bananaCreatorInterval = interval;
        _bananaCreatorRemainingTime = 0.0f;
        _bananaCreatorNumberOfBananas = numberOfBananas;

        _bananaCreatorPosition.Set(x, y);
        _bananaCreatorVelocity.Set(velX, velY);
        _bananaCreatorAcceleration.Set(accX, accY);
    }

    void updateBananaCreator(float dt)
    {
        if (_bananaCreatorNumberOfBananas <= 0)
        {
            return;
        }

        // Runs five sub-steps per call, each advancing by the full dt, so the emitter moves and
        // counts five times faster than the frame clock. Example: dt 0.02 and interval 0.1 spawn
        // one banana per call, the first one on the first sub-step.
        const int kLoopCount = 5;

        for (int i = 0; i < kLoopCount; ++i)
        {
            // Velocity is updated before position, so each step moves with the velocity that
            // already includes this step's acceleration.
            _bananaCreatorVelocity += _bananaCreatorAcceleration * dt;
            _bananaCreatorPosition += _bananaCreatorVelocity * dt;

            _bananaCreatorRemainingTime -= dt;

            // A loop rather than an if, so several bananas can spawn in one sub-step when interval
            // is shorter than dt. With an interval of zero or less, every remaining banana spawns
            // at once at the same point.
            while (_bananaCreatorRemainingTime <= 0.0f && _bananaCreatorNumberOfBananas > 0)
            {
                _bananaCreatorRemainingTime = _bananaCreatorInterval;
                --_bananaCreatorNumberOfBananas;
                PoolManager.Instance.spawnObject(BKId.BANANA_SPAWN, new Vector3(_bananaCreatorPosition.x, _bananaCreatorPosition.y));
            }
        }

    }

    #region Creator functions
    /// <summary>
    /// Starts the rocket sequence: the glow shows immediately, and waitForGlow takes over the timer
    /// on the next update.
    /// </summary>
    public void setGlow(Vector3 pos)
    {
        _waitTimer = GLOW_WAIT_TIMER;
        glow.transform.position = pos;
        glow.SetActive(true);
        glow.GetComponent<Animator>().SetTrigger(GameLogic.ActionHash);
        GameLogic.onUpdate += waitForGlow;
    }

    void waitForGlow()
    {
        _waitTimer -= Globals.customDt;
        // Toggles between beach and jungle. In any other area only an error is logged, but the
        // sequence still moves on to the rocket stage.
        if (_waitTimer <= 0.0f)
        {
            _waitTimer = GLOW_WAIT_TIMER_END;
            if (Singleton<GameLogic>.Instance.currentAreaType == eArea.BEACH)
            {
                Singleton<GameLogic>.Instance.switchArea(eArea.JUNGLE);
            }
            else if (Singleton<GameLogic>.Instance.currentAreaType == eArea.JUNGLE)
            {
                Singleton<GameLogic>.Instance.switchArea(eArea.BEACH);
            }
            else
            {
                Debug.LogError("no logic for areas that are not jungle or beach for rocket");
            }
            GameLogic.onUpdate -= waitForGlow;
            GameLogic.onUpdate += waitForRocket;
        }
    }

    void waitForRocket()
    {
        _waitTimer -= Globals.customDt;
        if (_waitTimer <= 0.0f)
        {
            Vector3 pos = rocketFall.gameObject.transform.position;
            // Places the rocket 5.5 units left of the camera centre and 0.6 above the current y
            // offset before starting its fall.
            pos.x = Singleton<BKCamera>.Instance.cameraCenterX - 5.5f;
            pos.y = Singleton<GameLogic>.Instance.currentYoffset + 0.6f;
            rocketFall.gameObject.transform.position = pos;
            rocketFall.gameObject.SetActive(true);
            rocketFall.startRocketFall();
            GameLogic.onUpdate -= waitForRocket;
            GameLogic.onUpdate += spawnGorilla;
            _waitTimer = ROCKET_FALL_TIMER;
        }
    }
    void spawnGorilla()
    {
        _waitTimer -= Globals.customDt;
        if (_waitTimer <= 0.0f)
        {
            // Runs ROCKET_FALL_TIMER seconds after the rocket starts falling.
            Singleton<GameLogic>.Instance.mainChar.showNormalGorilla();
            Singleton<GameLogic>.Instance.mainChar.getMoveController().jumpToSafety();
            GameLogic.onUpdate -= spawnGorilla;
            GameLogic.onUpdate += despawnRocket;
            _waitTimer = GLOW_WAIT_TIMER_END;
        }
    }


    /// <summary>
    /// Uses no timer: it checks on every update until the rocket is more than 9 units left of the
    /// camera's left edge, then hides the rocket and ends the sequence.
    /// </summary>
    void despawnRocket()
    {
        float rocketX =  rocketFall.gameObject.transform.position.x;
        if (rocketX + 9.0f < Singleton<BKCamera>.Instance.cameraLeft)
        {
            rocketFall.gameObject.SetActive(false);
            GameLogic.onUpdate -= despawnRocket;
        }
    }


    /// <summary>
    /// Keeps the rocket variant in step with the area, including the switch that waitForGlow makes
    /// before the rocket is shown.
    /// </summary>
    void onSwitchArea(eArea area)
    {
        rocketFall.selectRocket(area);
    }
    #endregion

    /// <summary>
    /// Counts consecutive landings on beach frogs; any last hit other than BEACH_FROG zeroes the
    /// run and writes no stat. The stat is written as the run plus one, so after the first frog in
    /// a run it holds 2.
    /// </summary>
    public void jumpOnFrogBananas(float impulse)
    {
        BKId mainCharLastHitID = Singleton<GameLogic>.Instance.mainChar.lastHitId; 
        if (mainCharLastHitID != BKId.BEACH_FROG)
        {
            _consecutiveFrogs = 0; 
            return;
        }
        _consecutiveFrogs++;
        GameStats.setValue(Stats.CONSECUTIVE_FROGS, _consecutiveFrogs + 1);
    }
}
