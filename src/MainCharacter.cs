/*
 * Drives the player character during a run. It subscribes to GameLogic's start, update, reset and
 * area-switch events, and hands movement, physics and animation to a MoveController that
 * startRunning builds. A PlayerState field records which body is active: the default runner, the
 * swimmer, a ridden animal, the cheeta boost, or a death state. Each transition swaps the active
 * child GameObject, resizes the box collider and gives the matching Animator to the same
 * MoveController. Collisions arrive through hitSomething and the hitWater methods, which decide
 * between landing, losing an animal life, an extra-life save and death. Shop item levels read on
 * reset and on pickup set lives, banana multipliers and turtle duration.
 */
using UnityEngine;

public class MainCharacter : MonoBehaviour
{
	// size reference sizeX 0.756f sizeY 0.882f

	public const float COLLISION_DEFAULT_SIZE_X = 0.756f;
	public const float COLLISION_DEFAULT_SIZE_Y = 0.882f;

	/// <summary>
	/// The swimmer uses the default width with this shorter height: enterWater and endTurtle both
	/// pass COLLISION_DEFAULT_SIZE_X together with COLLISION_WATER_SIZE_Y.
	/// </summary>
	public const float COLLISION_WATER_SIZE_X = 0.756f;
	public const float COLLISION_WATER_SIZE_Y = 0.56f;

	public const float COLLISION_TURTLE_SIZE_X = 0.945f;
	public const float COLLISION_TURTLE_SIZE_Y = 1.1025001f;

	/// <summary>
	/// Only the toucan and the turtle get their own sizes; the hog and the snake use the default
	/// pair.
	/// </summary>
	public const float COLLISION_TOUCAN_SIZE_X = 0.756f;
	public const float COLLISION_TOUCAN_SIZE_Y = 1.1f;

	// boar variables
	int _animalStartDistance = 0;

	/// <summary>
	/// changeColliderSize moves this transform up by half the collider height each time the size
	/// changes.
	/// </summary>
	public Transform colliderTransform;
	/// <summary>
	/// Its bounds are compared with the bounds of each hit collider in hitSomething.
	/// hideNormalGorilla disables it, and showNormalGorilla and resetChar enable it again.
	/// </summary>
	public BoxCollider2D playerCollider;

	/// <summary>
	/// Each body is a GameObject/Animator pair. The GameObject is toggled on switch, and the
	/// Animator is handed to MoveController through the matching changeTo*Character call.
	/// </summary>
	public GameObject _defaultCharacter;
	public Animator _defaultCharacterAnimator;

	public GameObject _hogCharacter;
	public Animator _hogCharacterAnimator;

	public GameObject _toucanCharacter;
	public Animator _toucanCharacterAnimator;

	public GameObject _waterCharacter;
	public Animator _waterCharacterAnimator;

	public GameObject _turtleCharacter;
	public Animator _turtleCharacterAnimator;

	public GameObject _cheetaCharacter;
	public Animator _cheetaCharacterAnimator;

	public GameObject _snakeCharacter;
	public Animator _snakeCharacterAnimator;

	/// <summary>
	/// Created in startRunning and ended and nulled in resetChar. mainCharUpdate and most hit
	/// handlers call it without a null check, so startRunning must run after every reset before the
	/// next game update.
	/// </summary>
	MoveController _moveController;
	Animator _animator;

	/// <summary>
	/// Written through the deathType property, which also records the stat and swaps the death
	/// picture.
	/// </summary>
	DeathType _deathType;
	
	/// <summary>
	/// _boarLives counts down once per killing hit in onHitAnimal and is refilled from
	/// _initialBoarLives, which resetChar sets from the shop level. Both values feed the hog HUD
	/// bar.
	/// </summary>
	int _boarLives = 0;
	int _initialBoarLives = 0;
    /// <summary>
    /// getBananaMultiplier returns this value while the player rides the hog.
    /// </summary>
    int _boarBananaValue = 1;
	
	/// <summary>
	/// The number of extra killing hits the toucan absorbs before the ride ends. It is set on each
	/// pickup from the shop level.
	/// </summary>
	int _toucanLives = 0;
    int _toucanBananaValue = 1;

	/// <summary>
	/// The number of extra killing hits the snake absorbs. It is set on each pickup from the shop
	/// level.
	/// </summary>
	int _snakeLives = 0;
	/// <summary>
	/// The minimum number of seconds between two PigHit2 sounds. _boarSoundTimer is counted down
	/// every update and reset to this value when the sound plays.
	/// </summary>
	const float BOAR_GOOD_HIT_DELAY = 0.83f;
	/// <summary>
	/// Zero after a full reset. After a revive it holds the desired velocity captured before the
	/// controller was discarded, and startRunning applies it to the new controller.
	/// </summary>
	float _resetVelocity = 0f;

	public AudioClip _powerDash;
	public AudioClip _bittenByCrocodile;
	public AudioClip _gorillaFallLava;
	public AudioClip _initCheetaSound;
	public AudioClip _explosionCheetaSound;
	public AudioClip _crabGrab;
	public AudioClip endJumpToSafetyBeach;

	float _boarSoundTimer = 0f;

	// particle systems
	public GameObject feetPiranha;
	/// <summary>
	/// Foot effects that stay visible for two seconds after a piranha hit or a blowfish hit. Their
	/// timers are handled in updateParticles.
	/// </summary>
	public GameObject thorns;
	
	/// <summary>
	/// A positive value means the effect is showing. When the value crosses zero in
	/// updateParticles, the effect is hidden and a leftover particle is spawned.
	/// </summary>
	float _feetPiranhaTimer = 0f;
	float _thornsTimer = 0f;
	/// <summary>
	/// Countdowns to the next bubble spawn, used only in the Water and Turtle states. The rush
	/// timer runs only while the player moves faster than the desired velocity.
	/// </summary>
	float _bubblesTimer = 0f;
	float _bubblesRushTimer = 0f;

	/// <summary>
	/// Local offsets for the hit particles. They are parented to this transform, so they follow the
	/// head of the swimmer or of the turtle.
	/// </summary>
	Vector3 _waterHeadPosition = new Vector3(0.346f, 0.053f);
	Vector3 _turtleHeadPosition = new Vector3(0.909f, 0.053f);

	// resurrect
	bool _usedRevive = false;

	/// <summary>
	/// Set from the turtle shop level on pickup and decremented by customDt in mainCharUpdate.
	/// endTurtle runs on the frame where it reaches zero or below.
	/// </summary>
	float _onTurtleRemaining = 0f; //if we're riding a turtle, it'll last a certain number of seconds

	// leave particle systems
	GameObject _footParticle = null;

	//BREAD and BUTTER
	int _extraLives = 0;
	
	/// <summary>
	/// Stored by startCheeta and passed to MoveController.startCheeta only once the start animation
	/// has reached IdleCheeta.
	/// </summary>
	bool _cheetaTypeLong;
	/// <summary>
	/// Counts down from 0.4 in endCheetaUpdate; the cheeta object is hidden when it reaches zero.
	/// </summary>
	float _endCheetaTimer;

	/// <summary>
	/// Captured once on game start. A full reset returns the character here, and a revive reuses
	/// only its x.
	/// </summary>
	Vector3 _startPos;
	PlayerState _playerState;

    /// <summary>
    /// Set to the obstacle's id on every obstacle contact and cleared on every platform landing
    /// that hitPlatform accepts.
    /// </summary>
    [HideInInspector]
    public BKId lastHitId = BKId.NOT_ASSIGNED;
    
    /// <summary>
    /// The trigger hashes are computed once, so the cheeta SetTrigger calls pass ints instead of
    /// hashing strings each time.
    /// </summary>
    void Awake () {
		EndCheetaTriggerHash = Animator.StringToHash("EndCheetaTrigger");
		StartCheetaTriggerHash = Animator.StringToHash("StartCheetaTrigger");
	}

	/// <summary>
	/// Each handler added here is removed in OnDisable, so a disabled character receives no game
	/// events.
	/// </summary>
	void OnEnable()
	{
		GameLogic.onGameStart += startChar;
		GameLogic.onGameUpdate += mainCharUpdate;
		GameLogic.onGameReset += resetChar;
		GameLogic.onSwitchArea += onSwitchArea;
	}

	void OnDisable ()
	{
		GameLogic.onGameStart -= startChar;
		GameLogic.onGameUpdate -= mainCharUpdate;
		GameLogic.onGameReset -= resetChar;
		GameLogic.onSwitchArea -= onSwitchArea;
	}

	// event functions
	void startChar()
	{
		// The position is taken before resetChar, because a full reset moves the character back to
		// _startPos.
		_startPos = transform.position;
		resetChar (true);
	}

	/// <summary>
	/// A full reset returns the character to its start position, clears the carried velocity and
	/// clears the revive flag. A partial reset is a revive: it drops the character 6 units above
	/// the active area's bottom at the start x, keeps the current desired velocity and marks the
	/// revive as used. Both paths discard the MoveController, so startRunning must follow.
	/// </summary>
	public void resetChar(bool fullreset = true)
	{
		if (_footParticle)
		{
			_footParticle.SetActive(false);
		}

		transform.rotation = Quaternion.Euler(new Vector3(0F, 0F, 0F));
		_playerState = PlayerState.Normal;
		_deathType = DeathType.None;
		playerCollider.enabled = true;
		
		if(fullreset) {
			transform.position = _startPos;
			_resetVelocity = 0;
			_usedRevive = false;
		} else {
			transform.position = new Vector3(_startPos.x, Singleton<GameLogic>.Instance.activeArea.AreaBottom + 6, 0f);
			// This must run before the controller is nulled below, because getDesiredVelocity
			// returns 0 once _moveController is null.
			_resetVelocity = getDesiredVelocity();
			_usedRevive = true;
		}

		// The controller is left null, so mainCharUpdate would fail until startRunning builds a
		// new one.
		if(_moveController != null){
			_moveController.end();
			_moveController = null;	
		}

        // Boar lives and multiplier by shop level. For example, level 2 gives 15 lives at ×1 and
        // level 4 gives 20 lives at ×2. A level outside 0–4 keeps the values from the previous
        // reset.
        int boarItemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Boar);
        switch (boarItemLevel)
        {
            case 0:
                _initialBoarLives = 5;
                _boarBananaValue = 1;
                break;
            case 1:
                _initialBoarLives = 10;
                _boarBananaValue = 1;
                break;
            case 2:
                _initialBoarLives = 15;
                _boarBananaValue = 1;
                break;
            case 3:
                _initialBoarLives = 20;
                _boarBananaValue = 1;
                break;
            case 4:
                _initialBoarLives = 20;
                _boarBananaValue = 2;
                break;
        }
		_boarLives = _initialBoarLives;
		
		_cheetaCharacter.SetActive(false);

		// Drops any cheeta phase that was still waiting, starting or ending when the reset
		// happened. Removing a delegate that was never added has no effect.
		GameLogic.onGameUpdate -= waitingForPlayerCheetaUpdate;
		GameLogic.onGameUpdate -= startCheetaUpdate;
		GameLogic.onGameUpdate -= endCheetaUpdate;

		Singleton<BKCamera>.Instance.endForceSmoothTime();
		Singleton<BKCamera>.Instance.endForceScreenMargin();

		//animal disable
		_waterCharacter.SetActive(false);
		_turtleCharacter.SetActive(false);
		_toucanCharacter.SetActive(false);
		_snakeCharacter.SetActive(false);
		_hogCharacter.SetActive(false);

		// The timers are zeroed together with hiding the objects, so updateParticles does not
		// later spawn their end-of-effect particles.
		_feetPiranhaTimer = 0f;
		_thornsTimer = 0f;
		feetPiranha.SetActive(false);
		thorns.SetActive(false);
		_bubblesTimer = 0f;
		_bubblesRushTimer = 0f;
		_onTurtleRemaining = 0f;
	}
	
	/// <summary>
	/// The per-frame handler. Turtle expiry is checked before the controller update, so the frame
	/// where the time runs out already moves the swimmer body.
	/// </summary>
	void mainCharUpdate()
	{
		float dt = Globals.customDt;

		_boarSoundTimer -= dt;

		updateParticles(dt);
		if(_onTurtleRemaining > 0) {
			_onTurtleRemaining -= dt;
			if(_onTurtleRemaining <= 0) {
				endTurtle();
			}
		}

		_moveController.update(dt);

		// The footstep loop plays only while the controller reports running and the player is not
		// on the snake.
		if (_moveController.isRunning() && _playerState != PlayerState.Snake)
		{
			Singleton<SoundManager>.Instance.ToggleFeetLoop(true);
		}
		else
		{
			Singleton<SoundManager>.Instance.ToggleFeetLoop(false);
		}
	}

	/// <summary>
	/// Replaces any existing controller with a fresh one bound to this transform, ending the old
	/// one first, and starts it with the default body and the default collider.
	/// </summary>
	public void startRunning ()
	{
		changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_DEFAULT_SIZE_Y);
		if (_moveController != null) {
			_moveController.end ();
		}
		
		_moveController = new MoveController (transform);
		_moveController.changeToDefaultCharacter (_defaultCharacterAnimator);
		
		_moveController.startPlayerMovement ();
		
		// Only after a revive: the velocity captured in resetChar is restored, and then a
		// temporary reduction is applied with the arguments 10 and .4.
		if (_resetVelocity > 0) {
			_moveController.setDesiredVelocity (_resetVelocity);
			_moveController.temporalVelocityReduction(10, .4f); 
		}

		// _footParticle is assigned only in onSwitchArea and is used here without a null check, so
		// an area switch must have happened before the first run.
		_footParticle.SetActive (true);
	}

	public PlayerState getPlayerState() {
		return _playerState;
	}

	public void setPlayerState(PlayerState state) {
		_playerState = state;
	}

	/// <summary>
	/// True from a revive reset until the next full reset.
	/// </summary>
	public bool hasBeenRived()
	{
		return _usedRevive;
	}

	// returns false if pick has failed
	public bool pickAnimal(BKId id)
	{
		// Returns false and changes nothing while the cheeta is active. A turtle pickup is also
		// refused while the crocodile's final attack is running.
		if(_playerState == PlayerState.Cheeta) {
			return false;
		}

		if (id == BKId.ANIMAL_TURTLE && Singleton<WaterCrocodile>.Instance.IsFinalAttacking()) {
			return false;
		}

		// Runs for every accepted pick. An id that matches no case below still gets this call and
		// the animal music, and the method still returns true.
		Singleton<BananaWave>.Instance.temporalVelocityReduction (0);

		switch(id) {
			// The toucan body. In each case the old body is hidden and end is called, and then the
			// same controller is rebound with changeTo*Character; this end-then-change order
			// recurs at every body switch in this class.
			case BKId.ANIMAL_TOUCAN:
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id410_Ride_Toucan);

			_defaultCharacter.SetActive(false);
			_moveController.end();

			changeColliderSize(COLLISION_TOUCAN_SIZE_X, COLLISION_TOUCAN_SIZE_Y);
			_playerState = PlayerState.Toucan;
			_toucanCharacter.SetActive(true);
			_moveController.changeToToucanCharacter(_toucanCharacterAnimator);

			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PickToucan);
			GameStats.addValue (Stats.GRABBED_BIRDS, 1);

        		// Toucan values by shop level. At level 0 the first killing hit ends the ride.
        		// Level 3 gives ×2 bananas and level 4 gives ×3. From level 2, isMagnetActive also
        		// reports a magnet while riding.
        		int toucanItemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Toucan);
                switch (toucanItemLevel)
                {
                    case 0:
                        _toucanLives = 0;
                        _toucanBananaValue = 1;
                        break;
                    case 1:
                        _toucanLives = 1;
                        _toucanBananaValue = 1;
                        break;
                    case 2:
                        _toucanLives = 1;
                        _toucanBananaValue = 1;
                        break;
                    case 3:
                        _toucanLives = 1;
                        _toucanBananaValue = 2;
                        break;
                    case 4:
                        _toucanLives = 1;
                        _toucanBananaValue = 3;
                        break;
                }
			
				Singleton<SceneManager>.Instance.onAnimalGrabbed();
				ProfileManager.setData(ProfileData.birdShowMsg, 1);
			
            break;

			// The hog keeps the default collider and does not refill its lives here. They were set
			// in resetChar and are refilled in onHitAnimal whenever a ride ends.
			case BKId.ANIMAL_PIG:
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id411_Ride_Boar);

			_defaultCharacter.SetActive(false);
			_moveController.end();
			
			changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_DEFAULT_SIZE_Y);
			_playerState = PlayerState.Hog;
			_hogCharacter.SetActive(true);
			_moveController.changeToHogCharacter(_hogCharacterAnimator);

			GameStats.addValue (Stats.GRABBED_HOGS, 1);

			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PickPig);
			Singleton<GuiFunctionality>.Instance.activateHogHud();

				Singleton<SceneManager>.Instance.onAnimalGrabbed();
				ProfileManager.setData(ProfileData.hogShowMsg, 1);
				break;

			// It is the water body that is hidden here, not the default body, so this pickup
			// replaces the swimmer.
			case BKId.ANIMAL_TURTLE:
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id412_Ride_Turtle);

			_waterCharacter.SetActive(false);
			_moveController.end();
			
			changeColliderSize(COLLISION_TURTLE_SIZE_X, COLLISION_TURTLE_SIZE_Y);
			_playerState = PlayerState.Turtle;
			_turtleCharacter.SetActive(true);
			_moveController.changeToTurtleCharacter(_turtleCharacterAnimator);

			Singleton<SoundManager>.Instance.playSound(((UnderWater)Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER))._pickingUpTurtle);

    			// Ride length in seconds by shop level. For example, level 0 gives 12 and levels 3
    			// and 4 give 22.
    			int turtleItemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Turtle);
                switch (turtleItemLevel)
                {
                    case 0:
                        _onTurtleRemaining = 12f;
                        break;
                    case 1:
                        _onTurtleRemaining = 14f;
                        break;
                    case 2:
                        _onTurtleRemaining = 17f;
                        break;
                    case 3:
                        _onTurtleRemaining = 22f;
                        break;
                    case 4:
                        _onTurtleRemaining = 22f;
                        break;
                }
			// Active piranha or thorn effects are cut to 0.1 s, so they expire within a few frames
			// and drop their leftover particles. Inactive effects stay at zero.
			if (_feetPiranhaTimer > 0)
				_feetPiranhaTimer = 0.1f;
			if (_thornsTimer > 0)
				_thornsTimer = 0.1f;

			_moveController.releaseJellyfish ();

			GameStats.addValue (Stats.GRABBED_TURTLES, 1);
				Singleton<SceneManager>.Instance.onAnimalGrabbed();

				((UnderWater)Singleton<GameLogic>.Instance.activeArea).streamCounter = 0;
				ProfileManager.setData(ProfileData.turtleShowMsg, 1);
				break;

			// The ANIMAL_BEACH id puts the player in the Snake state.
			case BKId.ANIMAL_BEACH:
			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id413_Ride_Snake);

            _defaultCharacter.SetActive(false);
			_moveController.end();

			changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_DEFAULT_SIZE_Y);
			_playerState = PlayerState.Snake;
			_snakeCharacter.SetActive(true);
			_moveController.changeToSnakeCharacter(_snakeCharacterAnimator);

			GameStats.addValue (Stats.GRABBED_SNAKES, 1);

            // Snake extra lives by shop level: none at level 0, one at level 1 and two from level
            // 2 up.
            int snakeItemLevel = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Snake);
            switch (snakeItemLevel)
            {
                case 0:
                    _snakeLives = 0;
                    break;
                case 1:
                    _snakeLives = 1;
                    break;
                case 2:
                    _snakeLives = 2;
                    break;
                case 3:
                    _snakeLives = 2;
                    break;
                case 4:
                    _snakeLives = 2;
                    break;
            }
			// The snake notifies the scene with onSnakeGrabbed, while the other animals use
			// onAnimalGrabbed.
			Singleton<SceneManager>.Instance.onSnakeGrabbed();
				ProfileManager.setData(ProfileData.snakeShowMsg, 1);
				break;
		}

		Singleton<MusicManager>.Instance.playAnimalLoop();
		return true;
	}

	/// <summary>
	/// The swimmer collider is 0.756 by 0.56, which places its centre 0.28 above the pivot.
	/// </summary>
	public void enterWater()
	{
		changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_WATER_SIZE_Y);
		_playerState = PlayerState.Water;
		_defaultCharacter.SetActive (false);
		_waterCharacter.SetActive (true);
		_moveController.end ();
		_moveController.changeToWaterCharacter (_waterCharacterAnimator);
	}
	
		
	/// <summary>
	/// Stops the controller but keeps the reference, unlike resetChar, so later calls still reach
	/// the same instance.
	/// </summary>
	public void removeMoveController()
	{
		_moveController.end();
	}


	/// <summary>
	/// Zeroing the timers directly, instead of letting them expire, hides the piranha and thorn
	/// effects without spawning their leftover particles.
	/// </summary>
	public void exitWater()
	{
		changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_DEFAULT_SIZE_Y);
		_playerState = PlayerState.Normal;
		_waterCharacter.SetActive (false);
		_defaultCharacter.SetActive (true);
		_moveController.end ();
		_moveController.changeToDefaultCharacter (_defaultCharacterAnimator);

		_feetPiranhaTimer = 0;
		_thornsTimer = 0;
		feetPiranha.SetActive (false);
		thorns.SetActive (false);
	}
	
	/// <summary>
	/// Dispatches on the tag of the other collider: raised platforms, ground platforms, platform
	/// obstacles and plain obstacles. Nothing happens while the game is not running.
	/// </summary>
	public void hitSomething (Collider2D collider)
	{
		if(!Singleton<GameLogic>.Instance.isGameRunning()) {
			return;
		}

		if (collider.gameObject.CompareTag("Platform") || collider.gameObject.CompareTag("BreakablePlatform")) 
		{
			// The toucan passes through raised platforms.
			if (_playerState == PlayerState.Toucan) {
				return;
			}
                        
       		// A contact counts as a landing only when the platform top is less than the threshold
       		// above the player's bottom. For example, a top at 3.0 and feet at 2.9 give 0.1, which
       		// lands when the threshold is larger than 0.1.
       		if(collider.bounds.max.y - playerCollider.bounds.min.y < Constants.PLATFORM_COLLISION_THRESHOLD ) {
				bool breakable = collider.gameObject.CompareTag("BreakablePlatform");
				// Arguments: the landing height, true for a raised platform, and whether it can
				// break. On a landing that hitPlatform accepts, the foot particle is turned off on
				// breakable platforms and on otherwise, and lastHitId is cleared.
				bool valid = _moveController.hitPlatform (collider.bounds.max.y, true, breakable);
			
                            if(valid) {
                                if (breakable)
                                {
                                    Singleton<GameLogic>.Instance.mainChar.ToggleFootParticle(false);
                                }
                                else
                                {
    								Singleton<GameLogic>.Instance.mainChar.ToggleFootParticle(true);                                    
                                }
                                    lastHitId = BKId.NOT_ASSIGNED;
                            }
                }
		} 
		else if (collider.gameObject.CompareTag("GroundPlatform") || collider.gameObject.CompareTag("BreakableGroundPlatform")) 
		{
			// On the snake, touching the ground sends the player to the canopy rope instead of
			// landing.
			if (_playerState == PlayerState.Snake) {
				_moveController.forceMoveToCanopyRope();
				return;	
			}
            
			bool breakable = collider.gameObject.CompareTag("BreakableGroundPlatform");
			
			bool valid = _moveController.hitPlatform (collider.bounds.max.y, false, breakable);
			
            if(valid) {
                if (breakable)
                {
                    Singleton<GameLogic>.Instance.mainChar.ToggleFootParticle(false);
                }
                else
                {
                    Singleton<GameLogic>.Instance.mainChar.ToggleFootParticle(true);
                }
                lastHitId = BKId.NOT_ASSIGNED;
            }
		}
		else if (collider.gameObject.CompareTag("PlatformObstacle")) 
		{
			Obstacle obstacle = collider.GetComponent<Obstacle>();
			if(obstacle == null) {
				return;
			}

            lastHitId = obstacle.bkId;

            // Despite their names, the *Size vectors hold the max corner of each bounds, and the
            // *Pos vectors hold the min corner.
            Vector3 obstaclePos = collider.bounds.min;
			Vector3 obstacleSize = collider.bounds.max;

			Vector3 playerPos = playerCollider.bounds.min;
			Vector3 playerSize = playerCollider.bounds.max;
			
			// These are the gaps between facing edges. distanceLeft runs from the player's right
			// edge to the obstacle's left edge. distanceRight runs from the obstacle's right edge
			// to the player's left edge. distanceUp runs from the obstacle's top to the player's
			// feet. distanceDown runs from the player's top to the obstacle's bottom.
			float distanceLeft = Mathf.Abs(playerSize.x - obstaclePos.x);
			float distanceRight = Mathf.Abs(obstacleSize.x - playerPos.x);

			float distanceUp = Mathf.Abs(obstacleSize.y - playerPos.y);
			float distanceDown = Mathf.Abs(playerSize.y - obstaclePos.y);

			float minHorizontalDistance;
			bool isRight;

			// isRight is true when the player's right edge is closest, meaning the player ran into
			// the obstacle's left face.
			if (distanceLeft < distanceRight) {
				minHorizontalDistance = distanceLeft;
				isRight = true;
			} else {
				minHorizontalDistance = distanceRight;
				isRight = false;
			}

			// The 0.05 bias favours landing on top. For example, with distanceUp 0.08 and
			// distanceLeft 0.05, the horizontal distance becomes 0.10, and 0.08 ≤ 0.10 resolves as
			// a landing.
			minHorizontalDistance += .05f;

			float minVerticalDistance;
			bool isDown;

			if(distanceUp < distanceDown) {
				minVerticalDistance = distanceUp;
				isDown = true;
			} else {
				minVerticalDistance = distanceDown;
				isDown = false;
			}

			// The player lands on top when the top is the nearer vertical edge and either the
			// vertical overlap is no larger than the biased horizontal one or the contact is not
			// on the left face. The foot particle is switched off only in the jungle and on the
			// beach.
			if(isDown) {
				if(minVerticalDistance <= minHorizontalDistance || !isRight) {
					_moveController.hitPlatform(collider.bounds.max.y, false, false);
					if (Singleton<GameLogic>.Instance.currentAreaType == eArea.JUNGLE || Singleton<GameLogic>.Instance.currentAreaType == eArea.BEACH)
					{
						ToggleFootParticle(false);
					}
					return;
				}
			}
	
			// Handles face-on contact, or any side for obstacles that hit from all directions. Any
			// other contact that did not land falls through with no effect.
			if(obstacle.hitFromAllDirections || isRight) {
				bool countAsElimination = false;
				// MustJump obstacles, and any obstacle hit while invincible, break harmlessly and
				// count as eliminations.
				if(obstacle._hitReactionType == Obstacle.ReactionTypes.MustJump || _moveController.isInvincible()) {
					obstacle.onPlayerHit();
					countAsElimination = true;
				} else {
					// On an animal, a killing obstacle costs a life through onHitAnimal. A
					// non-killing one only plays the hog sound, throttled by _boarSoundTimer. The
					// method returns here, so a rider never reaches the death checks.
					if(isOnAnimal()) {
						bool animalDeath = false;
						if(obstacle.killonHit) {
							animalDeath = onHitAnimal();
						} else {
							if (_playerState == PlayerState.Hog && _boarSoundTimer <= 0)
							{
								Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PigHit2);
								_boarSoundTimer = BOAR_GOOD_HIT_DELAY ;
							}
						}
						
						if(obstacle._hitReactionType != Obstacle.ReactionTypes.Unbreakable) {
							obstacle.onPlayerHit(animalDeath);
							countAsElimination = true;
						} 
						obstacle.countObstacleStat(countAsElimination);
						return;

					} else if(_extraLives > 0 && _playerState == PlayerState.Normal) {
						// An extra life is spent only in the Normal state. The obstacle is hit
						// with true and the counter drops to zero.
						Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.LuckyCharmHit);
						obstacle.onPlayerHit(true);
						_extraLives--;
						countAsElimination = true;

						obstacle.countObstacleStat(countAsElimination);

						return;
					}

					// A trip death happens for AlwaisBreak obstacles, or when the obstacle's top
					// is more than .3 below the player's top, or when its bottom is more than .3
					// above the player's feet. For example, with the player spanning 0 to 0.882,
					// an obstacle top of 0.5 is below 0.582 and trips. Any other hit is a crash.
					if(obstacle._hitReactionType == Obstacle.ReactionTypes.AlwaisBreak || 
					   obstacleSize.y < playerSize.y - .3f || obstaclePos.y > playerPos.y + .3f) 
					{
						if(obstacle._hitReactionType != Obstacle.ReactionTypes.Unbreakable) {
							obstacle.onPlayerHit();
						}
						deathByTrip();
						countAsElimination = true;
					} else {
						// The crash uses the obstacle's left edge and its destruction sound;
						// deathByHit maps any sound other than rock or wood to SolidHit.
						FastSoundsManager.FastSounds hitsound = obstacle.destructionSoundId;
						deathByHit(collider.bounds.min.x, hitsound);

						// The first time a pipe or a cave kills the player, while its show-message
						// flag is still 0, the tutorial is requested.
						if(obstacle.bkId == BKId.PIPE && ProfileManager.getData(ProfileData.pipeShowMsg) == 0) {
							Singleton<GameLogic>.Instance.needsToShowTutorial();
						}
						if(obstacle.bkId == BKId.CAVE && ProfileManager.getData(ProfileData.caveShowMsg) == 0) {
							Singleton<GameLogic>.Instance.needsToShowTutorial();
						}
					}
				}
				obstacle.countObstacleStat(countAsElimination);
			}
		} 
		else if (collider.gameObject.CompareTag("Obstacle"))
		{
			Obstacle obstacle = collider.GetComponent<Obstacle>();
			if( obstacle != null)
			{
				bool countAsElimination = false;
				// A killing hit while not invincible. On an animal, onPlayerHit receives true when
				// the animal survived the hit. Otherwise the player trips to death unless an extra
				// life absorbs the hit.
				if(!_moveController.isInvincible() && obstacle.killonHit)
				{
					if (isOnAnimal()) {
						//kill animal, change the obstacle
						bool animalDeath = onHitAnimal();
						obstacle.onPlayerHit(!animalDeath);
						countAsElimination = true;
					} else {
						//kill the gorilla (if no extra lives)
						
						bool shouldSave = _extraLives > 0;
						obstacle.onPlayerHit(shouldSave);
						
						if(!shouldSave) {
							deathByTrip(false, obstacle.isCrab);
						} else {
							Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.LuckyCharmHit);
							_extraLives--;
						}
						countAsElimination = true;
					}
				}
				else 
				{
					// A non-killing obstacle, or any hit while invincible. No extra life is
					// consumed, and the hit counts as an elimination unless the obstacle kills and
					// no extra life exists.
					bool shouldSave = _extraLives > 0;
					obstacle.onPlayerHit(shouldSave);
					
					if(!obstacle.killonHit || (obstacle.killonHit && shouldSave)) {
						countAsElimination = true;
					}
				}
				
				obstacle.countObstacleStat(countAsElimination);

				// Frog obstacles are expected to carry a Frog component, which GetComponent
				// fetches here.
				if(obstacle.bkId == BKId.BEACH_FROG) {
					collider.GetComponent<Frog>().hitFrog();
				}
                lastHitId = obstacle.bkId;
			}
		}
	}

	/// <summary>
	/// False when no controller exists and during the cheeta, even if the controller reports a
	/// tackle.
	/// </summary>
	public bool isTackling ()
	{
		if (_moveController != null) {
			return _moveController.isOnTackle () && _playerState != PlayerState.Cheeta;
		}
		return false;
	}

	public void slowHit (float slow)
	{
		_moveController.slowVelocity(slow);
	}

	/// <summary>
	/// Reads the controller without a null check, so it requires startRunning to have run.
	/// </summary>
	public bool isRunning ()
	{
		return _moveController.getVelocity().x > 0;
	}

	public void setVisible(bool val)
	{
		_defaultCharacter.SetActive (val);
	}

	/// <summary>
	/// Only TripDeath and NormalDeath count as dead. Water, the animals, the cheeta and the rocket
	/// are all alive.
	/// </summary>
	public bool isAlive()
	{
		return _playerState != PlayerState.TripDeath && _playerState != PlayerState.NormalDeath;
	}

	/// <summary>
	/// Does nothing once the player is dead. Only the Normal state enters TripDeath. A banana wave
	/// forces a hog ride to end, and any other live state just records deathType without dying.
	/// </summary>
	public void deathByTrip(bool bananaWave = false, bool isCrab = false) {
		if(!isAlive()) {
			return;
		}
	
		if(_playerState == PlayerState.Normal) {
			_moveController.tripDeath(isCrab);
			_playerState = PlayerState.TripDeath;
		} else if(bananaWave && _playerState == PlayerState.Hog) {
			Singleton<GameLogic>.Instance.mainChar.onHitAnimal(true);
		}
		
		if(bananaWave) {
			deathType = DeathType.BananaBall;
		} else {
			deathType = DeathType.Crash;
		}
		
		if(Singleton<BananaWave>.Instance.isOnScreen()) {
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.BananaWaveDeath);	
		}
	}

	/// <summary>
	/// Rock and wood break sounds play as given, and any other id plays SolidHit. Only the Normal
	/// state enters NormalDeath, but deathType is set to Crash on every live call.
	/// </summary>
	public void deathByHit(float leftPos, FastSoundsManager.FastSounds id) {
		if(!isAlive()) {
			return;
		}
		
		switch(id)
		{
		case FastSoundsManager.FastSounds.BreakRock: 
		case FastSoundsManager.FastSounds.BreakWood:
			Singleton<FastSoundsManager>.Instance.playFastSound(id);
			break;
		default:
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
			break;
		}
		
		if(_playerState == PlayerState.Normal) {
			_moveController.hitDeath(leftPos);
			_playerState = PlayerState.NormalDeath;
		}
		
		if(Singleton<BananaWave>.Instance.isOnScreen()) {
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.BananaWaveDeath);	
		}
		deathType = DeathType.Crash;
	}

	/// <summary>
	/// Returns true when the ride ended. force ends any ride at once. The collider is reset to the
	/// default size before the state is examined, on every call.
	/// </summary>
	public bool onHitAnimal(bool force = false) {

		changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_DEFAULT_SIZE_Y);
		switch(_playerState) {
			case PlayerState.Toucan:
				// For example, a level 1 toucan has 1 life. The first killing hit lowers it to 0
				// and returns false, and the second ends the ride.
				if(_toucanLives == 0 || force) {
					_toucanCharacter.SetActive(false);
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.ToucanHit);
					endAnimal();
					
					return true;
				} else {
					_toucanLives--;
				}
				break;
			
			
			case PlayerState.Hog:
				// The lives are decremented before the check, so 5 lives end the ride on the fifth
				// hit. When the ride ends they are refilled, so the next ride starts full. A
				// forced end draws an empty bar.
				_boarLives --;
				if(force) {
					Singleton<GuiFunctionality>.Instance.updateBoarBar(0, _initialBoarLives);
				} else {
					Singleton<GuiFunctionality>.Instance.updateBoarBar(_boarLives, _initialBoarLives);
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PigHit1);
				}
				if(_boarLives <= 0 || force) {
					_boarLives = _initialBoarLives;
					_hogCharacter.SetActive(false);
					endAnimal();
					
					return true;
				} else {
					return false;
				}

			case PlayerState.Snake:
				if(_snakeLives == 0 || force) {
					_snakeCharacter.SetActive(false);
					endAnimal();
					// Ending the snake ride also clears the canopy objects that are off screen.
					Singleton<CanopyManager>.Instance.removeOffScreenObjects();
					return true;
				} else {
					_snakeLives--;
				}
				break;
		}	

		// The Turtle state and the non-animal states fall through to false, with no change to any
		// lives.
		return false;
	}

	/// <summary>
	/// Restores the default body and the main music, and launches the player with jumpToSafety(12,
	/// 4) through the same controller.
	/// </summary>
	void endAnimal() {
		_defaultCharacter.SetActive (true);

		_playerState = PlayerState.Normal;
		_moveController.end();
		_moveController.changeToDefaultCharacter(_defaultCharacterAnimator);

		Singleton<MusicManager>.Instance.playMainLoop();
		_moveController.jumpToSafety(12, 4);

		Singleton<SceneManager>.Instance.onAnimalEnd();
	}

	/// <summary>
	/// Spawns a shell, a shockwave and a naked turtle half a unit above the character, then returns
	/// the player to the swimmer body with the water collider.
	/// </summary>
	void endTurtle() {

		Vector3 pos = transform.position;
		pos.y += 0.5f;
		Singleton<ParticleManager>.Instance.addTurtleShell (pos);
		Singleton<ParticleManager>.Instance.addShockwave (pos);
		PoolManager.Instance.spawnObject(BKId.NAKED_TURTLE, pos);

		((UnderWater)Singleton<GameLogic>.Instance.activeArea).endTurtle();

		changeColliderSize(COLLISION_DEFAULT_SIZE_X, COLLISION_WATER_SIZE_Y);

		_turtleCharacter.SetActive(false);
		_waterCharacter.SetActive(true);
		_playerState = PlayerState.Water;
		_moveController.end ();
		_moveController.changeToWaterCharacter (_waterCharacterAnimator);

		Singleton<MusicManager>.Instance.playMainLoop();
		Singleton<SceneManager>.Instance.onTurtleEnd();
	}
	
	/// <summary>
	/// Ignored during the cheeta.
	/// </summary>
	public void forceMoveToHeight(float height) 
	{
		if(_playerState != PlayerState.Cheeta) {
			_moveController.forceHeight(height);
		}
	}
	
	public float forceJump(float normalFactor, float fastFallFactor)
	{
		return _moveController.forceJump(normalFactor, fastFallFactor);
	}

    public void PickRope(Rope rope)
    {
		// Ropes can be taken only from the Normal state.
		if(_playerState != PlayerState.Normal) {
			return;
		}

		_moveController.startRope(rope);
    }

	/// <summary>
	/// The four ridden states. The Water and Cheeta states are not counted as riding.
	/// </summary>
	public bool isOnAnimal() {
		return (_playerState == PlayerState.Toucan || _playerState == PlayerState.Hog || _playerState == PlayerState.Turtle || _playerState == PlayerState.Snake);
	}

	/// <summary>
	/// For example, the turtle size 0.945 × 1.1025 sets localPosition.y to 0.55125.
	/// </summary>
	void changeColliderSize(float sizeX, float sizeY) {
		playerCollider.size = new Vector2(sizeX, sizeY);
		colliderTransform.localPosition = new Vector3(0, sizeY * 0.5f, 0);
	}
	
	/// <summary>
	/// The stats are recorded even while invincible. The turtle absorbs the bite. The swimmer is
	/// slowed by .8 and shows the piranha feet for 2 s, and a second bite while the feet are
	/// showing also drops a dead piranha at the hit point and restarts the timer.
	/// </summary>
	public void hitWaterPiranha(Vector2 position) {
		GameStats.addValue (Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, 1);
		GameStats.addValue (Stats.COLLISION_WITH_PIRANA, 1);

		if(_moveController.isInvincible()) 
			return;

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		
		if(_playerState == PlayerState.Turtle) {
			Singleton<ParticleManager>.Instance.addHitParticle(_turtleHeadPosition, transform);
			
			//extra particle where the piranha was
			Singleton<ParticleManager>.Instance.addDeadPiranha(new Vector3(position.x, position.y));

			GameStats.addValue (Stats.TURTLE_COLLISION_WITH_OBSTACLE, 1);
		} else {
			_moveController.slowVelocity(.8f);
			Singleton<ParticleManager>.Instance.addHitParticle(_waterHeadPosition, transform);

			if(_feetPiranhaTimer > 0)
				Singleton<ParticleManager>.Instance.addDeadPiranhaForward(new Vector3(position.x, position.y)); //particle ball on the floor

			_feetPiranhaTimer = 2;
			feetPiranha.SetActive(true);
		}
	
	}

	/// <summary>
	/// Same pattern as the piranha hit, with a .6 slow and the thorns effect.
	/// </summary>
	public void hitWaterBlowfish() {
		GameStats.addValue (Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, 1);
		GameStats.addValue (Stats.COLLISION_WITH_BLOWFISH, 1);

		if(_moveController.isInvincible()) 
			return;

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		
		if(_playerState == PlayerState.Turtle) {
			Singleton<ParticleManager>.Instance.addHitParticle(_turtleHeadPosition, transform);
			GameStats.addValue (Stats.TURTLE_COLLISION_WITH_OBSTACLE, 1);
		} else {
			_moveController.slowVelocity(.6f);
			Singleton<ParticleManager>.Instance.addHitParticle(_waterHeadPosition, transform);
			if(_thornsTimer > 0)
				Singleton<ParticleManager>.Instance.addThorns(transform.position);
			_thornsTimer = 2;
			thorns.SetActive(true);
		}
	}

	/// <summary>
	/// Unlike the other water hits, this one records no collision stats; the swimmer also gets the
	/// electrocution sound and the controller's eel reaction.
	/// </summary>
	public void hitWaterEel() {
		if(_moveController.isInvincible()) 
			return;

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		
		if(_playerState == PlayerState.Turtle) {
			Singleton<ParticleManager>.Instance.addHitParticle(_turtleHeadPosition, transform);
			GameStats.addValue (Stats.TURTLE_COLLISION_WITH_OBSTACLE, 1);
		} else {
			Singleton<SoundManager>.Instance.playSound(((UnderWater)Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER))._electrocution);

			_moveController.slowVelocity(.6f);
			_moveController.hitWaterEel();
			Singleton<ParticleManager>.Instance.addHitParticle(_waterHeadPosition, transform);
		}
	}
		               
	public void hitWaterJellyFish(Vector2 position) {
		GameStats.addValue (Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, 1);
		GameStats.addValue (Stats.COLLISION_WITH_JELLYFISH, 1);

		if(_moveController.isInvincible()) 
			return;

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		
		if(_playerState == PlayerState.Turtle) {
			Singleton<ParticleManager>.Instance.addHitParticle(_turtleHeadPosition, transform);
			Singleton<ParticleManager>.Instance.releaseJellyfish(new Vector3(position.x, position.y));
			GameStats.addValue (Stats.TURTLE_COLLISION_WITH_OBSTACLE, 1);
		} else {
			_moveController.slowVelocity(.6f);
			_moveController.hitWaterJellyFish();
			Singleton<ParticleManager>.Instance.addHitParticle(_waterHeadPosition, transform);
		}
	}

	/// <summary>
	/// Returns true when the swimmer was not affected, either because the player is invincible or
	/// because the turtle took the hit. Returns false when the swimmer was slowed.
	/// </summary>
	public bool hitWaterSquid(Vector2 position) {
		GameStats.addValue (Stats.COLLISION_WITH_UNDERWATER_OBSTACLE, 1);
		GameStats.addValue (Stats.COLLISION_WITH_SQUID, 1);

		if(_moveController.isInvincible()) 
			return true;

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		
		if(_playerState == PlayerState.Turtle) {
			Singleton<ParticleManager>.Instance.addHitParticle(_turtleHeadPosition, transform);
			Singleton<ParticleManager>.Instance.releaseSquid(new Vector3(position.x, position.y));
			GameStats.addValue (Stats.TURTLE_COLLISION_WITH_OBSTACLE, 1);
			return true;
		} else {
			_moveController.slowVelocity(.6f);
			_moveController.hitWaterSquid();
			Singleton<ParticleManager>.Instance.addHitParticle(_waterHeadPosition, transform);
			return false;
		}
	}

	/// <summary>
	/// Hides the previous area's foot particle before taking the new area's. A non-zero override
	/// repositions it, and Vector3.zero means the particle keeps its own placement.
	/// </summary>
	void onSwitchArea(eArea area) {
		if (_moveController != null) {
			_moveController.switchArea (area);
		}

		if (_footParticle != null) {
			//this is for when starting with the gorilla out of screen
			_footParticle.SetActive(false);
		}

		_footParticle = Singleton<GameLogic>.Instance.activeArea.footParticle;
		if (Singleton<GameLogic>.Instance.activeArea._footParticlePosOverride != Vector3.zero) {
			_footParticle.transform.localPosition = Singleton<GameLogic>.Instance.activeArea._footParticlePosOverride;
		}
	}

	public bool hitStream(float streamX, float streamY) {
		return _moveController.hitStream (streamX, streamY);
	}

	public void onGeiser() {
		_moveController.onGeiser ();
	}

	public bool hasPiranaActive() {
		// activeInHierarchy is also false when a parent object is inactive.
		return feetPiranha.activeInHierarchy;
	}

	/// <summary>
	/// Called every update from mainCharUpdate with the same dt. Expired foot effects are hidden
	/// and leave their particles at the player. The foot particle follows ground contact, except on
	/// the snake.
	/// </summary>
	public void updateParticles(float dt) {
		if(_feetPiranhaTimer > 0 ) {
			_feetPiranhaTimer -= dt;
			if(_feetPiranhaTimer <= 0) {
				feetPiranha.SetActive(false);
				Singleton<ParticleManager>.Instance.addDeadPiranha(transform.position); //particle ball on the floor
			}
		}

		if(_thornsTimer > 0 ) {
			_thornsTimer -= dt;
			if(_thornsTimer <= 0) {
				thorns.SetActive(false);
				Singleton<ParticleManager>.Instance.addThorns(transform.position);
			}
		}
		if (_footParticle != null) {
			if (_moveController.isOnGround() && _playerState != PlayerState.Snake) {
				_footParticle.SetActive (true);
			} else {
				_footParticle.SetActive (false);
			}
		}

		if(_playerState == PlayerState.Water || _playerState == PlayerState.Turtle) {
			_bubblesTimer -= dt;
			if(_bubblesTimer <= 0) {
				_bubblesTimer = Constants.BUBBLE_TIME;
				
				Vector3 pos = new Vector3 (0f, .25f, 0f);
				
				Singleton<ParticleManager>.Instance.addBubbles (pos, gameObject.transform);
			}

			// Rush bubbles spawn only while the player moves faster than the desired velocity. The
			// timer is reset to 0 otherwise, so the first fast frame goes below zero and spawns at
			// once.
			if(_moveController.getVelocity().x > _moveController.getDesiredVelocity()) {
				_bubblesRushTimer -= dt;
				if(_bubblesRushTimer <= 0) {
					_bubblesRushTimer = Constants.BUBBLE_TIME_RUSH;
				
					Vector3 pos2 = new Vector3 (0f, .25f, 0f);
				
					Singleton<ParticleManager>.Instance.addBubbles (pos2, gameObject.transform);
				}
			} else {
				_bubblesRushTimer = 0;
			}
		}
	}

    public void ToggleFootParticle(bool enable)
    {
        if (_footParticle != null)
        {
            _footParticle.SetActive(enable);
        }
    }

	/// <summary>
	/// Returns the game to the area that was active before the current one.
	/// </summary>
	public void bittenByCrocodile() {
        Singleton<SoundManager>.Instance.playSound(_bittenByCrocodile);
        _moveController.resetWaterAnimFlags();
        Singleton<GameLogic>.Instance.switchArea(Singleton<GameLogic>.Instance.previousArea.type);
    }

	public bool isOnTurtle() {
		return _playerState == PlayerState.Turtle;
	}

	public MoveController.PlayerStates getMoveState() {
		return _moveController.getMoveState();
	}

	/// <summary>
	/// The toucan and the hog use their shop-level multipliers; every other state gives 1.
	/// </summary>
	public int getBananaMultiplier() {
		switch(_playerState) {
			case PlayerState.Toucan:
				return _toucanBananaValue;
			case PlayerState.Hog:
				return _boarBananaValue;
			default:
				return 1;
		}
	}

	public bool isMagnetActive() {
		if(Singleton<GuiFunctionality>.Instance.isMagnetActive()) {
			return true;
		}

		// The toucan gives a magnet from shop level 2 up, even when the GUI magnet is off.
		if(_playerState == PlayerState.Toucan && Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Toucan) >= 2) {
			return true;
		}

		return false;
	}

	public void hasExtraLives(bool value) {
		// The flag sets at most one extra life; it does not add to the current count.
		_extraLives = value? 1 : 0;
	}

	public bool isOnRocket() {
		return _playerState == PlayerState.Rocket;
	}

	#region CHEETA
	/// <summary>
	/// Assigned once in Awake.
	/// </summary>
	int EndCheetaTriggerHash;
	int StartCheetaTriggerHash;

	/// <summary>
	/// Spends a DoubleBoost or a SimpleBoost item, then begins a three-step chain.
	/// waitingForPlayerCheetaUpdate waits for contact, startCheetaUpdate waits for the IdleCheeta
	/// animation state, and the Cheeta state starts after that. Input is ignored with the argument
	/// 5 meanwhile.
	/// </summary>
	public void startCheeta (bool longCheeta) {
		if(longCheeta) {
			Singleton<ShopManager>.Instance.useItem (ShopManager.Items.DoubleBoost, 1);
		} else {
			Singleton<ShopManager>.Instance.useItem (ShopManager.Items.SimpleBoost, 1);
		}

		_cheetaTypeLong = longCheeta;

		GameLogic.onGameUpdate += waitingForPlayerCheetaUpdate;

		_moveController.ignoreInput (5);
		Singleton<SoundManager>.Instance.playSound(_initCheetaSound);
		Singleton<SoundManager>.Instance.playSound(_explosionCheetaSound, true);
	}

	/// <summary>
	/// The state returns to Normal at once. The 0.4 value both blocks input and times the exit
	/// animation, after which endCheetaUpdate hides the cheeta.
	/// </summary>
	public void endCheeta() {

		// end correctly
		_endCheetaTimer = 0.4f;
		_moveController.ignoreInput(_endCheetaTimer);

		_defaultCharacter.SetActive(true);
		_playerState = PlayerState.Normal;

		_cheetaCharacterAnimator.SetTrigger(EndCheetaTriggerHash);

		// wait until _cheetaEndAnim is finished to restart the state
		GameLogic.onGameUpdate += endCheetaUpdate;

	}

	/// <summary>
	/// Polled every update until the controller allows the boost; it then swaps itself for
	/// startCheetaUpdate.
	/// </summary>
	void waitingForPlayerCheetaUpdate(){
		//do an update to check if we collide with the player
		if (_moveController.canStartCheeta ()) {
			GameLogic.onGameUpdate -= waitingForPlayerCheetaUpdate;
			
			//the other update
			GameLogic.onGameUpdate += startCheetaUpdate;
			
			_cheetaCharacter.SetActive(true);
			_cheetaCharacterAnimator.SetTrigger(StartCheetaTriggerHash);
		}
	}
	
	/// <summary>
	/// Polls layer 0 of the Animator until it reaches the IdleCheeta state, and only then enters
	/// the Cheeta state.
	/// </summary>
	void startCheetaUpdate() {
		// wait until _cheetaStartAnim is finished to restart the state
		if (_cheetaCharacterAnimator.GetCurrentAnimatorStateInfo (0).IsName ("IdleCheeta")) {
			GameLogic.onGameUpdate -= startCheetaUpdate;
			
			//animations
			_defaultCharacter.SetActive (false);
			_playerState = PlayerState.Cheeta;
			
			_moveController.startCheeta(_cheetaTypeLong);
		}
	}
	
	void endCheetaUpdate() {
		// wait until _cheetaEndAnim is finished to restart the state

		_endCheetaTimer -= Globals.customDt;

		if (_endCheetaTimer <= 0) {
			_cheetaCharacter.SetActive(false);
			GameLogic.onGameUpdate -= endCheetaUpdate;

		}
	}

	public bool isOnHog() {
		return _playerState == PlayerState.Hog;
	}

	public bool isOnCheeta() {
		return _playerState == PlayerState.Cheeta;
	}

	#endregion endCheeta

	public void fallFromRope()
	{
		_moveController.fallFromRope ();
	}

	/// <summary>
	/// hideNormalGorilla disables the collider and stops the controller. showNormalGorilla restores
	/// both and places the controller at GameLogic's current y offset, keeping its x.
	/// </summary>
	public void hideNormalGorilla () {
		playerCollider.enabled = false;
		_defaultCharacter.SetActive(false);
		_moveController.end();
	}

	public void showNormalGorilla () {
		playerCollider.enabled = true;
		_defaultCharacter.SetActive(true);
		_moveController.changeToDefaultCharacter (_defaultCharacterAnimator);
		_moveController.position = new Vector2(_moveController.position.x, Singleton<GameLogic>.Instance.currentYoffset);
	}

	public bool isFalling() {
		return _moveController.isFalling();
	}

	public bool isTouchingPlatform()
	{
		return _moveController.isTouchingPlatform();
	}

	/// <summary>
	/// Stored in the stats as its int value, so reordering these members changes the numbers that
	/// are recorded.
	/// </summary>
	public enum DeathType {
		None,
		BananaBall,
		Water,
		Crash
	}
	
	/// <summary>
	/// isAlive treats only TripDeath and NormalDeath as dead states.
	/// </summary>
	public enum PlayerState {
		Normal,
		Toucan,
		Hog,
		Water,
		Turtle,
		Cheeta,
		Snake,
		TripDeath,
		NormalDeath,
		Rocket
	}

    public MoveController getMoveController()
    {
        return _moveController;
    }

    /// <summary>
    /// These accessors return zero when no controller exists, for example between resetChar and
    /// startRunning.
    /// </summary>
    public float horizontalVelocity
    {
        get
        {
            return _moveController != null ? _moveController.getVelocity().x : 0f;
        }
    }

    public float verticalVelocity
    {
        get
        {
            return _moveController != null ? _moveController.getVelocity().y : 0f;
        }
    }

    public float getDesiredVelocity()
    {
        return _moveController != null ? _moveController.getDesiredVelocity() : 0f;
    }

    public Vector2 getPosition()
    {
        return _moveController != null ? _moveController.position : Vector2.zero;
    }

    public bool isOnStream()
    {
        return _moveController != null ? _moveController.isOnStream() : false;
    }

    public int getPlatformHeight()
    {
        return _moveController != null ? _moveController.currentPlatformHeight : 0;
    }

    /// <summary>
    /// The setter records the stat and shows one death picture: BananaBall shows the first, Water
    /// the second and Crash the third. None leaves the pictures as they are.
    /// </summary>
    public DeathType deathType
    {
        get
        {
            return _deathType;
        }
        set
        {
			_deathType = value;
            GameStats.setValue(Stats.DEATH_TYPE, (int)value);
            switch (_deathType)
            {
                case DeathType.BananaBall:
                    Singleton<GuiFunctionality>.Instance._deadPic1.gameObject.SetActive(true);
                    Singleton<GuiFunctionality>.Instance._deadPic2.gameObject.SetActive(false);
                    Singleton<GuiFunctionality>.Instance._deadPic3.gameObject.SetActive(false);
                    break;
                case DeathType.Crash:
                    Singleton<GuiFunctionality>.Instance._deadPic3.gameObject.SetActive(true);
                    Singleton<GuiFunctionality>.Instance._deadPic2.gameObject.SetActive(false);
                    Singleton<GuiFunctionality>.Instance._deadPic1.gameObject.SetActive(false);
                    break;
                case DeathType.Water:
                    Singleton<GuiFunctionality>.Instance._deadPic2.gameObject.SetActive(true);
                    Singleton<GuiFunctionality>.Instance._deadPic1.gameObject.SetActive(false);
                    Singleton<GuiFunctionality>.Instance._deadPic3.gameObject.SetActive(false);
                    break;
            }
        }
    }

}
