// A plain, headless stand-in for the Unity engine: PlayerPrefs kept in a file, input fed by the
// host, the log on standard error, the screen and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Keys live in a file: BK_PLAYERPREFS names it, else PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;

		public static string path
		{
			get { return Environment.GetEnvironmentVariable("BK_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, int> values
		{
			get
			{
				if (ints != null) return ints;
				ints = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0) ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				return ints;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void Save()
		{
			if (ints == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in ints) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}

		/// <summary>Forgets what is in memory, so the next read loads the file again (a restart).</summary>
		public static void Reload() { ints = null; }
	}

	public enum KeyCode { None, Escape }

	/// <summary>Fed by the host: a held mouse button with its position, and keys pressed.</summary>
	public static class Input
	{
		static bool held, wasHeld, heldNow;
		static Vector3 position;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static void SetMouse(bool isHeld, Vector3 screenPosition) { held = isHeld; position = screenPosition; }
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void beginFrame()
		{
			wasHeld = heldNow;
			heldNow = held;
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void reset() { held = wasHeld = heldNow = false; pressed.Clear(); down.Clear(); }

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Only button 0 is fed by the host, so any other button always reads as not held, unlike
		/// Unity, which reports right and middle buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && heldNow; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && heldNow && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !heldNow && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		/// <summary>
		/// Does nothing here; in Unity it pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// Only width and height are kept; the fullscreen flag and refresh rate are ignored.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen, int refreshRate) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string, not the device's model that Unity reports.
		/// </summary>
		public static string deviceModel { get { return "headless"; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
