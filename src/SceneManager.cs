/*
 * Builds the endless level by streaming scene chunks to the right of the camera and removing them
 * once they fall off the left side. Awake indexes every child of the "scenes" object by area,
 * difficulty and category, and each game update picks a random matching chunk and places it where
 * the previous one ended. A per-level table of section difficulties, walked by a section index and
 * a cycle counter, sets how hard each chunk is, and distance run raises the level. Cave and pipe
 * entrances, animal spawns, toucan-section piranhas, rest chunks and area switches share this
 * placement state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SceneManager : Singleton<SceneManager>
{
	public delegate void newScene(BKScene scene);

    /// <summary>
    /// Dictionary key for the scene pool; as a struct it compares by its three field values, so two
    /// keys built separately from equal values find the same list.
    /// </summary>
    private struct compKey
    {
        public eArea area;
        public int difficulty;
        public int category;
    }


    //the order of instances is given by the numbers in this order : {scene number, sceneDifficulty: {0,1,2,-1}, category (mountains, trees, animals;)}
    int[] _terciaryDifficultyData = { 300, 300, 400, 500, 9999999 };
    /// <summary>
    /// Running totals of the spans above, filled in onAwake: {300, 600, 1000, 1500, 10001499}
    /// metres, the distance a level must be reached by before the next level is unlocked.
    /// </summary>
    int[] _absoluteCurrentTerciaryDifficultyData = new int[5];

    //diff special separes entre banquinos pequenos i grans (aka easy i medium xD)
    int[][] _terciaryDifficulties = { 
			 new int[] { 0, 1, 2, -1}, // feel safe for 300m // easy
			 new int[] { 0, 1, 2, 3, -1 }, // 300m ends // easy
			 new int[] { 0, 1, 2, 3, 3, -1 }, // 700m ends // medium
			 new int[] { 0, 1, 2, 3, 3, 4, -1 }, // 1200m ends // hard
			 new int[] { 0, 1, 3, 3, 4, 4, -1 } }; // thereafter // really hard

    /// <summary>
    /// Count of rows in the difficulty table and of entries in both distance arrays; the level
    /// index is clamped to this minus one.
    /// </summary>
    const int TERCIARY_DIFFICULTY_LEVELS = 5;
    const int MAX_TERCIARY_SECTIONS = 10;
    /// <summary>
    /// Number of completed section cycles after which the jungle forces a cave or pipe entrance
    /// chunk.
    /// </summary>
    const int NUMBER_OF_CYCLES = 2;
    /// <summary>
    /// Distance in metres below which pipe entrances are kept out and forced entrances are caves
    /// only.
    /// </summary>
    const int PIPE_RESTRICTION_DISTANCE = 400;

	public GameObject startObjects;
	public GameObject startBarrel1;
	public GameObject startBarrel2;

	// list of on screen scenes
	private Bounds cameraBounds;
	/// <summary>
	/// Chunks currently placed in the world, in placement order, so index 0 is the leftmost and the
	/// last index the most recent.
	/// </summary>
	public List<GameObject> activeSceneList = new List<GameObject>();
	GameObject activeSceneFolder;
	/// <summary>
	/// Static event raised with the BKScene of every chunk added through addRandomScene.
	/// </summary>
	public static newScene onNewScene;

	float currentXPos;
	/// <summary>
	/// Category of chunks to pick: 1 is the default, 12 the tree-top one, 10 the toucan one and 21
	/// the canopy one, as the checks below use them.
	/// </summary>
	int _currentCategory = 1;
	int _currentTerciaryLevel = 0;
	/// <summary>
	/// Position inside the current row of _terciaryDifficulties; it advances after each chunk and
	/// wraps to 0 when it reaches the -1 entry.
	/// </summary>
	int _currentTerciarySectionIndex = 0;
	int _cyclesCount = 0;
	/// <summary>
	/// Counter that lets an animal spawn only when it is 0; it counts up on each eligible check and
	/// wraps back to 0.
	/// </summary>
	int _canAppearAnimal = 0;


	/// <summary>
	/// Together with _canPipeAppear, makes caves and pipes alternate beyond the restriction
	/// distance.
	/// </summary>
	bool _canCaveAppear = true;
	bool _canPipeAppear = true;
	BKScene.eEntrance _lastEntrance = BKScene.eEntrance.NONE;


    [HideInInspector]
    public int activeTemples = 0; //added on new scene, removed on removing slot. There are 3 temple slots, but only 1 prefab per area per difficulty, AKA level 4.
	Dictionary<compKey, List<GameObject>> scenesDict = new Dictionary<compKey, List<GameObject>>();

	//piranha stuff
	float _nextPiranhaPosition = 0.0f;

    bool _updateEnabled = false;

    #region accessors

    /// <summary>
    /// Most recently placed chunk, set by both placement paths.
    /// </summary>
    public GameObject lastScene
    {
        get;
        private set;
    }

    /// <summary>
    /// World x where the most recently placed chunk ends, so the next chunk can start there.
    /// </summary>
    public float lastSceneX
    {
        get;
        private set;
    }

    #endregion
    protected override void onAwake()
	{

		// Each child is deactivated and filed under its area, difficulty and category; these
		// deactivated originals are what later placements reuse or clone.
		Transform t = GameObject.Find ("scenes").transform;
		foreach(Transform child in t)
		{
			child.gameObject.SetActive(false);
			BKScene scene = child.gameObject.GetComponent<BKScene>();

			SceneManager.compKey key;
			key.area = scene.area;
			key.difficulty = scene.difficulty;
			key.category = scene.category;

			if(scenesDict.ContainsKey(key) == false)
			{
				scenesDict.Add (key,new List<GameObject>());
			}
			scenesDict[key].Add(child.gameObject);
		}

		// Check if active scene folder exists
		activeSceneFolder = GameObject.Find ("activeScenes");
		if(!activeSceneFolder)	{
			activeSceneFolder = new GameObject();
			activeSceneFolder.name = "activeScenes";
			activeSceneFolder.transform.position = Vector3.zero;
		}


		// Turns the per-level spans into cumulative thresholds, e.g. level 2 gets 300 + 300 + 400
		// = 1000.
		for (int i = 0; i < TERCIARY_DIFFICULTY_LEVELS; i++) 
		{
			_absoluteCurrentTerciaryDifficultyData[i] = _terciaryDifficultyData[i];
			if(i > 0)
			{
				_absoluteCurrentTerciaryDifficultyData[i] += _absoluteCurrentTerciaryDifficultyData[i-1];
			}
		}
	}

	void Start ()
	{
		// Read in Start, after every Awake has run, so the camera singleton has its bounds.
		cameraBounds = Singleton<BKCamera>.Instance.cameraBounds;
	}

	void OnEnable()
	{
		GameLogic.onGameUpdate += updateScenes;
		GameLogic.onLateGameReset += resetScenes;
		GameLogic.onStartSwitchArea += onStartSwitchArea;
		GameLogic.onSwitchArea += onSwitchArea;
		
		_updateEnabled = true;
	}

	void OnDisable()
	{
		GameLogic.onGameUpdate -= updateScenes;
		GameLogic.onLateGameReset -= resetScenes;
		GameLogic.onStartSwitchArea -= onStartSwitchArea;
		GameLogic.onSwitchArea -= onSwitchArea;
		
		_updateEnabled = false;
	}

    /// <summary>
    /// Clears every placed chunk and restarts placement with a single rest chunk behind the player;
    /// a full reset also restores the start objects and the difficulty progress, while a partial
    /// reset, used on beach-jungle switches, keeps the difficulty level.
    /// </summary>
    void resetScenes(bool fullReset = true)
	{
		_currentCategory = 1;
		_canAppearAnimal = 0;

		if(fullReset)
		{
			startObjects.SetActive(true);
			startBarrel1.GetComponent<BKObject>().reset();
			startBarrel2.GetComponent<BKObject>().reset();

			_currentTerciaryLevel = 0;
			_currentTerciarySectionIndex = 0;
		}
		else
		{
			startObjects.SetActive(false);
		}

		// Walks backwards because removeScene takes each chunk out of activeSceneList during the
		// loop.
		for(int i = activeSceneList.Count - 1; i >= 0; --i)
		{
			BKScene scene = activeSceneList[i].GetComponent<BKScene>();
			removeScene(scene);
		}

		activeSceneList.Clear();

		_canCaveAppear = true;
		_canPipeAppear = true;
		_lastEntrance = BKScene.eEntrance.NONE;
		_cyclesCount = 0;
		addRestScenes(false);

		_nextPiranhaPosition = 0.0f;
	}


	/// <summary>
	/// Drops chunks whose right end has passed the camera's left edge, then appends chunks until
	/// the right end of the current area's chunks reaches one unit beyond the camera's right edge.
	/// </summary>
	void updateScenes()
	{
        float cameraLeft = Singleton<BKCamera>.Instance.cameraLeft;
        float lastX = cameraLeft;

        for (int i = activeSceneList.Count - 1; i >= 0; --i)
		{
			BKScene scene = activeSceneList[i].GetComponent<BKScene>();

			float posX = scene.transform.position.x;
			float minX = scene.minX;
			float maxX = scene.maxX;
			// The chunk's right end in world space, since addScene placed its left edge minX to
			// the left of posX.
			float sceneEndX = posX + (maxX - minX);

            if (sceneEndX < cameraLeft)
            {
                removeScene(scene);
            }
            else
            {
                // Chunks from another area still on screen during a switch do not count towards
                // where new chunks go.
                if (scene.area == Singleton<GameLogic>.Instance.currentAreaType)
                {
                    //update last
                    if (sceneEndX > lastX)
                    {
                        lastX = sceneEndX;
                    }
                }
            }
		}

        float cameraRight = Singleton<BKCamera>.Instance.cameraRight + 1.0f;

        // After each chunk the section index advances unless an animal was spawned; e.g. in level
        // 0 the row {0,1,2,-1} gives difficulties 0, 1, 2, then the -1 wraps it to 0 and counts
        // one cycle.
        while (lastX < cameraRight)
        {
            addRandomScene(_currentCategory, ref lastX);
			if(checkIfAnimalAppears() == false)
			{
				++_currentTerciarySectionIndex;
			}
			if(_terciaryDifficulties[_currentTerciaryLevel][ _currentTerciarySectionIndex ] == -1)
			{
				_currentTerciarySectionIndex = 0;
				_cyclesCount ++;

				//subir dificultad?
				if(GameStats.getMeters() >= _absoluteCurrentTerciaryDifficultyData[_currentTerciaryLevel])
				{
					_currentTerciaryLevel = Mathf.Min( _currentTerciaryLevel+1, TERCIARY_DIFFICULTY_LEVELS-1);
				}
            }
        }
	}

    /// <summary>
    /// Picks a chunk for the current area, the given category and a difficulty, places it at pos
    /// and advances pos past it. A diff of -1 means the difficulty comes from the current section,
    /// while category 21 always takes the canopy manager's difficulty.
    /// </summary>
    public GameObject addRandomScene(int category, ref float pos, int diff = -1, bool addToActiveScenes = true)
	{
		int difficulty = diff;
		if(_currentCategory == 21) //canopies are only cat 21. 
		{
            difficulty = Singleton<CanopyManager>.Instance.getCurrentDifficulty();
        }
        else if (diff == -1)
        {
            difficulty = _terciaryDifficulties[_currentTerciaryLevel][_currentTerciarySectionIndex];
        }

		SceneManager.compKey key;
		key.area = Singleton<GameLogic>.Instance.currentAreaType;
		key.difficulty = difficulty;
		key.category = category;

        List<GameObject> list = scenesDict[key];
        if (list.Count == 0)
        {
            Debug.LogError("no scene chosen for area " + Singleton<GameLogic>.Instance.currentAreaType.ToString() + " diff: " + difficulty + " cat: " + category);
            Debug.Break();
        }

        GameObject scene = null;
        // After two cycles without an entrance, a jungle default-category chunk of difficulty 1 is
        // chosen by entrance: below 400 m always a cave, beyond that a pipe or a cave by the
        // alternation flags.
        if (_cyclesCount >= NUMBER_OF_CYCLES && Singleton<GameLogic>.Instance.currentAreaType == eArea.JUNGLE && difficulty == 1 && _currentCategory == 1)
        {
			if(GameStats.getMeters() < PIPE_RESTRICTION_DISTANCE)
			{
				scene = selectScene(ref list, BKScene.eEntrance.CAVE);
			}
			else
			{
				if(_canPipeAppear)
				{
					scene = selectScene(ref list, BKScene.eEntrance.PIPE);
				}
				else if(_canCaveAppear)
				{
					scene = selectScene(ref list, BKScene.eEntrance.CAVE);
				}
			}
        }
        else
        {
            // Redraws at random until isNotValidScene accepts the chunk, so the list must hold at
            // least one acceptable chunk.
            do
            {
                scene = list[UnityEngine.Random.Range(0, list.Count)];
            }
            while(isNotValidScene(scene));
        }

        GameObject newGO = addScene(scene, ref pos, addToActiveScenes);

        BKScene bkscene = newGO.GetComponent<BKScene>();
        if (onNewScene != null)
        {
            onNewScene(bkscene);
        }


        // In the toucan category, piranhas are spawned across chunks flagged noPlatforms at random
        // gaps; _nextPiranhaPosition carries over between chunks, and if it lags behind this
        // chunk's start it restarts one gap past the start.
        if (Singleton<SceneManager>.Instance.onToucanCategory() && bkscene.noPlatforms)
        {
            float posX = bkscene.transform.position.x;
            float minX = bkscene.minX;
            float maxX = bkscene.maxX;
            float sceneStart = posX - minX;
            float sceneEndX = posX + (maxX - minX);


            if (_nextPiranhaPosition < sceneStart)
            {
                _nextPiranhaPosition = sceneStart + getNextPiranhaDistance();
            }

            while (_nextPiranhaPosition < sceneEndX)
            {
                PoolManager.Instance.spawnObject(BKId.PIRANHA_TOUCAN, new Vector3(_nextPiranhaPosition, Singleton<GameLogic>.Instance.currentYoffset - 0.1f, 0.0f));
                _nextPiranhaPosition += getNextPiranhaDistance();
            }
        }

        return newGO;
	}

    /// <summary>
    /// Places a chunk so its left edge lies at pos, activates it and advances pos by its width
    /// maxX. A pooled original already on screen is cloned instead, and the clone is flagged so
    /// removeScene destroys it rather than returning it to the pool.
    /// </summary>
    public GameObject addScene(GameObject scene, ref float pos, bool addToActiveScenes = true)
	{
		BKScene sceneScript = scene.GetComponent<BKScene>();
		GameObject go;
		if(sceneScript.inUse)
		{
			go = GameObject.Instantiate (scene) as GameObject;
			BKScene clonedScript = go.GetComponent<BKScene>();
			go.GetComponent<BKScene>().isClone = true;
			// The clone's width is reset to the original's initial value.
			clonedScript.setMax(sceneScript.getInitialMaxX());
			sceneScript = clonedScript;
		}
		else
		{
			go = scene;
			sceneScript.inUse = true;
		}

		float minX = sceneScript.minX;

		Vector3 pos3 = Vector3.zero;
		pos3.x = pos + minX; //posX - minX, so the minX is exact in posX
		pos3.y = Singleton<GameLogic>.Instance.currentYoffset;
		go.transform.position = pos3;
		sceneScript.Activate();
		float maxX = sceneScript.maxX;
		// A width of zero or less would leave pos unchanged and make updateScenes loop without
		// end, so it is logged and the editor paused.
		if(maxX <= 0)
		{
			Debug.LogError("Scene with size 0!");
			Debug.Break();
		}
		
		pos += maxX;
        lastScene = go;
        lastSceneX = pos;
		if(addToActiveScenes)
		{
			activeSceneList.Add(go);
		}

		// Placing a cave or pipe chunk restarts the cycle count, so a forced entrance comes again
		// only after two more full cycles.
		if(sceneScript.entrance == BKScene.eEntrance.CAVE || sceneScript.entrance == BKScene.eEntrance.PIPE)
		{
			_cyclesCount = 0;
			_lastEntrance = sceneScript.entrance;
		}


		// Beyond 400 m the entrance just used blocks its own kind: after a cave only a pipe may
		// come next, after a pipe only a cave.
		if(GameStats.getMeters() > PIPE_RESTRICTION_DISTANCE)
		{
			if(_lastEntrance == BKScene.eEntrance.CAVE)
			{
				_canPipeAppear = true;
				_canCaveAppear = false;
			}
			else if(_lastEntrance == BKScene.eEntrance.PIPE)
			{
				_canPipeAppear = false;
				_canCaveAppear = true;
			}
		}

		return go;
	}


	/// <summary>
	/// Places a rest chunk starting four units behind the player.
	/// </summary>
	GameObject addRestScenes(bool isSwitchingArea = false)
	{
        // Set scene
        float pos = Singleton<GameLogic>.Instance.mainCharTransform.position.x - 4.0f;
        return addRestScenesWithPos(ref pos, isSwitchingArea);
	}

	/// <summary>
	/// Always clones the area's rest chunk, so removing it destroys it, and moves startX to its
	/// end.
	/// </summary>
	private GameObject addRestScenesWithPos(ref float startX, bool isSwitchingArea = false)
    {
        GameObject go = GameObject.Instantiate(Singleton<GameLogic>.Instance.activeArea.getRestScene(isSwitchingArea)) as GameObject;
		go.GetComponent<BKScene>().isClone = true;
        activeSceneList.Add(go);
        go.transform.position = new Vector3(startX, Singleton<GameLogic>.Instance.currentYoffset, 0.0f);

        BKScene sceneScript = go.GetComponent<BKScene>();
        sceneScript.Activate();
        float maxX = sceneScript.maxX;
        lastScene = go;

        startX += maxX;
        lastSceneX = startX;

		return go;
    }

    public void addExtraRestScenes()
    {
        // Starts right after the last placed scene, whose end lastSceneX holds, and chains two
        // rest scenes.
        float startX = lastSceneX;
        addRestScenesWithPos(ref startX);
        addRestScenesWithPos(ref startX);
    }

	/// <summary>
	/// Spawns the area's animal at most at the start of a section row, in the first two cycles,
	/// outside the tree top, past the area's animal distance and while the player rides no animal;
	/// returns true if it spawned, which keeps the section index at 0.
	/// </summary>
	private bool checkIfAnimalAppears()
	{
		bool animalAppears = false;

		if(_currentTerciarySectionIndex == 0 && _cyclesCount < NUMBER_OF_CYCLES && Singleton<GameLogic>.Instance.activeArea.type != eArea.TREE_TOP)
		{
			if (GameStats.getMeters () < Singleton<GameLogic>.Instance.activeArea.animalAppearDistance || Singleton<GameLogic>.Instance.mainChar.isOnAnimal ()) {
				animalAppears = false;
			} else {
				if (_canAppearAnimal == 0) {
					
					float posX; 

					if (Singleton<GameLogic>.Instance.mainChar.isTackling ()) 
					{
						posX = lastScene.transform.position.x + 1.0f;
					} 
					else 
					{
						posX =lastScene.transform.position.x - 2.0f;
					}

					// Keeps the animal at least 0.4 units past the camera's right edge so it never
					// appears on screen.
					posX = Mathf.Max(posX, Singleton<BKCamera>.Instance.cameraRight + 0.4f);

                    Vector3 pos = new Vector3(posX, Singleton<GameLogic>.Instance.currentYoffset + Singleton<GameLogic>.Instance.activeArea.getAnimalHeight(), 0.0f);
                    PoolManager.Instance.spawnObject(Singleton<GameLogic>.Instance.activeArea.animal, pos);

					animalAppears = true;
				}
				_canAppearAnimal ++;
				// With the counter wrapping after 2, an animal comes on every third eligible
				// check; underwater it wraps after 1, so every second check.
				if(_canAppearAnimal > 2 || (Singleton<GameLogic>.Instance.currentAreaType == eArea.UNDERWATER && (_canAppearAnimal > 1)))
				{
					_canAppearAnimal = 0;
				}
			}
		}
		
		return animalAppears;
	}

    /// <summary>
    /// Switches to the area's animal category and trims chunks beyond the screen so the new
    /// category starts right away; the section index is set to 1 after the trim, which sets it to
    /// 0.
    /// </summary>
    public void onAnimalGrabbed()
    {
        _currentCategory = Singleton<GameLogic>.Instance.activeArea.animalCategory;
        clearOffscreenScenes(false, 0);

        _currentTerciarySectionIndex = 1;
    }

    public void onSnakeGrabbed()
    {
        _currentCategory = Singleton<GameLogic>.Instance.activeArea.animalCategory;
        _currentTerciarySectionIndex = 0;
    }

    public void onAnimalEnd()
    {
        _currentCategory = 1;
        // Two easy default chunks are queued as a safe zone when the animal ride ends.
        clearOffscreenScenes(false, 2);
    }

	public void onTurtleEnd()
	{
		_currentCategory = 1;
		clearOffscreenScenes(false, 0);
		// Starting the counter at 1 skips the next eligible animal spawn, e.g. 1 then 2 then wrap
		// to 0, so the third check spawns.
		_canAppearAnimal = 1;
	}

    public bool onToucanCategory()
    {
        return _currentCategory == 10;
    }

    /// <summary>
    /// Uses the camera's right edge as a cut line: chunks wholly left of it stay, chunks wholly
    /// right of it are removed, and a chunk crossing it drops its objects beyond the screen and
    /// reports its new end. New chunks then start at the furthest such end.
    /// </summary>
    public void clearOffscreenScenes(bool addExtraRest = false, int safeZoneParts = 0)
	{
        float cameraCenterX = Singleton<BKCamera>.Instance.cameraTransform.position.x;
        float maxX = cameraCenterX + cameraBounds.extents.x;
		_currentTerciarySectionIndex = 0;
		float latestMax = maxX;

        for (int i = activeSceneList.Count - 1; i >= 0 ; --i)
		{
			GameObject scene = activeSceneList[i];
			BKScene sceneScript = scene.GetComponent<BKScene>();
			float posX = scene.transform.position.x;
			float minX = sceneScript.minX;
			float maxXScene = sceneScript.maxX;

			float posXmin = posX - minX;
			float posXmax = posX + maxXScene;

			if(posXmax < maxX)
			{
				continue;
			}
			else if(posXmin > maxX)
			{
				sceneScript.clearAllPlatforms();
				removeScene(sceneScript);

			}
			else
			{
				float newMax = sceneScript.clearOffscreenObjects();
				if(newMax > latestMax)
					latestMax = newMax;
			}
		}

		// Safe-zone chunks are easy default-category chunks placed from a copy of latestMax; the
		// section index is left at 1 for the chunks after them.
		if(safeZoneParts > 0 && Singleton<GameLogic>.Instance.currentAreaType != eArea.TREE_TOP)
		{
			float auxMax = latestMax;
			for(int i=0; i<safeZoneParts; i++)
			{
				_currentTerciarySectionIndex = 0; //easy scene
				addRandomScene (1, ref auxMax); //default category, no diff
			}
			_currentTerciarySectionIndex = 1;
		}

		if(addExtraRest)
		{
            // The rest chunk starts at latestMax, not after any safe-zone chunks.
            addRestScenesWithPos(ref latestMax);
		}
	}

    /// <summary>
    /// Both getters need a non-empty activeSceneList, or the index is out of range.
    /// </summary>
    public GameObject getFirstScene()
    {
        return activeSceneList[0];
    }

    public GameObject getLastScene()
    {
        return activeSceneList[activeSceneList.Count -1];
    }

    /// <summary>
    /// Moving into a cave, underwater or the tree top trims the chunks ahead and appends a rest
    /// chunk before the switch completes.
    /// </summary>
    void onStartSwitchArea(eArea area)
    {
		if(area == eArea.CAVE || area == eArea.UNDERWATER || area == eArea.TREE_TOP)
        {
			clearOffscreenScenes(true);
        }
    }

    /// <summary>
    /// Runs after the switch: chunks that are not from the previous area are removed, then beach
    /// and jungle swap their difficulty levels through the areas, while other switches append the
    /// area's switch rest chunk.
    /// </summary>
    void onSwitchArea(eArea area)
    {
        Area prevArea = Singleton<GameLogic>.Instance.previousArea;
        if (prevArea != null)
        {
            // Remove all scenes not belonging to the previous area.
            for (int i = activeSceneList.Count - 1; i >= 0; --i)
            {
                GameObject scene = activeSceneList[i];
                BKScene sceneScript = scene.GetComponent<BKScene>();

                if (sceneScript.area != prevArea.type)
                {
                    sceneScript.clearAllPlatforms();
                    removeScene(sceneScript);
                }
            }
        }

		if(prevArea != null && (prevArea.type == eArea.BEACH || prevArea.type == eArea.JUNGLE) && (area == eArea.BEACH || area == eArea.JUNGLE))
		{
			resetScenes(false);
			if(Singleton<GameLogic>.Instance.isGameRunning())
			{
				prevArea.areaTerciaryLevel = _currentTerciaryLevel;
				_currentTerciaryLevel = Singleton<GameLogic>.Instance.activeArea.areaTerciaryLevel;
			}
		}
		else
		{
			addRestScenes(true);
		}
        if (GameStats.getMeters() > Singleton<GameLogic>.Instance.activeArea.animalAppearDistance)
        {
            _canAppearAnimal = 1;
        }
        _currentTerciarySectionIndex = 0;

        // The tree top uses category 12 and every other area category 1.
        _currentCategory = (Singleton<GameLogic>.Instance.currentAreaType == eArea.TREE_TOP) ? 12 : 1;
        Singleton<GameLogic>.Instance.activeArea.onAreaSwitch();
    }

	/// <summary>
	/// The flag keeps updateScenes from being subscribed twice or removed when not subscribed.
	/// </summary>
	public void disableUpdate()
	{
        if (_updateEnabled)
        {
            GameLogic.onGameUpdate -= updateScenes;

            _updateEnabled = false;
        }
    }

    public void enableUpdate()
    {
        if (!_updateEnabled)
        {
            GameLogic.onGameUpdate += updateScenes;

            _updateEnabled = true;
        }
    }

    /// <summary>
    /// Rejects caves when caves are blocked, and pipes when pipes are blocked or the distance lies
    /// between 50 and 400 m. It also resets the cycle count outside the jungle.
    /// </summary>
    bool isNotValidScene(GameObject scene)
    {
        bool retVal = false;
        BKScene sceneScript = scene.GetComponent<BKScene>();
        if (!_canCaveAppear && sceneScript.entrance == BKScene.eEntrance.CAVE)
        {
            retVal = true;
        }
        else if (!_canPipeAppear || (GameStats.getMeters() >= 50 && GameStats.getMeters() < PIPE_RESTRICTION_DISTANCE))
        {
            if (sceneScript.entrance == BKScene.eEntrance.PIPE)
            {
                retVal = true;
            }
        }
		if(Singleton<GameLogic>.Instance.currentAreaType != eArea.JUNGLE)
		{
			_cyclesCount = 0;
		}
        return retVal;
    }

    /// <summary>
    /// Returns the first chunk with the wanted entrance after shuffling the list, or null when none
    /// matches.
    /// </summary>
    GameObject selectScene(ref List<GameObject> scenes, BKScene.eEntrance entrance)
    {
        scenes.Shuffle();
        for (int i = 0; i < scenes.Count; i++)
        {
            BKScene sceneScript = scenes[i].GetComponent<BKScene>();
            if (sceneScript.entrance == entrance)
            {
                return scenes[i];
            }
        }

        Debug.LogWarning("cant find pipe or cave scene!");
        return null;
    }

    GameObject selectSceneWithIndex(ref List<GameObject> scenes, int index)
    {
        scenes.Shuffle();
        for (int i = 0; i < scenes.Count; i++)
        {
            BKScene sceneScript = scenes[i].GetComponent<BKScene>();
            if (sceneScript.index == index)
            {
                return scenes[i];
            }
        }

        Debug.LogWarning("cant find scene with index " + index);
        return null;
    }

    /// <summary>
    /// Random piranha gap in world units that shrinks with distance: at 0 m the base is 12 × 30 =
    /// 360, giving 7.2 to 10.78 units; at 1500 m it is 4 × 30 = 120, giving 2.4 to 3.58; the base
    /// never falls under 100, so the gap stays at least 2 units.
    /// </summary>
    float getNextPiranhaDistance()
    {
        int piranhaCounter = (int)(-0.005333f * GameStats.getMeters() + 12.666f);
        piranhaCounter *= 30;

		piranhaCounter = Mathf.Max(100, piranhaCounter);
		int piranhaCounterMax = (int)(piranhaCounter * 1.5f);
		int randomCounter = UnityEngine.Random.Range(piranhaCounter, piranhaCounterMax);
        return randomCounter * 2 * 0.01f;

    }

	/// <summary>
	/// Clones are destroyed; pooled originals are marked free, their collider list reset and
	/// deactivated so they can be placed again.
	/// </summary>
	public void removeScene(BKScene scene)
	{
		activeSceneList.Remove(scene.gameObject);
		BKScene bkscene = scene.GetComponent<BKScene>();
		if(bkscene.isClone)
		{
			GameObject.Destroy(scene.gameObject);
		}
		else
		{
			bkscene.inUse = false;
			scene.resetColliderList();
			scene.gameObject.SetActive(false);
		}
	}
}
