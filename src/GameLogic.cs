/*
 * Drives a Unity game session as a state machine: main menu, waiting to start, playing, game over,
 * and a timed tutorial pause. Each frame Update first computes a smoothed delta time in
 * Globals.customDt, then advances the current state and raises static events that other systems
 * subscribe to. restart, startPlaying and startRunning must run in that order for a new run, and
 * the state they set decides which per-frame work happens. It also tracks the active Area,
 * switches between areas, and turns fractional distance into whole metres for GameStats.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : Singleton<GameLogic> {
	#region delegates
	public delegate void simpleDelegate();
	public delegate void boolDelegate(bool val);
	public delegate void switchDelegate(eArea area);

	/// <summary>
	/// Static events are raised from Update, FixedUpdate and the state methods. Subscribers must
	/// unsubscribe themselves, because static events outlive this instance.
	/// </summary>
	public static event simpleDelegate onGameStart;
	public static event simpleDelegate onStartPlaying;
	public static event simpleDelegate onGameFixedUpdate;
	public static event simpleDelegate onGameUpdate;
	public static event simpleDelegate onUpdateAnimations;
	public static event simpleDelegate onUpdate;
	public static event boolDelegate onGameReset;
	public static event boolDelegate onLateGameReset;
	public static event switchDelegate onSwitchArea;
	public static event switchDelegate onStartSwitchArea;
	public static event simpleDelegate onRebirth;
	public static event simpleDelegate onStartRunning;

	#endregion
	
	public const float SURPRISED_ANIMATION_LENGTH = 2.4f;

	public eArea startingArea;
	public MainCharacter mainChar;
	public GameObject introMainChar;
	public GameObject introBananaParticles;

	public List<Area> areas = new List<Area>();
	/// <summary>
	/// Filled from areas in onAwake. Each Area's type must be unique, since Dictionary.Add throws
	/// on a duplicate key.
	/// </summary>
	Dictionary<eArea, Area> areasDict = new Dictionary<eArea, Area>();

	[HideInInspector]
	public float areaStartMeters = 0;
	/// <summary>
	/// Keeps the fractional running distance, so that only whole-metre steps are reported to
	/// GameStats.
	/// </summary>
	float meters = 0;

	[HideInInspector]
	public float currentYoffset = 0;
	[HideInInspector]
	public eArea currentAreaType = eArea.JUNGLE;
	[HideInInspector]
	public Area activeArea;
	[HideInInspector]
	public Area previousArea;
		
	[HideInInspector]
	public float globalTimer;
	public int globalFrame;
	
	public bool DebugNoDeath = false;
	private bool alreadyDead;
	public Transform mainCharTransform { get; private set; }
	
	public const float BANANA_INTRO_TIMER = 3;
	
	float _introBananaTimeRemaining = BANANA_INTRO_TIMER;

	float _startTimer;
	float _timeToHideGameTutorial;
	
	eGameState _gameState;
	private bool _paused;
	/// <summary>
	/// Animator parameter hashes are computed once in onAwake, so other code can use them instead
	/// of string lookups.
	/// </summary>
	public static int ActionHash;
	public static int ResetHash;
	public static int HitHash;
	public static int RedFishHash;
	public static int InflatingHash;
	public static int DeadHash;
	public static int HideTriggerHash;
	public static int BiteTriggerHash;
	public static int CocoHash;
	
	
	protected override void onAwake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		QualitySettings.vSyncCount = 0;
		
		previousArea = null;
		
		for(int a = 0; a < areas.Count; a++){
			areasDict.Add(areas[a].type, areas[a]);
		}

		ActionHash = Animator.StringToHash("Action");
		ResetHash = Animator.StringToHash("Reset");
		HitHash = Animator.StringToHash("Hit");
		RedFishHash = Animator.StringToHash("RedFish");
		InflatingHash = Animator.StringToHash("Inflating");
		DeadHash = Animator.StringToHash("Dead");
		HideTriggerHash = Animator.StringToHash("HideTrigger");
		BiteTriggerHash = Animator.StringToHash("BiteTrigger");
		CocoHash = Animator.StringToHash("Coco");
	
		BKAdManager.mainGameStarted();
	}


	void Start () {
		Singleton<FlurryUtil>.Instance.initFlurry();

		// When an intro character is assigned, the main character is looked up by the "Player"
		// tag, which replaces any value set in the Inspector.
		if(introMainChar)
			mainChar = GameObject.FindGameObjectWithTag("Player").GetComponent<MainCharacter>();
		
		initGameState();

		// Raised after initGameState, so listeners see the main-menu state and the starting area
		// already active.
		if(onGameStart != null)
			onGameStart();
		
		// intit FPS array
		float dt = Time.deltaTime;
		for(int a = 0; a < fpsArray.Length; a++){
			fpsArray[a] = dt;
		}
	}
	
	void initGameState(bool fullreset = true){
		mainChar.setVisible(false); 
		_paused = false;

		if(fullreset){
			// Turning the intro character off and on again makes its components receive
			// OnDisable/OnEnable, which restarts it for the menu.
			introMainChar.SetActive(false);
			introMainChar.SetActive(true);

			_gameState = eGameState.MAIN_MENU;
			mainCharTransform = mainChar.transform;

			Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id100_Main_Menu);
			switchArea(startingArea);
		}
	}
	
	/// <summary>
	/// onGameReset fires before the state is rebuilt and onLateGameReset after it, so listeners can
	/// choose which side of initGameState they run on. alreadyDead is cleared here, which allows
	/// GameOver again.
	/// </summary>
	public void restart(bool play, bool fullreset = true){
		if(fullreset)
			previousArea = null;
		
		Singleton<SoundManager>.Instance.stopCurrentSounds();
		
		Time.timeScale = 1;
		_paused = false;
		alreadyDead = false;

		if(onGameReset != null)
			onGameReset(fullreset);

		initGameState(fullreset);

		if (onLateGameReset != null)
			onLateGameReset(fullreset);

		StopIntroBananaParticle();

		if(play)
			startPlaying(fullreset);
		else {
			Singleton<BananaWave>.Instance.stopWave();
		}
	}
	
	public void startPlaying(bool fullreset = true){
		if(ProfileManager.getData(ProfileData.tutorialEnabled) == 1)
			Singleton<SceneManager>.Instance.enableUpdate();
		else
			Singleton<SceneManager>.Instance.disableUpdate();
		
		Singleton<BananaWave>.Instance.startWave();
		_gameState = eGameState.WAITING_START;

		// A full reset starts the 2.4 s countdown so the surprised animation plays before running.
		// Otherwise _startTimer is 0 and the next Update calls startRunning at once.
		if(fullreset){
			meters = 0;
			
			introMainChar.GetComponent<Animator>().SetTrigger("Fear");
			Singleton<MusicManager>.Instance.playStartSound();

			_startTimer = SURPRISED_ANIMATION_LENGTH;
			MissionManager.getCurrentMissions(true);
			
			if (introBananaParticles != null) {
				introBananaParticles.SetActive(true);
			}
			
			if (onStartPlaying != null)
				onStartPlaying();
		}
		else{
			_startTimer = 0;
		}

		if (currentAreaType == eArea.JUNGLE)
		{
			Singleton<SoundManager>.Instance.ToggleJungleBackgroundLoop(true);
		}
		Singleton<ObjectManager>.Instance.ShowBestDistanceSign();
	}
	
	public void playRebirthAnimation(){
		GameStats.addValue(Stats.USED_ONE_UP, 1);
		
		if(onRebirth != null)
			onRebirth();
	}
	
	public void startRunning(){
		Singleton<GuiFunctionality>.Instance.hideGUIObjects();
		Singleton<GuiFunctionality>.Instance.showCompleteHUD();
		
		_gameState = eGameState.PLAYING;
		mainChar.setVisible(true);
		introMainChar.SetActive(false);
		mainChar.startRunning();
		Singleton<MusicManager>.Instance.playMainLoop();
		
		// The particle countdown hooks onGameUpdate, so it only advances while the state is
		// PLAYING. StopIntroBananaParticle removes the hook.
		if (introBananaParticles != null && introBananaParticles.activeSelf) {
			onGameUpdate += WaitForIntroBananaUpdate;
		}
		if (onStartRunning != null)
			onStartRunning();
	}

	void FixedUpdate () {
		if(_paused)
			return;
		
		if(onGameFixedUpdate != null)
			onGameFixedUpdate();
		
		Singleton<GuiFunctionality>.Instance.updateMeters(GameStats.getMeters());
		Singleton<GuiFunctionality>.Instance.updateScore(GameStats.getBananas());
	}


    void Update() {
        setCustomDt();
        Singleton<InputManager>.Instance.updateInput();

        // This uses unscaled time because Pause sets timeScale to 0. The timer is zeroed before
        // GameOver is called, since GameOver returns early while it is above 0.
        if(_timeToHideGameTutorial > 0){
            _timeToHideGameTutorial -= Time.unscaledDeltaTime;
            if(_timeToHideGameTutorial <= 0){
                _timeToHideGameTutorial = 0;
                Singleton<GuiFunctionality>.Instance.setHudVisible(false);
                Pause(false);
                GameOver();
            }
        }
        
        if(_paused)
            return;

        if(_gameState == eGameState.MAIN_MENU)
            Singleton<CloudManager>.Instance.updateInMainMenu();
        else if(_gameState == eGameState.WAITING_START) {
            // Counts down by customDt. For example, 2.4 s at about 0.0167 per frame takes roughly
            // 144 frames before startRunning.
            _startTimer -= Globals.customDt;
            if(_startTimer <= 0)
                startRunning();
        }
        // distanceUpdate runs only when onGameUpdate has at least one subscriber as well as the
        // state being PLAYING.
        if(onGameUpdate != null && _gameState == eGameState.PLAYING){
            onGameUpdate();
            distanceUpdate();
        }
        updateAnims();
        
        
        if(onUpdate != null)
            onUpdate();
    }
    
    
    
    void updateAnims(){
        if(onUpdateAnimations != null)
            onUpdateAnimations();
    }

    void distanceUpdate() {
        if (GameStats.updateStats == true)
        {
        	float dt = Globals.customDt;

        	Vector2 speed = mainChar.getMoveController().getVelocity()*dt; // To prevent round being applied thought GameStats

        	int prevMeters = (int)meters;
        	// Only the integer part is reported. For example, meters going from 9.8 to 10.3 gives
        	// prev 9 and new 10, so DISTANCE increases by 1 and the 0.3 carries forward.
        	meters += speed.x*100/Constants.PIXELS_TO_METERS/2;
        	int newMeters = (int)meters;

        	if(prevMeters != newMeters){
	            GameStats.addValue(Stats.DISTANCE, newMeters-prevMeters);
	        }
	    }
    }
    
    void WaitForIntroBananaUpdate() {
        _introBananaTimeRemaining -= Globals.customDt;
        if (_introBananaTimeRemaining <= 0) {
            StopIntroBananaParticle();
        }
    }
    void StopIntroBananaParticle()
    {
        // Because of this guard, both the timer expiring and restart can call it safely when the
        // particles are already off.
        if (introBananaParticles != null && introBananaParticles.activeSelf)
        {
            introBananaParticles.SetActive(false);
            _introBananaTimeRemaining = BANANA_INTRO_TIMER;
            onGameUpdate -= WaitForIntroBananaUpdate;
        }
    }
	
	public void addBanana(int qty){
		if(_gameState != eGameState.PLAYING)
			return;
		
		Singleton<GuiFunctionality>.Instance.updatePowerDashBar(1);
	}
	
	public bool isOnMainMenu(){
		return _gameState == eGameState.MAIN_MENU;
	}
	
	public bool isGameRunning(){
		return _gameState == eGameState.PLAYING;
	}
	
	public bool isWaitingForStart(){
		return _gameState == eGameState.WAITING_START;
	}

	public bool IsOnGameOver() {
		return _gameState == eGameState.GAME_OVER;
	}
	
	public bool isShowingGameTutorial(){
		return _gameState == eGameState.SHOWING_GAME_TUTORIAL;
	}
	
	public void GameOver(){
		// Death is ignored during the tutorial countdown, in debug no-death mode, and after the
		// first death until restart clears alreadyDead.
		if(_timeToHideGameTutorial > 0)
			return;
		
		if(DebugNoDeath || alreadyDead)
			return;
		
		alreadyDead = true;
		
		_gameState = eGameState.GAME_OVER;
		
		Singleton<GuiFunctionality>.Instance.showHearts();

		BKAdManager.gameOverAdFetch();
	}
	
	public void needsToShowTutorial(){
		Pause(true);

		Singleton<GuiFunctionality>.Instance.setHudVisible(false);
		
		_gameState = eGameState.SHOWING_GAME_TUTORIAL;
		// Counted down in Update with unscaled time, which then unpauses the game and forces
		// GameOver.
		_timeToHideGameTutorial = 3.5f;
	}
	
	public void Pause(bool val = true){
		_paused = val;
		// A timeScale of 0 also makes setCustomDt pass raw deltaTime straight through.
		Time.timeScale = _paused? 0: 1;
		
		// Just to make things easier !
		if(_paused)
		{
			Singleton<SoundManager>.Instance.ToggleRollingLogSound(false);
			Singleton<SoundManager>.Instance.ToggleTreetopBackgroundLoop(false);
			Singleton<SoundManager>.Instance.ToggleJungleBackgroundLoop(false);
			Singleton<SoundManager>.Instance.ToggleBananaWaveMovingSound(false);
			Singleton<SoundManager>.Instance.ToggleFeetLoop(false);
		} else if (currentAreaType == eArea.JUNGLE)
		{
			Singleton<SoundManager>.Instance.ToggleJungleBackgroundLoop(true);
		} else if (currentAreaType == eArea.TREE_TOP)
		{
			Singleton<SoundManager>.Instance.ToggleTreetopBackgroundLoop(true);
		}

		Singleton<SoundManager>.Instance.pauseUnpauseCurrentSounds(_paused);
	}
	
	public bool isPaused(){
		return _paused;
	}
	
	public void deathByWater(){
		Singleton<MusicManager>.Instance.playDeathSound();
		mainChar.setVisible(false);
		Singleton<ParticleManager>.Instance.playWaterSplash();
		mainChar.deathType = MainCharacter.DeathType.Water;
	}
	
	public void switchArea(eArea area){
		// Switching to the area that is already active does nothing. An eArea missing from
		// areasDict throws KeyNotFoundException.
		if(activeArea != null && activeArea.type == area)
			return;
		
		// Raised while activeArea is still the old area. onSwitchArea is raised after the swap.
		if(onStartSwitchArea != null)
			onStartSwitchArea(area);
		
		// Records the distance at the moment of entry, so later code can measure progress within
		// this area.
		areaStartMeters = GameStats.getMeters();	
		
		previousArea = activeArea;
		activeArea = areasDict[area];
		
		activeArea.setAreaActive(true);
		
		if(previousArea != null)
			previousArea.setAreaActive(false);
		
		if(onSwitchArea != null)
			onSwitchArea(area);

		Singleton<ObjectManager>.Instance.ShowBestDistanceSign();
	}

	public Area getArea(eArea areaId){
		return areasDict[areaId];
	}
	
	void addTestRocket(){
		Singleton<PowerupManager>.Instance.forceSpawnRocket(new Vector3(4.59f, -0.37f));
	}

	#region Custom Dt
	
	int _currentFpsCounter = 0;	
	float[] fpsArray = new float[15];
	float[] sortFpsArray = new float[15];
	
	void setCustomDt(){
		// While paused or time-scaled, raw deltaTime is used and the ring buffer and globalTimer
		// are left unchanged.
		if(Time.timeScale != 1){
			Globals.customDt = Time.deltaTime;
			return;
		}
		
		float dt = Time.deltaTime;
		// The index moves before it is written, so the buffer is a 15-slot ring that overwrites
		// the oldest sample.
		_currentFpsCounter = (_currentFpsCounter+1)%fpsArray.Length;
		fpsArray[_currentFpsCounter] = dt;
				
		float median = 0;
		
		System.Array.Copy(fpsArray, sortFpsArray, fpsArray.Length);
		System.Array.Sort(sortFpsArray);
		
		// After sorting, the two smallest and two largest samples are skipped and the middle 11
		// (15 - 4) are averaged. This trimmed mean ignores single-frame spikes.
		for(int a = 2; a < sortFpsArray.Length-2; a++){
			median += sortFpsArray[a];
		}
		
		median /= (fpsArray.Length-4);
		
		
		if(median > 1f/30f)
			median = 1f/30f;
		
		// The trimmed mean is capped at 1/30 and then averaged with deltaTime and smoothDeltaTime.
		// For example, a median of 0.05 is capped to 0.0333; with deltaTime 0.04 and
		// smoothDeltaTime 0.035 the result is (0.0333+0.04+0.035)/3 ≈ 0.0361.
		Globals.customDt = (median + Time.deltaTime + Time.smoothDeltaTime)/3f;	
		globalTimer+=dt;
	}
	
	#endregion
}
