// A stand-in for Prime31's Play Game Services plugin. Sign-in and achievements are a plain
// stand-in that records what it is sent; snapshots are kept as files in a local folder
// (BK_SNAPSHOTS names it, else "snapshots" in the working folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace Prime31
{
	public enum GPGSnapshotConflictPolicy { MOST_RECENTLY_MODIFIED }

	public class GPGSnapshot
	{
		internal GPGSnapshot(byte[] data) { snapshotData = data; }
		public byte[] snapshotData { get; private set; }
	}

	public static class GPGManager
	{
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action<string> loadSnapshotFailedEvent;

		internal static void saved(string error)
		{
			if (error == null) { if (saveSnapshotSucceededEvent != null) saveSnapshotSucceededEvent(); }
			else if (saveSnapshotFailedEvent != null) saveSnapshotFailedEvent(error);
		}

		internal static void loaded(GPGSnapshot snapshot, string error)
		{
			if (error == null) { if (loadSnapshotSucceededEvent != null) loadSnapshotSucceededEvent(snapshot); }
			else if (loadSnapshotFailedEvent != null) loadSnapshotFailedEvent(error);
		}
	}

	public static class PlayGameServices
	{
		/// <summary>What the achievement calls sent, in order: "increment id steps" or "unlock id".</summary>
		public static readonly List<string> sent = new List<string>();

		static string file(string name)
		{
			string folder = Environment.GetEnvironmentVariable("BK_SNAPSHOTS") ?? "snapshots";
			return Path.Combine(folder, name + ".snapshot");
		}

		public static void saveSnapshot(string name, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy policy)
		{
			try
			{
				if (!createIfMissing && !File.Exists(file(name))) { GPGManager.saved("snapshot not found: " + name); return; }
				Directory.CreateDirectory(Path.GetDirectoryName(file(name)));
				File.WriteAllBytes(file(name), data);
			}
			catch (IOException e) { GPGManager.saved(e.Message); return; }
			GPGManager.saved(null);
		}

		public static void loadSnapshot(string name)
		{
			byte[] data;
			try { data = File.Exists(file(name)) ? File.ReadAllBytes(file(name)) : new byte[0]; }
			catch (IOException e) { GPGManager.loaded(null, e.Message); return; }
			GPGManager.loaded(new GPGSnapshot(data), null);
		}

		public static void deleteSnapshot(string name)
		{
			if (File.Exists(file(name))) File.Delete(file(name));
		}

		public static void incrementAchievement(string id, int steps) { record("increment " + id + " " + steps); }
		public static void unlockAchievement(string id, bool showsCompletionNotification) { record("unlock " + id); }

		static void record(string call)
		{
			sent.Add(call);
			UnityEngine.Debug.Log("Play Games: " + call);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj) { UnityEngine.Debug.Log(obj); }
	}
}
