using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh profile in a file of its own, and drives it with
/// the host's commands.
/// </summary>
static class Play
{
	static readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	/// <summary>A clean engine and a profile holding these values, as a file left by an earlier start.</summary>
	public static void NewProfile(Dictionary<string, int> values = null)
	{
		Engine.Reset();
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("BK_PLAYERPREFS", Path.Combine(folder, "prefs.txt"));
		Environment.SetEnvironmentVariable("BK_SNAPSHOTS", Path.Combine(folder, "snapshots"));
		File.Delete(PlayerPrefs.path);
		Directory.CreateDirectory(Path.Combine(folder, "snapshots"));
		File.Delete(Path.Combine(folder, "snapshots", "PlayGames.txt"));
		PlayerPrefs.Reload();
		if (values != null)
		{
			foreach (KeyValuePair<string, int> v in values) PlayerPrefs.SetInt(v.Key, v.Value);
			PlayerPrefs.Save();
			PlayerPrefs.Reload();
		}
		ProfileManager._profileData = null;
		GameStats.reset();
		GameStats.updateStats = true;
		Unibiller.ApprovePurchasesForTest(false);
		Program.Seed();
	}

	/// <summary>The host's start on a profile that has done the tutorial and answered the reminders.</summary>
	public static void Start(Dictionary<string, int> values = null)
	{
		Dictionary<string, int> all = new Dictionary<string, int> { { "tutorialEnabled", 1 }, { "notificationsOn", 1 } };
		if (values != null) foreach (KeyValuePair<string, int> v in values) all[v.Key] = v.Value;
		NewProfile(all);
		Scenes.Start();
	}

	/// <summary>Restarts the program on the same profile file.</summary>
	public static void Restart()
	{
		Engine.Quit();
		Engine.Reset();
		PlayerPrefs.Reload();
		ProfileManager._profileData = null;
		Scenes.Start();
	}

	public static List<string> Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string c in commands) Assert.True(Program.Run(c, output), c);
		return new List<string>(output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>From the main menu into a run, until the gorilla is running.</summary>
	public static void Run()
	{
		Do("click PlayButton", "wait 3");
		Assert.True(Logic.isGameRunning());
	}

	/// <summary>Runs frames until the condition holds, at most for the given seconds; false if it never did.</summary>
	public static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (condition()) return true;
			Engine.RunFrames(1);
		}
		return condition();
	}

	/// <summary>
	/// Plays as a player watching the screen, until the condition holds or the seconds run out:
	/// jumps each rock as it comes, and dashes into a cave or pipe entrance while the bar is full.
	/// </summary>
	public static bool Dodge(Func<bool> condition, float seconds)
	{
		return Until(() =>
		{
			if (Move.getMoveState() != MoveController.PlayerStates.Run || Gorilla.getPlayerState() != MainCharacter.PlayerState.Normal) return condition();
			foreach (BKObject o in GameObject.Find("Pool").GetComponentsInChildren<BKObject>(false))
			{
				float ahead = o.transform.position.x - Move.position.x;
				if ((o.bkId == BKId.ROCK || o.bkId == BKId.BANANA_ROCK) && ahead > 0 && ahead < Move.getVelocity().x * 0.3f + 0.1f) Do("tap");
				else if ((o.bkId == BKId.CAVE || o.bkId == BKId.PIPE) && ahead > 0 && ahead < 1.5f && Singleton<GuiFunctionality>.Instance._tackleProgressBar.value >= 1) Do("swipe right");
				else continue;
				break;
			}
			return condition();
		}, seconds);
	}

	public static GameLogic Logic { get { return Singleton<GameLogic>.Instance; } }
	public static MainCharacter Gorilla { get { return Logic.mainChar; } }
	public static MoveController Move { get { return Gorilla.getMoveController(); } }
	public static ShopManager Shop { get { return Singleton<ShopManager>.Instance; } }

	public static string Label(string name)
	{
		GameObject go = Scenes.Find(name, 1);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	public static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, Engine.errors.Count == 0 ? "" : Engine.errors[0].ToString());
	}
}
