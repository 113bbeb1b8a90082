/*
 * Keeps a copy of the player profile in a Play Games snapshot, stored as a Dictionary<int,int>
 * serialized with BinaryFormatter, and merges it with the local ProfileManager data. OnEnable
 * subscribes to the snapshot events. When a load succeeds and the snapshot is empty, the
 * dictionary is seeded from local data and uploaded; otherwise the stored dictionary is
 * deserialized and shouldMerge is set. The main menu then calls updateInMainMenu, which either
 * asks through a yes/no popup or merges straight away. mergeLocalDataWithCloud runs the merge
 * rules for each group, writes each winning value into both ProfileManager and _profileDataCloud,
 * then saves the dictionary back as the snapshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Prime31;
using System.IO;
using System;

public class CloudManager : Singleton<CloudManager>
{
    /// <summary>
    /// False until the first mergeLocalDataWithCloud finishes. While it is false,
    /// setPlayerConfigdData copies cloud config values into the profile; after that it pushes local
    /// config values to the cloud instead.
    /// </summary>
    bool initialSyncCompleted;
    /// <summary>
    /// Cloud-side image of the profile, keyed by (int)ProfileData or by mission index plus
    /// MISSIONS_START_NUMBER. It is replaced whole when a non-empty snapshot loads, and it is the
    /// only object serialized on save.
    /// </summary>
    Dictionary<int,int> _profileDataCloud;
    /// <summary>
    /// Created in Start with CloudDataBinder attached, so every Deserialize call goes through the
    /// binder's type check.
    /// </summary>
    BinaryFormatter _binFormatter;

	/// <summary>
	/// Offset added to mission indexes so mission keys sit apart from ProfileData keys; mission 7
	/// is stored under 1007. ProfileData values must stay below 1000 for the two key ranges not to
	/// clash.
	/// </summary>
	private const int MISSIONS_START_NUMBER = 1000;
	/// <summary>
	/// Group names handed to getDictionaryFromKey; whatever it returns flows only into the dict
	/// parameter of the merge helpers.
	/// </summary>
	private const string kMissions = "achievements";
    private const string kPlayerConfig = "playerConfig";
    private const string kCurrentMissions = "currentMissions";
    private const string kPlayerStats = "playerStats";
    private const string kItems = "playerItems";
    private const string kHats = "playerHats";
    private const string kParachutes = "playerParachutes";
    private const string kMegaBoosts = "megaBoosts";

    /// <summary>
    /// Set by loadSnapshotSucceededEvent once a stored snapshot is decoded, and cleared by
    /// updateInMainMenu once it has acted on it, so each load leads to at most one merge decision.
    /// </summary>
    private bool shouldMerge { get; set; }

    // Only lets the generic collections and integers that make up the cloud dictionary be deserialized
    sealed class CloudDataBinder : SerializationBinder
    {
        /// <summary>
        /// The exact types accepted: the dictionary, the key/value pair array and its elements,
        /// int, and the runtime type of the default int comparer, which Dictionary serializes
        /// alongside its entries.
        /// </summary>
        static readonly Type[] allowedTypes =
        {
            typeof(Dictionary<int,int>),
            typeof(KeyValuePair<int,int>),
            typeof(KeyValuePair<int,int>[]),
            typeof(int),
            EqualityComparer<int>.Default.GetType()
        };

        /// <summary>
        /// BinaryFormatter calls this for each type named in the stream. Returning a type lets
        /// deserialization go on; throwing aborts the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Names from any assembly other than mscorlib are rejected before any type lookup is
            // attempted.
            if (assemblyName != null && typeName != null && assemblyName.StartsWith("mscorlib"))
            {
                // Passing false for throwOnError makes an unresolvable name yield null instead of
                // an exception, so it falls through to the SerializationException below.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // Membership is tested by Type equality against allowedTypes, so a
                // Dictionary<int,string> still resolves but is rejected here.
                if (type != null && Array.IndexOf(allowedTypes, type) >= 0)
                {
                    return type;
                }
            }
            // Reached for a null name, a non-mscorlib assembly, an unresolved name, or any type
            // outside the list.
            throw new SerializationException("Unexpected type in cloud data: " + typeName);
        }
    }

	/// <summary>
	/// Builds the empty cloud dictionary and the formatter that both loadSnapshotSucceededEvent and
	/// saveSnapshotData use; the binder must be in place before the first Deserialize.
	/// </summary>
	void Start()
	{
        shouldMerge = false;
        _profileDataCloud = new Dictionary<int,int>();
        _binFormatter = new BinaryFormatter();
        _binFormatter.Binder = new CloudDataBinder();
	}

    /// <summary>
    /// Starts true and is cleared after the first popup, or once showICloudMsg is found set. This
    /// instance therefore shows the sync popup at most once, and later merges go straight to
    /// mergeLocalDataWithCloud.
    /// </summary>
    bool showMessageOnlyOnce = true;

    /// <summary>
    /// Polled from the main menu. It does nothing unless a loaded snapshot has set shouldMerge, and
    /// nothing at all while cloudEnabled is 1.
    /// </summary>
    public void updateInMainMenu()
    {
        // cloudEnabled is 1 after the player declines the popup and also while the popup is
        // waiting for an answer (set below), so neither case triggers a merge or a second popup.
        if(ProfileManager.getData(ProfileData.cloudEnabled) == 1)
            return;

        if(shouldMerge == true)
        {
            // showICloudMsg 1 means this device already uploaded its data to an empty snapshot or
            // already showed the popup, so the merge runs without asking.
            if(ProfileManager.getData(ProfileData.showICloudMsg) == 1)
            {
                showMessageOnlyOnce = false;
            }

            if(showMessageOnlyOnce == true )
            {
                // Both flags are written before the popup opens. cloudEnabled 1 keeps
                // updateInMainMenu from acting again while the popup waits, and showICloudMsg 1
                // means later sessions skip the question.
                ProfileManager.setData(ProfileData.cloudEnabled,1);
                ProfileManager.setData(ProfileData.showICloudMsg,1);
                
                // Neither callback runs until the player answers, so the merge on the yes path
                // happens after this call has returned and shouldMerge has already been cleared.
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP, "icloud_sync_alert",
                    new EventDelegate.Callback(() =>
                    {
                        // Setting 2 before merging is what makes mergeLocalDataWithCloud run the
                        // field merges instead of only saving.
                        ProfileManager.setData(ProfileData.cloudEnabled,2);
                        ProfileManager.setData(ProfileData.tutorialEnabled,1);
                        Singleton<GuiFunctionality>.Instance.initOptionsMenu();
                        // The merge comes before updateEquipment and Dirt so the shop sees any
                        // items taken from the cloud, and before saveData so the merged values are
                        // stored locally.
                        mergeLocalDataWithCloud();
                        
                        Singleton<ShopManager>.Instance.updateEquipment();
                        Singleton<ShopManager>.Instance._stash.Dirt();
                        
                        ProfileManager.saveData(false);
                    }),
                    new EventDelegate.Callback(() =>
                    {
                        // Declining leaves cloudEnabled at 1. That stops every later
                        // updateInMainMenu call at its first check, and no merge is done.
                        ProfileManager.setData(ProfileData.cloudEnabled,1);
                        Singleton<GuiFunctionality>.Instance.initOptionsMenu();
                        ProfileManager.saveData(false);
                    }),
                    null
                );

                showMessageOnlyOnce = false;
            }
            else
            {
                // No popup path. cloudEnabled is 0 or 2 here, and mergeLocalDataWithCloud turns 0
                // into 2 before merging.
                mergeLocalDataWithCloud();
                Singleton<ShopManager>.Instance.updateEquipment();
                Singleton<ShopManager>.Instance._stash.Dirt();
            }
            
            // Cleared in both branches, even while the popup is still open; the yes callback
            // merges on its own rather than through this flag.
            shouldMerge=false;
        }
    }

    void OnEnable()
    {
        // Listen to all snapshot events, unregistered again in OnDisable
        GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
        // Subscriptions are paired one-to-one with the removals in OnDisable.
        GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
        GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
    }


    /// <summary>
    /// Mirrors OnEnable exactly, so disabling and re-enabling never leaves duplicate handlers
    /// attached.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
        GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
        GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
    }

    /// <summary>
    /// The loaded snapshot is either empty, in which case the local profile becomes the cloud copy
    /// and is uploaded at once, or a serialized dictionary that replaces _profileDataCloud and
    /// waits for updateInMainMenu to merge it.
    /// </summary>
    void loadSnapshotSucceededEvent(GPGSnapshot snapshot)
    {
        Debug.Log( "loadSnapshotSucceededEvent" );
        Utils.logObject( snapshot );

        // A zero-length payload is treated as no save at all, so the device seeds the cloud
        // instead of merging.
        if(snapshot.snapshotData.Length == 0)
        {
            //there is no save data, so we upload current data to play
            foreach(ProfileData dataType in ProfileManager._profileData.Keys)
            {
                // Add throws if a key is already present, so this seeding relies on
                // _profileDataCloud still being empty, as Start creates it.
                _profileDataCloud.Add((int)dataType,ProfileManager._profileData[dataType]);
            }
            
            // Mission statuses are added after the profile values under index +
            // MISSIONS_START_NUMBER; mission index 2 with status value 1 becomes entry 1002 → 1.
            int totalMissions = MissionManager.getMissionsCount();
            for(int i = 0; i < totalMissions; i++)
            {
                Mission mission = MissionManager.getMission(i);
                _profileDataCloud.Add( (int)mission._missionIndex+MISSIONS_START_NUMBER, (int)mission._status);
            }
            
            //save the data
            saveSnapshotData();
            
            //put flag that we have uploaded data, so we can show a popup 
            ProfileManager.setData(ProfileData.showICloudMsg,1);
        }
        else
        {
            // Deserialization goes through CloudDataBinder. A stream naming any other type throws
            // SerializationException, which this handler does not catch, so _profileDataCloud and
            // shouldMerge stay as they were.
            MemoryStream memStream = new MemoryStream(snapshot.snapshotData);
            // The cast throws InvalidCastException if the root object is another type the binder
            // admits, such as a bare int.
            _profileDataCloud = (Dictionary<int, int>)_binFormatter.Deserialize(memStream);

            // The merge is deferred to updateInMainMenu so the player can be asked first.
            shouldMerge = true;
        }
    }

    /// <summary>
    /// Only logs; shouldMerge stays false, so no merge follows a failed load.
    /// </summary>
    void loadSnapshotFailedEvent( string error )
    {
        Debug.Log( "loadSnapshotFailedEvent: " + error );
    }

    /// <summary>
    /// Nothing to update on success; _profileDataCloud already holds what was sent.
    /// </summary>
    void saveSnapshotSucceededEvent()
    {
        Debug.Log( "saveSnapshotSucceededEvent" );
        
    }

    /// <summary>
    /// Only logs; _profileDataCloud keeps its values, so the next saveSnapshotData sends them
    /// again.
    /// </summary>
    void saveSnapshotFailedEvent(string error)
    {
        Debug.Log( "saveSnapshotFailedEvent: " + error );
    }

    /// <summary>
    /// Deletes the remote snapshot only when signed in. _profileDataCloud and the local profile are
    /// left untouched, so the next saveSnapshotData uploads them again.
    /// </summary>
    public void resetCloudData()
    {
        if(Singleton<BKSocialManager>.Instance.isAuthenticated())
        {
            PlayGameServices.deleteSnapshot(Constants.DEFAULT_SAVE_NAME);
        }
    }

    /// <summary>
    /// Runs the group merges only when cloudEnabled ends up as 2. It always finishes by marking the
    /// initial sync done and saving the snapshot.
    /// </summary>
    public void mergeLocalDataWithCloud()
    {
        // A value of 0 is treated as consent and becomes 2, so the merges below run; a value of 1
        // stays 1 and skips them.
        if(ProfileManager.getData(ProfileData.cloudEnabled) == 0)
        {
            ProfileManager.setData(ProfileData.cloudEnabled,2);
        }

        if(ProfileManager.getData(ProfileData.cloudEnabled) == 2)
        {
            // Each merge step writes its winners into both ProfileManager and _profileDataCloud,
            // so the two agree on every key that is merged.
            mergePlayerConfig();

            mergeMissions();

            mergeBananaValue();

            mergePlayerStats();

            mergeMegaBoosts();

            mergeAchievements();
        }

        // Set only after the merges, so the config merge in this first pass still takes cloud
        // values; from the second call on it pushes local config up instead.
        if(initialSyncCompleted == false)
        {
            initialSyncCompleted = true;
        }

        // Saves even when the field merges were skipped, uploading whatever _profileDataCloud
        // holds at that point.
        saveSnapshotData();
    }

    /// <summary>
    /// Config flags have no best or worst rule: the cloud wins on the first merge and the device
    /// wins after that. With local alreadyRated 0 and cloud 1, the first merge sets local to 1,
    /// while a later merge with the same values sets the cloud to 0. A key missing from the cloud
    /// is filled from local either way.
    /// </summary>
    void setPlayerConfigdData( IDictionary dict, string key,ProfileData profileData)
    {
        int localValue = ProfileManager.getData(profileData);
        int dataKey = (int)profileData;
        if(_profileDataCloud.ContainsKey(dataKey))
        {
            if(initialSyncCompleted == false)
            {
                ProfileManager.setData(profileData,_profileDataCloud[dataKey]);
            }
            else
            {
                _profileDataCloud[dataKey] = localValue;
            }
        }
        else
        {
            _profileDataCloud[dataKey] = localValue;
        }
    }

    /// <summary>
    /// Reconciles each listed one-off flag through setPlayerConfigdData, one call per ProfileData
    /// entry.
    /// </summary>
    void mergePlayerConfig()
    {
        IDictionary dict = getDictionaryFromKey( kPlayerConfig );

        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_IsMagnetNew, ProfileData.isMagnetNew);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_IsRainbowNew, ProfileData.isRainbowNew);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_CaveShowMsg, ProfileData.caveShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_BirdShowMsg, ProfileData.birdShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_HogShowMsg, ProfileData.hogShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_AlreadyRated, ProfileData.alreadyRated);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_PipeShowMsg, ProfileData.pipeShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_TurtleShowMsg, ProfileData.turtleShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_InterstitialsOff, ProfileData.interstitialsOff);
        setPlayerConfigdData(dict, "pc_" + (int)LoadOldData.PlayerConfig.PC_snakeShowMsg, ProfileData.snakeShowMsg);
    }

    /// <summary>
    /// Returns null for every key, so each dict argument in the merge helpers is null and the
    /// merges read only _profileDataCloud and ProfileManager.
    /// </summary>
    IDictionary getDictionaryFromKey(string key)
    {
        return null;
    }

    /// <summary>
    /// Walks missions 0 to count-1 and lets calculateBestForMision pick the higher status for each;
    /// only the numeric index forms the dictionary key.
    /// </summary>
    void mergeMissions()
    {
        int totalMissions = MissionManager.getMissionsCount();
		IDictionary dict = getDictionaryFromKey( kMissions );
		for(int i = 0; i < totalMissions; i++)
		{
			Mission mission = MissionManager.getMission(i);
            string misssionDataKeyForCloud = "mi_" + (int)mission._missionIndex;
            // mission._status is passed by ref, so a higher cloud status is written straight into
            // that field with no separate setter call.
            calculateBestForMision( dict, misssionDataKeyForCloud , (int)mission._missionIndex, ref mission._status );
        }
    }

    /// <summary>
    /// The higher numeric status wins. With local 1 and cloud 2, status becomes 2; with local 2 and
    /// cloud 1, the cloud entry becomes 2. Equal values leave both sides unchanged, and an absent
    /// key is seeded with the local status.
    /// </summary>
    void calculateBestForMision( IDictionary dict, string key, int index , ref MissionStatus status )
    {
        int localValue = (int)status;
        int dataKey = index + MISSIONS_START_NUMBER;
        if(_profileDataCloud.ContainsKey(dataKey))
        {
            int cloudValue = _profileDataCloud[dataKey];
            if(localValue >= cloudValue)
            {
                _profileDataCloud[dataKey] = localValue;
            }
            else
            {
                status = (MissionStatus)cloudValue;
            }
        }
        else
        {
            _profileDataCloud[dataKey] = localValue;
        }
    }

    /// <summary>
    /// Keeps the larger of the local and cloud values on both sides. With local 120 and cloud 300,
    /// the profile is set to 300; with local 500 and cloud 300, the cloud is set to 500. A missing
    /// cloud key takes the local value.
    /// </summary>
    void calculateBest( IDictionary dict, string key , ProfileData profileData )
    {
        int localValue = ProfileManager.getData(profileData);
        int dataKey = (int)profileData;
        if( _profileDataCloud.ContainsKey(dataKey) )
        {
            int cloudValue = _profileDataCloud[dataKey];
            if( localValue >= cloudValue )
            {
                _profileDataCloud[dataKey] = localValue;
            }
            else
            {
                ProfileManager.setData(profileData,cloudValue);
            }
        }
        else
        {
            _profileDataCloud[dataKey] = localValue;
        }
    }

    /// <summary>
    /// Mirror of calculateBest that keeps the smaller value. With local 40 and cloud 25, the
    /// profile is set to 25; with local 10 and cloud 25, the cloud is set to 10. A missing cloud
    /// key takes the local value.
    /// </summary>
    void calculateWorst( IDictionary dict, string key , ProfileData profileData )
    {
        int localValue = ProfileManager.getData(profileData);
        int dataKey = (int)profileData;

        if( _profileDataCloud.ContainsKey(dataKey) )
        {
            int cloudValue = _profileDataCloud[dataKey];
            if( localValue <= cloudValue )
            {
                _profileDataCloud[dataKey] = localValue;
            }
            else
            {
                ProfileManager.setData(profileData,cloudValue);
            }
        }
        else
        {
            _profileDataCloud[dataKey] = localValue;
        }
    }

    /// <summary>
    /// Every stat, totals and bests alike, goes through calculateBest, so each ends as the maximum
    /// of the device and cloud values; syncing with an older save cannot lower a counter.
    /// </summary>
    void mergePlayerStats()
    {
        IDictionary dict = getDictionaryFromKey( kPlayerStats );

        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DistanceTotal, ProfileData.distanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_ToucanDistanceTotal, ProfileData.toucanDistanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BoarDistanceTotal, ProfileData.boarDistanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_CaveDistanceTotal, ProfileData.caveDistanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_RopesRodeTotal, ProfileData.ropesRodeTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DestroyedRocksTotal, ProfileData.destroyedRocksTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_LianaSweetSpotTotal, ProfileData.lianaSweetSpotTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesEnteredTreetopTotal, ProfileData.timesEnteredTreetopTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesEnteredCaveTotal, ProfileData.timesEnteredCaveTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesFellLavaPitTotal, ProfileData.timesFellLavaPitTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DestroyedStalagtitesTotal, ProfileData.destroyedStalagtitesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DestroyedDinosaurHeadsTotal, ProfileData.destroyedDinosaurHeadsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_WaterBouncesTotal, ProfileData.waterBouncesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_PowerDashUsedTotal, ProfileData.powerDashUsedTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_ReviveUsedTotal, ProfileData.reviveUsedTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_RainbowBananaEatenTotal, ProfileData.rainbowBananaEatenTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DeathsBySmashingObstacleTotal, ProfileData.deathsBySmashingObstacleTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DestroyedObstaclesTotal, ProfileData.destroyedObstaclesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DestroyedBananaRocksTotal, ProfileData.destroyedBananaRocksTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_GiraffeBouncesTotal, ProfileData.giraffeBouncesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_JumpedFlowersTotal, ProfileData.jumpedFlowersTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_SpiderWebTotal, ProfileData.spiderWebTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_WaterTotal, ProfileData.waterTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DeathsByBananaBallTotal, ProfileData.deathsByBananaBallTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesRodeToucan, ProfileData.timesRodeToucan);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesRodeBoar, ProfileData.timesRodeBoar);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_GlidedDistanceTotal, ProfileData.glidedDistanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_MagnetPickedTotal, ProfileData.grabbedMagnets);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BatsTotal, ProfileData.batsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BarrelTotal, ProfileData.barrelTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_PlayingTime, ProfileData.playingTime); 
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TimesPlayed, ProfileData.timesPlayed );
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TreetopDistanceTotal, ProfileData.treetopDistanceTotal );
        
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_UnderwaterAccess, ProfileData.underwaterAccess);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_GrabbedTurtles, ProfileData.grabbedTurtles);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TreasuresTaken, ProfileData.treasuresTaken);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_StreamsTaken, ProfileData.streamsTaken);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_UnderwaterBanana, ProfileData.underwaterBanana);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_UnderwaterDistance, ProfileData.underwaterDistance);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_StreamsWithPranha, ProfileData.streamsWithPranha);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_UnderwaterSwipedowns, ProfileData.underwaterSwipedowns);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_ElectrocutedByEel, ProfileData.electrocutedByEel);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TurtleKnocks, ProfileData.turtleKnocks);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_JungleDistance, ProfileData.jungleDistance);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_CrocodileHit, ProfileData.crocodileHit);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BananaDash, ProfileData.bananaDash);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_UnderwaterRainbowBanana, ProfileData.underwaterRainbowBanana);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_CrocodileBite, ProfileData.crocodileBite);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_PiranhaBite, ProfileData.piranhaBite);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BlowfishHit, ProfileData.blowfishHit);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DoubleBoostUsedTotal, ProfileData.doubleBananaUsed);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DistanceWithScuba, ProfileData.distanceWithScuba);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BananasWithDoubleBanana, ProfileData.bananasWithDoubleBanana);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BananasWithTreasure, ProfileData.bananasWithTreasure);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_DistanceBest,ProfileData.bestDistance);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BananaBest,ProfileData.bananaBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_ToucanDistanceBest,ProfileData.toucanDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_BoarDistanceBest,ProfileData.boarDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_CaveDistanceBest,ProfileData.caveDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_TreetopDistanceBest,ProfileData.treetopDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_HatsBought,ProfileData.hatsBought);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_CapesBought,ProfileData.capesBought);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_jumpedFrogsTotal,ProfileData.jumpedFrogsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_swipedDownFrogsTotal,ProfileData.swipedDownFrogsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_upPassedCrabsTotal,ProfileData.upPassedCrabsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_downPassedCrabsTotal,ProfileData.downPassedCrabsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_sinkedCastlesTotal,ProfileData.sinkedCastlesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_crabsTotal,ProfileData.crabsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_coconutsTotal,ProfileData.coconutsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_snakesTotal,ProfileData.snakesTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_avoidedBalloonsTotal,ProfileData.avoidedBalloonsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_distanceSnake,ProfileData.distanceSnake);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_beachDistanceBest,ProfileData.beachDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_beachDistanceTotal,ProfileData.beachDistanceTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalBalloons,ProfileData.totalBalloons);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalFrogJumps,ProfileData.totalFrogJumps);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalSnakes,ProfileData.totalSnakes);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalRockets,ProfileData.totalRockets);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalSandCastles,ProfileData.totalSandCastles);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_totalCanopyPlants,ProfileData.totalCanopyPlants);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_grabbedMagnets,ProfileData.grabbedMagnets);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_glidedDistanceBest,ProfileData.glidedDistanceBest);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_coconutDeathsTotal,ProfileData.coconutDeathsTotal);
        calculateBest(dict, "ps_" + (int)LoadOldData.PlayerStats.PS_usedGoldenHeartPromo,ProfileData.usedGoldenHeartPromo);
    }

    /// <summary>
    /// Golden hearts are taken as a pair from one side, so the acquired and used counts always come
    /// from the same save, unlike the per-field maximum used elsewhere.
    /// </summary>
    void mergeMegaBoosts()
    {
        IDictionary dict = getDictionaryFromKey(kMegaBoosts);

        int goldenHeartAcquired = ProfileManager.getData(ProfileData.goldenHeartAcquired);
        int goldenHeartUsed = ProfileManager.getData(ProfileData.goldenHeartUsed);
        
        // Missing cloud entries count as 0, so any local acquired count above 0 wins against a
        // cloud that never stored one.
        int goldenHeartAcquiredFromCloud = 0;
        int goldenHeartUsedFromCloud = 0;
        
        if(_profileDataCloud.ContainsKey((int)ProfileData.goldenHeartAcquired))
        {
            goldenHeartAcquiredFromCloud = _profileDataCloud[(int)ProfileData.goldenHeartAcquired];
        }
        if(_profileDataCloud.ContainsKey((int)ProfileData.goldenHeartUsed))
        {
            goldenHeartUsedFromCloud = _profileDataCloud[(int)ProfileData.goldenHeartUsed];
        }
        
        bool useLocalGoldenHeart = true;
        
        // The side with more hearts acquired wins; on a tie, the side with more used wins, and a
        // full tie keeps local. Local 3 acquired and 1 used against cloud 3 and 2 takes the cloud
        // pair; local 4 and 0 against cloud 3 and 3 keeps local.
        if(goldenHeartAcquired > goldenHeartAcquiredFromCloud)
        {
            useLocalGoldenHeart = true;
        }
        else if(goldenHeartAcquired == goldenHeartAcquiredFromCloud)
        {
            if(goldenHeartUsed >= goldenHeartUsedFromCloud)
            {
                useLocalGoldenHeart = true;
            }
            else
            {
                useLocalGoldenHeart = false;
            }
        }
        else
        {
            useLocalGoldenHeart = false;
        }
        
        
        if(useLocalGoldenHeart == true)
        {
            _profileDataCloud[(int)ProfileData.goldenHeartAcquired] = goldenHeartAcquired;
            _profileDataCloud[(int)ProfileData.goldenHeartUsed] = goldenHeartUsed;
        }
        else
        {
            ProfileManager.setData(ProfileData.goldenHeartAcquired,goldenHeartAcquiredFromCloud);
            ProfileManager.setData(ProfileData.goldenHeartUsed,goldenHeartUsedFromCloud);
        }

        // The remaining mega boost fields use the per-field maximum.
        calculateBest(dict, "goldenheartrun", ProfileData.timesPlayed);
        calculateBest(dict, "LuckyCharm", ProfileData.luckyCharmItem);
        calculateBest(dict, "MegaSale", ProfileData.megaSaleItem);
        calculateBest(dict, "GoldenBanana", ProfileData.goldenBananaItem);
        calculateBest(dict, "IAPs_Total", ProfileData.IAPsTotal);
    }

    /// <summary>
    /// Overwrites the cloud entry with the device value without comparing, adding the key if it is
    /// absent.
    /// </summary>
    void useLocalValue( IDictionary dict, string key, ProfileData profileData )
    {
        int localValue = ProfileManager.getData(profileData);
        _profileDataCloud[ (int)profileData] = localValue;
    }

    /// <summary>
    /// Copies the cloud value into the profile when the key is present. When it is absent, it seeds
    /// the cloud from local instead, so the first sync of a new field never erases local data.
    /// </summary>
    void useCloudValue( IDictionary dict, string key, ProfileData profileData )
    {
        int localValue = ProfileManager.getData(profileData);
        if(_profileDataCloud.ContainsKey((int)profileData))
        {
            ProfileManager.setData(profileData,_profileDataCloud[(int)profileData]);
        }
        else
        {
            _profileDataCloud[(int)profileData] = localValue;
        }
    }

    /// <summary>
    /// Sends one field to useLocalValue or useCloudValue. mergeBananaValue makes that choice once
    /// and applies it to every inventory field.
    /// </summary>
    void updateBananaValuesWithCloudData(bool useLocalValues, IDictionary dict, string key, ProfileData profileData)
	{
		if( useLocalValues ) 
		{
            useLocalValue(dict,key,profileData);
        } 
		else 
		{
            useCloudValue(dict,key,profileData);
		}
	}

    /// <summary>
    /// Bananas, power-ups, hats and parachutes are taken as one block from a single side, so the
    /// items and the banana balance stay from the same save.
    /// </summary>
    void mergeBananaValue()
    {
        IDictionary dict = getDictionaryFromKey( kItems );
        IDictionary bestDict = getDictionaryFromKey( kPlayerStats );

		string bananaDataKeyForCloud = "ps_" + (int)LoadOldData.PlayerStats.PS_BananaTotal;
		string bananaCurrentDataKeyForCloud = "ps_" + (int)LoadOldData.PlayerStats.PS_BananaCurrent;

        // The cloud wins unless one of the checks below picks local.
        bool useLocalValues = false;
        // A cloud missing either banana entry cannot be compared, so local wins and its values
        // seed the cloud.
        if(_profileDataCloud.ContainsKey((int)ProfileData.bananaTotal) == false || _profileDataCloud.ContainsKey((int)ProfileData.bananaCurrent) == false )
        {
            useLocalValues = true;
        }
        else
        {
            int cloudBananaBests = _profileDataCloud[(int)ProfileData.bananaTotal];
            int localBananaBests = ProfileManager.getData(ProfileData.bananaTotal);
            
            int cloudBananaCurrent = _profileDataCloud[(int)ProfileData.bananaCurrent];
            int localBananaCurrent = ProfileManager.getData(ProfileData.bananaCurrent);
            
            // Local wins with a higher bananaTotal, or with an equal total and a bananaCurrent
            // that is lower or equal. Totals of 5000 and 5000 with local current 200 and cloud
            // current 350 keep local; a local total of 4000 against a cloud 5000 takes every field
            // from the cloud.
            if(localBananaBests > cloudBananaBests)
            {
                useLocalValues = true;
            }

            if(localBananaBests == cloudBananaBests)
            {
                if(localBananaCurrent <= cloudBananaCurrent)
                {
                    useLocalValues = true;
                }
            }
        }

        // Power-up counts, one ProfileData entry per PowerUpType; useLocalValues is the same for
        // every call in this method.
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.BANANA_RAINBOW,       ProfileData.bananaRainbowPowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.TOUCAN,               ProfileData.toucanPowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.MAGNET,               ProfileData.magnetPowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.BOAR,                 ProfileData.boarPowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.GIRAFFE,              ProfileData.giraffePowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.GLIDE,                ProfileData.glidePowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.ONE_UP,               ProfileData.oneUpUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.SMALL_BOOST,          ProfileData.simpleBoostUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.BIG_BOOST,             ProfileData.doubleBoostUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.FULL_POWER_BAR,        ProfileData.fullPowerBarUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.WATER_BOUNCE,          ProfileData.waterBounceUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.FORCE_BOOST,           ProfileData.doubleBananasUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.TURTLE,                ProfileData.turtlePowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.TREASURE,              ProfileData.treasurePowerup);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.BANANA_DASH,           ProfileData.bananaDashUtil);
        updateBananaValuesWithCloudData( useLocalValues , dict,  "pi_" + (int)PowerUpType.SNAKE,                 ProfileData.snakePowerup);

        // Hat values, one ProfileData entry per HatItems value, taken from the same side as the
        // power-ups.
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.DEFAULT_HAT ,             ProfileData.hat1);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.RUNNING_SHOES,            ProfileData.hat2);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.MINERS_HAT,               ProfileData.hat3);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BEANIE,                   ProfileData.hat4);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.DOUBLE_BANANANANA,        ProfileData.hat5);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.FEDORA,                   ProfileData.hat6);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.GLIDER,                   ProfileData.hat7);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BINOCULARS,               ProfileData.hat8);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.DYNAMITE,                 ProfileData.hat9);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.TEA,                      ProfileData.hat10);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.JANITOR,                  ProfileData.hat11);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.INDIANA_JONES,            ProfileData.hat12);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.PROSPECTOR,               ProfileData.hat13);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.ICE_SPORTS,               ProfileData.hat14);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.MINER,                    ProfileData.hat15);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.DRUNK_BANANA,             ProfileData.hat16);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BANANAPI,                 ProfileData.hat17);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BERET,                    ProfileData.hat18);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.TOP_HAT,                  ProfileData.hat19);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.GATSBY,                   ProfileData.hat20);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.VIKING,                   ProfileData.hat21);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.FISH_BOWL,                ProfileData.hat22);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.MAGIC_BANANA,             ProfileData.hat23);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.PIRATE,                   ProfileData.hat24);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.PUMPKIN,                 ProfileData.hat25);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.SANTA,                    ProfileData.hat26);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.GOLD_COLLECTOR,           ProfileData.hat27);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.CHEF,                     ProfileData.hat28);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BAT,                      ProfileData.hat29);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.HALO,                     ProfileData.hat30);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.PUPPY,                    ProfileData.hat31);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.KONG,                     ProfileData.hat32);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.HEADPHONES,               ProfileData.hat33);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BULL,                     ProfileData.hat34);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.BURGER,                   ProfileData.hat35);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.RAINBOW,                  ProfileData.hat36);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.PROPELLER,                ProfileData.hat37);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "ph_" + (int)HatItems.SUNGLASSES,               ProfileData.hat38);
		
        // Parachute values, all settled before the default-parachute check below.
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.DEFAULT,            ProfileData.parachute1);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.TOUCAN,             ProfileData.parachute2);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.RED,                ProfileData.parachute3);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.FAST,               ProfileData.parachute4);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.LONG_GLIDE,          ProfileData.parachute5);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.CAMOUFLAGE,          ProfileData.parachute6);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.BOOSTER,             ProfileData.parachute7);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.SPARE_BUTTERFLY,     ProfileData.parachute8);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.YELLOW_BLUE,         ProfileData.parachute9);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.PRETZEL,             ProfileData.parachute10);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.PINEAPPLE,           ProfileData.parachute11);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.GOLD,                ProfileData.parachute12);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.ELASTIC,             ProfileData.parachute13);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.PICNIC,              ProfileData.parachute14);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.SHINING,             ProfileData.parachute15);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.RAINBOW,             ProfileData.parachute16);
        updateBananaValuesWithCloudData( useLocalValues, dict,  "pp_" + (int)ParachuteItems.POKA_PINEAPPLE,      ProfileData.parachute17);

        // Runs after every parachute field has been merged, so the check sees the merged ownership
        // rather than the pre-merge state.
        Singleton<ShopManager>.Instance.equipDefaultParachuteIfNoneEquipped();

        // The banana counts are written last, from the same side that was chosen by comparing
        // them.
        updateBananaValuesWithCloudData( useLocalValues, bestDict ,bananaDataKeyForCloud,  ProfileData.bananaTotal);
        updateBananaValuesWithCloudData( useLocalValues, bestDict ,bananaCurrentDataKeyForCloud,  ProfileData.bananaCurrent);
    }

    void mergeAchievements()
    {
        
    }

    /// <summary>
    /// Serializes the whole _profileDataCloud and uploads it under DEFAULT_SAVE_NAME. When not
    /// signed in, nothing is sent and the dictionary keeps the data for a later call.
    /// </summary>
    void saveSnapshotData()
    {
        if(Singleton<BKSocialManager>.Instance.isAuthenticated()) 
        {
            MemoryStream memStream = new MemoryStream();
            // The stream is built by the same formatter that decodes it on load, so its format
            // matches what loadSnapshotSucceededEvent reads.
            _binFormatter.Serialize(memStream, _profileDataCloud);
            
            // we want to overwrite any cloud data on a conflict
            PlayGameServices.saveSnapshot( Constants.DEFAULT_SAVE_NAME, true, memStream.ToArray(), "Banana Kong main save", GPGSnapshotConflictPolicy.MOST_RECENTLY_MODIFIED );
        }
    }
}
