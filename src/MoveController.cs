/*
 * Moves the player each frame by integrating velocity, gravity and one-shot impulses into a
 * position that is written to the cached Transform, while a PlayerStates value decides which
 * actions and collisions apply. Each character mode swaps in its own set of delegates: the input
 * subscriptions rebuilt through onInput, a per-frame onUpdateVelocity chain that runs after the
 * shared physics, and start/end hooks for jumps, falls, fast falls, dashes and water deaths. Other
 * objects report contacts through hitPlatform, hitStream, hitDeath and the area switch, and these
 * can start temporary behaviours that add themselves to onUpdateVelocity and remove themselves
 * when done. A changeTo*Character call must come before update, because update invokes
 * onUpdateVelocity and the hooks without null checks, and end() must run before another mode so
 * the previous input subscriptions are removed.
 */
using UnityEngine;

public class MoveController
{
    /// <summary>
    /// Run means a platform is under the player; Jump covers both rising and falling through the
    /// air; Tackle is also used by the cheetah boost; Rope is hanging from a vine; Fly and Swim are
    /// the toucan and underwater modes.
    /// </summary>
    public enum PlayerStates{Run,Jump,Tackle,FastFall,Fly,Rope,Swim,Dead}
    /// <summary>
    /// Called with true to subscribe handlers to the InputManager events and with false to
    /// unsubscribe the same handlers.
    /// </summary>
    public delegate void InputDelegate(bool add);
    public delegate void NormalEvent();
    private delegate void UpdateVelocityDelegate(float dt);
    public delegate void EndFallEvent(bool isBreakablePlatform);

    /// <summary>
    /// Multicast list of input subscribers for the current mode; invoking it with true or false
    /// adds or removes every handler in the list at once.
    /// </summary>
    public static InputDelegate onInput;
    /// <summary>
    /// Per-frame hook chain run at the end of updateVelocity, so its members can override the
    /// velocity computed there; temporary behaviours join with += and leave with -=.
    /// </summary>
    private UpdateVelocityDelegate onUpdateVelocity;
    public static NormalEvent onStartFall;
    public static NormalEvent onStartJump;
    public static NormalEvent onStartFastFall;
    public static NormalEvent onStartDash;
    /// <summary>
    /// onEndTackle, onStartGlide and onEndGlide are never assigned in this class and are
    /// null-checked before each call, unlike the other hooks.
    /// </summary>
    public static NormalEvent onEndTackle;
    public static NormalEvent onStartGlide;
    public static NormalEvent onEndGlide;
    public static EndFallEvent onEndFall;
    /// <summary>
    /// Called by update once the player has been below the water line for two frames in a row.
    /// </summary>
    static NormalEvent onDeathByWater;

    //For animators
    int JumpTriggerHash;
    /// <summary>
    /// All these hashes are computed once in the constructor with Animator.StringToHash so the
    /// setters below do not hash strings every frame.
    /// </summary>
    int FallFlagHash;
    int GlideFlagHash;
    int DownTriggerHash;
    int StartTackleTriggerHash;
    int TackleFlagHash;
    int VineFlagHash;
    int SolidCrashTriggerHash;
    int StartBurnTriggerHash;
    int StartCrashTriggerHash;
    int ContinueCrashTriggerHash;
    int FastFallTriggerHash;
    int JumpSafetyTriggerHash;
    int ForceRollTriggerHash;
    int BurnFlagHash;
    int ExitWaterTriggerHash;
    int ExitWaterFlagHash;
    int StartCrashCrabTriggerHash;
    int OnPlatformFlagHash;
    int SquidTriggerHash;
    int JellyTriggerHash;
    int EelTriggerHash;
    int BackToIdleTriggerHash;
    int SwimFragHash;
    int RandomAnimHash;
    int OnAirFlagHash;

    int anim2TriggerHash;
    int anim3TriggerHash;
    int anim4TriggerHash;

    /// <summary>
    /// A rope grab clamps the hook-to-player distance into this range; the player is moved along
    /// the same direction to the clamped length.
    /// </summary>
    const float MIN_ROPE_DISTANCE = 2.5f;
    const float MAX_ROPE_DISTANCE = 3.7f;
    /// <summary>
    /// Both limits are measured above _groundHeight and are used by updateUpperLimit through
    /// _currentUpperLimit.
    /// </summary>
    const float SCREEN_HEIGHT_LIMIT_TOUCAN = 4.04f;
    const float SCREEN_HEIGHT_LIMIT_WATER = 5.04f;
    /// <summary>
    /// Window after leaving a rope in which a dash turns into the tree-top switch instead of a
    /// tackle, and after which any rope banana prize is spawned.
    /// </summary>
    const float ROPE_TIMER = 0.1f;
    /// <summary>
    /// Caps downward movement at 0.38 units per update regardless of dt, so a fast fall cannot skip
    /// through a platform in one frame.
    /// </summary>
    const float MIN_VERTICAL_MOVEMENT_PER_FRAME = -0.38f;
    /// <summary>
    /// Size of the ring buffer of recent heights that startTackle reads to undo recent vertical
    /// movement.
    /// </summary>
    const int FRAMES_TO_SAVE = 3;
    /// <summary>
    /// Index of the most recently written slot in _lastHeight; it advances before each write.
    /// </summary>
    int _lastFramePosition;

    /// <summary>
    /// Swim stroke strengths: the larger one is used for the first stroke of a tap series and for
    /// the third repeated tap.
    /// </summary>
    const float DIVING_ACCEL_Y = 2.16f;
    const float DIVING_ACCEL_Y_FIRST = 3.72f;
    /// <summary>
    /// Length of the window in which a new swim tap counts as part of the same series.
    /// </summary>
    const float TIME_RESET_ACCELERATION = 0.5f;

    Animator _animator;
    float[] _lastHeight = new float[FRAMES_TO_SAVE];
    float _desiredHorizontalVelocity; //The constant velocity the player is running
    Vector2 _position;
    Transform _cachedTransform;
    Vector2 _velocity;
    /// <summary>
    /// One-shot velocity change added in the next updateVelocity without scaling by dt, then
    /// cleared.
    /// </summary>
    Vector2 _impulse;
    float _gravity;
    float _tackleStartTimer;
    float _tackleTimer;
    float _tackleExtraTimer;
    float _tackleVelocityFactor;
    bool _defaultTackle;
    bool _isFalling;
    /// <summary>
    /// Refreshed to TOUCHING_PLATFORM_MIN_TIME on each platform contact and decremented in update;
    /// if it reaches zero while running, the player starts falling.
    /// </summary>
    float _isTouchingPlatformTimer;
    /// <summary>
    /// The switch-area slowdown counts this timer down from _switchAreaVelocityTime and scales the
    /// lost speed by the remaining fraction.
    /// </summary>
    float _switchAreaVelocityTimer;
    float _switchAreaVelocityReduction = 0.5f;
    float _switchAreaVelocityTime = 10;
    bool _playerStopped;
    float _jumpStrength;
    bool _isGliding;
    bool _isTouching;
    /// <summary>
    /// Set when a tap arrives in a state that cannot jump; update retries the jump once on the next
    /// frame.
    /// </summary>
    bool _jumpNextFrame;
    bool _isJumpingToSafety;
    bool _isOnGround;
    bool _tripJumpAgain = true;
    float _tripEndTimer;
    float _tripEndExtraTimer;
    bool _checkTripEndExtraTimer;
    /// <summary>
    /// Countdown to GameLogic.GameOver, started by die().
    /// </summary>
    float _gameOverAfterTime;
    float _ignoreInputTimer;
    /// <summary>
    /// Consecutive falling frames spent below the water line; a death is reported from the second
    /// frame.
    /// </summary>
    int _framesInWater;
    Rope _rope;
    float _ropeLength;
    Vector2 _ropePos;
    float _ropeAngle;
    float _ropeTimer;
    bool _ropeBananaPrize;
    /// <summary>
    /// While positive, the next swim tap continues the current tap series; updateFastFallWater
    /// zeroes it.
    /// </summary>
    float _timeToResetAcceleration;
    int _tappingCount;
    bool _isSwimming;
    /// <summary>
    /// While positive, the underwater hit animation is playing and swim and fast-fall animation
    /// changes are skipped.
    /// </summary>
    float _blockingAnimationsWaterTimer;
    bool _fastFallWater;
    float _fastFallWaterTimer;
    bool _releaseJellyfish;
    float _onStreamTime;
    bool _onStream;
    float _extraVelocityOnStream;
    float _streamPositionY;
    /// <summary>
    /// Height above _groundHeight that updateUpperLimit will not let the player rise past.
    /// </summary>
    float _currentUpperLimit = 0;
    float _turtleStateTimer;
    TurtleState _turtleState;
    bool _turtleFrightenedMode;
    /// <summary>
    /// Set to 1 on each landing on a non-breakable platform while the water bounce powerup is
    /// active, and spent by deathByWaterDefault.
    /// </summary>
    int _waterBouncesRemaining;
    float _remainingCheetaBoost;
    int _cheetaMetersLimit;
    int _snakeRandomAnim;
    /// <summary>
    /// Platform tier computed at the end of each update; _fastFallPlatformHeight keeps the tier
    /// where a fast fall started, or 0 when none is pending.
    /// </summary>
    int _currentPlatformHeight;
    int _fastFallPlatformHeight;
    float _cheetaBoostExtraTime;
    PlayerStates _state;
    public Vector2 position{ get { return _position; } set { _position = value; } }
    /// <summary>
    /// _lastGroundHeight keeps the value from before the latest switchArea so entry and exit jumps
    /// can be measured against the old area.
    /// </summary>
    float _groundHeight;
    float _lastGroundHeight;

    /// <summary>
    /// Sets the starting speed and position and caches the animator parameter hashes; no delegates
    /// are assigned here, so a changeTo*Character call must follow before update runs.
    /// </summary>
    public MoveController(Transform playerTransform)
    {
        _cachedTransform = playerTransform;
        _desiredHorizontalVelocity = Constants.INITIAL_VELOCITY;
        _position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
        _velocity = new Vector2(_desiredHorizontalVelocity, 0);
        _impulse = new Vector2(0,0);
        _gravity = Constants.WORLD_GRAVITY;
        _groundHeight = Singleton<GameLogic>.Instance.currentYoffset + Constants.GROUND_HEIGHT;

        JumpTriggerHash = Animator.StringToHash("JumpTrigger");
        FallFlagHash = Animator.StringToHash("FallFlag");
        GlideFlagHash = Animator.StringToHash("GlideFlag");
        DownTriggerHash = Animator.StringToHash("DownTrigger");
        StartTackleTriggerHash = Animator.StringToHash("StartTackleTrigger");
        TackleFlagHash = Animator.StringToHash("TackleFlag");
        VineFlagHash = Animator.StringToHash("VineFlag");
        SolidCrashTriggerHash = Animator.StringToHash("SolidCrashTrigger");
        StartBurnTriggerHash = Animator.StringToHash("StartBurnTrigger");
        StartCrashTriggerHash = Animator.StringToHash("StartCrashTrigger");
        ContinueCrashTriggerHash = Animator.StringToHash("ContinueCrashTrigger");
        FastFallTriggerHash = Animator.StringToHash("FastFallTrigger");
        JumpSafetyTriggerHash = Animator.StringToHash("JumpSafetyTrigger");
        ForceRollTriggerHash = Animator.StringToHash("ForceRollTrigger");
        BurnFlagHash = Animator.StringToHash("BurnFlag");
        ExitWaterTriggerHash = Animator.StringToHash("ExitWaterTrigger");
        ExitWaterFlagHash = Animator.StringToHash("ExitWaterFlag");
        StartCrashCrabTriggerHash = Animator.StringToHash("StartCrashCrabTrigger");
        OnPlatformFlagHash = Animator.StringToHash("OnPlatformFlag");
        SquidTriggerHash = Animator.StringToHash("SquidTrigger");
        JellyTriggerHash = Animator.StringToHash("JellyTrigger");
        EelTriggerHash = Animator.StringToHash("EelTrigger");
        BackToIdleTriggerHash = Animator.StringToHash("BackToIdleTrigger");
        SwimFragHash = Animator.StringToHash("SwimFrag");
        RandomAnimHash = Animator.StringToHash("RandomAnim");
        OnAirFlagHash = Animator.StringToHash("OnAirFlag");

        anim2TriggerHash = Animator.StringToHash("anim2Trigger");
        anim3TriggerHash = Animator.StringToHash("anim3Trigger");
        anim4TriggerHash = Animator.StringToHash("anim4Trigger");
    }
    public bool isGliding(){ return _isGliding; }
    public void ignoreInput(float time){ _ignoreInputTimer = time;}
    public bool isOnStream() {return _onStream;}
    public int currentPlatformHeight {get{return _currentPlatformHeight;} set{_currentPlatformHeight = value;}}
    public Vector2 getVelocity(){ return _velocity; }
    public float getDesiredVelocity(){ return _desiredHorizontalVelocity; }
    public void setDesiredVelocity(float val){ _desiredHorizontalVelocity = val; }
    public bool isFalling(){ return _isFalling; }

    /// <summary>
    /// Mode with every input (tap jump, hold to glide, swipe down, swipe right) and the rope hook
    /// as per-frame behaviour.
    /// </summary>
    public void changeToDefaultCharacter(Animator animator)
    {
        // Assigning with = replaces the list without unsubscribing the old handlers, so any
        // earlier mode must have been closed with end() first.
        MoveController.onInput = inputJump;
        MoveController.onInput += inputGlide;
        MoveController.onInput += inputFastFall;
        MoveController.onInput += inputDash;

        // updateRope returns at once unless the state is Rope, so this hook is idle until
        // startRope is called.
        onUpdateVelocity = updateRope;
        onStartFall = startFallDefault;
        onEndFall = endFallDefault;
        onStartJump = jumpStartDefault;
        onStartFastFall = fastFallStartDefault;
        onStartDash = dashStartDefault;
        onDeathByWater = deathByWaterDefault;

        // With the contact timer at zero, the first update in Run state starts a fall unless a
        // platform is hit before then.
        _isTouchingPlatformTimer = 0f;
		_gravity = Constants.WORLD_GRAVITY;
        _jumpStrength = Constants.JUMP_STRENGTH;
        _state = PlayerStates.Run;
        _animator = animator;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Hog mode has no glide input and no rope hook, and its start and end hooks only change state
    /// and sounds.
    /// </summary>
    public void changeToHogCharacter(Animator animator)
    {
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        MoveController.onInput += inputDash;
        
        onUpdateVelocity = updateEmpty;
        onStartFall = empty;
        onEndFall = endFallHog;
        onStartJump = jumpStartHog;
        onStartFastFall = fastFallStartHog;
        onStartDash = empty;
        onDeathByWater = deathByWaterAnimal;
		
		_gravity = Constants.WORLD_GRAVITY;
        _jumpStrength = Constants.JUMP_STRENGTH;
        _state = PlayerStates.Run;
        _animator = animator;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Toucan mode flies with taps only; it starts with an upward impulse, its own gravity and a
    /// ceiling 4.04 above ground.
    /// </summary>
    public void changeToToucanCharacter(Animator animator)
    {
        MoveController.onInput = inputJump;
        
        onUpdateVelocity = updateVelocityToucan;
        onUpdateVelocity += updateUpperLimit;
        onStartFall = empty;
        onEndFall = hitPlatformToucan;
        onStartJump = jumpStartToucan;
        onStartFastFall = empty;
        onStartDash = empty;
        onDeathByWater = deathByWaterAnimal;
		
		_gravity = Constants.TOUCAN_GRAVITY;
        _velocity.y = 0;
        _impulse.y = Constants.TOUCAN_INITIAL_IMPULSE;
        _jumpStrength = Constants.TOUCAN_JUMP_STRENGTH;
        _state = PlayerStates.Fly;
        _animator = animator; 
        _currentUpperLimit = SCREEN_HEIGHT_LIMIT_TOUCAN;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Underwater mode: the hook order clamps the player between ground and ceiling first, then
    /// updates swim animations, then damps fast falls.
    /// </summary>
    public void changeToWaterCharacter(Animator animator)
    {
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        
        onUpdateVelocity = updateUpperLimit;
        onUpdateVelocity += updateLowerLimit;
        onUpdateVelocity += updateVelocityWater;
        onUpdateVelocity += updateFastFallWater;

        onStartFall = empty;
        onEndFall = emptyEndFall;
        onStartJump = jumpStartWater;
        onStartFastFall = fastFallStartWater;
        onStartDash = empty;
        // Water deaths are ignored here because this mode is already underwater.
        onDeathByWater = empty;
		
		// Gravity is 0.24 of the world value so the player sinks slowly between strokes.
		_gravity = Constants.WORLD_GRAVITY * 0.24f;
        _jumpStrength = Constants.JUMP_STRENGTH;
        _state = PlayerStates.Swim;
        _currentUpperLimit = SCREEN_HEIGHT_LIMIT_WATER;
		_animator = animator;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Same as the water mode except for the turtle speed hook. Starting the timer at
    /// TURTLE_CONTROL_TIME makes the first hook call expire it at once, which turns on frightened
    /// mode and moves the turtle from state0 to state1.
    /// </summary>
    public void changeToTurtleCharacter(Animator animator)
    {
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        
        onUpdateVelocity = updateUpperLimit;
        onUpdateVelocity += updateLowerLimit;
        onUpdateVelocity += updateVelocityTurtle;
        onUpdateVelocity += updateFastFallWater;

        onStartFall = empty;
        onEndFall = emptyEndFall;
        onStartJump = jumpStartWater;
        onStartFastFall = fastFallStartWater;
        onStartDash = empty;
        onDeathByWater = empty;
		
		_gravity = Constants.WORLD_GRAVITY * 0.24f;
        _jumpStrength = Constants.JUMP_STRENGTH;
        _state = PlayerStates.Swim;
        _currentUpperLimit = SCREEN_HEIGHT_LIMIT_WATER;
		_animator = animator;
        _turtleState = TurtleState.state0;
        _turtleStateTimer = Constants.TURTLE_CONTROL_TIME;
        _turtleFrightenedMode = false;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Snake mode rides canopy ropes; _state is left as it was, and _isFalling starts true so the
    /// first rope touch counts as a landing.
    /// </summary>
    public void changeToSnakeCharacter(Animator animator)
    {
        MoveController.onInput = inputJump;
        MoveController.onInput += inputGlide;
        MoveController.onInput += inputFastFall;
        
        onUpdateVelocity = updateVelocitySnake;
        
        onStartFall = startFallSnake;
        onEndFall = endFallSnake;
        onStartJump = jumpStartSnake;
        onStartFastFall = fastFallStartSnake;
        onStartDash = empty;
        onDeathByWater = deathByWaterAnimal;
		
		_gravity = Constants.WORLD_GRAVITY;
        _isFalling = true;
        _jumpStrength = Constants.JUMP_STRENGTH;
		_animator = animator;
        MoveController.onInput(true);
    }

    /// <summary>
    /// Each input helper adds or removes one handler pair on the InputManager, so the add and
    /// remove calls stay balanced when onInput is invoked with true then false.
    /// </summary>
    void inputJump(bool add)
    {
        if(add)
        {Singleton<InputManager>.Instance.onTapEvent += jumpAction;}
        else
        {Singleton<InputManager>.Instance.onTapEvent -= jumpAction;}
    }
    void inputGlide(bool add)
    {
        if(add)
        {
            Singleton<InputManager>.Instance.onPressEvent += startTouchAction;
            Singleton<InputManager>.Instance.onReleaseEvent += endTouchAction;
        }
        else
        {
            Singleton<InputManager>.Instance.onPressEvent -= startTouchAction;
            Singleton<InputManager>.Instance.onReleaseEvent -= endTouchAction;
        }
    }
    void inputFastFall(bool add)
    {
        if(add)
        {Singleton<InputManager>.Instance.onSwipeEventDown += fastFallAction;}
        else
        {Singleton<InputManager>.Instance.onSwipeEventDown -= fastFallAction;}
    }
    void inputDash(bool add)
    {
        if(add)
        {Singleton<InputManager>.Instance.onSwipeEventRight += dashAction;}
        else
        {Singleton<InputManager>.Instance.onSwipeEventRight -= dashAction;}
    }


    /// <summary>
    /// Unsubscribes all input for the current mode and puts no-op hooks in place, so update keeps
    /// running without any mode behaviour until the next changeTo*Character. A dash in progress
    /// also closes the power dash GUI.
    /// </summary>
    public void end()
    {
        MoveController.onInput(false);
        
        if(_tackleTimer > 0)
        {Singleton<GuiFunctionality>.Instance.finishPowerDash();}
        _tackleStartTimer = 0;
        _tackleTimer = 0;
        _tackleExtraTimer = 0;
        _fastFallWaterTimer = 0;
        
        onUpdateVelocity = updateEmpty;
        onStartFall = empty;
        onEndFall = emptyEndFall;
        onStartJump = empty;
        onStartFastFall = empty;
        onStartDash = empty;
        onDeathByWater = empty;

		_gravity = 0;
        _isOnGround = false;
        _ropeTimer = 0;
        _ropeBananaPrize = false;
        _blockingAnimationsWaterTimer = 0;
        _isTouching = false;
        _jumpNextFrame = false;
        _framesInWater = 0;
    }
    /// <summary>
    /// Returns false while movement is stopped, otherwise advances the player one frame and returns
    /// true.
    /// </summary>
    public bool update(float dt)
    {
        // This countdown runs before the stopped check because die() stops movement and then arms
        // it; placed after, GameOver would never fire.
        if (_gameOverAfterTime > 0)
        {
            _gameOverAfterTime -= dt;
            if (_gameOverAfterTime <= 0)
            {
                Singleton<GameLogic>.Instance.GameOver();
            }
        }

        if (_playerStopped)
        {Singleton<SoundManager>.Instance.ToggleFeetLoop(false); return false;}

        // Velocity is updated before integrating position, so impulses and hook overrides take
        // effect in this same frame.
        updateVelocity(dt);

        // These timers are allowed to go negative; every check on them tests for a value above
        // zero.
        _tackleExtraTimer -= dt;
        _timeToResetAcceleration -= dt;
        _ignoreInputTimer -= dt;
        if(_ropeTimer > 0)
        {
            _ropeTimer -= dt;
            if(_ropeBananaPrize && _ropeTimer <= 0)
            {
                Singleton<ObjectManager>.Instance.setBananaCreator(8, 0.03f, _position.x, _position.y + 0.7f, _velocity.x, _velocity.y, 0, _gravity);
                _ropeBananaPrize = false;
            }
        }

        // The height is stored before this frame's movement. Example: index 2 wraps to (2 + 1) % 3
        // = 0, overwriting the oldest entry.
        _lastFramePosition = (_lastFramePosition + 1) % FRAMES_TO_SAVE;
        _lastHeight[_lastFramePosition] = _position.y;

        // Example: at dt = 1/60 and a vertical speed of -30, the step is -0.5, raised to the -0.38
        // cap.
        Vector2 dpos = _velocity * dt;
        dpos.y = Mathf.Max(dpos.y, MIN_VERTICAL_MOVEMENT_PER_FRAME);
        _position += dpos;
        
        if(_state == PlayerStates.Run)
        {
            // No platform has refreshed the contact timer, so the player has run off an edge and
            // starts falling.
            if(_isTouchingPlatformTimer <= 0)
            {
                _isFalling = true;
                _state = PlayerStates.Jump;
                onStartFall();
            }
            Singleton<SoundManager>.Instance.ToggleFeetLoop(true);
        }
        else
        {
            Singleton<SoundManager>.Instance.ToggleFeetLoop(false);
        }
        
        // Only a falling player below the water line counts, and a single frame there is tolerated
        // before onDeathByWater runs.
        if (_isFalling && _position.y < _groundHeight + Constants.GROUND_WATER_DISTANCE)
        {
            _framesInWater++;
            if (_framesInWater > 1)
            {
                onDeathByWater();
            }
        }
        else
        {
            _framesInWater = 0;
        }
        
        if(_jumpNextFrame)
        {
            // The retry passes false so a jump that still cannot happen is dropped instead of
            // being buffered again.
            jumpAction(false);
            _jumpNextFrame = false;
        }
        
        _cachedTransform.position = _position;
        // Decremented after the Run check above, so a hitPlatform call between two updates keeps
        // the player running.
        _isTouchingPlatformTimer -= dt;
        // The platform tier is an integer count of 1.22-unit steps above ground, with the 0.1
        // running-platform threshold as a small upward bias. Example: y = ground + 1.15 gives
        // (1.15 + 0.1) / 1.22 = 1.02, so tier 1.
        _currentPlatformHeight = (int) ((_position.y + Constants.RUNNING_PLATFORM_COLLISION_THRESHOLD - _groundHeight) / Constants.PLATFORM_SEPARATION);
        return true;
    }

    /// <summary>
    /// Raises the target speed by HORIZONTAL_ACCELERATION per second up to MAX_VELOCITY and eases
    /// the actual speed toward it at 3 times the gap per second. Example: target 10, current 8, dt
    /// 1/60 gives 8 + 2 * 3 / 60 = 8.1. Within 0.002 of the target it snaps; during a tackle the
    /// easing is skipped because the tackle hooks set the speed directly.
    /// </summary>
    void updateVelocity(float dt)
    {
        _desiredHorizontalVelocity += Constants.HORIZONTAL_ACCELERATION * dt;
        _desiredHorizontalVelocity = Mathf.Min(_desiredHorizontalVelocity, Constants.MAX_VELOCITY);

        float diffX = _desiredHorizontalVelocity - _velocity.x;
        if(Mathf.Abs(diffX) < 0.002f)
        {
            _velocity.x = _desiredHorizontalVelocity;
        }
        else if (_tackleTimer <= 0)
        {
            _velocity.x += diffX * 3 * dt;
        }

        // The impulse is a direct velocity change with no dt factor, while gravity is an
        // acceleration scaled by dt.
        _velocity.x += _impulse.x;
        _velocity.y += _impulse.y;
        _velocity.y += _gravity * dt;
        _impulse.Set(0, 0);

        // Detects the top of an arc: the first frame vertical speed turns negative sets _isFalling
        // and runs onStartFall once.
        if (_state == PlayerStates.Jump ||
            _state == PlayerStates.FastFall ||
            _state == PlayerStates.Fly ||
            _state == PlayerStates.Dead ||
            _state == PlayerStates.Swim)
        {
            if (!_isFalling && _velocity.y < 0)
            {
                _isFalling = true;
                onStartFall();
            }
        }
        onUpdateVelocity(dt);
    }

    /// <summary>
    /// Tap handler: ignores taps while paused, during an input lock, or when UICamera.Raycast
    /// reports a hit at the finger position, and otherwise jumps with buffering enabled.
    /// </summary>
    public void jumpAction(Vector2 fingerPos)
    {
        if(Singleton<GameLogic>.Instance.isPaused()){return;}
        
        if(_ignoreInputTimer > 0){return;}

        if (UICamera.Raycast(new Vector3(fingerPos.x, fingerPos.y)))
        {
            return;
        }
        jumpAction(true);
    }

    /// <summary>
    /// Jumps from Run, Fly, Rope and Swim; in any other state the tap is remembered for the next
    /// frame when tryJumpAgain is true.
    /// </summary>
    public void jumpAction(bool tryJumpAgain = false)
    {
        if(_state != PlayerStates.Run && 
            _state != PlayerStates.Fly && 
            _state != PlayerStates.Rope && 
            _state != PlayerStates.Swim)
        {
            _jumpNextFrame = tryJumpAgain;
            return;
        }

        if(_state == PlayerStates.Rope)
        {
            // Leaving the rope sets the horizontal boost, and the jump below then uses the mode's
            // current _jumpStrength.
            jumpFromRope();
        }
        else if(_state == PlayerStates.Swim)
        {
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.Stroke);
            // Swim taps form a series. Example: a first tap after a pause zeroes vertical speed,
            // uses 3.72 and resets the count; taps inside the 0.5 s window then count 1 and 2 with
            // 2.16, the third repeated tap zeroes speed and uses 3.72 again, and later taps use
            // 2.16. Each tap restarts the window.
            if(_timeToResetAcceleration > 0)
            {
                _tappingCount++;
                if(_tappingCount == 3)
                {
                    _velocity.y = 0;
                    _jumpStrength = DIVING_ACCEL_Y_FIRST;
                }
                else
                {
                    _jumpStrength = DIVING_ACCEL_Y;
                }
            }
            else
            {
                _velocity.y = 0;
                _jumpStrength = DIVING_ACCEL_Y_FIRST;
                _tappingCount = 0;
            }
            _timeToResetAcceleration = TIME_RESET_ACCELERATION;
        }
        else
        {
            // Only Run and Fly jumps reach this branch and are counted as player jumps.
            GameStats.addValue(Stats.JUMPS_PLAYER, 1);
        }
        jump(_jumpStrength);
    }

    /// <summary>
    /// Queues the jump as an impulse, clears the falling and gliding flags so the next descent is
    /// detected again, then runs the mode's jump start hook.
    /// </summary>
    public void jump(float strength)
    {
        normalJump(strength);
        _isFalling = false;
        _isGliding = false;
        onStartJump();
    }
    
    /// <summary>
    /// Zeroing vertical speed makes every jump the same height whatever the previous fall speed;
    /// the impulse is added afterward in the next updateVelocity.
    /// </summary>
    void jumpStartDefault()
    {
        _velocity.y = 0;
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.Jump);
        _state = PlayerStates.Jump;
        _animator.SetTrigger(JumpTriggerHash);
        _animator.SetBool(GlideFlagHash,false);
        _animator.SetBool(OnPlatformFlagHash, false);
        _animator.SetBool(FallFlagHash, false);
    }

    /// <summary>
    /// No velocity reset here, so each toucan flap adds to the current vertical speed.
    /// </summary>
    void jumpStartToucan()
    {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ToucanFlap);
    }

    void jumpStartHog()
    {
        _velocity.y = 0;
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.Jump);
        _state = PlayerStates.Jump;
    }

    /// <summary>
    /// Drops the canopy rope and picks the next landing animation. Random.Range with integers
    /// excludes the upper bound, so 1 or 2 is added and the new index always differs from the old.
    /// Example: 2 + 2 = 4, and 4 % 3 = 1.
    /// </summary>
    void jumpStartSnake()
    {
        _velocity.y = 0;
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.Jump);
        _state = PlayerStates.Jump;
        _animator.SetTrigger(JumpTriggerHash);
        _animator.SetBool(GlideFlagHash,false);
        _animator.SetBool(OnAirFlagHash, true);
        _gravity = Constants.WORLD_GRAVITY;
        Singleton<CanopyManager>.Instance.loseRope(true, false);

        _snakeRandomAnim = (_snakeRandomAnim + UnityEngine.Random.Range(1, 3))%3;
    }

    /// <summary>
    /// The swim flag is raised only when a hit animation is not blocking; updateVelocityWater
    /// lowers it once the player sinks.
    /// </summary>
    void jumpStartWater()
    {
        if (!_isSwimming && _blockingAnimationsWaterTimer <= 0)
        {
            _isSwimming = true;
            _animator.SetBool(SwimFragHash, true);
        }
    }

    /// <summary>
    /// Swipe-down handler; returns true only when the fast fall actually started, and the mode hook
    /// runs only in that case.
    /// </summary>
    public bool fastFallAction()
    {
        if(Singleton<GameLogic>.Instance.isPaused()){return false;}
        if(_ignoreInputTimer > 0){return false;}
        if(_state != PlayerStates.Jump && 
            _state != PlayerStates.Run && 
            _state != PlayerStates.Swim && 
            _state != PlayerStates.Rope &&
            _state != PlayerStates.Fly)
            {return false;}

        if(normalFastFall())
        {
            onStartFastFall();
            return true;
        }

        return false;
    }

    void fastFallStartDefault()
    {
        _animator.SetTrigger(DownTriggerHash);
        setGliding(false);
        _animator.SetBool(OnPlatformFlagHash, false);
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SwipeDown);
        
    }

    void fastFallStartHog()
    {
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SwipeDown);
    }

    void fastFallStartSnake()
    {
        _animator.SetBool(OnAirFlagHash, true);
        setGliding(false);
        _gravity = Constants.WORLD_GRAVITY;
        Singleton<CanopyManager>.Instance.loseRope(true, true);

        _snakeRandomAnim = (_snakeRandomAnim + UnityEngine.Random.Range(1, 3))%3;
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SwipeDown);
    }

    /// <summary>
    /// The flag starts the short damping in updateFastFallWater. The swipe statistic is not counted
    /// while the main character is in its turtle state.
    /// </summary>
    void fastFallStartWater()
    {
        Singleton<ParticleManager>.Instance.addFastFallBubbles(Vector3.zero, _cachedTransform);
        _fastFallWater = true;
        if (_blockingAnimationsWaterTimer <= 0)
        {
            _animator.SetTrigger(DownTriggerHash);
            _animator.SetBool(SwimFragHash, false);
        }
        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.WaterSwipeDown);
        if (Singleton<GameLogic>.Instance.mainChar.getPlayerState() != MainCharacter.PlayerState.Turtle)
        {
            GameStats.addValue(Stats.SWIPEDOWN_UNDERWATER, 1);
        }
    }

    /// <summary>
    /// Dashes only from Run, Jump, FastFall or Rope. The mode hook runs only when startTackle
    /// returns true, which it does not for the rope-to-tree-top path.
    /// </summary>
    public bool dashAction()
    {
        if(Singleton<GameLogic>.Instance.isPaused()){return false;}
        if(_ignoreInputTimer > 0){return false;}

        if(_state == PlayerStates.Run || _state == PlayerStates.Jump || _state == PlayerStates.FastFall || _state == PlayerStates.Rope)
        {
            if(startTackle())
            {
                onStartDash();
                return true;
            }
        }

        return false;
    }

    void dashStartDefault()
    {
        _animator.SetBool(FallFlagHash, true);
        Singleton<SceneManager>.Instance.clearOffscreenScenes(false, 0);
        _animator.SetBool(OnPlatformFlagHash, false);
    }

    /// <summary>
    /// Records the hold even when no glide starts, so startFallDefault or startFallSnake can begin
    /// gliding when the fall starts later.
    /// </summary>
    public void startTouchAction(Vector2 fingerPos)
    {
        if(Singleton<GameLogic>.Instance.isPaused()){return;}

        _isTouching = true;
        if(_state == PlayerStates.Jump || _state == PlayerStates.FastFall)
        {
            if(isFalling() && !_isJumpingToSafety)
            {
                setGliding(true);
            }
        }
        
    }
    /// <summary>
    /// Ends the hold and any glide it started.
    /// </summary>
    public void endTouchAction()
    {
        _isTouching = false;
        if(_isGliding)
        {setGliding(false);}
    }
    
    /// <summary>
    /// Gliding switches gravity off and sets a constant sink speed from the glide shop level: level
    /// 0 gives -2.4 and level 5 gives 0.36 * 5 - 2.4 = -0.6. Ending a glide restores gravity only
    /// in Jump or FastFall, so the zero gravity of a rope or tackle is kept.
    /// </summary>
    public void setGliding(bool value)
    {
        _isGliding = value;
        if(_isGliding)
        {
            if(_animator.isActiveAndEnabled)
            {
                _animator.SetBool(GlideFlagHash, true);
            }
            _gravity = 0f;
            float gliderLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Glide);
            _velocity.y = 0.36f * gliderLevel - 2.4f;
            if(onStartGlide != null){onStartGlide();}
        }
        else
        {
            if(_animator.isActiveAndEnabled)
            {
                _animator.SetBool(GlideFlagHash, false);
            }
            if(_state == PlayerStates.Jump || _state == PlayerStates.FastFall)
            {_gravity = Constants.WORLD_GRAVITY;}
            if(onEndGlide != null){onEndGlide();}
        }
    }

    

    /// <summary>
    /// Clears the contact timer so a running player is detected as airborne on the next update, and
    /// cancels any pending fast-fall pass-through. It always returns true.
    /// </summary>
    bool normalJump(float jumpStr)
    {
        _impulse.y = jumpStr;
        _isTouchingPlatformTimer = 0;
        _fastFallPlatformHeight = 0;
        return true;
    }
    /// <summary>
    /// Underwater the fast fall always succeeds and briefly locks input. Elsewhere it needs at
    /// least FAST_FALL_MIN_HEIGHT above ground and records the current tier, so hitPlatform lets
    /// the player pass platforms at that tier or higher.
    /// </summary>
    bool normalFastFall()
    {
        if(_state == PlayerStates.Swim)
        {
            _velocity.y = 0;
            // -0.2 * 60 is an instant -12 units per second of vertical speed.
            _impulse.y = -0.2f * 60;
            _ignoreInputTimer = 0.16f;
            return true;
        }

        if(_position.y >= _groundHeight + Constants.FAST_FALL_MIN_HEIGHT)
        {
            if(_state == PlayerStates.Rope){jumpFromRope();}
            _gravity = Constants.WORLD_GRAVITY;

            _state = PlayerStates.FastFall;
            _impulse.y = -0.2f * 60;
            
            _fastFallPlatformHeight = _currentPlatformHeight;
            
            // A buffered jump is dropped so it cannot cancel the fast fall on the next frame.
            _jumpNextFrame = false;
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Starts a power dash only when no dash or post-dash window is active and the dash bar is
    /// full. Returns false both when refused and when the rope window turns the dash into a switch
    /// to the tree top.
    /// </summary>
    public bool startTackle()
    {
        if(_tackleTimer > 0 || _tackleExtraTimer > 0){return false;}
        if(Singleton<GuiFunctionality>.Instance._tackleProgressBar.value < 1){return false;}
        
        //if the game is in speed-reduction in a moment of the game...
        if (_switchAreaVelocityTimer > 0)
        {
            // Cancels a running switch-area slowdown and tells the banana wave to end its slowdown
            // too.
            _switchAreaVelocityTimer = 0;
            onUpdateVelocity -= updateSwitchAreaVelocity;
            Singleton<BananaWave>.Instance.temporalVelocityReduction(0);
        }

        Singleton<SoundManager>.Instance.playSound(Singleton<GameLogic>.Instance.mainChar._powerDash, false);
        Singleton<GuiFunctionality>.Instance.activatePowerDash();
        _tackleTimer = Constants.TACKLE_TIME;
        // Dashing from a rope ends it and opens the rope window, which sends the call into the
        // tree-top branch just below.
        if(_state == PlayerStates.Rope)
        {
            endRope();
            _ropeTimer = ROPE_TIMER;
        }
        // Inside the rope window the dash only drains the bar through comsumePowerDash and moves
        // the game to the tree top, without any tackle movement.
        if(_ropeTimer > 0)
        {
            onUpdateVelocity += comsumePowerDash;
            _defaultTackle = false;
            Singleton<GameLogic>.Instance.switchArea(eArea.TREE_TOP);
            _ropeBananaPrize = false;
            _ropeTimer = 0;
            return false;
        }
        _tackleStartTimer = Constants.TACKLE_START_TIME;
        _animator.SetBool(TackleFlagHash,true);
        _animator.SetTrigger(StartTackleTriggerHash);
        _gravity = 0;
        _state = PlayerStates.Tackle;
        // Picks the slot written two updates before the latest. Example: latest index 1 gives (3 +
        // 1 - 2) % 3 = 2, the oldest of the three stored heights.
        int earlierFrame = (FRAMES_TO_SAVE + _lastFramePosition - 2)%FRAMES_TO_SAVE;
        _position.y = _lastHeight[earlierFrame];
        _velocity.y = 0;
        _isFalling = false;
        _tackleVelocityFactor = Constants.TACKLE_VELOCITY_FACTOR;
        // updateTackle drives the dash each frame and calls endTackle when the timer runs out.
        onUpdateVelocity += updateTackle;
        _defaultTackle = true;
        GameStats.addValue(Stats.USED_POWER_DASHES, 1);
        return true;
    }

    /// <summary>
    /// A normal tackle returns to Jump with gravity and starts TACKLE_EXTRA_TIME, during which
    /// isInvincible and isOnTackle stay true and another dash is refused. The tree-top variant only
    /// removes its drain hook.
    /// </summary>
    public void endTackle()
    {
        Singleton<GuiFunctionality>.Instance.finishPowerDash();
        if(_defaultTackle)
        {
            _animator.SetBool(TackleFlagHash,false);
            _gravity = Constants.WORLD_GRAVITY;
            _tackleExtraTimer = Constants.TACKLE_EXTRA_TIME;
            _state = PlayerStates.Jump;
            _tackleTimer = 0;
            onUpdateVelocity -= updateTackle;
            if(onEndTackle != null){onEndTackle();}

            
        }
        else
        {
            onUpdateVelocity -= comsumePowerDash;
        }
    }

    /// <summary>
    /// Returns true when the player lands on or is kept on the platform at the given height. A
    /// falling player lands only from Jump, FastFall or Dead, or from Fly when canIgnore is false;
    /// a rising player is never stopped here.
    /// </summary>
    public bool hitPlatform(float height, bool canIgnore = true, bool isBreakablePlatform = false)
    {
        // During the last stage of a trip death, breakable platforms are passed through so only a
        // solid landing can end it early.
        if(_state == PlayerStates.Dead && _checkTripEndExtraTimer && isBreakablePlatform) {return false;}

        if(canIgnore && _fastFallPlatformHeight > 0)
        {
            // Uses the same 1.22 tier size as update(), with the 0.4 platform threshold as bias.
            // Platforms at or above the tier where the fast fall began are passed through, so the
            // player drops to a lower tier. _fastFallPlatformHeight is 0 when no fast fall is
            // pending, which disables this check.
            int hitHeight = (int) ((_position.y + Constants.PLATFORM_COLLISION_THRESHOLD - _groundHeight) / Constants.PLATFORM_SEPARATION);
            if(_fastFallPlatformHeight <= hitHeight)
            {return false;}
        }

        if( _state == PlayerStates.Jump        || 
            _state == PlayerStates.FastFall    || 
            _state == PlayerStates.Dead        || 
            (_state == PlayerStates.Fly  && !canIgnore))
        {
            if (_isFalling)
            {
                _position.y = height;
                _isFalling = false;
                // onEndFall runs before vertical speed is zeroed so the landing hook can still
                // read the impact speed.
                onEndFall(isBreakablePlatform);
                _velocity.y = 0;
                _isTouchingPlatformTimer = Constants.TOUCHING_PLATFORM_MIN_TIME;
                if(_isJumpingToSafety) 
                {
                    _isJumpingToSafety = false;
                    if(Singleton<GameLogic>.Instance.currentAreaType == eArea.BEACH)
                    {
                        Singleton<SoundManager>.Instance.playSound(Singleton<GameLogic>.Instance.mainChar.endJumpToSafetyBeach, false);
                    }
                }
                // Landing on solid ground recharges one water bounce while the powerup is active.
                if (!isBreakablePlatform)
                {
                    if (Singleton<PowerupManager>.Instance.hasWaterBounce())
                    {
                        _waterBouncesRemaining = 1;
                    }
                }
                _fastFallPlatformHeight = 0;
                return true;
            }
        }

        
        // A running player within 0.1 of the platform top is glued to it.
        if(_state == PlayerStates.Run)
        {
            float dist = Mathf.Abs(height - _position.y);
            // A running player within 0.1 of the platform top is glued to it.
            if(dist < Constants.RUNNING_PLATFORM_COLLISION_THRESHOLD)
            {
                _position.y = height;
                _velocity.y = 0;
                _isTouchingPlatformTimer = Constants.TOUCHING_PLATFORM_MIN_TIME;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only marks the toucan as grounded; updateVelocityToucan clears the mark once the contact
    /// timer lapses.
    /// </summary>
    void hitPlatformToucan(bool isBreakablePlatform)
    {
        _isOnGround = true;
    }
    
    /// <summary>
    /// Sets the current speed to a fraction of the target; updateVelocity then eases it back.
    /// Invincible players are not slowed.
    /// </summary>
    public void slowVelocity(float slow)
    {
        if(isInvincible())
        {return;}
        _velocity.x = _desiredHorizontalVelocity * slow;
    }

    /// <summary>
    /// Freezes the animation and movement; update returns false until startPlayerMovement.
    /// </summary>
    public void stopPlayerMovement()
    {
        _animator.speed = 0;
        _playerStopped = true;
        _velocity.Set(0f, 0f);
    }

    public void startPlayerMovement()
    {
        _animator.speed = 1;
        _playerStopped = false;
        _velocity.Set(_desiredHorizontalVelocity, 0);
    }

    public bool isOnGround()
    {
        return _state == PlayerStates.Run ||_isOnGround;
    }

    /// <summary>
    /// Drains the dash bar for the tree-top dash without touching velocity and ends it when time
    /// runs out.
    /// </summary>
    void comsumePowerDash(float dt)
    {
        _tackleTimer -= dt;
        //This checks if the dash power has ended
        if(_tackleTimer > 0)
        {
            Singleton<GuiFunctionality>.Instance._tackleProgressBar.value = _tackleTimer / Constants.TACKLE_TIME;
            Singleton<GuiFunctionality>.Instance._tackleProgressBarRed.value = Singleton<GuiFunctionality>.Instance._tackleProgressBar.value;
        }
        else
        {
            endTackle();
        }
    }

    /// <summary>
    /// Holds vertical speed at zero for the whole dash and, after the start delay, forces
    /// horizontal speed to the target times _tackleVelocityFactor. Example: a factor of 5 at target
    /// 10 gives 50.
    /// </summary>
    void updateTackle(float dt)
    {
        _velocity.y = 0;
        _tackleTimer -= dt;
        //This checks if the dash power has ended
        if (_tackleTimer > 0)
        {
            Singleton<GuiFunctionality>.Instance._tackleProgressBar.value = _tackleTimer / Constants.TACKLE_TIME;
            Singleton<GuiFunctionality>.Instance._tackleProgressBarRed.value = Singleton<GuiFunctionality>.Instance._tackleProgressBar.value;


            if (_tackleStartTimer > 0)
            {
                _tackleStartTimer -= dt;
            }
            else
            {
                _velocity.x = _desiredHorizontalVelocity * _tackleVelocityFactor;
            }
        }
        else
        {
            endTackle();
        }
    }

    /// <summary>
    /// Only clamps while moving upward, so a player pushed above the ceiling can still fall back
    /// freely.
    /// </summary>
    void updateUpperLimit(float dt)
    {
        //Chequea si el player toca el limite de arriba de la pantalla
        if(_velocity.y > 0 && _position.y > _currentUpperLimit + _groundHeight)
        {
            _position.y = _currentUpperLimit + _groundHeight;
            _velocity.y = Mathf.Min(_velocity.y,0);
        }
    }

    /// <summary>
    /// Keeps the player at or above ground; standing exactly at ground height leaves _isOnGround
    /// unchanged.
    /// </summary>
    void updateLowerLimit(float dt)
    {
        if( _position.y < _groundHeight)
        {
            _position.y = _groundHeight;
            _velocity.y = Mathf.Max(_velocity.y,0);
            _isOnGround = true;
        }
        else if (_position.y > _groundHeight)
        {
            _isOnGround = false;
        }
    }

    void updateVelocityToucan(float dt)
    {
        if(_isTouchingPlatformTimer <= 0)
        {_isOnGround = false;}
    }

    void updateEmpty(float dt){}

    /// <summary>
    /// A held touch turns the start of a normal fall into a glide, but not during a jump to safety.
    /// </summary>
    void startFallDefault()
    {
        _animator.SetBool(FallFlagHash, true);
        if(_isTouching && _state == PlayerStates.Jump && !_isJumpingToSafety)
        {
            setGliding(true);
        }
        _animator.SetBool(OnPlatformFlagHash, false);
    }

    void startFallSnake()
    {
        _animator.SetBool(OnAirFlagHash, true);
        if(_isTouching && _state == PlayerStates.Jump)
        {
            setGliding(true);
        }
    }
    
    /// <summary>
    /// Runs while vertical speed still holds the impact value. A landing at or below
    /// ROLL_ON_FALL_VELOCITY shakes the camera and plays a roll.
    /// </summary>
    void endFallDefault(bool isBreakablePlatform)
    {
        _animator.SetBool(FallFlagHash, false);
        if(_velocity.y <= Constants.ROLL_ON_FALL_VELOCITY)
        {
            Singleton<BKCamera>.Instance.doShake(0.5f, 2f/15f);
            _animator.SetTrigger(FastFallTriggerHash);
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.Roll);
        }
        _animator.SetBool(OnPlatformFlagHash, true);
        setGliding(false);
        _state = PlayerStates.Run;
    }

    void endFallHog(bool isBreakablePlatform)
    {
        _state = PlayerStates.Run;
    }

    /// <summary>
    /// Applies the landing animation index chosen when the jump or fast fall started.
    /// </summary>
    void endFallSnake(bool isBreakablePlatform)
    {
        _animator.SetInteger(RandomAnimHash, _snakeRandomAnim);
        _animator.SetBool(OnAirFlagHash, false);
        setGliding(false);
        _state = PlayerStates.Run;
    }

    void empty(){}

    void emptyEndFall(bool isBreakablePlatform){}

    /// <summary>
    /// Trip death is a sequence of hops: a 7.2 hop now, a 5.4 hop on the next landing via
    /// endFallTrip, and on the landing after that the slide handled by updateTripDeathEnd. A
    /// running tackle is ended as well.
    /// </summary>
    public void tripDeath(bool isCrab = false)
    {
        Singleton<MusicManager>.Instance.playDeathSound();
        _state = PlayerStates.Dead;
        
        if(!isCrab)
        {
            _animator.SetTrigger(StartCrashTriggerHash);
        }
        else
        {
            Singleton<SoundManager>.Instance.playSound(Singleton<GameLogic>.Instance.mainChar._crabGrab, false);
            _animator.SetTrigger(StartCrashCrabTriggerHash);
        }
        _velocity.y = 0;
        normalJump(7.2f);
        _gravity = Constants.WORLD_GRAVITY;

        onStartFall = empty;
        onEndFall = endFallTrip;
        _tripJumpAgain = true;
        _isFalling = false;
        setGliding(false);
        if(_tackleTimer > 0){endTackle();}
    }

    /// <summary>
    /// Slows the slide by a factor of 0.9 per sixtieth of a second, independent of frame rate; over
    /// the 0.7 s phase that is 0.9^42, about 0.012. Then a 1 s window follows that a solid landing
    /// cuts to zero, after which die() runs and the hook chain is replaced with a no-op.
    /// </summary>
    public void updateTripDeathEnd(float dt)
    {
        if (_tripEndTimer > 0)
        {
            _tripEndTimer -= dt;
            _velocity.x *= Mathf.Pow(0.9f, 60 * dt);

            //When the animation ends it will fall slowly and do a final jump before game over
            if (_tripEndTimer <= 0)
            {
                _checkTripEndExtraTimer = true;
                _velocity.x = 0;
                Singleton<BananaWave>.Instance.stopWave();
                _tripEndExtraTimer = 1f;
                onEndFall = endFallTripFinal;
            }
        }

        //This is done to check if the player had fell on a non-breakable platform before game over.
        if (_checkTripEndExtraTimer)
        {
            _velocity.x = 0;
            _tripEndExtraTimer -= dt;
            if (_tripEndExtraTimer <= 0)
            {
                die();
                onUpdateVelocity = updateEmpty;
            }
        }
    }
    /// <summary>
    /// Only a non-breakable landing ends the final wait early.
    /// </summary>
    void endFallTripFinal(bool isBreakablePlatform)
    {
        if (!isBreakablePlatform)
        {
            _tripEndExtraTimer = 0;
        }
    }

    /// <summary>
    /// The first landing after tripDeath hops again; the second starts the slide and stops reacting
    /// to further landings.
    /// </summary>
    void endFallTrip(bool isBreakablePlatform)
    {
        if(_tripJumpAgain)
        {
            _animator.SetTrigger(ContinueCrashTriggerHash);
            _velocity.y = 0;
            normalJump(5.4f);
            _tripJumpAgain = false;
        }
        else
        {
            _animator.SetTrigger(ContinueCrashTriggerHash);
            onUpdateVelocity = updateTripDeathEnd;
            _tripEndTimer = 0.7f;
            onEndFall = emptyEndFall;
            _checkTripEndExtraTimer = false;
        }
    }
    /// <summary>
    /// Zeroes all motion and gravity, stops the player, and arms a 0.1 s countdown that update
    /// turns into GameOver.
    /// </summary>
    void die()
    {
        _velocity.Set(0f, 0f);
        _gravity = 0f;
        _impulse.Set(0, 0);
        Singleton<BananaWave>.Instance.stopWave();
        stopPlayerMovement();
        _gameOverAfterTime = 0.1f;
    }

    /// <summary>
    /// Places the player at the given x before the crash animation, then dies at once.
    /// </summary>
    public void hitDeath(float leftPos)
    {
        Singleton<MusicManager>.Instance.playDeathSound();
        _position.x = leftPos;
        _cachedTransform.position = _position;
        _state = PlayerStates.Dead;
        _animator.SetTrigger(SolidCrashTriggerHash);
        setGliding(false);
        Singleton<BKCamera>.Instance.forceScreenMargin(-1.5f);
        if(_tackleTimer > 0){endTackle();}
        die();
    }

    public void forceHeight(float height)
    {
        if(_state == PlayerStates.Dead){return;}
        _position.y = height;
    }

    /// <summary>
    /// Bounce used by other objects and by water bounces; returns the applied strength, or 0 when
    /// tackling or dead. Example: factor 1.6 gives 1.6 * JUMP_STRENGTH, taking the fast-fall factor
    /// when fast falling. It also restores gravity and clears the jump-to-safety flag.
    /// </summary>
    public float forceJump(float normalFactor, float fastFallFactor)
    {
        if(_state == PlayerStates.Tackle || _state == PlayerStates.Dead){return 0;}
        
        
        float factor = normalFactor;
        if(_state == PlayerStates.FastFall){ factor = fastFallFactor; }
        
        _velocity.y = 0;
        float strength = Constants.JUMP_STRENGTH * factor;
        normalJump(strength);
        _isFalling = false;
        _isGliding = false;
        onStartJump();
        _gravity = Constants.WORLD_GRAVITY;
        _isJumpingToSafety = false;
        return strength;
    }

    /// <summary>
    /// Grabbing is refused during a tackle. Example: a player 5 units from the hook is moved to 3.7
    /// along the same line; one 2 units away is pushed out to 2.5.
    /// </summary>
    public void startRope(Rope rope)
    {
        if(_state == PlayerStates.Tackle)
            return;
        _animator.SetBool(VineFlagHash, true);
        _state = PlayerStates.Rope;
        _rope = rope;
        _gravity = 0;
        _velocity.y = 0;
        _isFalling = false;
        _ropePos = _rope.getPos();
        Vector2 dres = (_position - _ropePos);
        dres.Normalize();
        _ropeLength = Vector2.Distance(_position, _ropePos);
        _ropeLength = Mathf.Clamp(_ropeLength, MIN_ROPE_DISTANCE, MAX_ROPE_DISTANCE); 
        _position = _ropePos + dres * _ropeLength;
        _animator.SetBool(FallFlagHash, false);
        _rope.setRopeAngle(_ropeAngle);
        setGliding(false);
    }
    /// <summary>
    /// The player keeps moving right with its own velocity, and the height is placed on the circle
    /// under the hook: y = hook.y - sqrt(L² - dx²). Example: L = 3 and the player 1.5 right of the
    /// hook gives a height of 2.598 and an angle of 30; the angle is signed negative on the left of
    /// the hook.
    /// </summary>
    public void updateRope(float dt)
    {
        if (_state != PlayerStates.Rope)
            return;
        float dx = _ropePos.x - _position.x;
        if (Mathf.Abs(dx) > _ropeLength)
        {
            endRope();
            jump(Constants.ROPE_END_JUMP);
        }
        else
        {
            float height = Mathf.Sqrt(_ropeLength * _ropeLength - dx * dx);
            _position.Set(_position.x, _ropePos.y - height);
            Vector2 posToHook = (_position - _ropePos);
            posToHook.Normalize();
            _ropeAngle = Vector2.Angle(-Vector2.up, posToHook);
            if (posToHook.x < 0)
            {
                _ropeAngle *= -1;
            }
            float rtime = _rope.setRopeAngle(_ropeAngle);
            _animator.Play("Gorilla_Vine", 0, rtime);
            _cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, _ropeAngle));
            // The rope lets go automatically at 63 or more, or once the player is farther right
            // than the rope length.
            if(_ropeAngle >= 63)
            {
                endRope();
                jump(Constants.ROPE_END_JUMP);
            }
        }
    }

    /// <summary>
    /// Must run while _rope is still set; it resets gravity, rotation and the vine animation.
    /// </summary>
    void endRope()
    {
        _rope.jumpFromRope();
        _rope = null;
        _gravity = Constants.WORLD_GRAVITY;
        _cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        _animator.SetBool(VineFlagHash, false);
    }

    /// <summary>
    /// A tackle, its extra window, or a jump to safety all count as invincible.
    /// </summary>
    public bool isInvincible()
    {
        return (_state == PlayerStates.Tackle || _tackleExtraTimer > 0 || _isJumpingToSafety);
    }

    public bool isOnTackle()
    {
        return (_state == PlayerStates.Tackle || _tackleExtraTimer > 0);
    }

    /// <summary>
    /// Per area: in the cave, falling in lava sends the game back to the previous area unless the
    /// player is already dead; at the tree top a giraffe bounce is tried first; elsewhere a stored
    /// water bounce lifts the player from the water line with forceJump, otherwise the player
    /// drowns.
    /// </summary>
    void deathByWaterDefault()
    {
        switch (Singleton<GameLogic>.Instance.currentAreaType)
        {
            case eArea.CAVE:
                if(_state == PlayerStates.Dead)
                {
                    if(Singleton<BananaWave>.Instance.isOnScreen())
                    {
                        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.BananaWaveDeath);
                    }
                    die();
                }
                else
                {
                    Singleton<SoundManager>.Instance.playSound(Singleton<GameLogic>.Instance.mainChar._gorillaFallLava, false);
                    Singleton<ParticleManager>.Instance.playLavaSplash();
                    Singleton<GameLogic>.Instance.switchArea(Singleton<GameLogic>.Instance.previousArea.type);
                    GameStats.addValue(Stats.COLLISION_WITH_LAVA, 1);
                }
                break;
            case eArea.TREE_TOP:
                bool giraffeBounce = ((Treetop)Singleton<GameLogic>.Instance.activeArea).tryGiraffeBounce();
                if(!giraffeBounce)
                {
                    Singleton<GameLogic>.Instance.switchArea(Singleton<GameLogic>.Instance.previousArea.type);
                }
                break;
            default:
                //detects if the player has a water bounce and has not taken them all
                if(_waterBouncesRemaining > 0 && _state != PlayerStates.Dead)
                {
                    _waterBouncesRemaining--;
                    Singleton<ParticleManager>.Instance.playWaterSplash();
                    _position.y = _groundHeight + Constants.GROUND_WATER_DISTANCE;
                    forceJump(1.6f, 1.6f);
                    GameStats.addValue(Stats.BOUNCES_WATER, 1);
                }
                else
                {
                    if(Singleton<BananaWave>.Instance.isOnScreen())
                    {
                        Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.BananaWaveDeath);
                    }
                    Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ObjectFallWater);
                    Singleton<GameLogic>.Instance.deathByWater();
                    die();
                    Singleton<BKCamera>.Instance.forceScreenMargin(-1.5f);
                }
                break;
        }
    }
    
    /// <summary>
    /// Riding an animal, water ends the ride through onHitAnimal instead of killing the player.
    /// </summary>
    void deathByWaterAnimal()
    {
        if(!Singleton<GameLogic>.Instance.mainChar.isOnHog())
        {
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ObjectFallWater);
        }
        else
        {
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PigHitLava);
        }
        Singleton<GameLogic>.Instance.mainChar.onHitAnimal(true);
    }

    /// <summary>
    /// High jump with input locked for 0.6 s and invincibility through _isJumpingToSafety. A
    /// positive velScale sets horizontal speed to screen width times that scale; zero or less keeps
    /// the target speed.
    /// </summary>
    public void jumpToSafety(float strength = 12f, float velScale = 4f)
    {
        setGliding(false);
        _velocity.y = 0;
        jump(strength);
        _animator.SetBool(GlideFlagHash,false);
        _animator.SetTrigger(JumpSafetyTriggerHash);
        _animator.SetBool(FallFlagHash, true);
        // JumpTriggerHash is cleared with SetBool here, while elsewhere it is fired with
        // SetTrigger.
        _animator.SetBool(JumpTriggerHash,false);

        float ScreenWidth = Singleton<BKCamera>.Instance.cameraBounds.size.x;
        if (velScale > 0)
        {
            _velocity.x = ScreenWidth * velScale;
        }
        else
        {
            _velocity.x = _desiredHorizontalVelocity;
        }
        _isJumpingToSafety = true;
        _ignoreInputTimer = 0.6f;
        _state = PlayerStates.Jump;
    }

    /// <summary>
    /// Drops the swim animation once the stroke turns into sinking. When a hit animation ends it
    /// returns to idle and releases any pending jellyfish.
    /// </summary>
    public void updateVelocityWater(float dt)
    {
        if (_isSwimming && _velocity.y < 0)
        {
            _animator.SetBool(SwimFragHash, false);
            _isSwimming = false;
        }

        if(_blockingAnimationsWaterTimer > 0)
        {
            _blockingAnimationsWaterTimer -= dt;
            if (_blockingAnimationsWaterTimer <= 0)
            {
                _animator.SetTrigger(BackToIdleTriggerHash);
                releaseJellyfish();
            }
        }
    }

    /// <summary>
    /// About 0.11 s after a swipe, vertical speed is damped by 0.7 per sixtieth of a second until
    /// 0.17 s, roughly four frames at 60 fps. Clearing the tap window makes the next tap a fresh
    /// first stroke.
    /// </summary>
    public void updateFastFallWater(float dt)
    {
        if(_fastFallWater)
        {
            _timeToResetAcceleration = 0;
            _fastFallWaterTimer += dt;
            if(_fastFallWaterTimer >= 0.11f)
            {
                _velocity.y *= Mathf.Pow(0.7f, 60 * dt);
                if(_fastFallWaterTimer >= 0.17f)
                {
                    _fastFallWater = false;
                    _fastFallWaterTimer = 0;
                }
            }
        }
    }

    /// <summary>
    /// The timer counts up to TURTLE_CONTROL_TIME, so a larger start value means a shorter phase.
    /// Cycle: state0 to state1 (frightened), state2 (normal, start 2.6), state3 (normal, start 2),
    /// state4 (frightened), then back to state2 (start 2) and on through state3 and state4.
    /// </summary>
    public void updateVelocityTurtle(float dt)
    {
        _turtleStateTimer += dt;
        if(_turtleStateTimer >= Constants.TURTLE_CONTROL_TIME)
        {
            _turtleStateTimer = 0;
            if(_turtleState == TurtleState.state2)
            {
                _turtleStateTimer = 2;
                _turtleState = TurtleState.state3;
                _animator.SetTrigger(anim3TriggerHash);
            }
            else
            {
                _turtleFrightenedMode = !_turtleFrightenedMode;
                if(!_turtleFrightenedMode)
                {
                    if(_turtleState == TurtleState.state1)
                    {
                        _animator.SetTrigger(anim2TriggerHash);
                        _turtleStateTimer = 2.6f;
                        _turtleState = TurtleState.state2;
                    }
                    else if(_turtleState == TurtleState.state4)
                    {
                        _turtleStateTimer = 2;
                        _turtleState = TurtleState.state2;
                        _animator.SetTrigger(anim2TriggerHash);
                    }
                }
            }
        }


        if (_turtleFrightenedMode)
        {
            // Frightened mode gives 2.5x the run speed, and normal mode gives 1.2x.
            _velocity.x = _desiredHorizontalVelocity * 2.5f;
            int turtleLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Turtle);
            float turtleScale = 0;
            // Shop level 4 starts frightened phases 1.5 lower on the timer, making them 1.5
            // seconds longer.
            if(turtleLevel == 4)
            {
                turtleScale = 1.5f;
            }
            if(_turtleState == TurtleState.state0)
            {
                _turtleState = TurtleState.state1;
                _turtleStateTimer = 3.5f - turtleScale;
                _animator.SetTrigger(anim3TriggerHash);
            }
            else if(_turtleState == TurtleState.state3)
            {
                _animator.SetTrigger(anim4TriggerHash);
                _turtleState = TurtleState.state4;
                _turtleStateTimer = 3.5f - turtleScale;
                
                // Entering state4 kicks the turtle up or down by 7.2 with equal odds.
                if(UnityEngine.Random.Range(0f,10f) > 5f)
                {
                    _velocity.y = 0;
                    _impulse.y = 7.2f;
                }
                else
                {
                    _velocity.y = 0;
                    _impulse.y = -7.2f;
                }
            }
            
        }
        else
        {
            _velocity.x = _desiredHorizontalVelocity * 1.2f;
        }
    }

    /// <summary>
    /// Speed follows the canopy multiplier. On a rope the player rides 0.8 below it; a falling
    /// player that touches a rope lands on it with gravity off; in the air without gliding, normal
    /// gravity returns.
    /// </summary>
    public void updateVelocitySnake(float dt)
    {
        CanopyManager canopy = Singleton<CanopyManager>.Instance;
        
        _velocity.x = _desiredHorizontalVelocity * canopy.getSpeedMultiplier();
        if (canopy.isOnRope(_position.x))
        {
            _position.y = canopy.getRopeHigh(_position.x) - 0.8f;
            _isTouchingPlatformTimer = Constants.TOUCHING_PLATFORM_MIN_TIME;
        }
        else if (_isFalling && canopy.checkRopeCollision(_position))
        {
            setGliding(false);
            _position.y = canopy.getRopeHigh(_position.x) - 0.8f;
            _isFalling = false;
            onEndFall(false);
            _gravity = 0;
            _velocity.y = 0;
            _isTouchingPlatformTimer = Constants.TOUCHING_PLATFORM_MIN_TIME;
        }
        else if(!_isGliding)
        {
            _gravity = Constants.WORLD_GRAVITY;
        }
    }

    /// <summary>
    /// Each underwater hit blocks swim animations for 1.5 s and releases any jellyfish already
    /// pending.
    /// </summary>
    public void hitWaterEel()
    {
        _animator.SetTrigger(EelTriggerHash);
        _blockingAnimationsWaterTimer = 1.5f;
        if(_blockingAnimationsWaterTimer > 0)
        {
            releaseJellyfish();
        }
    }
    public void hitWaterJellyFish()
    {
        _animator.SetTrigger(JellyTriggerHash);
        _blockingAnimationsWaterTimer = 1.5f;
        if(_blockingAnimationsWaterTimer > 0)
        {
            releaseJellyfish();
        }
        // Set after the release call, so this jellyfish is spawned when the blocking timer ends in
        // updateVelocityWater or on the next hit.
        _releaseJellyfish = true;
    }
    public void hitWaterSquid()
    {
        _animator.SetTrigger(SquidTriggerHash);
        _blockingAnimationsWaterTimer = 1.5f;
        if(_blockingAnimationsWaterTimer > 0)
        {
            releaseJellyfish();
        }
    }

    /// <summary>
    /// The old ground height is saved before recomputing, since the entry and exit jumps below
    /// measure from it. Returning to the jungle or beach picks the exit behaviour from the previous
    /// area.
    /// </summary>
    public void switchArea(eArea area)
    {
        _lastGroundHeight = _groundHeight;
        _groundHeight = Singleton<GameLogic>.Instance.currentYoffset + Constants.GROUND_HEIGHT;
        switch(area)
        {
            case eArea.JUNGLE:
            case eArea.BEACH:
                switch (Singleton<GameLogic>.Instance.previousArea.type)
                {
                    case eArea.CAVE:
                        jumpOutOfCave();
                        break;
                    case eArea.UNDERWATER:
                        jumpOutOfWater();
                        break;
                    default:
                        if (Singleton<GameLogic>.Instance.previousArea.type == eArea.TREE_TOP)
                        {
                            if (!_isGliding)
                            {
                                _velocity.y = 0;
                            }
                            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.HitLeaves);
                        }
                        break;
                }
                break;
            case eArea.CAVE:
                enterCave();
                break;
            case eArea.TREE_TOP:
                enterTreeTop();
                break;
            case eArea.UNDERWATER:
                UnderWater underWater = (UnderWater)Singleton<GameLogic>.Instance.activeArea;
                // The crocodile sign is placed 69 units ahead of the player at ground level.
                underWater.setCrocodileSignPosition(new Vector2(_position.x + 69f, _groundHeight));
                enterWater();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignored while input is locked, and it locks input itself, so one stream cannot trigger twice
    /// in a row. Example: a target speed of 9.5 adds 9.5 * 60 / 19 = 30 per second. Bananas scale
    /// with the stream count: 3, 6, then 9 from the third stream on.
    /// </summary>
    public bool hitStream(float streamX, float streamY)
    {
        if(_ignoreInputTimer > 0){return false;}
        _ignoreInputTimer = Constants.STREAM_NO_CONTROL_TIME;
        onUpdateVelocity += updateInStream;
        _onStreamTime = 0;
        _onStream = true;
        _extraVelocityOnStream = _desiredHorizontalVelocity * 60f/19f;
        _streamPositionY = streamY - 0.28f;
        ((UnderWater)Singleton<GameLogic>.Instance.activeArea).streamCounter++;
        int bananaMultipler = Mathf.Min(((UnderWater)Singleton<GameLogic>.Instance.activeArea).streamCounter * 3, 9);
        Singleton<ObjectManager>.Instance.setBananaCreator(bananaMultipler, 0.03f, streamX + 1.2f, streamY, _velocity.x, 0, 0, 0);
        return true;
    }

    /// <summary>
    /// During the no-control part the player is pulled toward the stream line with 12 times the
    /// offset as vertical speed (0.5 below gives 6 upward). Until STREAM_MIN_TIME the speed keeps
    /// growing; after that the hook leaves once easing has brought speed within 1.2 of the target.
    /// </summary>
    public void updateInStream(float dt)
    {
        _onStreamTime += dt;
        if (_onStreamTime > Constants.STREAM_MIN_TIME)
        {
            if (_velocity.x <= _desiredHorizontalVelocity + 1.2f)
            {
                onUpdateVelocity -= updateInStream;
                _onStream = false;
            }
        }
        else
        {
            if (_onStreamTime < Constants.STREAM_NO_CONTROL_TIME)
            {
                float dy = _streamPositionY - _position.y;
                _velocity.y = dy * 12;
            }
            _velocity.x += _extraVelocityOnStream * dt;
        }
    }

    /// <summary>
    /// Called from outside the frame update, so it reads Globals.customDt. A downward speed is
    /// halved per sixtieth of a second, and below 5.4 upward an impulse of 43.2 * dt (0.72 at 60
    /// fps) pushes the player up.
    /// </summary>
    public void onGeiser()
    {
        if(_ignoreInputTimer > 0){ return; }
        float dt = Globals.customDt;

        if (_velocity.y < 0)
        {
            _velocity.y *= Mathf.Pow(0.5f, 60*dt);
        }
        
        if(_velocity.y < 5.4f)
        {
            _impulse.y = 43.2f * dt;
        }
    }

    /// <summary>
    /// Spawns the pending jellyfish just ahead of and above the player, once.
    /// </summary>
    public void releaseJellyfish()
    {
        if(_releaseJellyfish)
        {
            Vector3 pos = new Vector3(_position.x + 0.24f, _position.y + 0.15f);
            Singleton<ParticleManager>.Instance.releaseJellyfish(pos);
            _releaseJellyfish = false;
        }
    }

    /// <summary>
    /// _lastGroundHeight minus GROUND_HEIGHT is the previous area's y offset, so the player starts
    /// 0.8 below it with input locked for 0.5 s.
    /// </summary>
    public void enterCave()
    {
        if(_state == PlayerStates.Tackle){endTackle();}
        _position.y = _lastGroundHeight - Constants.GROUND_HEIGHT - 0.8f;
        _velocity.y = 0;
        _impulse.y = 0;
        _animator.SetTrigger(ForceRollTriggerHash);
        _animator.SetBool(FallFlagHash, true);
        _ignoreInputTimer = 0.5f;
    }

    /// <summary>
    /// The farther below the old ground, the stronger the jump. Example: 5.5 below gives a scale of
    /// 2 and 19.2 + 2 * 8.4 = 36. A velScale of 0 keeps the target speed.
    /// </summary>
    public void enterTreeTop()
    {
        float jumpScale = (_lastGroundHeight - _position.y)/5.5f + 1;
        float jumpStrength = 19.2f + jumpScale * 8.4f;
        jumpToSafety(jumpStrength, 0);
    }

    /// <summary>
    /// Fixed 27.6 jump with the burn animation and invincibility, which last until updateBurning
    /// sees the player above ground.
    /// </summary>
    public void jumpOutOfCave()
    {
        setGliding(false);
        _velocity.y = 0;
        jump(27.6f);
        _animator.SetBool(GlideFlagHash,false);
        _animator.SetTrigger(StartBurnTriggerHash);
        _animator.SetBool(FallFlagHash, false);
        _animator.SetBool(BurnFlagHash, true);
        _ignoreInputTimer = 1;
        _state = PlayerStates.Jump;
        onUpdateVelocity += updateBurning;
        _isJumpingToSafety = true;
    }

    public void updateBurning(float dt)
    {
        if (_position.y > _groundHeight)
        {
            Singleton<ParticleManager>.Instance.explosionGround(_cachedTransform.position);
            _animator.SetBool(BurnFlagHash, false);
            onUpdateVelocity -= updateBurning;
            _isJumpingToSafety = false;
            Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ExitCave);
        }
    }

    public void enterWater()
    {
        if(_state == PlayerStates.Tackle){endTackle();}
        else if(_state == PlayerStates.FastFall){_impulse.y = 0;_velocity.y = 0;}
        _position.y = _lastGroundHeight - Constants.GROUND_HEIGHT - 0.8f;
        Singleton<GameLogic>.Instance.mainChar.enterWater();
        

    }

    /// <summary>
    /// Same formula as enterTreeTop but divided by _currentUpperLimit as it stands at this call.
    /// Example: a limit of 5.04 with the player 5.04 below the old ground gives 36. The exit runs
    /// as a chain: updateWaterSplash, then updateOutOfWater, then a slowdown.
    /// </summary>
    public void jumpOutOfWater()
    {
        Singleton<GameLogic>.Instance.mainChar.exitWater();
        _velocity.y = 0;
        float jumpScale = (_lastGroundHeight - _position.y) / _currentUpperLimit + 1;
        float jumpStrength = 19.2f + jumpScale * 8.4f;
        jump(jumpStrength);
        _animator.SetBool(GlideFlagHash,false);
        _animator.SetTrigger(ExitWaterTriggerHash);
        _animator.SetBool(FallFlagHash, false);
        _animator.SetBool(ExitWaterFlagHash, true);
        _ignoreInputTimer = 1;
        _state = PlayerStates.Jump;
        onUpdateVelocity += updateWaterSplash;
        _isJumpingToSafety = true;
    }

    public void updateWaterSplash(float dt)
    {
        // Splashes once when the player rises past the water line, then waits for the start of the
        // fall.
        if (_position.y > _groundHeight + Constants.GROUND_WATER_DISTANCE)
        {
            Singleton<ParticleManager>.Instance.playWaterSplash();
            onUpdateVelocity -= updateWaterSplash;
            onUpdateVelocity += updateOutOfWater;
        }
    }

    public void updateOutOfWater(float dt)
    {
        // At the top of the exit jump, invincibility ends and a 10 s slowdown to 60% speed starts,
        // ramping back to full.
        if (_isFalling)
        {
            _animator.SetBool(ExitWaterFlagHash, false);
            onUpdateVelocity -= updateOutOfWater;
            _isJumpingToSafety = false;
            temporalVelocityReduction(10f, 0.4f);
        }
    }

    public MoveController.PlayerStates getMoveState()
    {
        return _state;
    }

    /// <summary>
    /// Reuses the tackle hook with a timer large enough never to run out; only updateCheeta ends
    /// it. The long version doubles the speed factor to 10 and raises the distance limit from 470
    /// to 970.
    /// </summary>
    public bool startCheeta(bool longCheeta)
    {
        _tackleStartTimer = 0;
        _tackleTimer = 10000;
        _gravity = 0;
        _state = PlayerStates.Tackle;
        _velocity.y = 0;
        _isFalling = false;
        _remainingCheetaBoost = 0;
        _tackleVelocityFactor = 5f * (longCheeta ? 2f : 1f);
        _cheetaMetersLimit = longCheeta ? 970 : 470;
        _cheetaBoostExtraTime = longCheeta ? 0.1f : 0.5f;
        Singleton<BKCamera>.Instance.forceSmoothTime(longCheeta ? 0.14f : 0.28f);
        onUpdateVelocity += updateTackle;
        onUpdateVelocity += updateCheeta;
        return true;
    }

    /// <summary>
    /// After the meters limit is passed, offscreen scenes are cleared and a short extra boost runs
    /// before endCheeta.
    /// </summary>
    private void updateCheeta(float dt)
    {
        if(_remainingCheetaBoost > 0)
        {
            _remainingCheetaBoost -= dt;
            if(_remainingCheetaBoost <= 0)
            {
                endCheeta();
            }
        }
        else
        {
            float meters = GameStats.getMeters();
            if(meters > _cheetaMetersLimit)
            {
                Singleton<SceneManager>.Instance.clearOffscreenScenes(false, 2);
                _remainingCheetaBoost = _cheetaBoostExtraTime;
            }
        }
    }

    private void endCheeta()
    {
        _gravity = Constants.WORLD_GRAVITY;
        _state = PlayerStates.Run;
        _tackleTimer = 0;
        Singleton<GameLogic>.Instance.mainChar.endCheeta();
        onUpdateVelocity -= updateTackle;
        onUpdateVelocity -= updateCheeta;
        Singleton<BKCamera>.Instance.endForceSmoothTime();
    }

    public bool canStartCheeta()
    {
        return _state == PlayerStates.Run;
    }

    /// <summary>
    /// Each of these helpers unsubscribes the whole current input list before rebuilding it and
    /// subscribing again, so the InputManager never keeps handlers from the old list.
    /// </summary>
    public void addJumpInput()
    {
        MoveController.onInput(false);
        MoveController.onInput = inputJump;
        MoveController.onInput(true);
    }
    public void addFastFall()
    {
        MoveController.onInput(false);
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        MoveController.onInput(true);
    }
    public void addGlide()
    {
        MoveController.onInput(false);
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        MoveController.onInput += inputGlide;
        MoveController.onInput(true);
    }
    public void removeDash()
    {
        MoveController.onInput(false);
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        MoveController.onInput += inputGlide;
        MoveController.onInput(true);
    }
    public void addDash()
    {
        MoveController.onInput(false);
        MoveController.onInput = inputJump;
        MoveController.onInput += inputFastFall;
        MoveController.onInput += inputGlide;
        MoveController.onInput += inputDash;
        MoveController.onInput(true);
    }
    /// <summary>
    /// Linear ramp back to full speed. Example: reduction 0.4 over 10 s gives 0.6 of the target at
    /// the start, 0.8 halfway and 1.0 at the end. Running after the easing, it overrides it.
    /// </summary>
    private void updateSwitchAreaVelocity(float dt)
    {
        if(_switchAreaVelocityTimer > 0)
        {
            _switchAreaVelocityTimer -= dt;
            _velocity.x = _desiredHorizontalVelocity * (1 - _switchAreaVelocityReduction * (_switchAreaVelocityTimer / _switchAreaVelocityTime));
            if (_switchAreaVelocityTimer <= 0)
            {
                onUpdateVelocity -= updateSwitchAreaVelocity;
            }
        }
    }
    /// <summary>
    /// Applies only after 500 meters; before that the call does nothing, including for the banana
    /// wave.
    /// </summary>
    public void temporalVelocityReduction(float time, float reduction)
    {
        if (GameStats.getMeters() > 500)
        {
            _switchAreaVelocityTime = time;
            _switchAreaVelocityTimer = _switchAreaVelocityTime;
            _switchAreaVelocityReduction = reduction;
            onUpdateVelocity += updateSwitchAreaVelocity;
            Singleton<BananaWave>.Instance.temporalVelocityReduction(time);
        }
    }

    public void fallFromRope()
    {
        _isFalling = true;
    }

    public void resetWaterAnimFlags()
    {
        _animator.SetBool(BackToIdleTriggerHash, false);
        _animator.SetBool(SquidTriggerHash, false);
        _animator.SetBool(JellyTriggerHash, false);
        _animator.SetBool(EelTriggerHash, false);
    }
    
    /// <summary>
    /// Snaps the player onto the canopy rope at its x and runs the same landing steps as a rope
    /// collision in updateVelocitySnake.
    /// </summary>
    public void forceMoveToCanopyRope()
    {
        Singleton<CanopyManager>.Instance.forceRope(_position.x);
        _position.y = Singleton<CanopyManager>.Instance.getRopeHigh(_position.x) - 0.8f;
        setGliding(false);
        _isFalling = false;
        onEndFall(false);
        _gravity = 0;
        _velocity.y = 0;
        _isTouchingPlatformTimer = Constants.TOUCHING_PLATFORM_MIN_TIME;
    }
    
    public bool isTouchingPlatform()
    {
        return _isTouchingPlatformTimer > 0;
    }
    
    public bool  isRunning()
    {
        return _state== PlayerStates.Run;
    }

    /// <summary>
    /// Release angle decides the speed: 18 to 54 boosts it and earns the banana prize, anything
    /// below 18 slows it, and above 54 the current speed is kept. The window then opens for the
    /// prize and for the rope dash.
    /// </summary>
    void jumpFromRope()
    {
        endRope();
        if (_ropeAngle >= 18 && _ropeAngle <= 54)
        {
            _velocity.x = _desiredHorizontalVelocity * Constants.ROPE_BOOST;
            _ropeBananaPrize = true;

            GameStats.addValue(Stats.JUMPS_ROPE_BOOST, 1);
        }
        else if (_ropeAngle <= 54)
        {
            _velocity.x = _desiredHorizontalVelocity * Constants.ROPE_SLOW;
        }
        _ropeTimer = ROPE_TIMER;
    }
    /// <summary>
    /// Steps of the turtle cycle driven by updateVelocityTurtle.
    /// </summary>
    enum TurtleState{state0, state1, state2, state3, state4}
}
