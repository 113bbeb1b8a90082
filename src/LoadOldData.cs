/*
 * Reads a saved player-progress file from a fixed app directory, decrypts it with Rijndael in CFB
 * mode, and fills public int arrays with stats, settings, mission states, items, hats, parachutes
 * and mega boosts. loadData is the entry point: it stores the result of loadDataFromFile in
 * _loadingState. loadDataFromFile tries the primary file and, only if that file is absent, the
 * backup file. Decrypt turns the bytes into text and reads a format number from its first three
 * characters, and loadDataFromVersion then picks a per-version parser. Each parser walks the text
 * line by line and, after a header line, reads a fixed count of integer lines into the matching
 * array, so every array must already be large enough for the counts that parser reads.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// All loaded values live in instance fields. The only static member is PadToMultipleOf, so
/// separate instances load independently of one another.
/// </summary>
public class LoadOldData
{
    /// <summary>
    /// Format numbers as they appear in the first three characters of the decrypted text. SV_1 is
    /// 100 and each later member is one higher, up to SV_13 = 112. loadDataFromVersion compares the
    /// parsed number only against SV_12 and SV_13.
    /// </summary>
    private enum Version
    {
        SV_1 = 100,
        SV_2 = 101,
        SV_3 = 102,
        SV_4 = 103,
        SV_5 = 104,
        SV_6 = 105,
        SV_7 = 106,
        SV_8 = 107,
        SV_9 = 108,
        SV_10 = 109,
        SV_11 = 110,
        SV_12 = 111,
        SV_13 = 112
    }
    
    /// <summary>
    /// HAT_NONE is -1, so the real hats are numbered from 0. HAT_MAX (38) is the count that sizes
    /// _hatInfo and bounds every hats= block.
    /// </summary>
    public enum Hats
    {
        HAT_NONE = -1,
        
        HAT_1,
        HAT_2,
        HAT_3,
        HAT_4,
        HAT_5,
        HAT_6,
        HAT_7,
        HAT_8,
        HAT_9,
        HAT_10,
        HAT_11,
        HAT_12,
        HAT_13,
        HAT_14,
        HAT_15,
        HAT_16,
        HAT_17,
        HAT_18,
        HAT_19,
        HAT_20,
        HAT_21,
        HAT_22,
        HAT_23,
        HAT_24,
        HAT_25,
        HAT_26,
        HAT_27,
        HAT_28,
        HAT_29,
        HAT_30,
        HAT_31,
        HAT_32,
        HAT_33,
        HAT_34,
        HAT_35,
        HAT_36,
        HAT_37,
        HAT_38,
        HAT_MAX,
    };

    /// <summary>
    /// PARACHUTE_MAX (17) is the count that sizes _parachuteInfo and bounds every parachutes=
    /// block.
    /// </summary>
    public enum Parachutes
    {
        PARACHUTE_1,
        PARACHUTE_2,
        PARACHUTE_3,
        PARACHUTE_4,
        PARACHUTE_5,
        PARACHUTE_6,
        PARACHUTE_7,
        PARACHUTE_8,
        PARACHUTE_9,
        PARACHUTE_10,
        PARACHUTE_11,
        PARACHUTE_12,
        PARACHUTE_13,
        PARACHUTE_14,
        PARACHUTE_15,
        PARACHUTE_16,
        PARACHUTE_17,
        PARACHUTE_MAX
    };

    /// <summary>
    /// Item indices for _itemsList. BANANA is -1 and so has no slot. Each NUMBER_OF_ITEMS_Vn is the
    /// number of items one format generation stored, and it is reused as the index of the first
    /// item added after it: V1 is 11, V2 is 14 and V3 is 15. _itemsList is sized to
    /// NUMBER_OF_ITEMS_V3, which gives slots 0 to 14.
    /// </summary>
    public enum PowerUps
    {
        BANANA = -1,
        COLORED_BANANA = 0,
        BIRD,
        MAGNET,
        HOG,
        BONUS_SAVE,
        PARACHUTE,
        ONE_MORE_LIFE,
        BOOST_SIMPLE,
        BOOST_DOUBLE,
        START_WITH_POWER,
        WATER_BOUNCE,
        NUMBER_OF_ITEMS_V1,
        DOUBLE_BANANA = NUMBER_OF_ITEMS_V1,
        TURTLE,
        TREASURE,
        NUMBER_OF_ITEMS_V2,
        BANANA_DASH = NUMBER_OF_ITEMS_V2,
        NUMBER_OF_ITEMS_V3,
        SNAKE = NUMBER_OF_ITEMS_V3,
        NUMBER_OF_ITEMS
    };

    /// <summary>
    /// Indices into _megaBoosts. MBI_MAX1 (12) is the count stored by the format-11 and format-12
    /// parsers and is also the index of MBI_RemoveAds. MBI_MAX (14) sizes the array and bounds the
    /// megaboost= block in load13Version.
    /// </summary>
    public enum MegaBoostItem
    {
        MBI_GoldenHeart,
        MBI_GoldenHeartBought,
        MBI_GoldenHeartUsed,
        MBI_LuckyCharm,
        MBI_MegaSale,
        MBI_GoldenBanana,
        MBI_GoldenHeartRun,
        MBI_IAPs_Total,
        MBI_LuckyCharmPromoEarned,
        MBI_MegaSalePromoEarned,
        MBI_GoldenBananaPromoEarned,
        MBI_GoldenHeartsFree,
        MBI_MAX1,
        MBI_RemoveAds = MBI_MAX1,
        MBI_RemoveAdsPromoEarned,
        MBI_MAX
    };

	/// <summary>
	/// Indices into _playerStats, grouped by the format generation that added them. Each PS_MAXn is
	/// the running count at the end of one group and the start index of the next: PS_MAX1 = 40,
	/// PS_MAX2 = 42, PS_MAX3 = 43, PS_MAX4 = 64 and PS_MAX5 = 67. These values match the literal
	/// counts in the parsers; for example, load7Version reads 64 stats and load10Version reads 67.
	/// </summary>
	public enum PlayerStats
	{
		PS_DistanceTotal,
		PS_DistanceBest,
		PS_BananaTotal,
		PS_BananaBest,
		PS_BananaCurrent,
		PS_ToucanDistanceTotal,
		PS_ToucanDistanceBest,
		PS_BoarDistanceTotal,
		PS_BoarDistanceBest,
		PS_CaveDistanceTotal,
		PS_CaveDistanceBest,
		PS_TreetopDistanceTotal,
		PS_TreetopDistanceBest,
		PS_RopesRodeTotal,
		PS_DestroyedRocksTotal,
		PS_GlidedDistanceTotal,
		PS_LianaSweetSpotTotal,
		PS_TimesEnteredTreetopTotal,
		PS_TimesEnteredCaveTotal,
		PS_TimesFellLavaPitTotal,
		PS_DestroyedStalagtitesTotal,
		PS_DestroyedDinosaurHeadsTotal,
		PS_WaterBouncesTotal,
		PS_SimpleBoostUsedTotal,
		PS_DoubleBoostUsedTotal,
		PS_PowerDashUsedTotal,
		PS_ReviveUsedTotal,
		PS_RainbowBananaEatenTotal,
		PS_MagnetPickedTotal,
		PS_DeathsBySmashingObstacleTotal,
		PS_DestroyedObstaclesTotal,
		PS_DestroyedBananaRocksTotal,
		PS_GiraffeBouncesTotal,
		PS_JumpedFlowersTotal,
		PS_SpiderWebTotal,
		PS_BatsTotal,
		PS_BarrelTotal,
		PS_WaterTotal,
		PS_DeathsByBananaBallTotal,
		PS_PlayingTime,
		PS_MAX1,

		/* V3 Stats */
		PS_TimesRodeToucan = PS_MAX1,
		PS_TimesRodeBoar,
		PS_MAX2,

		/* V4 Stats */
		PS_TimesPlayed = PS_MAX2,
		PS_MAX3,

		/* V5 Stats */
        PS_SuperRunBest = PS_MAX3,
		PS_UnderwaterAccess,
		PS_GrabbedTurtles,
		PS_TreasuresTaken,
		PS_StreamsTaken,
		PS_UnderwaterBanana,
		PS_UnderwaterDistance,
		PS_StreamsWithPranha,
		PS_UnderwaterSwipedowns,
		PS_ElectrocutedByEel,
		PS_TurtleKnocks,
		PS_JungleDistance,
		PS_CrocodileHit,
		PS_BananaDash,
		PS_UnderwaterRainbowBanana,
		PS_CrocodileBite,
		PS_PiranhaBite,
		PS_BlowfishHit,
		PS_DoubleBanana,
		PS_DistanceWithScuba,

		/* V6 Stats */
		PS_HatsBought,
		/// <summary>
		/// PS_HatsBought, the last entry before this marker, is index 63, which makes PS_MAX4 equal
		/// to 64.
		/// </summary>
		PS_MAX4,

		/* V7 Stats */
		PS_CapesBought = PS_MAX4,
		PS_BananasWithDoubleBanana,
		PS_BananasWithTreasure,
		PS_MAX5,

		/* V9 Stats */
		PS_jumpedFrogsTotal = PS_MAX5,
		PS_swipedDownFrogsTotal,
		PS_upPassedCrabsTotal,
		PS_downPassedCrabsTotal,
		PS_sinkedCastlesTotal,
		PS_crabsTotal,
		PS_coconutsTotal,
		PS_snakesTotal,
		PS_avoidedBalloonsTotal,
		PS_distanceSnake,
		PS_beachDistanceBest,
		PS_beachDistanceTotal,
		PS_totalBalloons,
		PS_totalFrogJumps,
		PS_totalSnakes,
		PS_totalRockets,
		PS_totalSandCastles,
		PS_totalCanopyPlants,
		PS_grabbedMagnets,
		PS_glidedDistanceBest,
		PS_coconutDeathsTotal,
        PS_usedGoldenHeartPromo,
        /// <summary>
        /// _playerStats stops at PS_MAX5 (67). The entries from PS_jumpedFrogsTotal (67) onward are
        /// counted here, but no parser in this class reads them.
        /// </summary>
        PS_MAX

	};

	/// <summary>
	/// Indices into _playerConfig. Each PC_MAXn closes one group and starts the next: PC_MAX1 = 10,
	/// PC_MAX2 = 11, PC_MAX3 = 15, PC_MAX4 = 18 and PC_MAX5 = 19. The parsers' config counts follow
	/// these values: 10 for formats 1–2, 11 for 3–4, 15 for 5–11, and 19 for 12–13.
	/// </summary>
	public enum PlayerConfig
	{
		PC_IsMagnetNew,
		PC_IsRainbowNew,
		PC_RopeShowMsg,
		PC_CaveShowMsg,
		PC_BirdShowMsg,
		PC_HogShowMsg,
		PC_CurrentTutorial,
		PC_CurrentObjective1,
		PC_CurrentObjective2,
		PC_CurrentObjective3,
		PC_MAX1,

		/* V3 Config */
		PC_AlreadyRated = PC_MAX1,
		PC_MAX2,

		/* V4 Config */
		PC_ShowICloudMsg = PC_MAX2,
		PC_MusicOn,
		PC_SoundOn,
		PC_iCloudOn,
		PC_MAX3,

		/* V5 Config */
		PC_PipeShowMsg = PC_MAX3,
		PC_TurtleShowMsg,
		PC_NotificationsOn,
		PC_MAX4,

		/* V6 Config */
		PC_InterstitialsOff = PC_MAX4,
		PC_MAX5,

		/* V9 Config */
		PC_snakeShowMsg = PC_MAX5,
		PC_MAX
	};

	/// <summary>
	/// Indices into _missionInfo. MI_MAX1 = 69 closes the original mission set and is the first
	/// index of the V5 set. MI_MAX2 = 107 closes the V5 set and sizes the array. The parsers up to
	/// load9Version read 69 mission lines, and the later ones read 107.
	/// </summary>
	public enum MissionsIndex
	{
		MI_CollectBananasA,
		MI_ReachMetersA,
		MI_AccessCaveA,
		MI_AccessTreetopA,
		MI_AccessCaveAndTreetopA,
		MI_FlowerJumpsA,
		MI_HangLianaA,
		MI_ReachMetersB,
		MI_PowerDashThroughObstaclesA,
		MI_ReachMetersInCaveA,
		MI_RideToucanA,
		MI_CollectBananasB,
		MI_AccessCaveOrTreetopA,
		MI_BounceInTreesA,
		MI_RideToucanForMetersB,
		MI_FlowerJumpsB,
		MI_FallIntoLavaPitA,
		MI_RideBoar,
		MI_HangLianaB,
		MI_DestroyBoarBlocksA,
		MI_ReachMetersC,
		MI_PowerDashInAllAreas,
		MI_RunThroughSpiderwebsA,
		MI_StartWithFullPowerBar,
		MI_ReachMetersInCaveB,
		MI_CollectBananasC,
		MI_Revive,
		MI_CollectRainbowA,
		MI_DontPowerDashA,
		MI_RideToucanForMetersA,
		MI_DontCollectA,
		MI_ReachMetersInCaveC,
		MI_StartWithPowerDash,
		MI_DestroyDinosaurSkullA,
		MI_RideBoarForMetersA,
		MI_DestroyBananaRockA,
		MI_PowerDashThroughObstaclesB,
		MI_UseAllPowerUps,
		MI_RideBoarForMetersB,
		MI_BounceInWaterA,
		MI_DestroyDinosaurSkullB,
		MI_UseSimpleBoost,
		MI_ReachMetersInCaveD,
		MI_PowerDashA,
		MI_DestroyStalagtitesA,
		MI_RunThroughSpiderwebsB,
		MI_PowerDashB,
		MI_DestroyStalagtitesB,
		MI_ReachMetersD,
		MI_DestroyDinosaurSkullC,
		MI_AccessCaveB,
		MI_DestroyBananaRockB,
		MI_BounceOnGiraffeA,
		MI_RunIntoBatBarrelSpiderWeb,
		MI_DestroyStalagtitesC,
		MI_ReachMetersE,
		MI_HighFlowerJumpsA,
		MI_RideToucanB,
		MI_DestroyBoarBlocksB,
		MI_HangLianaInARowA,
		MI_AccessCaveC,
		MI_HangLianaC,
		MI_CollectRainbowB,
		MI_DestroyBoarBlocksInRowA,
		MI_CollectBananasD,
		MI_DestroyBananaRockC,
		MI_ReachMetersF,
		MI_CollectBananasE,
		MI_ReachMetersG,

		MI_MAX1,
		/* V5 beach update missions */
		MI_EnterUnderwaterArea = MI_MAX1,
		MI_Swim3Currents,
		MI_Collect75BananasUnderwater,
		MI_CompleteRunUsingHat,
		MI_ReachTreetopCaveUnderwater,
		MI_Swim8Current,
		MI_Reach500mUnderwater,
		MI_Reach1000mUnderwater,
		MI_Reach3000mUnderwater,
		MI_CompleteRunUsingNewLeaf,
		MI_RideTurtle,
		MI_Collect150BananasUnderwater,
		MI_Collect300BananasUnderwater,
		MI_EnterUnderwater2Times,
		MI_OpenTreasureChest,
		MI_Collect1000BananaDoubleBananas,
		MI_Knockover50ObstaclesRidingTurtle,
		MI_DontCollectBananasUnderwater,
		MI_Collect2000Bananas,
		MI_RunIntoPiranhaBlowfishSquidOrder,
		MI_UseDivingEquipmentUnderwater,
		MI_Run2000JungleHat,
		MI_Run1000CaveHat,
		MI_Make10EnemiesHitCrocodile,
		MI_PassCurrentWithPiranha,
		MI_Pass2CurrentWithPiranha,
		MI_Pass3CurrentWithPiranha,
		MI_DofgeEnemiesUnderwater,
		MI_Electrocuted3Times,
		MI_PassCurrentHitObstacle,
		MI_NeverTouchGround,
		MI_SwipeDown20Times,
		MI_GlideNewlyLead500m,
		MI_Hit3OrLessEnemiesRidingTurtle,
		MI_HitExactly5EnemiesRidingTurtle,
		MI_DontHitEnemy500mUnderwater,
		MI_DontHitEnemy1000mUnderwater,
		MI_60ObstaclesBananaDash,
		MI_MAX2,

		/* V9 beach update missions */
		MI_Beach1 = MI_MAX2,
		MI_Beach2,
		MI_Beach3,
		MI_Beach4,
		MI_Beach5,
		MI_Beach6,
		MI_Beach7,
		MI_Beach8,
		MI_Beach9,
		MI_Beach10,
		MI_Beach11,
		MI_Beach12,
		MI_Beach13,
		MI_Beach14,
		MI_Beach15,
		MI_Beach16,
		MI_Beach17,
		MI_Beach18,
		MI_Beach19,
		MI_Beach20,
		MI_Beach21,
		MI_Beach22,
		MI_Beach23,
		MI_Beach24,
		MI_Beach25,
		MI_Beach26,
		MI_Beach27,
		MI_Beach28,
		MI_Beach29,
		MI_Beach30,
		MI_Beach31,
		MI_MAX
	};

	/// <summary>
	/// Outcome stored in _loadingState. LDS_None is the enum default and is the value held until
	/// loadData runs. loadDataFromFile can return each of the other four members; it returns
	/// LDS_FileNotFound only when neither the primary file nor the backup file exists.
	/// </summary>
	public enum LoadedDataResult
	{
		LDS_None,
		LDS_FileNotFound,
		LDS_OpeningFileProblem,
		LDS_FileCorrupt,
		LDS_DataLoadedOK
	};

    /// <summary>
    /// Within this class, only loadData assigns this field. If loading throws, the assignment never
    /// happens and the field keeps its earlier value.
    /// </summary>
    public LoadedDataResult _loadingState;

    /// <summary>
    /// Both counts come from the enum terminators: 38 hats and 17 parachutes. They size the two
    /// arrays and bound the hats= and parachutes= loops in every parser that reads those blocks.
    /// </summary>
    private const int NUM_HATS = (int)Hats.HAT_MAX;
    private const int NUM_PARACHUTES = (int)Parachutes.PARACHUTE_MAX;

    /// <summary>
    /// Text of the Rijndael key. Decrypt encodes it as UTF-8 and zero-extends it to a multiple of
    /// 16 bytes before use.
    /// </summary>
    private string Key = "SAVE_DATA_KEY_PLACEHOLDER";
    /// <summary>
    /// Initialization vector handed to CreateDecryptor. Its 16 bytes match the 128-bit default
    /// block size of RijndaelManaged, and the IV length must equal the block size.
    /// </summary>
    private byte[] Vector = new byte[16];	// 16 bytes whole of 0x00

    /// <summary>
    /// A single UTF-8 encoder does both conversions: it turns Key into bytes and turns the
    /// decrypted bytes back into text.
    /// </summary>
    private UTF8Encoding Encoder = new UTF8Encoding();

	/*v 7 */
	public int[] _hatInfo = new int[NUM_HATS];
	/// <summary>
	/// The hat and parachute arrays are filled only by the parsers for format 7 and later, since
	/// only those handle the hats= and parachutes= headers.
	/// </summary>
	public int[] _parachuteInfo = new int[NUM_PARACHUTES];

	/// <summary>
	/// Every array is sized to the largest count any parser here reads: 67 stats, 19 config values,
	/// 107 missions, 14 mega boosts and 15 items. An older-format parser fills only a prefix of
	/// each array, and the remaining slots keep whatever they held before, which is 0 on a fresh
	/// instance.
	/// </summary>
	public int[] _playerStats = new int[(int)PlayerStats.PS_MAX5];
	public int[] _playerConfig = new int[(int)PlayerConfig.PC_MAX5];
	/// <summary>
	/// Mission slots hold the remapped codes produced by the parsers, not the raw numbers from the
	/// file.
	/// </summary>
	public int[] _missionInfo = new int[(int)MissionsIndex.MI_MAX2];
	public int[]	_megaBoosts = new int[(int)MegaBoostItem.MBI_MAX];
	public int[] _itemsList = new int[(int)PowerUps.NUMBER_OF_ITEMS_V3];

	/// <summary>
	/// Rounds the length up to the next multiple of pad using integer division. Array.Resize then
	/// puts a new, zero-extended array into the caller's reference. Example: 20 bytes with pad 16
	/// gives (20 + 15) / 16 * 16 = 32. A 32-byte array stays at 32 bytes, and an empty array stays
	/// empty.
	/// </summary>
	private static void PadToMultipleOf(ref byte[] src, int pad)
	{
		int len = (src.Length + pad - 1) / pad * pad;
		Array.Resize(ref src, len);
	}

	/// <summary>
	/// No method in this chain catches exceptions. Failures in file reading, decryption or number
	/// parsing therefore reach the caller of loadData, and _loadingState is not updated.
	/// </summary>
	public void loadData()
	{
		_loadingState = loadDataFromFile();
	}

    /// <summary>
    /// Returns a fixed absolute directory that ends in a slash, so callers can append a bare file
    /// name directly.
    /// </summary>
    string getDocumentDirectory()
    {
		return "/data/data/com.talbevel.bananakong/files/";
    }

	/// <summary>
	/// Tries the primary file first and reads the backup only when the primary does not exist. A
	/// primary file that exists but decrypts to empty text returns LDS_OpeningFileProblem without
	/// the backup being tried.
	/// </summary>
	LoadedDataResult loadDataFromFile()
	{
		string fileName = getDocumentDirectory() + "playerData.txt";
		if (File.Exists(fileName))
		{
            // Reads the whole file into memory. An I/O error here throws instead of producing
            // LDS_OpeningFileProblem.
            byte[] encryptedData = File.ReadAllBytes(fileName);
			// Decrypt changes version only when the decrypted text is non-empty, so a value still
			// at 0 means decryption produced nothing.
			int version = 0;

			string fileData = Decrypt(encryptedData, ref version);

			// Example: an empty file decrypts to an empty string, leaves version at 0, and yields
			// LDS_OpeningFileProblem. Text that starts with "111" sets version to 111 and goes on
			// to loadDataFromVersion.
			if (version != 0)
			{
				return loadDataFromVersion(fileData, version);
			}
			else
				return LoadedDataResult.LDS_OpeningFileProblem;

		}
		else
		{
			// The backup follows the same steps as the primary and produces the same result codes.
			string backupFileName = getDocumentDirectory() + "playerDataBackup.txt";

			if (File.Exists(backupFileName))
			{
				byte[] encryptedData = File.ReadAllBytes(backupFileName);
				int version = 0;
				string fileData = Decrypt(encryptedData, ref version);

				if (version != 0)
				{
					return loadDataFromVersion(fileData, version);
				}
				else
					return LoadedDataResult.LDS_OpeningFileProblem;
			}
		} 

		// Reached only when neither file exists.
		return LoadedDataResult.LDS_FileNotFound;
	}

    #region Decryption

    /// <summary>
    /// Builds the key from Key, decrypts the whole byte array with one Read call, and decodes the
    /// result as UTF-8. When that text is non-empty, it parses the first three characters into
    /// version; otherwise the caller's value is left unchanged.
    /// </summary>
    public string Decrypt(byte[] EncryptedValue, ref int version)
    {
		byte[] keyArray = Encoder.GetBytes(Key);
		// The key bytes are zero-extended to a multiple of 16 because Rijndael accepts only
		// certain key lengths. A key text that already encodes to 16 bytes passes through
		// unchanged.
		PadToMultipleOf(ref keyArray, 16);

        string DecryptedValue = string.Empty;
        // CFB mode with PaddingMode.None: the decryptor neither checks nor removes padding bytes.
        // These settings, together with the key and IV, must match the ones used to write the
        // file, or the output is not readable text.
        using (RijndaelManaged rDel = new RijndaelManaged { Mode = CipherMode.CFB, Padding = PaddingMode.None })
        {
            using (ICryptoTransform cTransform = rDel.CreateDecryptor(keyArray, Vector))
            {
                using (MemoryStream msDecrypt = new MemoryStream(EncryptedValue))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, cTransform, CryptoStreamMode.Read))
                    {
                        // The buffer is as long as the ciphertext, which is the most plaintext an
                        // unpadded decryption can give. count is the number of bytes the single
                        // Read returned, and only those bytes are copied out and decoded.
                        byte[] fromEncrypt = new byte[EncryptedValue.Length];
                        int count = csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
                        byte[] output = new byte[count];
                        Array.Copy(fromEncrypt, output, count);
                        DecryptedValue = Encoder.GetString(output);
                    }
                }
            }
        }
        // Both tests are true for any non-empty string and false for the empty one, so the version
        // is parsed whenever decryption produced any text.
        if(DecryptedValue.Length > 0 || DecryptedValue.CompareTo(string.Empty) != 0)
        {
            // Takes the first three characters as the format number; for example, "112" gives 112,
            // which is SV_13. Text shorter than three characters makes Substring throw, and
            // non-digit characters make Int32.Parse throw. Neither exception is caught.
            version = Int32.Parse(DecryptedValue.Substring(0, 3));
        }

        // The parsers receive the full text, version characters included. The line holding those
        // characters is skipped unless it exactly equals one of the header strings.
        return DecryptedValue;
    }

	/// <summary>
	/// Only formats 111 (SV_12) and 112 (SV_13) are dispatched. Every other number, including 100
	/// to 110, returns LDS_FileCorrupt without touching the arrays. The parsers return nothing and
	/// fail only by throwing, so any parse that completes is reported as LDS_DataLoadedOK.
	/// </summary>
	LoadedDataResult loadDataFromVersion(string fileData, int version)
	{
		if (version == (int) Version.SV_12)
		{
			load12Version(fileData);
		}
		else
		{
            if (version == (int)Version.SV_13)
            {
                load13Version(fileData);
            }
            else
                return LoadedDataResult.LDS_FileCorrupt;
		}
		return LoadedDataResult.LDS_DataLoadedOK;
	}

	/// <summary>
	/// Parser for the first format. It scans for the exact header lines playerStats=,
	/// playerConfig=, missions= and items=, and after each header reads the next 40, 10, 69 and 11
	/// lines as integers. Other lines are skipped, headers may appear in any order, and a repeated
	/// header overwrites the values from its earlier block.
	/// </summary>
	void load1Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		// The outer loop sees only lines that no inner loop consumed. If a block has fewer values
		// than its count, the next header line reaches Int32.Parse and throws. If the text ends
		// partway through a block, the remaining slots keep their old values and the outer loop
		// ends.
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				// 40 is PS_MAX1, the original stat set from PS_DistanceTotal through
				// PS_PlayingTime.
				for (int i = 0; i < 40; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load player's config
			if (tmpString.CompareTo("playerConfig=") == 0)
			{
                // 10 is PC_MAX1, the config set that ends with PC_CurrentObjective3.
                for (int i = 0; i < 10; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerConfig[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load missions
			if (tmpString.CompareTo("missions=") == 0)
			{
				// 69 is MI_MAX1, the original mission set.
				for (int i = 0; i < 69; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						int intVal = Int32.Parse(tmpString);
						if (intVal == 0)
							_missionInfo[i] = 2;
						if (intVal == 1)
							_missionInfo[i] = 0;
						if (intVal == 2)
							_missionInfo[i] = 2;
					}
				}
			}
			else
			// Load items
			if (tmpString.CompareTo("items=") == 0)
			{
				// 11 is NUMBER_OF_ITEMS_V1, the items from COLORED_BANANA through WATER_BOUNCE.
				for (int i = 0; i < 11; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_itemsList[i] = Int32.Parse(tmpString);
					}
				}
			}
		}
	}

	/// <summary>
	/// Works like load1Version, except that it reads 42 stats, adding PS_TimesRodeToucan and
	/// PS_TimesRodeBoar at indices 40 and 41.
	/// </summary>
	void load2Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 42; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 10; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
							for (int i = 0; i < 11; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Works like load2Version, but reads 11 config values, adding PC_AlreadyRated at index 10.
	/// </summary>
	void load3Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 42; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 11; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
							for (int i = 0; i < 11; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Reads 43 stats, which adds PS_TimesPlayed at index 42, and 11 config values. Missions and
	/// items are read as in the earlier parsers.
	/// </summary>
	void load4Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 43; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 11; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
							for (int i = 0; i < 11; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Like load4Version, but reads 15 config values (PC_MAX3), which adds PC_ShowICloudMsg through
	/// PC_iCloudOn at indices 11 to 14.
	/// </summary>
	void load5Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 43; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 15; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
							for (int i = 0; i < 11; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Like load5Version, but the items= block holds 14 values, adding DOUBLE_BANANA, TURTLE and
	/// TREASURE at indices 11 to 13.
	/// </summary>
	void load6Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 43; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 15; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
                            for (int i = 0; i < 14; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Reads 64 stats (PS_MAX4, through PS_HatsBought) and, unlike the earlier parsers, goes on
	/// past items= to handle the hats= and parachutes= blocks. Those blocks hold NUM_HATS and
	/// NUM_PARACHUTES lines.
	/// </summary>
	void load7Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 64; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 15; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
                            for (int i = 0; i < 14; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load hats
						if (tmpString.CompareTo("hats=") == 0)
						{
							// The file must hold exactly 38 hat lines at this point. Any shortfall
							// pulls the following header into Int32.Parse.
							for (int i = 0; i < NUM_HATS; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_hatInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load parachutes
						if (tmpString.CompareTo("parachutes=") == 0)
						{
							for (int i = 0; i < NUM_PARACHUTES; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_parachuteInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Has the same blocks as load7Version, but items= holds 15 values, adding BANANA_DASH at index
	/// 14.
	/// </summary>
	void load9Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 64; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 15; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						for (int i = 0; i < 69; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
                            for (int i = 0; i < 15; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load hats
						if (tmpString.CompareTo("hats=") == 0)
						{
							for (int i = 0; i < NUM_HATS; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_hatInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load parachutes
						if (tmpString.CompareTo("parachutes=") == 0)
						{
							for (int i = 0; i < NUM_PARACHUTES; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_parachuteInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Reads 67 stats (PS_MAX5) and 107 missions (MI_MAX2), which brings in the V5 mission set. The
	/// other blocks match load9Version.
	/// </summary>
	void load10Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 67; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
				// Load player's config
				if (tmpString.CompareTo("playerConfig=") == 0)
				{
                    for (int i = 0; i < 15; i++)
					{   // Restart variable
						tmpString = read.ReadLine();
						if (tmpString != null)
						{
							_playerConfig[i] = Int32.Parse(tmpString);
						}
					}
				}
				else
					// Load missions
					if (tmpString.CompareTo("missions=") == 0)
					{
						// Mission lines from index 69 onward fill the V5 missions, starting with
						// MI_EnterUnderwaterArea.
						for (int i = 0; i < 107; i++)
						{   // Restart variable
							tmpString = read.ReadLine();
							if (tmpString != null)
							{
								int intVal = Int32.Parse(tmpString);
								if (intVal == 0)
									_missionInfo[i] = 2;
								if (intVal == 1)
									_missionInfo[i] = 0;
								if (intVal == 2)
									_missionInfo[i] = 2;
							}
						}
					}
					else
						// Load items
						if (tmpString.CompareTo("items=") == 0)
						{
                            for (int i = 0; i < 15; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_itemsList[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load hats
						if (tmpString.CompareTo("hats=") == 0)
						{
							for (int i = 0; i < NUM_HATS; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_hatInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
					else
						// Load parachutes
						if (tmpString.CompareTo("parachutes=") == 0)
						{
							for (int i = 0; i < NUM_PARACHUTES; i++)
							{   // Restart variable
								tmpString = read.ReadLine();
								if (tmpString != null)
								{
									_parachuteInfo[i] = Int32.Parse(tmpString);
								}
							}
						}
		}
	}

	/// <summary>
	/// Like load10Version, with an added megaboost= block of 12 values (MBI_MAX1), from
	/// MBI_GoldenHeart through MBI_GoldenHeartsFree.
	/// </summary>
	void load11Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 67; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load player's config
			if (tmpString.CompareTo("playerConfig=") == 0)
			{
                for (int i = 0; i < 15; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerConfig[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load missions
			if (tmpString.CompareTo("missions=") == 0)
			{
				for (int i = 0; i < 107; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						int intVal = Int32.Parse(tmpString);
						if (intVal == 0)
							_missionInfo[i] = 2;
						if (intVal == 1)
							_missionInfo[i] = 0;
						if (intVal == 2)
							_missionInfo[i] = 2;
					}
				}
			}
			else
			// Load items
			if (tmpString.CompareTo("items=") == 0)
			{
                for (int i = 0; i < 15; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_itemsList[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load hats
			if (tmpString.CompareTo("hats=") == 0)
			{
				for (int i = 0; i < NUM_HATS; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_hatInfo[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load parachutes
			if (tmpString.CompareTo("parachutes=") == 0)
			{
				for (int i = 0; i < NUM_PARACHUTES; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_parachuteInfo[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load megaboosts
			if (tmpString.CompareTo("megaboost=") == 0)
			{
                // 12 values leave MBI_RemoveAds and MBI_RemoveAdsPromoEarned, indices 12 and 13,
                // untouched.
                for (int i = 0; i < 12; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_megaBoosts[i] = Int32.Parse(tmpString);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reached for format 111. Works like load11Version, but reads 19 config values (PC_MAX5),
	/// adding PC_PipeShowMsg, PC_TurtleShowMsg, PC_NotificationsOn and PC_InterstitialsOff at
	/// indices 15 to 18.
	/// </summary>
	void load12Version(string fileData)
	{
		StringReader read = new StringReader(fileData);
		string tmpString;
		while ((tmpString = read.ReadLine()) != null)
		{
			// Load player's stats
			if (tmpString.CompareTo("playerStats=") == 0)
			{
				for (int i = 0; i < 67; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerStats[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load player's config
			if (tmpString.CompareTo("playerConfig=") == 0)
			{
                // 19 equals the length of _playerConfig, so every config slot is written when the
                // block is complete.
                for (int i = 0; i < 19; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_playerConfig[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load missions
			if (tmpString.CompareTo("missions=") == 0)
			{
				for (int i = 0; i < 107; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						int intVal = Int32.Parse(tmpString);
						if (intVal == 0)
							_missionInfo[i] = 2;
						if (intVal == 1)
							_missionInfo[i] = 0;
						if (intVal == 2)
							_missionInfo[i] = 2;
					}
				}
			}
			else
			// Load items
			if (tmpString.CompareTo("items=") == 0)
			{
                for (int i = 0; i < 15; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_itemsList[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load hats
			if (tmpString.CompareTo("hats=") == 0)
			{
				for (int i = 0; i < NUM_HATS; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_hatInfo[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load parachutes
			if (tmpString.CompareTo("parachutes=") == 0)
			{
				for (int i = 0; i < NUM_PARACHUTES; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_parachuteInfo[i] = Int32.Parse(tmpString);
					}
				}
			}
			else
			// Load megaboosts
			if (tmpString.CompareTo("megaboost=") == 0)
			{
                for (int i = 0; i < 12; i++)
				{   // Restart variable
					tmpString = read.ReadLine();
					if (tmpString != null)
					{
						_megaBoosts[i] = Int32.Parse(tmpString);
					}
				}
			}
		}
	}

    /// <summary>
    /// Reached for format 112. It has the same blocks as load12Version, but every count comes from
    /// an enum terminator, so megaboost= now holds 14 values, including the two remove-ads entries.
    /// Moving a terminator changes how many lines this parser consumes, and with it the file layout
    /// it accepts.
    /// </summary>
    void load13Version(string fileData)
    {
        StringReader read = new StringReader(fileData);
        string tmpString;
        while ((tmpString = read.ReadLine()) != null)
        {
            // Load player's stats
            if (tmpString.CompareTo("playerStats=") == 0)
            {
                // PS_MAX5 is 67, the length of _playerStats, so the loop stays inside the array.
                for (int i = 0; i < (int)PlayerStats.PS_MAX5; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _playerStats[i] = Int32.Parse(tmpString);
                    }
                }
            }
            else
            // Load player's config
            if (tmpString.CompareTo("playerConfig=") == 0)
            {
                // PC_MAX5 is 19, matching the length of _playerConfig.
                for (int i = 0; i < (int)PlayerConfig.PC_MAX5; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _playerConfig[i] = Int32.Parse(tmpString);
                    }
                }
            }
            else
            // Load missions
            if (tmpString.CompareTo("missions=") == 0)
            {
                // MI_MAX2 is 107, and each value goes through the same 0/1/2 remapping as in the
                // other parsers.
                for (int i = 0; i < (int)MissionsIndex.MI_MAX2; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        int intVal = Int32.Parse(tmpString);
                        if (intVal == 0)
                            _missionInfo[i] = 2;
                        if (intVal == 1)
                            _missionInfo[i] = 0;
                        if (intVal == 2)
                            _missionInfo[i] = 2;
                    }
                }
            }
            else
            // Load items
            if (tmpString.CompareTo("items=") == 0)
            {
                // NUMBER_OF_ITEMS_V3 is 15, so the items run from COLORED_BANANA (index 0) to
                // BANANA_DASH (index 14).
                for (int i = 0; i < (int)PowerUps.NUMBER_OF_ITEMS_V3; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _itemsList[i] = Int32.Parse(tmpString);
                    }
                }
            }
            else
            // Load hats
            if (tmpString.CompareTo("hats=") == 0)
            {
                for (int i = 0; i < NUM_HATS; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _hatInfo[i] = Int32.Parse(tmpString);
                    }
                }
            }
            else
            // Load parachutes
            if (tmpString.CompareTo("parachutes=") == 0)
            {
                for (int i = 0; i < NUM_PARACHUTES; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _parachuteInfo[i] = Int32.Parse(tmpString);
                    }
                }
            }
            else
            // Load megaboosts
            if (tmpString.CompareTo("megaboost=") == 0)
            {
                // MBI_MAX is 14, matching the length of _megaBoosts, so indices 12 and 13 are read
                // only in this format.
                for (int i = 0; i < (int)MegaBoostItem.MBI_MAX; i++)
                {   // Restart variable
                    tmpString = read.ReadLine();
                    if (tmpString != null)
                    {
                        _megaBoosts[i] = Int32.Parse(tmpString);
                    }
                }
            }
        }
    }
    #endregion
};
