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
    bool initialSyncCompleted;
    Dictionary<int,int> _profileDataCloud;
    BinaryFormatter _binFormatter;

	private const int MISSIONS_START_NUMBER = 1000;
	private const string kMissions = "achievements";
    private const string kPlayerConfig = "playerConfig";
    private const string kCurrentMissions = "currentMissions";
    private const string kPlayerStats = "playerStats";
    private const string kItems = "playerItems";
    private const string kHats = "playerHats";
    private const string kParachutes = "playerParachutes";
    private const string kMegaBoosts = "megaBoosts";

    private bool shouldMerge { get; set; }

    // Only lets the generic collections and integers that make up the cloud dictionary be deserialized
    sealed class CloudDataBinder : SerializationBinder
    {
        /// <summary>
        /// The comparer's runtime type is listed because a serialized Dictionary carries its
        /// comparer; without it even a valid cloud dictionary would fail to bind.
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
        /// Only mscorlib types on the allow list resolve; any other assembly, any null name or any
        /// unlisted type throws, which aborts the whole deserialization.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (assemblyName != null && typeName != null && assemblyName.StartsWith("mscorlib"))
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // Array.IndexOf compares Type instances, so the resolved type must be exactly one
                // of the listed closed generics, not a subclass or another instantiation.
                if (type != null && Array.IndexOf(allowedTypes, type) >= 0)
                {
                    return type;
                }
            }
            throw new SerializationException("Unexpected type in cloud data: " + typeName);
        }
    }

	void Start()
	{
        shouldMerge = false;
        _profileDataCloud = new Dictionary<int,int>();
        _binFormatter = new BinaryFormatter();
        // The binder has to be set before any Deserialize call, otherwise the formatter binds
        // whatever types the stream names.
        _binFormatter.Binder = new CloudDataBinder();
	}

    bool showMessageOnlyOnce = true;

    public void updateInMainMenu()
    {
        // A cloudEnabled value of 1 means the player declined syncing, so no merge or popup
        // happens again.
        if(ProfileManager.getData(ProfileData.cloudEnabled) == 1)
            return;

        if(shouldMerge == true)
        {
            // Once showICloudMsg is set, the question has been asked before, so later merges run
            // silently.
            if(ProfileManager.getData(ProfileData.showICloudMsg) == 1)
            {
                showMessageOnlyOnce = false;
            }

            if(showMessageOnlyOnce == true )
            {
                // Both flags are written before the popup shows, so closing the game without
                // answering still counts as declined and never shows the prompt again.
                ProfileManager.setData(ProfileData.cloudEnabled,1);
                ProfileManager.setData(ProfileData.showICloudMsg,1);
                
                Singleton<Popup>.Instance.showPopup(Popup.PopupType.YES_NO_POPUP, "icloud_sync_alert",
                    new EventDelegate.Callback(() =>
                    {
                        // Accepting sets cloudEnabled to 2, which is the only value for which
                        // mergeLocalDataWithCloud runs the per-field merges.
                        ProfileManager.setData(ProfileData.cloudEnabled,2);
                        ProfileManager.setData(ProfileData.tutorialEnabled,1);
                        Singleton<GuiFunctionality>.Instance.initOptionsMenu();
                        // The merge runs before the shop refresh and the save so that equipment
                        // and the stash reflect merged values and the merged result is what gets
                        // written locally.
                        mergeLocalDataWithCloud();
                        
                        Singleton<ShopManager>.Instance.updateEquipment();
                        Singleton<ShopManager>.Instance._stash.Dirt();
                        
                        ProfileManager.saveData(false);
                    }),
                    new EventDelegate.Callback(() =>
                    {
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
                // The silent path merges and refreshes the shop but does not call
                // ProfileManager.saveData, unlike the accept path.
                mergeLocalDataWithCloud();
                Singleton<ShopManager>.Instance.updateEquipment();
                Singleton<ShopManager>.Instance._stash.Dirt();
            }
            
            // Cleared after either path, so one loaded snapshot leads to at most one merge.
            shouldMerge=false;
        }
    }

    /// <summary>
    /// Handlers are attached on enable and removed on disable so a disabled or destroyed manager
    /// never receives snapshot callbacks.
    /// </summary>
    void OnEnable()
    {
        // Listen to all snapshot events, unregistered again in OnDisable
        GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
        GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
        GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
    }


    void OnDisable()
    {
        // Remove all event handlers
        GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
        GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
        GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
    }

    void loadSnapshotSucceededEvent(GPGSnapshot snapshot)
    {
        Debug.Log( "loadSnapshotSucceededEvent" );
        Utils.logObject( snapshot );

        // An empty snapshot means nothing has been saved yet, so the local profile is pushed up as
        // the first cloud copy instead of merging.
        if(snapshot.snapshotData.Length == 0)
        {
            //there is no save data, so we upload current data to play
            foreach(ProfileData dataType in ProfileManager._profileData.Keys)
            {
                // Add throws on a duplicate key, so this branch assumes _profileDataCloud is still
                // empty; a second empty-snapshot load in the same session would throw here.
                _profileDataCloud.Add((int)dataType,ProfileManager._profileData[dataType]);
            }
            
            int totalMissions = MissionManager.getMissionsCount();
            for(int i = 0; i < totalMissions; i++)
            {
                Mission mission = MissionManager.getMission(i);
                // Mission statuses share the dictionary with profile values, offset by
                // MISSIONS_START_NUMBER; mission index 3 is stored under key 1003. Profile keys
                // must stay below 1000 or they collide with missions.
                _profileDataCloud.Add( (int)mission._missionIndex+MISSIONS_START_NUMBER, (int)mission._status);
            }
            
            //save the data
            saveSnapshotData();
            
            //put flag that we have uploaded data, so we can show a popup 
            ProfileManager.setData(ProfileData.showICloudMsg,1);
        }
        else
        {
            MemoryStream memStream = new MemoryStream(snapshot.snapshotData);
            // The binder rejects any type outside its list, so a snapshot holding anything but a
            // Dictionary<int,int> of ints throws a SerializationException here instead of building
            // arbitrary objects.
            _profileDataCloud = (Dictionary<int, int>)_binFormatter.Deserialize(memStream);

            // Merging is deferred to updateInMainMenu so the player can be asked first; this
            // handler only stores the cloud copy.
            shouldMerge = true;
        }
    }

    void loadSnapshotFailedEvent( string error )
    {
        Debug.Log( "loadSnapshotFailedEvent: " + error );
    }

    void saveSnapshotSucceededEvent()
    {
        Debug.Log( "saveSnapshotSucceededEvent" );
        
    }

    void saveSnapshotFailedEvent(string error)
    {
        Debug.Log( "saveSnapshotFailedEvent: " + error );
    }

    public void resetCloudData()
    {
        if(Singleton<BKSocialManager>.Instance.isAuthenticated())
        {
            // Deletion is only attempted when signed in; the snapshot name must match the one used
            // in saveSnapshotData.
            PlayGameServices.deleteSnapshot("BKSave");
        }
    }

    public void mergeLocalDataWithCloud()
    {
        // An unset value of 0 is promoted to 2, so a profile that was never asked is treated as
        // having opted in.
        if(ProfileManager.getData(ProfileData.cloudEnabled) == 0)
        {
            ProfileManager.setData(ProfileData.cloudEnabled,2);
        }

        // With cloudEnabled at 1 the field merges are skipped, but the snapshot is still saved
        // below with whatever _profileDataCloud holds.
        if(ProfileManager.getData(ProfileData.cloudEnabled) == 2)
        {
            mergePlayerConfig();

            mergeMissions();

            mergeBananaValue();

            mergePlayerStats();

            mergeMegaBoosts();

            mergeAchievements();
        }

        // The first merge in a session lets cloud config win; every later merge lets local config
        // win, see setPlayerConfigdData.
        if(initialSyncCompleted == false)
        {
            initialSyncCompleted = true;
        }

        // Saving happens after every merge attempt, so the cloud copy is overwritten with the
        // merged dictionary even when nothing changed.
        saveSnapshotData();
    }

    /// <summary>
    /// Config flags are not compared: on the first sync an existing cloud value replaces the local
    /// one, afterwards the local value replaces the cloud one. Missing cloud keys always take the
    /// local value.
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

    void mergePlayerConfig()
    {
        IDictionary dict = getDictionaryFromKey( kPlayerConfig );

        setPlayerConfigdData(dict, "pc_" + (int)0, ProfileData.isMagnetNew);
        setPlayerConfigdData(dict, "pc_" + (int)1, ProfileData.isRainbowNew);
        setPlayerConfigdData(dict, "pc_" + (int)3, ProfileData.caveShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)4, ProfileData.birdShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)5, ProfileData.hogShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)10, ProfileData.alreadyRated);
        setPlayerConfigdData(dict, "pc_" + (int)15, ProfileData.pipeShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)16, ProfileData.turtleShowMsg);
        setPlayerConfigdData(dict, "pc_" + (int)18, ProfileData.interstitialsOff);
        setPlayerConfigdData(dict, "pc_" + (int)19, ProfileData.snakeShowMsg);
    }

    IDictionary getDictionaryFromKey(string key)
    {
        return null;
    }

    void mergeMissions()
    {
        int totalMissions = MissionManager.getMissionsCount();
		IDictionary dict = getDictionaryFromKey( kMissions );
		for(int i = 0; i < totalMissions; i++)
		{
			Mission mission = MissionManager.getMission(i);
            string misssionDataKeyForCloud = "mi_" + (int)mission._missionIndex;
            calculateBestForMision( dict, misssionDataKeyForCloud , (int)mission._missionIndex, ref mission._status );
        }
    }

    /// <summary>
    /// Higher status wins, so statuses are assumed to be ordered by progress. Ties keep local and
    /// write it to the cloud copy. The status is changed in place on the Mission through the ref.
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
    /// Higher value wins on either side; ties write the local value to the cloud copy. Example:
    /// local 500, cloud 800 sets the profile to 800 and leaves the cloud at 800.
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
    /// The lower value wins on either side; ties keep local. Example: local 5, cloud 3 sets the
    /// profile to 3.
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
    /// Every stat here keeps the higher value, so both totals and best records only ever grow
    /// across devices.
    /// </summary>
    void mergePlayerStats()
    {
        IDictionary dict = getDictionaryFromKey( kPlayerStats );

        calculateBest(dict, "ps_" + (int)0, ProfileData.distanceTotal);
        calculateBest(dict, "ps_" + (int)5, ProfileData.toucanDistanceTotal);
        calculateBest(dict, "ps_" + (int)7, ProfileData.boarDistanceTotal);
        calculateBest(dict, "ps_" + (int)9, ProfileData.caveDistanceTotal);
        calculateBest(dict, "ps_" + (int)13, ProfileData.ropesRodeTotal);
        calculateBest(dict, "ps_" + (int)14, ProfileData.destroyedRocksTotal);
        calculateBest(dict, "ps_" + (int)16, ProfileData.lianaSweetSpotTotal);
        calculateBest(dict, "ps_" + (int)17, ProfileData.timesEnteredTreetopTotal);
        calculateBest(dict, "ps_" + (int)18, ProfileData.timesEnteredCaveTotal);
        calculateBest(dict, "ps_" + (int)19, ProfileData.timesFellLavaPitTotal);
        calculateBest(dict, "ps_" + (int)20, ProfileData.destroyedStalagtitesTotal);
        calculateBest(dict, "ps_" + (int)21, ProfileData.destroyedDinosaurHeadsTotal);
        calculateBest(dict, "ps_" + (int)22, ProfileData.waterBouncesTotal);
        calculateBest(dict, "ps_" + (int)25, ProfileData.powerDashUsedTotal);
        calculateBest(dict, "ps_" + (int)26, ProfileData.reviveUsedTotal);
        calculateBest(dict, "ps_" + (int)27, ProfileData.rainbowBananaEatenTotal);
        calculateBest(dict, "ps_" + (int)29, ProfileData.deathsBySmashingObstacleTotal);
        calculateBest(dict, "ps_" + (int)30, ProfileData.destroyedObstaclesTotal);
        calculateBest(dict, "ps_" + (int)31, ProfileData.destroyedBananaRocksTotal);
        calculateBest(dict, "ps_" + (int)32, ProfileData.giraffeBouncesTotal);
        calculateBest(dict, "ps_" + (int)33, ProfileData.jumpedFlowersTotal);
        calculateBest(dict, "ps_" + (int)34, ProfileData.spiderWebTotal);
        calculateBest(dict, "ps_" + (int)37, ProfileData.waterTotal);
        calculateBest(dict, "ps_" + (int)38, ProfileData.deathsByBananaBallTotal);
        calculateBest(dict, "ps_" + (int)40, ProfileData.timesRodeToucan);
        calculateBest(dict, "ps_" + (int)41, ProfileData.timesRodeBoar);
        calculateBest(dict, "ps_" + (int)15, ProfileData.glidedDistanceTotal);
        calculateBest(dict, "ps_" + (int)28, ProfileData.grabbedMagnets);
        calculateBest(dict, "ps_" + (int)35, ProfileData.batsTotal);
        calculateBest(dict, "ps_" + (int)36, ProfileData.barrelTotal);
        calculateBest(dict, "ps_" + (int)39, ProfileData.playingTime); 
        calculateBest(dict, "ps_" + (int)42, ProfileData.timesPlayed );
        calculateBest(dict, "ps_" + (int)11, ProfileData.treetopDistanceTotal );
        
        calculateBest(dict, "ps_" + (int)44, ProfileData.underwaterAccess);
        calculateBest(dict, "ps_" + (int)45, ProfileData.grabbedTurtles);
        calculateBest(dict, "ps_" + (int)46, ProfileData.treasuresTaken);
        calculateBest(dict, "ps_" + (int)47, ProfileData.streamsTaken);
        calculateBest(dict, "ps_" + (int)48, ProfileData.underwaterBanana);
        calculateBest(dict, "ps_" + (int)49, ProfileData.underwaterDistance);
        calculateBest(dict, "ps_" + (int)50, ProfileData.streamsWithPranha);
        calculateBest(dict, "ps_" + (int)51, ProfileData.underwaterSwipedowns);
        calculateBest(dict, "ps_" + (int)52, ProfileData.electrocutedByEel);
        calculateBest(dict, "ps_" + (int)53, ProfileData.turtleKnocks);
        calculateBest(dict, "ps_" + (int)54, ProfileData.jungleDistance);
        calculateBest(dict, "ps_" + (int)55, ProfileData.crocodileHit);
        calculateBest(dict, "ps_" + (int)56, ProfileData.bananaDash);
        calculateBest(dict, "ps_" + (int)57, ProfileData.underwaterRainbowBanana);
        calculateBest(dict, "ps_" + (int)58, ProfileData.crocodileBite);
        calculateBest(dict, "ps_" + (int)59, ProfileData.piranhaBite);
        calculateBest(dict, "ps_" + (int)60, ProfileData.blowfishHit);
        calculateBest(dict, "ps_" + (int)24, ProfileData.doubleBananaUsed);
        calculateBest(dict, "ps_" + (int)62, ProfileData.distanceWithScuba);
        calculateBest(dict, "ps_" + (int)65, ProfileData.bananasWithDoubleBanana);
        calculateBest(dict, "ps_" + (int)66, ProfileData.bananasWithTreasure);
        calculateBest(dict, "ps_" + (int)1,ProfileData.bestDistance);
        calculateBest(dict, "ps_" + (int)3,ProfileData.bananaBest);
        calculateBest(dict, "ps_" + (int)6,ProfileData.toucanDistanceBest);
        calculateBest(dict, "ps_" + (int)8,ProfileData.boarDistanceBest);
        calculateBest(dict, "ps_" + (int)10,ProfileData.caveDistanceBest);
        calculateBest(dict, "ps_" + (int)12,ProfileData.treetopDistanceBest);
        calculateBest(dict, "ps_" + (int)63,ProfileData.hatsBought);
        calculateBest(dict, "ps_" + (int)64,ProfileData.capesBought);
        calculateBest(dict, "ps_" + (int)67,ProfileData.jumpedFrogsTotal);
        calculateBest(dict, "ps_" + (int)68,ProfileData.swipedDownFrogsTotal);
        calculateBest(dict, "ps_" + (int)69,ProfileData.upPassedCrabsTotal);
        calculateBest(dict, "ps_" + (int)70,ProfileData.downPassedCrabsTotal);
        calculateBest(dict, "ps_" + (int)71,ProfileData.sinkedCastlesTotal);
        calculateBest(dict, "ps_" + (int)72,ProfileData.crabsTotal);
        calculateBest(dict, "ps_" + (int)73,ProfileData.coconutsTotal);
        calculateBest(dict, "ps_" + (int)74,ProfileData.snakesTotal);
        calculateBest(dict, "ps_" + (int)75,ProfileData.avoidedBalloonsTotal);
        calculateBest(dict, "ps_" + (int)76,ProfileData.distanceSnake);
        calculateBest(dict, "ps_" + (int)77,ProfileData.beachDistanceBest);
        calculateBest(dict, "ps_" + (int)78,ProfileData.beachDistanceTotal);
        calculateBest(dict, "ps_" + (int)79,ProfileData.totalBalloons);
        calculateBest(dict, "ps_" + (int)80,ProfileData.totalFrogJumps);
        calculateBest(dict, "ps_" + (int)81,ProfileData.totalSnakes);
        calculateBest(dict, "ps_" + (int)82,ProfileData.totalRockets);
        calculateBest(dict, "ps_" + (int)83,ProfileData.totalSandCastles);
        calculateBest(dict, "ps_" + (int)84,ProfileData.totalCanopyPlants);
        calculateBest(dict, "ps_" + (int)85,ProfileData.grabbedMagnets);
        calculateBest(dict, "ps_" + (int)86,ProfileData.glidedDistanceBest);
        calculateBest(dict, "ps_" + (int)87,ProfileData.coconutDeathsTotal);
        calculateBest(dict, "ps_" + (int)88,ProfileData.usedGoldenHeartPromo);
    }

    /// <summary>
    /// The cloud values under keys 177 and 178 are taken as a pair so that acquired and used counts
    /// always come from the same side. Missing keys count as 0.
    /// </summary>
    void mergeMegaBoosts()
    {
        IDictionary dict = getDictionaryFromKey(kMegaBoosts);

        int goldenHeartAcquired = ProfileManager.getData(ProfileData.goldenHeartAcquired);
        int goldenHeartUsed = ProfileManager.getData(ProfileData.goldenHeartUsed);
        
        int goldenHeartAcquiredFromCloud = 0;
        int goldenHeartUsedFromCloud = 0;
        
        if(_profileDataCloud.ContainsKey(177))
        {
            goldenHeartAcquiredFromCloud = _profileDataCloud[177];
        }
        if(_profileDataCloud.ContainsKey(178))
        {
            goldenHeartUsedFromCloud = _profileDataCloud[178];
        }
        
        bool useLocalGoldenHeart = true;
        
        // More acquired wins outright; on equal acquired counts the side with more used wins, ties
        // going to local. Example: local 2 acquired 1 used, cloud 2 acquired 2 used picks the
        // cloud pair.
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
            _profileDataCloud[177] = goldenHeartAcquired;
            _profileDataCloud[178] = goldenHeartUsed;
        }
        else
        {
            ProfileManager.setData(ProfileData.goldenHeartAcquired,goldenHeartAcquiredFromCloud);
            ProfileManager.setData(ProfileData.goldenHeartUsed,goldenHeartUsedFromCloud);
        }

        // timesPlayed was already merged in mergePlayerStats, so this second pass finds both sides
        // equal and changes nothing.
        calculateBest(dict, "goldenheartrun", ProfileData.timesPlayed);
        calculateBest(dict, "LuckyCharm", ProfileData.luckyCharmItem);
        calculateBest(dict, "MegaSale", ProfileData.megaSaleItem);
        calculateBest(dict, "GoldenBanana", ProfileData.goldenBananaItem);
        calculateBest(dict, "IAPs_Total", ProfileData.IAPsTotal);
    }

    /// <summary>
    /// Overwrites the cloud entry with the local value, with no comparison.
    /// </summary>
    void useLocalValue( IDictionary dict, string key, ProfileData profileData )
    {
        int localValue = ProfileManager.getData(profileData);
        _profileDataCloud[ (int)profileData] = localValue;
    }

    /// <summary>
    /// Takes the cloud value when present; a missing key falls back to writing the local value up,
    /// so the two sides still end up equal.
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
    /// Items, hats, parachutes and banana counts are taken all from one side, picked by the banana
    /// totals, so owned items and spendable bananas stay consistent with each other.
    /// </summary>
    void mergeBananaValue()
    {
        IDictionary dict = getDictionaryFromKey( kItems );
        IDictionary bestDict = getDictionaryFromKey( kPlayerStats );

		string bananaDataKeyForCloud = "ps_" + (int)2;
		string bananaCurrentDataKeyForCloud = "ps_" + (int)4;

        bool useLocalValues = false;
        // Keys 9 and 152 are read as the cloud bananaTotal and bananaCurrent; if either is missing
        // the whole group uses local values.
        if(_profileDataCloud.ContainsKey(9) == false || _profileDataCloud.ContainsKey(152) == false )
        {
            useLocalValues = true;
        }
        else
        {
            int cloudBananaBests = _profileDataCloud[9];
            int localBananaBests = ProfileManager.getData(ProfileData.bananaTotal);
            
            int cloudBananaCurrent = _profileDataCloud[152];
            int localBananaCurrent = ProfileManager.getData(ProfileData.bananaCurrent);
            
            // Higher lifetime total wins for local; on an equal total local also wins if it has
            // spent more or the same, i.e. its current balance is lower or equal. Example: total
            // 1000 on both, local current 200, cloud current 300 keeps local.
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

        // Runs after the parachute values are replaced, since the owned set may have changed and
        // the equipped one must be among them.
        Singleton<ShopManager>.Instance.equipDefaultParachuteIfNoneEquipped();

        // The banana totals are written last, after the flags that decided useLocalValues were
        // read above, so the choice is not affected by these writes.
        updateBananaValuesWithCloudData( useLocalValues, bestDict ,bananaDataKeyForCloud,  ProfileData.bananaTotal);
        updateBananaValuesWithCloudData( useLocalValues, bestDict ,bananaCurrentDataKeyForCloud,  ProfileData.bananaCurrent);
    }

    void mergeAchievements()
    {
        
    }

    /// <summary>
    /// Nothing is saved while not authenticated; the dictionary stays in memory until a later save.
    /// </summary>
    void saveSnapshotData()
    {
        if(Singleton<BKSocialManager>.Instance.isAuthenticated()) 
        {
            MemoryStream memStream = new MemoryStream();
            // A fresh stream is built each time and its full contents are sent, so the snapshot
            // always holds the whole dictionary.
            _binFormatter.Serialize(memStream, _profileDataCloud);
            
            // we want to overwrite any cloud data on a conflict
            PlayGameServices.saveSnapshot( "BKSave", true, memStream.ToArray(), "Banana Kong main save", GPGSnapshotConflictPolicy.MOST_RECENTLY_MODIFIED );
        }
    }
}
