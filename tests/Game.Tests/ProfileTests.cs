/*
 * Tests that profile values survive a restart or reload, that profile changes notify registered
 * handlers, that mission results persist, and that an old save file is migrated into a new
 * profile. Most tests drive the game through Play and then read values back with
 * ProfileManager.getData. The migration test writes an encrypted old-format file where LoadOldData
 * looks for it, builds a new profile, and deletes the file afterwards. PlayerPrefsReload saves,
 * reloads and then reloads the profile, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

/// <summary>The saved profile: values, events, missions and the old save.</summary>
public class ProfileTests
{
	[Fact]
	public void ARunIsStillThereAfterARestart()
	{
		Play.Start();
		Play.Run();
		Play.Do("wait 2");
		// Setting the velocity to zero stops the gorilla, so the run can end during the following
		// 12-second wait.
		Play.Move.slowVelocity(0);
		Play.Do("wait 12");
		int best = ProfileManager.getData(ProfileData.bestDistance);
		int bananas = ProfileManager.getData(ProfileData.bananaCurrent);
		Assert.True(best > 0);

		// After the restart, the best distance, the banana count and the stash's counter label
		// must all still match the values read before it.
		Play.Restart();

		Assert.Equal(best, ProfileManager.getData(ProfileData.bestDistance));
		Assert.Equal(bananas, ProfileManager.getData(ProfileData.bananaCurrent));
		Assert.Equal(bananas.ToString(), Play.Shop._stash.BananaCounter.text);
	}

	[Fact]
	public void ChangesRaiseEventsWithTheTotal()
	{
		Play.NewProfile();
		List<int[]> seen = new List<int[]>();
		// Each call records the new total and the reported change.
		ProfileManager.ProfileEvent handler = (ProfileData key, int total, int change) => seen.Add(new[] { total, change });
		ProfileManager.registerEvent(ProfileData.batsTotal, handler);
		ProfileManager.setData(ProfileData.batsTotal, 4);
		ProfileManager.addData(ProfileData.batsTotal, 3);
		ProfileManager.unregisterEvent(ProfileData.batsTotal, handler);
		ProfileManager.addData(ProfileData.batsTotal, 1);

		// setData(4) reports (4, 4) and addData(3) reports (7, 3). The addData(1) after
		// unregistering reports nothing, yet the total still reaches 8.
		Assert.Equal(new[] { new[] { 4, 4 }, new[] { 7, 3 } }, seen);
		Assert.Equal(8, ProfileManager.getData(ProfileData.batsTotal));
	}

	[Fact]
	public void AWonMissionStaysWonAfterAReload()
	{
		Play.Start();
		Play.Run();
		Mission cave = MissionManager.getCurrentMissions(false).Find(m => m._missionIndex == Missions.AccessCaveA);
		Assert.Equal(MissionStatus.InProgress, cave._status);

		// Entering the cave moves the AccessCaveA mission from InProgress to NotResolved while the
		// run continues.
		Play.Logic.switchArea(eArea.CAVE);
		Assert.Equal(MissionStatus.NotResolved, cave._status);

		PlayerPrefsReload();
		// The mission is looked up again by its list index, so the check reads the reloaded status
		// and not the object that was held.
		Assert.Equal(MissionStatus.NotResolved, MissionManager.getMission(MissionManager._missionList.IndexOf(cave))._status);
	}

	static void PlayerPrefsReload()
	{
		// Pending values are saved before PlayerPrefs is reloaded, and ProfileManager reloads last
		// so it picks up what was stored.
		UnityEngine.PlayerPrefs.Save();
		UnityEngine.PlayerPrefs.Reload();
		ProfileManager.loadData();
	}

	[Fact]
	public void ANewProfileStartsWithFiveGoldenHeartsAndNoOldSave()
	{
		Play.NewProfile();
		Assert.Equal(Constants.START_HEARTS, ProfileManager.getData(ProfileData.goldenHeartCurrent));
		// A new profile marks the old-file migration as already handled, with a value of 1.
		Assert.Equal(1, ProfileManager.getData(ProfileData.readDataFromOldFileOnlyOnce));
		Assert.Equal(0, ProfileManager.getData(ProfileData.bestDistance));
	}

	[Fact]
	public void AnOldSaveIsMigratedOnceAndNotTwice()
	{
		string file = oldSavePath();
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// Each array is sized by the old format's own count enum, so indexes line up with what
		// LoadOldData reads.
		int[] stats = new int[(int)LoadOldData.PlayerStats.PS_MAX5];
		stats[(int)LoadOldData.PlayerStats.PS_DistanceBest] = 1234;
		stats[(int)LoadOldData.PlayerStats.PS_BananaCurrent] = 777;
		int[] missions = new int[(int)LoadOldData.MissionsIndex.MI_MAX2];
		// Every mission is stored as 1 except CollectBananasA, which is 2. The asserts show that 2
		// migrates to Finnished and 1 to Availible.
		for (int i = 0; i < missions.Length; i++) missions[i] = 1;
		missions[(int)Missions.CollectBananasA] = 2;
		int[] items = new int[(int)LoadOldData.PowerUps.NUMBER_OF_ITEMS_V3];
		items[(int)LoadOldData.PowerUps.MAGNET] = 3;
		writeOldSave(file, stats, missions, items);
		try
		{
			Play.NewProfile();
			Assert.Equal(1234, ProfileManager.getData(ProfileData.bestDistance));
			Assert.Equal(777, ProfileManager.getData(ProfileData.bananaCurrent));
			Assert.Equal(3, ProfileManager.getData(ProfileData.magnetPowerup));
			// Missions are looked up by index in the full mission list, not among the current
			// ones.
			Assert.Equal(MissionStatus.Finnished, MissionManager._missionList.Find(m => m._missionIndex == Missions.CollectBananasA)._status);
			Assert.Equal(MissionStatus.Availible, MissionManager._missionList.Find(m => m._missionIndex == Missions.ReachMetersA)._status);

			// The reload below must keep 10, not 777. This shows the old file, which still exists
			// here, is not read a second time.
			ProfileManager.setData(ProfileData.bananaCurrent, 10);
			ProfileManager.saveData(true);
			UnityEngine.PlayerPrefs.Reload();
			ProfileManager.loadData();
			Assert.Equal(10, ProfileManager.getData(ProfileData.bananaCurrent));
		}
		finally
		{
			// The file is removed even when an assert fails, so no later test migrates it.
			File.Delete(file);
		}
	}

	static string oldSavePath()
	{
		// The folder comes from LoadOldData's own non-public method, so the file is written where
		// the loader looks.
		MethodInfo folder = typeof(LoadOldData).GetMethod("getDocumentDirectory", BindingFlags.Instance | BindingFlags.NonPublic);
		return (string)folder.Invoke(new LoadOldData(), null) + "playerData.txt";
	}

	/// <summary>Writes a save in the old format 112 with its own cipher, as the old game did.</summary>
	static void writeOldSave(string file, int[] stats, int[] missions, int[] items)
	{
		// The layout is a version line, then a section header before each list, with one value per
		// line.
		StringBuilder text = new StringBuilder("112\nplayerStats=\n");
		foreach (int v in stats) text.Append(v).Append('\n');
		text.Append("missions=\n");
		foreach (int v in missions) text.Append(v).Append('\n');
		text.Append("items=\n");
		foreach (int v in items) text.Append(v).Append('\n');
		while (text.Length % 16 != 0) text.Append('\n');

		// The key string is read by reflection from LoadOldData, so encryption matches its
		// decryption.
		string keyText = (string)typeof(LoadOldData).GetField("Key", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new LoadOldData());
		byte[] key = Encoding.UTF8.GetBytes(keyText);
		// The key is zero-padded up to the next multiple of 16 bytes. For example, 20 bytes would
		// become 32.
		Array.Resize(ref key, (key.Length + 15) / 16 * 16);
		using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CFB, Padding = PaddingMode.None })
		using (ICryptoTransform encryptor = cipher.CreateEncryptor(key, new byte[16]))
		{
			byte[] plain = Encoding.UTF8.GetBytes(text.ToString());
			File.WriteAllBytes(file, encryptor.TransformFinalBlock(plain, 0, plain.Length));
		}
	}
}
