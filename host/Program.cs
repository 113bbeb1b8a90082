// The start: does the engine's part and no more. It registers the game's two scenes with the
// engine stand-in, builds them in code as the scene files would hold them (the managers, the
// gorilla, the areas, the level chunks, the shop rows and the interface, with blank placeholders
// for art), loads the first and runs the frame loop on typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>Where a tap lands: the right half of the screen, away from the buttons.</summary>
	static readonly Vector3 TOUCH = new Vector3(720, 320, 0);

	/// <summary>
	/// Reads commands one line at a time until input ends (ReadLine gives null) or
	/// Engine.quitRequested is set. Engine.quitRequested is tested before each read, so the loop
	/// can stop without waiting for another line. Each line is trimmed and handed to Run. A false
	/// result prints "unknown command". Engine.Quit runs on the way out however the loop ended.
	/// </summary>
	public static int Main(string[] args)
	{
		// Seeding comes before Scenes.Start, so that building and loading the scenes already draw
		// from the fixed sequences.
		Seed();
		Scenes.Start();
		Console.WriteLine("Loaded. Commands: click NAME [N], tap, hold, release, swipe down, swipe right, back, wait SECONDS, show, quit");
		string line;
		// The && evaluates quitRequested first, so a line is only read while no quit is pending.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				// Run writes its own replies to the given writer. Here that is the console, so
				// command output and error lines interleave in order.
				if (!Run(line.Trim(), Console.Out))
					Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e)
			{
				// A bad argument only costs that one line: "wait abc" throws a FormatException in
				// float.Parse, it is printed here and the next line is read.
				Console.WriteLine("error: " + e.Message);
			}
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>Fixed seeds for the engine's random numbers and the game's own: the same commands play the same run.</summary>
	public static void Seed()
	{
		// Both generators get the same seed, 7. With the same typed commands, spawns and anything
		// else drawn from either generator repeat from run to run.
		UnityEngine.Random.InitState(7);
		// ThreadSafeRandom keeps its generator in a non-public static field named "Local", which
		// reflection replaces with a seeded System.Random. If that field did not exist, GetField
		// would return null and SetValue would throw a NullReferenceException.
		typeof(ThreadSafeRandom).GetField("Local", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(7));
	}

	/// <summary>Runs one typed command; false when it is not one.</summary>
	public static bool Run(string command, TextWriter output)
	{
		// Empty entries are dropped, so "click  PlayButton" with two spaces still splits into two
		// words, and a blank line gives no words at all.
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line counts as handled: true here keeps Main from reporting it as unknown.
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "click":
				if (words.Length < 2) return false;
				// The optional third word is a 1-based index among same-named active objects.
				// "click PromoBuy 2" picks the second visible one. A non-number makes int.Parse
				// throw, which Main reports.
				GameObject target = Scenes.Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				if (target == null) { output.WriteLine("no active " + words[1]); return true; }
				// DontRequireReceiver lets a click on an object with no OnClick handler pass
				// silently; the frame after it lets the game react.
				target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				Engine.RunFrames(1);
				return true;
			case "tap":
				// A tap spans two frames: pressed for one frame at TOUCH, then released and one
				// more frame run. The game therefore sees the press and the release in different
				// frames.
				touch(TOUCH, 1);
				Input.SetMouse(false, TOUCH);
				Engine.RunFrames(1);
				return true;
			case "hold":
				// The press stays down after its ten frames; only "release" (or a later tap or
				// swipe) lets it go.
				touch(TOUCH, 10);
				return true;
			case "release":
				Input.SetMouse(false, TOUCH);
				Engine.RunFrames(1);
				return true;
			case "swipe":
				// Only "swipe down" and "swipe right" are known; any other direction returns false
				// and is reported as unknown.
				if (words.Length < 2 || (words[1] != "down" && words[1] != "right")) return false;
				touch(TOUCH, 1);
				// The second frame moves the held press 120 pixels. "down" ends at (720, 200, 0)
				// and "right" at (840, 320, 0). The release then comes back at TOUCH.
				touch(TOUCH + (words[1] == "down" ? new Vector3(0, -120, 0) : new Vector3(120, 0, 0)), 1);
				Input.SetMouse(false, TOUCH);
				Engine.RunFrames(1);
				return true;
			case "back":
				// Escape is the key the game reads as back; one frame is run so it is seen.
				Input.PressKey(KeyCode.Escape);
				Engine.RunFrames(1);
				return true;
			case "wait":
				if (words.Length < 2) return false;
				// The invariant culture makes "0.5" parse as a half second on any machine,
				// whatever its decimal separator.
				Engine.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "show":
				// Labels walks the scene at this moment, so "show" reflects only what is active
				// and not slid out.
				foreach (string text in Scenes.Labels()) output.WriteLine(text);
				return true;
			case "quit":
				Engine.Quit();
				return true;
		}
		return false;
	}

	/// <summary>
	/// Presses at the position and runs the given frames without releasing; callers add the release
	/// themselves.
	/// </summary>
	static void touch(Vector3 position, int frames)
	{
		Input.SetMouse(true, position);
		Engine.RunFrames(frames);
	}
}

/// <summary>The two scenes, built in code.</summary>
public static class Scenes
{
	/// <summary>
	/// Scene names as registered with the engine and compared with Engine.loadedScene in Start.
	/// </summary>
	public const string FIRST = "Loading";
	public const string GAME = "BK_FirstPlayable";

	/// <summary>Registers both scenes, loads the first and runs until the game scene is up.</summary>
	public static void Start()
	{
		// Both scenes are registered before the first load. The game scene's builder makes a new
		// GameScene on every build, so a reload does not reuse old dictionaries or references.
		Engine.RegisterScene(FIRST, buildLoading);
		Engine.RegisterScene(GAME, () => new GameScene().build());
		Engine.LoadScene(FIRST);
		// Waits at most 600 frames for the game scene to become the loaded one. If it never does,
		// the loop ends quietly and start-up carries on.
		for (int i = 0; i < 600 && Engine.loadedScene != GAME; i++) Engine.RunFrames(1);
		// The extra 30 frames give the freshly loaded game scene time to run its first updates
		// before the first command arrives.
		Engine.RunFrames(30);
	}

	/// <summary>
	/// Builds the loading scene: the Loading component with its progress bar as a child and two
	/// children that start inactive.
	/// </summary>
	static void buildLoading()
	{
		GameObject go = new GameObject("Loading");
		Loading loading = go.AddComponent<Loading>();
		loading.progressBar = new GameObject("progressBar").AddComponent<UI2DSprite>();
		loading.progressBar.transform.parent = go.transform;
		loading.loadingImage = child("loadingImage", go, false);
		loading.hudImages = child("hudImages", go, false);
	}

	/// <summary>
	/// Creates a named object. With a null parent it stays at the root; with active false it starts
	/// switched off, and so does everything later put under it.
	/// </summary>
	internal static GameObject child(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Collects every object the walk counts as on screen, in depth-first scene order; Find and
	/// Labels both read this list.
	/// </summary>
	static List<GameObject> active()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (Transform root in rootsOf()) walk(root, list);
		return list;
	}

	/// <summary>
	/// The root used is the parent of GameLogic's object, which GameScene.build makes the "World"
	/// root. While no GameLogic exists, as in the loading scene, nothing is yielded: Find returns
	/// null and Labels is empty.
	/// </summary>
	static IEnumerable<Transform> rootsOf()
	{
		GameLogic logic = (GameLogic)UnityEngine.Object.FindObjectOfType(typeof(GameLogic));
		if (logic != null) yield return logic.transform.parent;
	}

	/// <summary>
	/// Panels that animations slide in and out, and the animator parameter that has them in: one
	/// that is out is not on the screen.
	/// </summary>
	static readonly Dictionary<string, string> SHOWN_BY = new Dictionary<string, string>
	{
		{ "GuiPanel", "menuOpen" }, { "MainMenu", "menuVisible" }, { "Stash", "visible" }, { "BackButtonHolder", "visible" }, { "RebirthPopup", "In-Out" },
	};

	/// <summary>
	/// Depth-first, parent before children. An inactive object cuts off its whole subtree, and so
	/// does a panel listed in SHOWN_BY whose animator bool is false. With menuOpen false, GuiPanel
	/// and every window in it are skipped.
	/// </summary>
	static void walk(Transform t, List<GameObject> list)
	{
		// activeSelf, not activeInHierarchy, suffices because the walk never goes below an
		// inactive parent.
		if (!t.gameObject.activeSelf) return;
		string parameter;
		Animator animator = t.GetComponent<Animator>();
		// A listed name without an Animator on that object is not filtered, and an unlisted name
		// with an Animator always counts as shown.
		if (animator != null && SHOWN_BY.TryGetValue(t.gameObject.name, out parameter) && !animator.GetBool(Animator.StringToHash(parameter))) return;
		list.Add(t.gameObject);
		foreach (Transform c in t) walk(c, list);
	}

	/// <summary>The nth active object of that name, in scene order.</summary>
	public static GameObject Find(string name, int n)
	{
		// n counts down on each name match, so n = 1 returns the first match. An n of 0 or less
		// never reaches zero and yields null.
		foreach (GameObject go in active())
			if (go.name == name && --n == 0) return go;
		return null;
	}

	/// <summary>What the screen shows: every active label with text.</summary>
	public static List<string> Labels()
	{
		// Each entry is "objectName: text". A label is skipped when its component is disabled or
		// its text is empty.
		List<string> texts = new List<string>();
		foreach (GameObject go in active())
		{
			UILabel label = go.GetComponent<UILabel>();
			// Line breaks inside a label become spaces, so each label prints as exactly one output
			// line.
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) texts.Add(go.name + ": " + label.text.Replace("\n", " "));
		}
		return texts;
	}
}

/// <summary>
/// BK_FirstPlayable: the managers with their wired references, the gorilla, one area per eArea
/// value, the level chunks under "scenes", the pools, the shop rows and the interface. Whatever a
/// public or serialized reference still lacks afterwards gets a blank placeholder named after
/// its field.
/// </summary>
class GameScene
{
	/// <summary>
	/// The "World" root under which build puts everything; rootsOf finds it again through
	/// GameLogic.
	/// </summary>
	GameObject world;
	/// <summary>
	/// One component per type made by manager, plus MainCharacter. When a placeholder is needed for
	/// one of these types, the field gets this single instance instead of a new object.
	/// </summary>
	readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
	/// <summary>
	/// Maps "DeclaringType.field" to the object its placeholder is created under. Fields not listed
	/// get placeholders under their owner's object.
	/// </summary>
	readonly Dictionary<string, GameObject> parents = new Dictionary<string, GameObject>();
	/// <summary>
	/// Every prefab given to the pools, kept so fillScene can fill their components as well as the
	/// scene's.
	/// </summary>
	readonly List<GameObject> prefabs = new List<GameObject>();
	readonly Dictionary<BKId, GameObject> prefabById = new Dictionary<BKId, GameObject>();
	/// <summary>
	/// Set first thing in buildPools; pooled adds to its lists, so it must exist before any pooled
	/// call.
	/// </summary>
	PoolManager pool;
	/// <summary>
	/// Set at the end of buildInterface and read by prompt, which is why tutorial runs after
	/// buildInterface.
	/// </summary>
	GameObject hud;

	/// <summary>Arrays the code indexes, by class and field, with the length it indexes.</summary>
	static readonly Dictionary<string, int> LENGTHS = new Dictionary<string, int>
	{
		{ "Tutorial.guiJumpTick", 3 }, { "Tutorial.guiGlideTick", 3 },
		{ "SpriteAnimator.animations", 3 }, { "Animation.frames", 1 },
		{ "Blowfish.spriteAnimator", 3 }, { "CanopyRope.ropeSegments", 1 }, { "CanopyRope.ropeWidth", 1 },
	};

	/// <summary>References that stay null in this scene: the code checks them, or sets them itself.</summary>
	static readonly HashSet<string> LEFT_NULL = new HashSet<string>
	{
		"Area.palmForest", "Area.switchingRestScene", "GuiFunctionality.introBananaParticles", "GameLogic.introBananaParticles",
	};

	/// <summary>
	/// Makes an object named after the type, under the given parent or else under world, and
	/// registers the component in shared. A second call for the same type would replace the first
	/// in shared.
	/// </summary>
	T manager<T>(Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent ?? world.transform;
		T c = go.AddComponent<T>();
		shared[typeof(T)] = c;
		return c;
	}

	/// <summary>
	/// A component on a new child object; the object takes the given name, parent and active state.
	/// </summary>
	static T make<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		GameObject go = Scenes.child(name, parent, active);
		return go.AddComponent<T>();
	}

	/// <summary>What the buttons say.</summary>
	static readonly Dictionary<string, string> CAPTIONS = new Dictionary<string, string>
	{
		{ "PlayButton", "Play" }, { "Shop", "Shop" }, { "MissionsButton", "Missions" }, { "StatsButton", "Stats" }, { "OptionsButton", "Options" },
		{ "GameCenterButton", "Leaderboards" }, { "Resume", "Resume" }, { "Restart", "Restart" }, { "MainMenu", "Main menu" },
		{ "RebirthButton", "Revive" }, { "PlayAgainButton", "Play again" }, { "HomeButton", "Home" }, { "ShopButton", "Shop" },
		{ "MissionButton", "Missions" }, { "BackButton", "Back" }, { "PowerShopButton", "Power-ups" }, { "UtilitiesShopButton", "Utilities" },
		{ "HatsShopButton", "Hats" }, { "ParachutesShopButton", "Parachutes" }, { "SuperPowerShopButton", "Mega boosts" },
		{ "AchievementsShopButton", "Achievements" }, { "MoreBananas", "+" }, { "MoreHearts", "+" },
		{ "PromoBuy", "Buy" }, { "freeheartButton", "Free heart" },
	};

	/// <summary>A button the game tells apart by its object's name, with its caption.</summary>
	static GameObject button(string name, GameObject parent)
	{
		// The GuiOnClick component is what gets the OnClick message a "click" command sends. A
		// caption label is only added for names in CAPTIONS, so other buttons show no text.
		GameObject go = Scenes.child(name, parent);
		go.AddComponent<GuiOnClick>();
		string caption;
		if (CAPTIONS.TryGetValue(name, out caption)) go.AddComponent<UILabel>().text = caption;
		return go;
	}

	/// <summary>
	/// A button, as above, that also carries a component of type T, which is returned for wiring
	/// into a field.
	/// </summary>
	T namedButton<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = button(name, parent);
		return go.AddComponent<T>();
	}

	/// <summary>Placeholders for these fields of the owner type go under parent.</summary>
	void under(GameObject parent, string owner, params string[] fields)
	{
		// Registers the parent for each owner.field key. A later call for the same key replaces
		// the earlier one.
		foreach (string f in fields) parents[owner + "." + f] = parent;
	}

	/// <summary>
	/// Builds the whole game scene in dependency order. Managers come first so later steps can
	/// reach them through shared. Pools come before the character and areas, and the interface
	/// before the tutorial prompts, which need hud. fillScene runs last so it sees every reference
	/// already wired and every parent registered.
	/// </summary>
	public void build()
	{
		world = new GameObject("World");

		// GameLogic is the component rootsOf searches for, so its object must stay a direct child
		// of world.
		GameLogic logic = manager<GameLogic>();
		manager<GameStats>();
		manager<InputManager>();
		BKCamera camera = manager<BKCamera>();
		camera.mainCamera = make<Camera>("Main Camera", camera.gameObject);
		manager<FlurryUtil>();
		manager<CloudManager>();
		manager<FastSoundsManager>();
		manager<StaticCollisionManager>();
		manager<PowerupManager>();
		manager<ParticleManager>();
		manager<CanopyManager>();
		manager<SpawnManager>();
		manager<MusicManager>();
		SoundManager sound = manager<SoundManager>();
		sound.soundContainer = Scenes.child("soundContainer", sound.gameObject).transform;
		manager<BKAdManager>();
		// The localization manager gets exactly one asset, the English text read from disk.
		manager<LocalizationManager>().assets = new[] { language() };
		Rebirth rebirth = manager<Rebirth>();
		rebirth.reviveMonkey = make<Animator>("reviveMonkey", rebirth.gameObject, false).gameObject;
		rebirth.glow = make<Animator>("glow", rebirth.gameObject, false).gameObject;
		// LockScreen's screen is created under the LockScreen object itself, looked up again
		// through shared, and starts hidden.
		manager<LockScreen>().screen = Scenes.child("screen", shared[typeof(LockScreen)].gameObject, false);

		buildPools();
		buildCharacter(logic);
		buildAreas(logic);
		buildChunks();
		SceneManager scenes = manager<SceneManager>();
		// The start barrels are made at the root by bkObject, then moved under SceneManager.
		scenes.startBarrel1 = bkObject<BKObject>(BKId.NOT_ASSIGNED, "startBarrel1").gameObject;
		scenes.startBarrel2 = bkObject<BKObject>(BKId.NOT_ASSIGNED, "startBarrel2").gameObject;
		scenes.startBarrel1.transform.parent = scenes.transform;
		scenes.startBarrel2.transform.parent = scenes.transform;
		ObjectManager objects = manager<ObjectManager>();
		objects.rocketFall = make<RocketFall>("rocketFall", objects.gameObject);
		objects.glow = make<Animator>("glow", objects.gameObject, false).gameObject;
		objects._bestDistanceSign = Scenes.child("_bestDistanceSign", objects.gameObject, false);
		// The banana wave and its balls come after the chunks, but the order against the interface
		// does not matter for any shown lookup.
		buildWave();
		buildInterface();
		tutorial(manager<Tutorial>());

		fillScene();
	}

	/// <summary>The language file that ships beside the game.</summary>
	static TextAsset language()
	{
		// The file is looked for next to the running program. File.ReadAllText throws if it is
		// missing, and since Scenes.Start is outside Main's try, start-up then stops.
		string path = Path.Combine(AppContext.BaseDirectory, "ENGLISH.txt");
		TextAsset asset = new TextAsset(File.ReadAllText(path));
		asset.name = "ENGLISH";
		return asset;
	}

	#region gorilla
	/// <summary>
	/// Places the gorilla on the ground line and gives it a trigger collider on a child tagged
	/// "Player" like its parent. It also adds the cheetah animator and a separate intro object
	/// under world.
	/// </summary>
	void buildCharacter(GameLogic logic)
	{
		GameObject go = new GameObject("MainCharacter");
		go.transform.parent = world.transform;
		go.tag = "Player";
		go.transform.position = new Vector3(0, Constants.GROUND_HEIGHT, 0);
		MainCharacter character = go.AddComponent<MainCharacter>();
		GameObject trigger = Scenes.child("Collider", go);
		trigger.tag = "Player";
		// The box is centred on its object, so raising the child by half the collision height puts
		// the box's bottom at the gorilla's feet.
		trigger.transform.localPosition = new Vector3(0, MainCharacter.COLLISION_DEFAULT_SIZE_Y / 2, 0);
		character.colliderTransform = trigger.transform;
		character.playerCollider = trigger.AddComponent<BoxCollider2D>();
		character.playerCollider.size = new Vector2(MainCharacter.COLLISION_DEFAULT_SIZE_X, MainCharacter.COLLISION_DEFAULT_SIZE_Y);
		trigger.AddComponent<MainCharacterTrigger>();
		// Registered by hand because it is not made by manager, so placeholder fields of type
		// MainCharacter resolve to this gorilla.
		shared[typeof(MainCharacter)] = character;
		logic.mainChar = character;
		character._cheetaCharacter = Scenes.child("_cheetaCharacter", go);
		character._cheetaCharacterAnimator = character._cheetaCharacter.AddComponent<Animator>();
		// Normal update mode, unlike the interface's unscaled animators, so the cheetah clips
		// follow game time.
		RuntimeAnimatorController cheetah = controller(character._cheetaCharacterAnimator, AnimatorUpdateMode.Normal);
		cheetah.AddState("StartCheeta", 0.5f, "IdleCheeta");
		cheetah.AddState("EndCheeta", 0.4f);
		cheetah.AddTransition("StartCheetaTrigger", true, "StartCheeta");
		cheetah.AddTransition("EndCheetaTrigger", true, "EndCheeta");

		GameObject intro = Scenes.child("IntroMainCharacter", world);
		intro.AddComponent<Animator>();
		logic.introMainChar = intro;
	}
	#endregion

	#region areas and chunks
	/// <summary>
	/// The order of this array sets the order of logic.areas, of the chunk and ground pools and of
	/// the animal pools.
	/// </summary>
	static readonly eArea[] AREAS = { eArea.JUNGLE, eArea.CAVE, eArea.TREE_TOP, eArea.UNDERWATER, eArea.BEACH };

	/// <summary>
	/// Vertical position of each area: cave and underwater 8 below, treetop 8 above, jungle and
	/// beach at 0.
	/// </summary>
	static float offset(eArea area)
	{
		switch (area)
		{
			case eArea.CAVE:
			case eArea.UNDERWATER:
				return -8;
			case eArea.TREE_TOP:
				return 8;
			default:
				return 0;
		}
	}

	/// <summary>The ride an area offers and the chunk category of that ride.</summary>
	static BKId animal(eArea area, out int category)
	{
		switch (area)
		{
			case eArea.CAVE: category = 11; return BKId.ANIMAL_PIG;
			case eArea.UNDERWATER: category = 13; return BKId.ANIMAL_TURTLE;
			case eArea.BEACH: category = 21; return BKId.ANIMAL_BEACH;
			default: category = 10; return BKId.ANIMAL_TOUCAN;
		}
	}

	/// <summary>
	/// Builds one Area per value in AREAS, using the UnderWater and Treetop subclasses for those
	/// two. Each area is stacked by offset and added to logic.areas in array order.
	/// </summary>
	void buildAreas(GameLogic logic)
	{
		GameObject holder = Scenes.child("Areas", world);
		foreach (eArea type in AREAS)
		{
			GameObject go = Scenes.child(type.ToString(), holder);
			// The concrete class is chosen here; the casts below rely on UNDERWATER and TREE_TOP
			// having got these subclasses.
			Area area = type == eArea.UNDERWATER ? go.AddComponent<UnderWater>() : type == eArea.TREE_TOP ? go.AddComponent<Treetop>() : go.AddComponent<Area>();
			area.type = type;
			go.transform.position = new Vector3(0, offset(type), 0);
			area.AreaBottom = offset(type);
			// Positions derived from the offset. For the cave: position y −8, AreaBottom −8,
			// cameraOffset −2. For the treetop: 8, 8 and 14.
			area.cameraOffset = offset(type) + 6;
			// The category is written straight into the area's field through the out parameter.
			area.animal = animal(type, out area.animalCategory);
			// The snake's rope hangs the gorilla above the rocks; the other animals are met on the ground.
			area.animalHeight = type == eArea.BEACH ? 2.6f : 1;
			// Every area gets the same appear distance of 50.
			area.animalAppearDistance = 50;
			// The rest chunk is made inside Engine.Asset with no parent. It has no obstacle and no
			// entrance, difficulty 0 and category 1, so it is two plain ground pieces with
			// bananas.
			area.restScene = Engine.Asset(() => chunk(null, type, 0, 1, BKScene.eEntrance.NONE, false).gameObject);
			if (type == eArea.UNDERWATER)
			{
				UnderWater water = (UnderWater)area;
				water.crocodile = Scenes.child("crocodile", go, false);
				water.crocodile.AddComponent<WaterCrocodile>();
			}
			if (type == eArea.TREE_TOP)
			{
				((Treetop)area).giraffe = make<Giraffe>("giraffe", go);
			}
			// Areas are appended in AREAS order, so JUNGLE is first in logic.areas.
			logic.areas.Add(area);
		}
		logic.startingArea = eArea.JUNGLE;
	}

	/// <summary>
	/// One chunk for each area, difficulty and category SceneManager asks for, the jungle's cave
	/// and pipe entrances, and the tutorial's steps.
	/// </summary>
	void buildChunks()
	{
		GameObject scenes = Scenes.child("scenes", world);
		foreach (eArea area in AREAS)
		{
			int animalCategory;
			// Only the category is wanted here; the returned animal id is discarded.
			animal(area, out animalCategory);
			int[] categories = area == eArea.TREE_TOP ? new[] { 1, 12 } : new[] { 1, animalCategory };
			foreach (int category in categories)
				for (int difficulty = 0; difficulty <= 4; difficulty++)
					chunk(scenes, area, difficulty, category, BKScene.eEntrance.NONE, true);
		}
		chunk(scenes, eArea.JUNGLE, 1, 1, BKScene.eEntrance.CAVE, true);
		chunk(scenes, eArea.JUNGLE, 1, 1, BKScene.eEntrance.PIPE, true);
		for (int difficulty = 0; difficulty <= 12; difficulty++)
			chunk(scenes, eArea.JUNGLE, difficulty, BKSceneCategory.TUTORIAL, BKScene.eEntrance.NONE, false);
	}

	/// <summary>
	/// Ten units of ground with a few bananas over it and, maybe, one obstacle: a rock, or in the
	/// jungle's easiest chunks a liana with a rocket before it, and a gap in the cave's and the
	/// treetop's; a banana rock in the jungle's and the cave's second ones; a rocket before the
	/// beach's rock, and a hanging plant over the snake's. Each chunk with an obstacle has a magnet.
	/// </summary>
	static BKScene chunk(GameObject parent, eArea area, int difficulty, int category, BKScene.eEntrance entrance, bool obstacle)
	{
		GameObject go = Scenes.child(area + " " + difficulty + " " + category + " " + entrance, parent);
		BKScene scene = go.AddComponent<BKScene>();
		scene.area = area;
		scene.difficulty = difficulty;
		scene.category = category;
		scene.entrance = entrance;
		// A chunk spans x 0 to 10. The ground pieces at 2.5 and 7.5, each 5 wide, cover 0–5 and
		// 5–10.
		scene.minX = 0;
		scene.maxX = 10;
		scene.platforms.Add(piece(BKId.GROUND_PLATFORM, 2.5f, 0));
		for (int i = 0; i < 3; i++)
			scene.pieces.Add(piece(BKId.BANANA, 2 + i, 1.2f));
		// An entrance stands at the edge of its ground: past it the gorilla falls into the area below.
		if (entrance != BKScene.eEntrance.NONE)
		{
			scene.pieces.Add(piece(entrance == BKScene.eEntrance.CAVE ? BKId.CAVE : BKId.PIPE, 4.6f, 0));
			return scene;
		}
		if (!obstacle)
		{
			scene.platforms.Add(piece(BKId.GROUND_PLATFORM, 7.5f, 0));
			return scene;
		}
		// The magnet is added before the gap check, so gap chunks carry one too.
		scene.pieces.Add(piece(BKId.MAGNET, 5, 1.2f));
		// At difficulty 0 in the cave and treetop the second ground piece is left out, so the
		// chunk ends in a gap from x 5 to 10.
		if (difficulty == 0 && (area == eArea.CAVE || area == eArea.TREE_TOP))
			return scene;
		scene.platforms.Add(piece(BKId.GROUND_PLATFORM, 7.5f, 0));
		if ((area == eArea.JUNGLE || area == eArea.BEACH) && category == 1 && difficulty == 0)
			scene.pieces.Add(piece(BKId.BEACH_ROCKET, 1, Constants.GROUND_HEIGHT + 0.44f));
		if (area == eArea.JUNGLE && category == 1 && difficulty == 0)
			scene.pieces.Add(piece(BKId.ROPE, 7, Constants.GROUND_HEIGHT + LIANA_LENGTH + 0.5f));
		else
			scene.pieces.Add(piece((area == eArea.JUNGLE || area == eArea.CAVE) && difficulty == 1 ? BKId.BANANA_ROCK : BKId.ROCK, 8, 0));
		// Past the snake ride's first chunk, a plant hangs down to the rider on the snake's rope.
		if (area == eArea.BEACH && category == 21 && difficulty > 0)
			scene.pieces.Add(piece(BKId.CANOPY_PLANT, 4, 2.1f));
		return scene;
	}

	/// <summary>
	/// A piece is only an id and a position; the pooled prefab with that id is placed there.
	/// </summary>
	static BKScene.BKScenePiece piece(BKId id, float x, float y)
	{
		return new BKScene.BKScenePiece { bkId = id, pos = new Vector3(x, y, 0) };
	}
	#endregion

	#region pools
	/// <summary>
	/// Registers each pooled prefab with its count, areas first in AREAS order. Each count is
	/// instantiated at once as inactive copies under "Pool". Particle pools follow under their own
	/// manager with ten copies each.
	/// </summary>
	void buildPools()
	{
		pool = manager<PoolManager>();
		pool.Pools = new List<PoolManager.GOPool>();
		pool.root = Scenes.child("Pool", world);

		foreach (eArea area in AREAS)
		{
			// The lambda captures a, this pass's area, so each ground prefab is built for its own
			// area.
			eArea a = area;
			// Four ground pieces per area; a chunk uses at most two.
			pooled(Engine.Asset(() => ground(a)), 4);
		}
		pooled(Engine.Asset(() => banana()), 12);
		pooled(Engine.Asset(() => obstacle(BKId.ROCK, 0.8f)), 3);
		pooled(Engine.Asset(() => obstacle(BKId.BANANA_ROCK, 0.8f)), 2);
		pooled(Engine.Asset(() => liana()), 2);
		pooled(Engine.Asset(() => rocket()), 1);
		pooled(Engine.Asset(() => canopyPlant()), 3);
		pooled(Engine.Asset(() => model(bkObject<Magnet>(BKId.MAGNET, "magnet")).gameObject), 3);
		pooled(Engine.Asset(() => obstacle(BKId.CAVE, 2f)), 1);
		pooled(Engine.Asset(() => obstacle(BKId.PIPE, 2f)), 1);
		pooled(Engine.Asset(() => bkObject<scoreBanana>(BKId.BANANA_SCORE, "scoreBanana").gameObject), 10);
		pooled(Engine.Asset(() => spawnedBanana()), 10);
		pooled(Engine.Asset(() => bkObject<NakedTurtle>(BKId.NAKED_TURTLE, "nakedTurtle").gameObject), 1);
		// 24 poles is the largest pool; the canopy ropes that span them number 4.
		pooled(Engine.Asset(() => bkObject<BKObject>(BKId.CANOPY_POLE_VISUAL, "canopyPole").gameObject), 24);
		pooled(Engine.Asset(() => canopyRope()), 4);
		foreach (eArea area in AREAS)
		{
			int category;
			// One animal pool per area, each holding a single copy. JUNGLE and TREE_TOP both map
			// to the toucan, so it gets two separate pools.
			BKId id = animal(area, out category);
			pooled(Engine.Asset(() => animalPrefab(id)), 1);
		}

		ParticlePoolManager particles = manager<ParticlePoolManager>();
		particles.Pools = new List<ParticlePoolManager.GOPool>();
		particles.root = Scenes.child("ParticlePool", world);
		foreach (BKParticleId id in new[] { BKParticleId.BananaSkinParticleNormal, BKParticleId.Bubbles, BKParticleId.Bubbles2 })
		{
			BKParticleId pid = id;
			GameObject prefab = Engine.Asset(() =>
			{
				GameObject go = new GameObject(pid.ToString());
				go.AddComponent<BKParticle>().bkParticleId = pid;
				return go;
			});
			prefabs.Add(prefab);
			particles.Pools.Add(new ParticlePoolManager.GOPool { prefab = prefab, size = 10 });
			// Same pattern as pooled, with the particle manager's root and inactive list.
			for (int i = 0; i < 10; i++)
			{
				GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
				copy.name = prefab.name;
				copy.transform.parent = particles.root.transform;
				copy.SetActive(false);
				particles.inactivePool.Add(copy);
			}
		}
	}

	/// <summary>
	/// Adds the prefab to prefabs for fillScene, records its pool size and instantiates that many
	/// inactive copies under the pool root.
	/// </summary>
	void pooled(GameObject prefab, int count)
	{
		prefabs.Add(prefab);
		pool.Pools.Add(new PoolManager.GOPool { prefab = prefab, size = count });
		for (int i = 0; i < count; i++)
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
			// Unity gives clones a name with "(Clone)" appended. Resetting it keeps each copy
			// named exactly like its prefab.
			copy.name = prefab.name;
			copy.transform.parent = pool.root.transform;
			copy.SetActive(false);
			pool.inactivePool.Add(copy);
		}
	}

	/// <summary>
	/// A BKObject on a new root-level object with the given id and a default half size of 0.5.
	/// Ground and canopy ropes overwrite the half size afterwards.
	/// </summary>
	static T bkObject<T>(BKId id, string name) where T : BKObject
	{
		GameObject go = new GameObject(name);
		T bk = go.AddComponent<T>();
		bk.bkId = id;
		bk.halfSize = 0.5f;
		return bk;
	}

	/// <summary>
	/// A half size of 2.5 makes the platform 5 wide, the width of its box. The box is 2 ×
	/// GROUND_HEIGHT tall and centred on the object, so its top lies GROUND_HEIGHT above the
	/// platform's position.
	/// </summary>
	static GameObject ground(eArea area)
	{
		Platform platform = bkObject<Platform>(BKId.GROUND_PLATFORM, "ground " + area);
		platform.area = area;
		platform.halfSize = 2.5f;
		platform.gameObject.tag = "GroundPlatform";
		platform.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(5, 2 * Constants.GROUND_HEIGHT);
		return platform.gameObject;
	}

	/// <summary>
	/// Adds a SpriteRenderer as the pickup's sprite and returns the same pickup, so calls can be
	/// chained.
	/// </summary>
	static T model<T>(T pickup) where T : Pickup
	{
		pickup.spriteRenderer = pickup.gameObject.AddComponent<SpriteRenderer>();
		return pickup;
	}

	/// <summary>
	/// The banana holds a normal and a golden model as child objects.
	/// </summary>
	static GameObject banana()
	{
		Banana b = model(bkObject<Banana>(BKId.BANANA, "banana"));
		b.normalModel = make<SpriteRenderer>("normalModel", b.gameObject).gameObject;
		b.goldenModel = make<SpriteRenderer>("goldenModel", b.gameObject).gameObject;
		return b.gameObject;
	}

	static GameObject spawnedBanana()
	{
		BananaSpawn b = model(bkObject<BananaSpawn>(BKId.BANANA_SPAWN, "bananaSpawn"));
		b.normalModel = make<SpriteRenderer>("normalModel", b.gameObject).gameObject;
		b.goldenModel = make<SpriteRenderer>("goldenModel", b.gameObject).gameObject;
		return b.gameObject;
	}

	/// <summary>How far below its hook a liana's end hangs, where the gorilla grabs it.</summary>
	const float LIANA_LENGTH = 3;

	/// <summary>
	/// The grip collider sits on the "end" child, LIANA_LENGTH below the hook. The rope's _collider
	/// field points to that child's box, not to anything on the rope itself.
	/// </summary>
	static GameObject liana()
	{
		Rope rope = bkObject<Rope>(BKId.ROPE, "liana");
		RopeTrigger end = make<RopeTrigger>("end", rope.gameObject);
		end.transform.localPosition = new Vector3(0, -LIANA_LENGTH, 0);
		end._rope = rope;
		BoxCollider2D grip = end.gameObject.AddComponent<BoxCollider2D>();
		grip.size = new Vector2(0.4f, 1.2f);
		rope._collider = grip;
		return rope.gameObject;
	}

	/// <summary>The rocket; its flight clip is not played, so its rocketTransform stands where the clip ends, above the view.</summary>
	static GameObject rocket()
	{
		// Each of the three particle systems gets a SpriteRenderer on its own object.
		Rocket r = model(bkObject<Rocket>(BKId.BEACH_ROCKET, "rocket"));
		r.radius = 0.4f;
		r.ps1 = make<ParticleSystem>("ps1", r.gameObject);
		r.ps2 = make<ParticleSystem>("ps2", r.gameObject);
		r.ps3 = make<ParticleSystem>("ps3", r.gameObject);
		foreach (ParticleSystem ps in new[] { r.ps1, r.ps2, r.ps3 }) ps.gameObject.AddComponent<SpriteRenderer>();
		r.rocketTransform = Scenes.child("rocketTransform", r.gameObject).transform;
		r.rocketTransform.localPosition = new Vector3(0, 20, 0);
		return r.gameObject;
	}

	/// <summary>An obstacle standing on the ground, that the gorilla has to jump or dash.</summary>
	static GameObject obstacle(BKId id, float height)
	{
		Obstacle o = bkObject<Obstacle>(id, id.ToString().ToLower());
		o.gameObject.tag = "PlatformObstacle";
		o.killonHit = true;
		o.destructionSoundId = FastSoundsManager.FastSounds.BreakRock;
		// Only the banana rock carries bananas, 5 of them; every obstacle made here kills on hit
		// and uses the BreakRock sound.
		if (id == BKId.BANANA_ROCK) o.bananas = 5;
		BoxCollider2D box = o.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.8f, height);
		box.offset = new Vector2(0, Constants.GROUND_HEIGHT + height / 2);
		return o.gameObject;
	}

	/// <summary>A plant hanging from the canopy, above the head of a gorilla on foot, that kills on hit.</summary>
	static GameObject canopyPlant()
	{
		CanopyPlant p = bkObject<CanopyPlant>(BKId.CANOPY_PLANT, "canopyPlant");
		// Tagged "Obstacle" rather than "PlatformObstacle" like the ground obstacles.
		p.gameObject.tag = "Obstacle";
		p.killonHit = true;
		p.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
		return p.gameObject;
	}

	static GameObject animalPrefab(BKId id)
	{
		// The beach animal is built as a Snake; every other ride uses the plain Animal class,
		// named after its id in lower case.
		Animal a = id == BKId.ANIMAL_BEACH ? bkObject<Snake>(id, "snake") : bkObject<Animal>(id, id.ToString().ToLower());
		a.radius = 0.4f;
		return model(a).gameObject;
	}

	static GameObject canopyRope()
	{
		CanopyRope rope = bkObject<CanopyRope>(BKId.CANOPY_ROPE, "canopyRope");
		// A rope reaches up to the next pole, 6 units on from where it starts.
		rope.halfSize = 6;
		// Both arrays are set here with one element each. They are not empty, so fillScene leaves
		// them, though LENGTHS lists them.
		rope.ropeSegments = new[] { BKId.CANOPY_POLE_VISUAL };
		rope.ropeWidth = new[] { 1f };
		return rope.gameObject;
	}
	#endregion

	#region banana wave
	/// <summary>
	/// The wave manager gets three MoveBananaBall children, ball0 to ball2, under a "balls" holder.
	/// </summary>
	void buildWave()
	{
		BananaWave wave = manager<BananaWave>();
		GameObject holder = Scenes.child("balls", wave.gameObject);
		for (int i = 0; i < 3; i++)
			make<MoveBananaBall>("ball" + i, holder);
	}
	#endregion

	#region interface
	/// <summary>
	/// Builds everything under "UI Root". Popup is made before buildPopup, and HatManager and
	/// ParachuteManager before buildShop, because those read them back through shared. Each under
	/// call tells fillScene where the placeholders of a named field go.
	/// </summary>
	void buildInterface()
	{
		GameObject ui = Scenes.child("UI Root", world);
		manager<GuiManager>(ui.transform);
		manager<Popup>(ui.transform);
		buildPopup();
		HatManager hats = manager<HatManager>(ui.transform);
		ParachuteManager parachutes = manager<ParachuteManager>(ui.transform);
		hats.hatList = Scenes.child("hatList", hats.gameObject);
		parachutes.parachuteList = Scenes.child("parachuteList", parachutes.gameObject);
		ShopManager shop = manager<ShopManager>(ui.transform);
		manager<ShopAnimationScript>(ui.transform);
		GuiFunctionality gui = manager<GuiFunctionality>(ui.transform);
		manager<BKSocialManager>(ui.transform).friendScorePool = friendFlags(ui);

		// The main menu and its toggle.
		GameObject menu = Scenes.child("MainMenu", ui);
		// "MainMenu" is also a SHOWN_BY key, so the menu and its buttons count as on screen only
		// while this animator's menuVisible bool is true.
		gui._mainMenuAnimator = menu.AddComponent<Animator>();
		RuntimeAnimatorController menuClips = controller(gui._mainMenuAnimator);
		menuClips.AddState("MainMenuOut", 0.3f, "MainMenuIdle");
		menuClips.AddTransition("menuVisible", false, "MainMenuOut");
		foreach (string name in new[] { "googleSignIcon", "PlayButton", "Shop", "GameCenterButton", "MissionsButton", "StatsButton", "OptionsButton", "FacebookButton", "TwitterButton" })
			button(name, menu);
		GameObject toggle = Scenes.child("MenuButton", menu);
		// The toggle is not made with button, so it has no GuiOnClick. Its UIButton's onClick list
		// calls GUIInput.onMainMenuClick instead.
		toggle.AddComponent<UIButton>().onClick.Add(new EventDelegate(toggle.AddComponent<GUIInput>(), "onMainMenuClick"));
		gui.mainMenuRedIndicator = badge("mainMenuRedIndicator", menu, "_shopCounter");

		// The run's HUD.
		GameObject hud = Scenes.child("HUD", ui);
		gui._pauseButton = namedButton<UIWidget>("HudPauseButton", hud);
		// The pause button starts switched off, so "click HudPauseButton" finds nothing until the
		// game turns it on.
		gui._pauseButton.gameObject.SetActive(false);
		gui._hudLeftElement = make<UIWidget>("_hudLeftElement", hud);
		gui._powerDashBar = make<UIWidget>("_powerDashBar", hud);
		gui._buttonHeart = namedButton<UIButton>("Heart", hud);
		gui._buttonSimpleBoost = namedButton<UIButton>("Cheetah", hud);
		gui._buttonDoubleBoost = namedButton<UIButton>("Cheetah2", hud);
		// The HUD counters and icons listed here get their placeholders under the left element, so
		// hiding that element hides them all.
		under(gui._hudLeftElement.gameObject, "GuiFunctionality", "_bananaLabel", "_meterLabel", "_bananaCounter", "_metresCounter", "_bananaHUD",
			"_magnetIcon", "_waterBounceIcon", "_bananaDashIcon", "_boarBar", "_boarEnergy");
		under(gui._powerDashBar.gameObject, "GuiFunctionality", "_tackleProgressBar", "_tackleProgressBarRed", "_tackleReady", "_tackleReadyRed");
		under(gui._buttonHeart.gameObject, "GuiFunctionality", "_heartNumber");
		under(gui._buttonSimpleBoost.gameObject, "GuiFunctionality", "_cheetahNumber");
		under(gui._buttonDoubleBoost.gameObject, "GuiFunctionality", "_cheetah2Number");

		// The revive offer and the golden hearts shop it leads to.
		GameObject revive = Scenes.child("RebirthPopup", ui, false);
		gui._rebirthAnimator = revive.AddComponent<Animator>();
		RuntimeAnimatorController reviveClips = controller(gui._rebirthAnimator);
		reviveClips.AddTransition("In-Out", false, "RevivirIdle");
		button("RebirthButton", revive);
		under(revive, "GuiFunctionality", "_reviveCost", "_currentHearts", "_rebirthTime");
		gui._notEnoughGoldenHearts = make<UIWidget>("NotEnoughGoldenHearts", ui);
		foreach (string name in new[] { "100heartButton", "25heartButton", "5heartsButton" })
			button(name, gui._notEnoughGoldenHearts.gameObject);
		// The MoreHeartsPopup manager sits under the not-enough-hearts widget, so it is shown and
		// hidden along with it.
		MoreHeartsPopup moreHearts = manager<MoreHeartsPopup>(gui._notEnoughGoldenHearts.transform);
		moreHearts.freeHearts = Scenes.child("freeHearts", moreHearts.gameObject);
		button("freeheartButton", moreHearts.freeHearts);

		// The stash, the back button and the windows of the side panel.
		GameObject stashGo = Scenes.child("Stash", ui);
		gui._stashAnimator = stashGo.AddComponent<Animator>();
		// The Stash component goes on the same object as the stash animator, whose "visible" bool
		// walk checks.
		shop._stash = stashGo.AddComponent<Stash>();
		gui._heartButton = namedButton<UIButton>("MoreHearts", stashGo);
		gui._bananaButton = namedButton<UIButton>("MoreBananas", stashGo);
		under(stashGo, "Stash", "BananaCounter", "HeartCounter");
		under(stashGo, "GuiFunctionality", "_heartNoButton", "_bananaNoButton");
		GameObject back = Scenes.child("BackButtonHolder", ui);
		gui._backButtonAnimator = back.AddComponent<Animator>();
		button("BackButton", back);

		GameObject panel = Scenes.child("GuiPanel", ui);
		gui._guiPanel = panel;
		gui._shopAnimator = panel.AddComponent<Animator>();
		RuntimeAnimatorController panelClips = controller(gui._shopAnimator);
		// The panel's clips: menuOpen true or ForceBackToPause lead to ShopIntro; the ClosePause
		// and OpenClose transitions and menuOpen false lead to ShopOutro. Only the menuOpen bool
		// decides whether walk treats the panel as on screen.
		panelClips.AddState("ShopIntro", 0.5f);
		panelClips.AddState("ShopOutro", 0.3f, "ShopIdle");
		panelClips.AddTransition("menuOpen", true, "ShopIntro");
		panelClips.AddTransition("ForceBackToPause", true, "ShopIntro");
		foreach (string close in new[] { "ClosePause", "OpenClose" }) panelClips.AddTransition(close, true, "ShopOutro");
		panelClips.AddTransition("menuOpen", false, "ShopOutro");
		// Every window is created inactive under the panel, with the listed buttons inside it.
		gui._shopMain = window("ShopMain", panel, "AchievementsShopButton", "ParachutesShopButton", "UtilitiesShopButton", "PowerShopButton", "HatsShopButton", "SuperPowerShopButton");
		under(gui._shopMain, "GuiFunctionality", "shopTopBarPosition");
		gui.hatRedIndicator = badge("hatRedIndicator", gui._shopMain, "_hatCounter");
		gui.parachuteRedIndicator = badge("parachuteRedIndicator", gui._shopMain, "_parachuteCounter");
		gui.powerUpRedIndicator = badge("powerUpRedIndicator", gui._shopMain, "_powerUpCounter");
		gui.utilityRedIndicator = badge("utilityRedIndicator", gui._shopMain, "_utilityCounter");
		gui.superPowerRedIndicator = badge("superPowerRedIndicator", gui._shopMain, "_superPowerCounter");
		gui._options = window("Options", panel, "CreditsButton", "MoreGamesButton", "RestoreButton");
		// The four option toggles are both buttons and UIButtonToggle components, the latter
		// stored on the gui.
		gui._toggleTutorial = namedButton<UIButtonToggle>("TutorialButton", gui._options);
		gui._toggleCloud = namedButton<UIButtonToggle>("CloudButton", gui._options);
		gui._toggleSound = namedButton<UIButtonToggle>("SoundButton", gui._options);
		gui._toggleMusic = namedButton<UIButtonToggle>("MusicButton", gui._options);
		under(gui._toggleTutorial.gameObject, "GuiFunctionality", "_optionsTutorialButton");
		under(gui._toggleCloud.gameObject, "GuiFunctionality", "_optionsCloudButton");
		under(gui._options, "GuiFunctionality", "_giftButton");
		gui._credits = window("Credits", panel);
		gui._creditsTween = gui._credits.AddComponent<DragTweenPosition>();
		gui._creditsTween.enabled = false;
		gui._pauseScreen = window("PauseScreen", panel, "Resume", "Restart", "MainMenu");
		missionRows(gui._pauseScreen, "_pause", gui);
		under(gui._pauseScreen, "GuiFunctionality", "_pauseMissionComplete", "_pauseBestDistance");
		gui._missions = window("Missions", panel);
		missionRows(gui._missions, "_mission", gui);
		under(gui._missions, "GuiFunctionality", "_missionCompletedText", "_barAnimator1", "_barAnimator2", "_barAnimator3");
		// Three mission animators, one per row index 0 to 2. Each carries a SetNewMissionInfo with
		// that index and a hidden "reward" ThrowObject with the same index.
		gui._arrayAnimator = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			gui._arrayAnimator[i] = make<Animator>("_arrayAnimator" + i, gui._missions);
			gui._arrayAnimator[i].gameObject.AddComponent<SetNewMissionInfo>()._index = i;
			make<ThrowObject>("reward", gui._arrayAnimator[i].gameObject, false).index = i;
			RuntimeAnimatorController won = controller(gui._arrayAnimator[i]);
			RuntimeAnimatorController.State paying = won.AddState("MissionComplete", 2, "MissionIdle");
			paying.child = "reward";
			paying.eventName = "setNewMissionInfo";
			paying.eventTime = 1.5f;
			// The "start" transition leads into MissionComplete, whose state data name the reward
			// child and the setNewMissionInfo event at 1.5 of its length of 2.
			won.AddTransition("start", true, "MissionComplete");
		}
		gui._scoreScreen = window("ScoreScreen", panel, "PlayAgainButton", "MissionButton", "ScoreGameCenterButton", "ScoreTwitterButton", "HomeButton", "ShopButton");
		gui._shareButton = namedButton<UIButton>("ShareButton", gui._scoreScreen);
		under(gui._scoreScreen, "GuiFunctionality", "_bananasValue", "_distanceValue", "_scoreBananaLabel", "_scoreDistanceLabel",
			"_shopButtonAnimation", "_deadPic1", "_deadPic2", "_deadPic3");
		gui._shopRedIndicator = badge("_shopRedIndicator", gui._scoreScreen, "_scoreShopCounter");
		// Each promotion holds its own buy button; showPromos switches them on and off.
		BKAdManager ads = (BKAdManager)shared[typeof(BKAdManager)];
		// Seven promotion windows, each inactive with its own PromoBuy button. Among shown promos,
		// "click PromoBuy N" picks the Nth.
		ads.promos = new GameObject[7];
		for (int i = 0; i < ads.promos.Length; i++)
			ads.promos[i] = window("promo" + i, gui._scoreScreen, "PromoBuy");
		gui._stats = window("Stats", panel, "CupButton", "CrownButton");
		gui._statsParent = Scenes.child("StatsParent", gui._stats);
		// One stat row per profile value, each with its own title and value labels.
		stat(gui._statsParent, "stat_bestDistance", ProfileData.bestDistance);
		stat(gui._statsParent, "stat_bananaTotal", ProfileData.bananaTotal);
		stat(gui._statsParent, "stat_timesPlayed", ProfileData.timesPlayed);
		under(gui._stats, "GuiFunctionality", "statScroll");
		gui._titleSmall = window("TitleSmall", panel);
		gui._titleLarge = window("TitleLarge", panel);
		gui._titleGameOver = window("TitleGameOver", panel);
		under(gui._titleSmall, "GuiFunctionality", "_titleSmallText");
		under(gui._titleLarge, "GuiFunctionality", "_titleLargeText");
		under(gui._titleGameOver, "GuiFunctionality", "_titleGameOverDistance", "_titleGameOverNewBest");
		gui._metersText = make<UILabel>("_metersText", panel, false);

		gui._bars = window("Bars", panel);
		// The scroll view's UIPanel is added on its own object, and the gui's _scrollPanel reads
		// it back from there.
		shop.scroller = make<UIScrollView>("ShopScroll", gui._bars);
		shop.scroller.gameObject.AddComponent<UIPanel>();
		gui._scrollContainer = Scenes.child("ScrollContainer", shop.scroller.gameObject);
		gui._scrollPanel = shop.scroller.GetComponent<UIPanel>();
		// ShopManager's Discount placeholder goes into the shop's main window.
		under(gui._shopMain, "ShopManager", "Discount");
		buildShop(shop, gui, ui);

		GameObject popups = Scenes.child("MissionPopup", ui, false);
		gui._popupMissions = popups.AddComponent<UIWidget>();
		gui._popupMissionsAnimator = popups.AddComponent<Animator>();
		popups.AddComponent<DisableMissionPopup>();
		RuntimeAnimatorController popupClip = controller(gui._popupMissionsAnimator);
		// The popup's only state is also its entry state. It lasts 3 and fires disableMissionPopup
		// at 3, its end.
		RuntimeAnimatorController.State shown = popupClip.AddState("MissionPopup", 3);
		shown.eventName = "disableMissionPopup";
		shown.eventTime = 3;
		popupClip.entryState = "MissionPopup";
		under(popups, "GuiFunctionality", "_popupMissionIcon", "_popupMissionText");

		GameObject thrower = Scenes.child("BananaThrower", ui);
		gui._bananaThrower = thrower.AddComponent<GameObjectThrower>();
		// Ten flying bananas and ten flying hearts, each hidden until thrown.
		gui._bananaThrower.bananaPool = flying(thrower, "banana", 10);
		gui._bananaThrower.heartPool = flying(thrower, "heart", 10);

		// Stored for prompt, which puts the tutorial's labels under the HUD.
		this.hud = hud;
		under(hud, "Tutorial", "guiJumpTick", "guiGlideTick");
	}

	/// <summary>The controller the scene file gives this animator; the interface's play on unscaled time.</summary>
	static RuntimeAnimatorController controller(Animator animator, AnimatorUpdateMode mode = AnimatorUpdateMode.UnscaledTime)
	{
		animator.updateMode = mode;
		return animator.runtimeAnimatorController = new RuntimeAnimatorController();
	}

	/// <summary>The tutorial's prompts, hidden until their step; their pictures say this.</summary>
	void tutorial(Tutorial t)
	{
		t.guiJump1 = prompt("guiJump1", "Tap to jump");
		t.guiJump2 = prompt("guiJump2", "Tap to jump onto the platform");
		t.guiSwipeDown = prompt("guiSwipeDown", "Swipe down to drop fast");
		t.guiHold = prompt("guiHold", "Hold to glide");
		t.guiSwipeRight = prompt("guiSwipeRight", "Swipe right to dash");
		t.guiPowerDash = prompt("guiPowerDash", "Swipe right to dash through the rock");
		t.guiGoodLuck = prompt("guiGoodLuck", "Good luck!");
		t.guiCollect = prompt("guiCollect", "Collect bananas to fill the power bar");
	}

	GameObject prompt(string name, string text)
	{
		UILabel label = make<UILabel>(name, hud, false);
		label.text = text;
		return label.gameObject;
	}

	/// <summary>A window of the side panel, hidden until the game shows it, with its buttons.</summary>
	static GameObject window(string name, GameObject panel, params string[] buttons)
	{
		// Created inactive: a window stays out of Find and Labels until the game activates it.
		GameObject go = Scenes.child(name, panel, false);
		foreach (string b in buttons) button(b, go);
		return go;
	}

	/// <summary>A red badge with its count on it, so hiding the badge hides the number.</summary>
	GameObject badge(string name, GameObject parent, string counter)
	{
		// The counter's placeholder is registered under the badge itself.
		GameObject go = Scenes.child(name, parent);
		under(go, "GuiFunctionality", counter);
		return go;
	}

	/// <summary>Three mission rows: bar, icon, text, prize and reward icons, and the check.</summary>
	void missionRows(GameObject window, string prefix, GuiFunctionality gui)
	{
		// Rows 1 to 3 for the given prefix. Each row's UIWidget is stored through reflection in
		// the public field named prefix + "Bar" + i, e.g. "_pauseBar2". A prefix without such
		// public fields would make GetField return null and SetValue throw.
		for (int i = 1; i <= 3; i++)
		{
			string bar = prefix + "Bar" + i;
			GameObject row = make<UIWidget>(bar, window).gameObject;
			typeof(GuiFunctionality).GetField(bar).SetValue(gui, row.GetComponent<UIWidget>());
			// The check field's name does not follow the prefix: "_pauseCheck" for the pause rows,
			// "_missionCheck" for every other prefix.
			under(row, "GuiFunctionality", prefix + "Sprite" + i, prefix + "Text" + i, prefix + "Prize" + i, prefix + "Banana" + i, prefix + "Heart" + i,
				(prefix == "_pause" ? "_pauseCheck" : "_missionCheck") + i);
		}
	}

	/// <summary>
	/// The object and the stat's title share one string, and the stat's value is the profile entry
	/// given.
	/// </summary>
	static void stat(GameObject parent, string title, ProfileData value)
	{
		GuiStat s = make<GuiStat>(title, parent);
		s.title = title;
		s.value = value;
		s.titleText = make<UILabel>("titleText", s.gameObject);
		s.valueText = make<UILabel>("valueText", s.gameObject);
	}

	static FriendTabElement[] friendFlags(GameObject ui)
	{
		// Five friend flags, hidden and directly under the UI root.
		FriendTabElement[] flags = new FriendTabElement[5];
		for (int i = 0; i < flags.Length; i++)
			flags[i] = make<FriendTabElement>("friendFlag" + i, ui, false);
		return flags;
	}

	static FlyingGameObject[] flying(GameObject parent, string name, int count)
	{
		FlyingGameObject[] list = new FlyingGameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = Scenes.child(name + i, parent, false);
			go.AddComponent<ParticleSystem>();
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<UI2DSprite>();
			list[i] = go.AddComponent<FlyingGameObject>();
		}
		return list;
	}

	void buildPopup()
	{
		// Needs the Popup manager already made, so buildInterface calls this right after
		// manager<Popup>.
		Popup popup = (Popup)shared[typeof(Popup)];
		popup.popupBG = Scenes.child("popupBG", popup.gameObject, false);
		under(popup.popupBG, "Popup", "Background", "YesButton", "NoButton", "TextYesButton", "TextNoButton", "ContinueButton", "CenteredLabel");
		// The two text buttons are wired directly, so fillScene leaves them alone. The under calls
		// that follow place their labels' placeholders under the buttons.
		popup.TextYesButton = make<UIButton>("TextYesButton", popup.popupBG);
		popup.TextNoButton = make<UIButton>("TextNoButton", popup.popupBG);
		under(popup.TextYesButton.gameObject, "Popup", "TextYesLabel");
		under(popup.TextNoButton.gameObject, "Popup", "TextNoLabel");
	}
	#endregion

	#region shop
	/// <summary>
	/// POWER_UPS and POWER_UP_KEYS are paired by index, as are UTILITIES and UTILITY_KEYS. Each
	/// pair must keep the same length and order: buildShop reads both arrays at every index.
	/// </summary>
	static readonly ShopManager.Items[] POWER_UPS = { ShopManager.Items.Rainbow_Banana, ShopManager.Items.Toucan, ShopManager.Items.Magnet, ShopManager.Items.Boar,
		ShopManager.Items.Giraffe, ShopManager.Items.Glide, ShopManager.Items.Turtle, ShopManager.Items.Treasure, ShopManager.Items.Snake };
	static readonly ProfileData[] POWER_UP_KEYS = { ProfileData.bananaRainbowPowerup, ProfileData.toucanPowerup, ProfileData.magnetPowerup, ProfileData.boarPowerup,
		ProfileData.giraffePowerup, ProfileData.glidePowerup, ProfileData.turtlePowerup, ProfileData.treasurePowerup, ProfileData.snakePowerup };
	static readonly ShopManager.Items[] UTILITIES = { ShopManager.Items.OneUp, ShopManager.Items.SimpleBoost, ShopManager.Items.DoubleBoost, ShopManager.Items.FullPowerBar,
		ShopManager.Items.WaterBounce, ShopManager.Items.DoubleBananas, ShopManager.Items.BananaDash };
	static readonly ProfileData[] UTILITY_KEYS = { ProfileData.oneUpUtil, ProfileData.simpleBoostUtil, ProfileData.doubleBoostUtil, ProfileData.fullPowerBarUtil,
		ProfileData.waterBounceUtil, ProfileData.doubleBananasUtil, ProfileData.bananaDashUtil };
	static readonly ProfileData[] SUPER_POWERS = { ProfileData.goldenBananaItem, ProfileData.luckyCharmItem, ProfileData.removeAdsItem, ProfileData.megaSaleItem };

	/// <summary>Every shop row, each an item with its bar, kept in an inactive holder until listed.</summary>
	void buildShop(ShopManager shop, GuiFunctionality gui, GameObject ui)
	{
		GameObject holder = Scenes.child("ShopItems", ui, false);

		shop._powerUps = new PowerUp[POWER_UPS.Length];
		for (int i = 0; i < POWER_UPS.Length; i++)
		{
			PowerUp p = row<PowerUp>(holder, POWER_UPS[i].ToString(), POWER_UP_KEYS[i], "item_" + POWER_UPS[i]);
			p.itemID = POWER_UPS[i];
			// Every power-up has the same four level prices.
			p.pricePerLevel = new float[] { 500, 1500, 3000, 6000 };
			shop._powerUps[i] = p;
		}
		shop._utilities = new Utility[UTILITIES.Length];
		for (int i = 0; i < UTILITIES.Length; i++)
		{
			Utility u = row<Utility>(holder, UTILITIES[i].ToString(), UTILITY_KEYS[i], "item_" + UTILITIES[i]);
			u.utilityId = UTILITIES[i];
			u.price = 300;
			shop._utilities[i] = u;
		}
		// One row per Hats value. The profile key counts up from hat1, so it relies on consecutive
		// ProfileData values. Prices rise by 100: the third hat costs 700. A sprite named hat1,
		// hat2, … goes into the hat list.
		Hats[] hatValues = (Hats[])Enum.GetValues(typeof(Hats));
		shop._hats = new Hat[hatValues.Length];
		for (int i = 0; i < hatValues.Length; i++)
		{
			Hat h = row<Hat>(holder, hatValues[i].ToString(), ProfileData.hat1 + i, "item_hat_" + hatValues[i]);
			h.description = "item_hat_desc";
			h.hatIndex = hatValues[i];
			h.price = 500 + 100 * i;
			h.ingameAssetUrl = "hat" + (i + 1);
			shop._hats[i] = h;
			make<SpriteRenderer>(h.ingameAssetUrl, ((HatManager)shared[typeof(HatManager)]).hatList).sprite = new Sprite { name = h.ingameAssetUrl };
		}
		// Exactly 17 parachutes, taken by casting 0 to 16. The value named "None" is shown as
		// "Leaf". The first is free and the rest cost 800 + 100 × i, so 900 for i = 1 up to 2400
		// for i = 16.
		shop._parachutes = new Parachute[17];
		for (int i = 0; i < 17; i++)
		{
			Parachutes index = (Parachutes)i;
			string name = Enum.GetName(typeof(Parachutes), index) == "None" ? "Leaf" : index.ToString();
			Parachute p = row<Parachute>(holder, name, ProfileData.parachute1 + i, "item_parachute_" + name);
			p.description = "item_parachute_desc";
			p.parachuteIndex = index;
			p.price = i == 0 ? 0 : 800 + 100 * i;
			p.ingameAssetUrl = "parachute" + (i + 1);
			shop._parachutes[i] = p;
			make<SpriteRenderer>(p.ingameAssetUrl, ((ParachuteManager)shared[typeof(ParachuteManager)]).parachuteList).sprite = new Sprite { name = p.ingameAssetUrl };
		}
		shop._superPowers = new SuperPower[SUPER_POWERS.Length];
		for (int i = 0; i < SUPER_POWERS.Length; i++)
		{
			// For super powers the profile key is the list value itself, and the store key is the
			// shared prefix plus that value's name.
			SuperPower s = row<SuperPower>(holder, SUPER_POWERS[i].ToString(), SUPER_POWERS[i], "item_" + SUPER_POWERS[i]);
			s.iapKey = Constants.SERVICE_ID_PREFIX + SUPER_POWERS[i];
			shop._superPowers[i] = s;
		}
		int[] hearts = { 5, 25, 100 };
		// One slot more than the paid bundles; the last slot, index 3, takes the free heart item.
		shop._heartBundles = new HeartBundle[hearts.Length + 1];
		for (int i = 0; i < hearts.Length; i++)
		{
			HeartBundle h = row<HeartBundle>(holder, "heartbundle" + (i + 1), ProfileData.heartbundle1 + i, "item_hearts");
			h.heartAmmount = hearts[i];
			h.iapKey = Constants.SERVICE_ID_PREFIX + "golden_hearts_" + hearts[i];
			shop._heartBundles[i] = h;
		}
		FreeHeartItem freeHeart = row<FreeHeartItem>(holder, "freeHeart", ProfileData.goldenHeartFree, "item_FreeHeart");
		freeHeart.heartAmmount = 1;
		shop._heartBundles[hearts.Length] = freeHeart;
		// The gui's three bundle references take slots 0 to 2, i.e. the 5, 25 and 100 heart
		// bundles.
		gui._heartBundle5 = shop._heartBundles[0];
		gui._heartBundle25 = shop._heartBundles[1];
		gui._heartBundle100 = shop._heartBundles[2];
		int[] bananas = { 1000, 5000, 15000 };
		shop._bananaBundles = new BananaBundle[bananas.Length + 1];
		for (int i = 0; i < bananas.Length; i++)
		{
			BananaBundle b = row<BananaBundle>(holder, "bananabundle" + (i + 1), ProfileData.bananabundle1 + i, "item_bananas");
			b.bananaAmmount = bananas[i];
			b.iapKey = Constants.SERVICE_ID_PREFIX + "bananas_" + bananas[i];
			shop._bananaBundles[i] = b;
		}
		FreeBananaItem freeBananas = row<FreeBananaItem>(holder, "freeBananas", ProfileData.bananaBundleFree, "item_FreeBananas");
		// The free banana item, in the last slot, gives Constants.VIDEO_AD_BANANAS bananas.
		freeBananas.bananaAmmount = Constants.VIDEO_AD_BANANAS;
		shop._bananaBundles[bananas.Length] = freeBananas;
	}

	/// <summary>A shop row: the item and its bar on one object, which is what a click on the row opens.</summary>
	static T row<T>(GameObject holder, string name, ProfileData key, string title) where T : Item
	{
		// Item and BarItem share one object and point at each other. The description derived from
		// the title is overwritten afterwards for hats and parachutes.
		GameObject go = Scenes.child(name, holder);
		T item = go.AddComponent<T>();
		BarItem bar = go.AddComponent<BarItem>();
		item.barItem = bar;
		bar.item = item;
		item.profileIndex = key;
		item.title = title;
		item.description = title + "_desc";
		bar.Button = make<UIButton>("Button", go);
		// The row's "Button" child gets a 200 × 60 collider.
		bar.Button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 60);
		return item;
	}
	#endregion

	#region placeholders
	/// <summary>Fills every component of the scene, and of the prefabs, as a scene file would.</summary>
	void fillScene()
	{
		// The scene is filled first, then each prefab inside Engine.Asset. Placeholders made while
		// filling are queued and filled in the same pass.
		fillAll(world);
		foreach (GameObject prefab in prefabs)
			Engine.Asset(() => fillAll(prefab));
	}

	GameObject fillAll(GameObject root)
	{
		// true includes inactive objects, so hidden windows and pool copies are filled too.
		Queue<Component> queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true));
		while (queue.Count > 0) fill(queue.Dequeue(), queue);
		return root;
	}

	/// <summary>
	/// The target is a component, or a plain serializable object held by one. For plain objects,
	/// owner is the component whose field holds it and serves as the default parent for
	/// placeholders.
	/// </summary>
	void fill(object target, Queue<Component> queue, Component owner = null)
	{
		// Also used by serializable: its recursive fill passes the same owner, so nested objects
		// keep placing placeholders under the owning component's object.
		Component component = target as Component ?? owner;
		// Walks the type and its base types, stopping at types from the engine's own assembly or
		// at object. DeclaredOnly visits each field once, under the class that declares it.
		for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Follows Unity's serialization rules: readonly and const fields, and those marked
				// HideInInspector or NonSerialized, are never filled.
				if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
				// A non-public field is filled only when it carries SerializeField.
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				// The key uses the declaring class, so a field Area declares is "Area.…" even when
				// the object is an UnderWater or Treetop.
				string key = t.Name + "." + f.Name;
				if (LEFT_NULL.Contains(key)) continue;
				object value = f.GetValue(target);
				Type ft = f.FieldType;
				if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
				{
					// Casting to UnityEngine.Object makes the check use Unity's own equality,
					// under which a destroyed object also compares as null.
					if ((UnityEngine.Object)value == null)
					{
						object made = placeholder(ft, f.Name, parentFor(key, component), queue);
						// placeholder returns null for abstract component types; the field then
						// stays null.
						if (made != null) f.SetValue(target, made);
					}
				}
				else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					// A null List<> gets an empty list of its type; lists already set are left as
					// they are.
					f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (ft.IsArray && value == null || ft.IsArray && ((Array)value).Length == 0)
				{
					int length;
					// Only arrays listed in LENGTHS are created; any other null or empty array is
					// left unchanged.
					if (!LENGTHS.TryGetValue(key, out length)) continue;
					Type e = ft.GetElementType();
					Array array = Array.CreateInstance(e, length);
					for (int i = 0; i < length; i++)
					{
						// Unity-object elements are placeholders named after the field plus index,
						// e.g. "guiJumpTick0". Other elements are made by serializable.
						object element = typeof(UnityEngine.Object).IsAssignableFrom(e) ? placeholder(e, f.Name + i, parentFor(key, component), queue) : serializable(e, queue, component);
						array.SetValue(element, i);
					}
					f.SetValue(target, array);
				}
			}
		}
	}

	object serializable(Type type, Queue<Component> queue, Component owner)
	{
		// Primitives and enums get their default values. Anything else is built through a possibly
		// non-public parameterless constructor and then filled like a component, with the same
		// owner.
		if (type.IsPrimitive || type.IsEnum) return Activator.CreateInstance(type);
		object o = Activator.CreateInstance(type, true);
		fill(o, queue, owner);
		return o;
	}

	GameObject parentFor(string key, Component owner)
	{
		GameObject parent;
		// A parent registered by under wins; otherwise the placeholder goes under the owning
		// component's object.
		return parents.TryGetValue(key, out parent) ? parent : owner.gameObject;
	}

	/// <summary>
	/// Makes the value for one empty reference. GameObject and Transform get a new child, TextAsset
	/// gets empty text, and other Unity assets are created and named. Components come from shared
	/// when one exists; otherwise they are added to a new child and queued for filling.
	/// </summary>
	object placeholder(Type type, string name, GameObject parent, Queue<Component> queue)
	{
		if (type == typeof(GameObject)) return Scenes.child(name, parent);
		if (type == typeof(Transform)) return Scenes.child(name, parent).transform;
		if (type == typeof(TextAsset)) return new TextAsset("") { name = name };
		if (!typeof(Component).IsAssignableFrom(type))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		Component existing;
		// Lookup by exact field type; that is how a reference to a manager type gets the one
		// instance made by manager.
		if (shared.TryGetValue(type, out existing)) return existing;
		// The two abstract base types are replaced by concrete ones that can be added; any other
		// abstract type leaves the field null.
		if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
		if (type == typeof(Renderer)) type = typeof(SpriteRenderer);
		if (type.IsAbstract) return null;
		Component c = Scenes.child(name, parent).AddComponent(type);
		// A SpriteAnimator gets a SpriteRenderer of its own on the same object.
		if (c is SpriteAnimator) ((SpriteAnimator)c).spriteRenderer = c.gameObject.AddComponent<SpriteRenderer>();
		queue.Enqueue(c);
		return c;
	}
	#endregion
}
