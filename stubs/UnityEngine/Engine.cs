// A plain, headless stand-in for the Unity engine: the frame loop, the life cycle, the 2D
// trigger pass, the animators' clips and scene loading. The host program drives it through the public Engine API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FRAME = 1f / 60f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Animator> animators = new List<Animator>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();
		static int deferring;
		internal static int creatingAssets;
		static AsyncOperation loading;
		static string loadingScene;
		static List<GameObject> unloadAtFrameEnd;

		/// <summary>Exceptions thrown by game code during frames; each is also logged.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool quitRequested { get; internal set; }
		public static string loadedScene { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Unloads every object and builds the registered scene at once.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.ToArray()) Object.DestroyImmediate(go);
			loadedScene = name;
			Build(scenes[name]);
		}

		/// <summary>Runs build with Awake and OnEnable held back until it returns, as a scene load does.</summary>
		public static void Build(Action build)
		{
			deferring++;
			try { build(); }
			finally { deferring--; }
			if (deferring == 0) flush();
		}

		/// <summary>Objects made inside build are prefab assets: outside the scene, never awake.</summary>
		public static T Asset<T>(Func<T> build)
		{
			creatingAssets++;
			try { return build(); }
			finally { creatingAssets--; }
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !quitRequested; i++) frame();
		}

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FRAME)); }

		public static void Quit()
		{
			quitRequested = true;
			PlayerPrefs.Save();
		}

		/// <summary>Destroys every object and clears the frame state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) Object.DestroyImmediate(go);
			roots.Clear(); behaviours.Clear(); colliders.Clear(); animators.Clear(); pendingDestroy.Clear(); deferred.Clear();
			touching.Clear(); errors.Clear();
			loading = null; unloadAtFrameEnd = null; quitRequested = false; loadedScene = null;
			Time.reset();
			Input.reset();
		}

		internal static AsyncOperation loadAsync(string name)
		{
			loading = new AsyncOperation();
			loadingScene = name;
			return loading;
		}

		internal static IEnumerable<GameObject> allObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) r.collect(list);
			return list;
		}

		internal static void addRoot(GameObject go)
		{
			if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
		}

		internal static void applyActivation(GameObject root, HashSet<GameObject> before)
		{
			List<GameObject> all = new List<GameObject>();
			root.collect(all);
			foreach (GameObject g in all)
			{
				bool now = g.activeInHierarchy, was = before.Contains(g);
				if (was == now) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!now && c is Animator) ((Animator)c).reset();
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (now) activate(mb);
					else
					{
						mb.coroutines.Clear();
						if (mb.awoken && mb.enabled) guard(mb, "OnDisable", null);
					}
				}
			}
		}

		internal static void activate(MonoBehaviour mb)
		{
			if (deferring > 0)
			{
				if (!deferred.Contains(mb)) deferred.Add(mb);
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				guard(mb, "Awake", null);
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) guard(mb, "OnEnable", null);
		}

		static void flush()
		{
			MonoBehaviour[] list = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) activate(mb);
		}

		static void guard(MonoBehaviour mb, string message, object arg)
		{
			try { mb.invoke(message, arg); }
			catch (Exception e)
			{
				errors.Add(e);
				Debug.LogError(message + " of " + mb + ": " + e);
			}
		}

		static bool running(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void runStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && running(mb))
				{
					mb.started = true;
					guard(mb, "Start", null);
				}
		}

		static void call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && running(mb)) guard(mb, message, null);
		}

		static void frame()
		{
			Time.advance();
			Input.beginFrame();
			runStarts();
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once per frame while timeScale is above zero, not on Unity's
				// fixed timestep, which may run it several times or not at all in one frame.
				call("FixedUpdate");
				triggers();
			}
			runStarts();
			call("Update");
			stepCoroutines();
			stepAnimators();
			call("LateUpdate");
			foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
			pendingDestroy.Clear();
			sceneLoading();
		}

		static void stepCoroutines()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
				{
					if (co.steppedFrame == Time.frameCount || !co.ready() || !mb.coroutines.Contains(co)) continue;
					try { co.step(); }
					catch (Exception e)
					{
						mb.coroutines.Remove(co);
						errors.Add(e);
						Debug.LogError("Coroutine of " + mb + ": " + e);
					}
				}
		}

		static void stepAnimators()
		{
			animators.RemoveAll(a => a.destroyed);
			foreach (Animator a in animators.ToArray())
				if (a.isActiveAndEnabled)
				{
					try { a.step(); }
					catch (Exception e)
					{
						errors.Add(e);
						Debug.LogError("Animator of " + a.gameObject.name + ": " + e);
					}
				}
		}

		/// <summary>A pending load reports 0.9 for a frame, then builds the new scene; the old one goes a frame later.</summary>
		static void sceneLoading()
		{
			if (unloadAtFrameEnd != null && (loading == null || loading.isDone))
			{
				foreach (GameObject go in unloadAtFrameEnd) Object.DestroyImmediate(go);
				unloadAtFrameEnd = null;
				loading = null;
			}
			if (loading == null || loading.isDone) return;
			if (loading.progress < 0.9f) { loading.progress = 0.9f; return; }
			unloadAtFrameEnd = new List<GameObject>(roots);
			loadedScene = loadingScene;
			Build(scenes[loadingScene]);
			loading.progress = 1f;
			loading.done = true;
		}

		/// <summary>
		/// Any two enabled colliders on different active objects whose bounds overlap count as
		/// touching. Unlike Unity, this needs no Rigidbody2D and no isTrigger flag, and
		/// OnTriggerExit2D is never sent when the colliders part.
		/// </summary>
		static void triggers()
		{
			List<Collider2D> live = colliders.FindAll(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
			Bounds[] b = live.ConvertAll(c => c.bounds).ToArray();
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					if (live[i].gameObject == live[j].gameObject) continue;
					if (b[i].min.x > b[j].max.x || b[j].min.x > b[i].max.x || b[i].min.y > b[j].max.y || b[j].min.y > b[i].max.y) continue;
					Collider2D x = live[i], y = live[j];
					if (!x.isActiveAndEnabled || !y.isActiveAndEnabled) continue;
					var key = (Math.Min(x.id, y.id), Math.Max(x.id, y.id));
					now.Add(key);
					string message = touching.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					send(x, y, message);
					if (y.isActiveAndEnabled && x.isActiveAndEnabled) send(y, x, message);
				}
			touching = now;
		}

		static void send(Collider2D to, Collider2D other, string message)
		{
			foreach (Component c in to.gameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) guard(mb, message, other);
			}
		}
	}

	public static class Time
	{
		static float _timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// No smoothing here: this is simply the current deltaTime, unlike Unity, which averages it
		/// over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }

		/// <summary>
		/// Each frame counts as exactly FRAME seconds of game time, scaled by timeScale, and
		/// exactly FRAME seconds of real time, whatever time actually passes; Unity measures every
		/// frame instead.
		/// </summary>
		internal static void advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FRAME;
			deltaTime = Engine.FRAME * _timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.FRAME;
		}

		internal static void reset()
		{
			_timeScale = 1; deltaTime = 0; unscaledDeltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always English here, whatever the machine's language, unlike Unity, which reports the
		/// system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.loadAsync(name); }
		/// <summary>
		/// Only logs the address; unlike Unity, no browser is opened.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Engine.Quit(); }
	}

	public enum SystemLanguage { English, Unknown }
}
