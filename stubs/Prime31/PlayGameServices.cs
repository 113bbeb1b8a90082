// A stand-in for Prime31's Play Game Services plugin: a plain stand-in of the service. Sign-in
// succeeds and every call is written to standard error. Snapshots are kept as files in a local
// folder (BK_SNAPSHOTS names it, else "snapshots" in the working folder); beside them, PlayGames.txt
// keeps the submitted scores and the achievement steps, a line each: "score LEADERBOARD_ID PLAYER
// VALUE" or "steps ACHIEVEMENT_ID STEPS". The player is "me"; scores under other names, which can be
// added by hand, are the friends' scores it answers. Every achievement has 100 steps.
using System;
using System.Collections.Generic;
using System.IO;

namespace Prime31
{
	public enum GPGSnapshotConflictPolicy { MOST_RECENTLY_MODIFIED }

	public enum GPGLeaderboardTimeScope { Today, Week, AllTime }

	public class GPGScore
	{
		public string displayName;
		public long value;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public int completedSteps;
		public int numberOfSteps;
	}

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
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;

		internal static void scoresLoaded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores);
		}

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
		const string ME = "me";
		const int STEPS = 100;
		static bool signedIn;

		/// <summary>What the game sent, in order, such as "increment id steps" or "unlock id".</summary>
		public static readonly List<string> sent = new List<string>();

		static string folder { get { return Environment.GetEnvironmentVariable("BK_SNAPSHOTS") ?? "snapshots"; } }

		static string file(string name)
		{
			return Path.Combine(folder, name + ".snapshot");
		}

		/// <summary>The service's records, a line each split in words.</summary>
		static List<string[]> records()
		{
			List<string[]> list = new List<string[]>();
			string path = Path.Combine(folder, "PlayGames.txt");
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length >= 3) list.Add(words);
				}
			return list;
		}

		/// <summary>Keeps value under kind, id and player, replacing the record there was.</summary>
		static void keep(string kind, string id, string player, long value)
		{
			List<string> lines = new List<string>();
			foreach (string[] r in records())
				if (!(r[0] == kind && r[1] == id && (player == null || r[2] == player))) lines.Add(string.Join(" ", r));
			lines.Add(kind + " " + id + (player == null ? "" : " " + player) + " " + value);
			Directory.CreateDirectory(folder);
			File.WriteAllLines(Path.Combine(folder, "PlayGames.txt"), lines);
		}

		static int steps(string id)
		{
			foreach (string[] r in records())
				if (r[0] == "steps" && r[1] == id) return int.Parse(r[2]);
			return 0;
		}

		public static void authenticate()
		{
			record("authenticate");
			signedIn = true;
		}

		public static bool isSignedIn() { return signedIn; }

		/// <summary>The player keeps the best score submitted to each leaderboard.</summary>
		public static void submitScore(string leaderboardId, long score)
		{
			record("submit " + leaderboardId + " " + score);
			foreach (string[] r in records())
				if (r[0] == "score" && r[1] == leaderboardId && r[2] == ME && long.Parse(r[3]) >= score) return;
			keep("score", leaderboardId, ME, score);
		}

		/// <summary>Answers the other players' scores on that leaderboard.</summary>
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			record("load scores " + leaderboardId);
			List<GPGScore> scores = new List<GPGScore>();
			foreach (string[] r in records())
				if (r[0] == "score" && r[1] == leaderboardId && r[2] != ME && r.Length > 3)
					scores.Add(new GPGScore { displayName = r[2], value = long.Parse(r[3]) });
			GPGManager.scoresLoaded(scores);
		}

		public static void showLeaderboards() { record("show leaderboards"); }
		public static void showLeaderboard(string leaderboardId) { record("show leaderboard " + leaderboardId); }
		public static void showAchievements() { record("show achievements"); }

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
			foreach (string[] r in records())
				if (r[0] == "steps") list.Add(new GPGAchievementMetadata { achievementId = r[1], completedSteps = int.Parse(r[2]), numberOfSteps = STEPS });
			return list;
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

		public static void incrementAchievement(string id, int steps)
		{
			record("increment " + id + " " + steps);
			keep("steps", id, null, Math.Min(STEPS, PlayGameServices.steps(id) + steps));
		}

		public static void unlockAchievement(string id, bool showsCompletionNotification)
		{
			record("unlock " + id);
			keep("steps", id, null, STEPS);
		}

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
