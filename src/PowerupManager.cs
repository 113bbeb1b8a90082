/*
 * Decides when magnets, rainbow bananas, treasure chests and rockets may appear during a run, and
 * applies the start-of-run boosts taken from the saved profile. GameLogic events drive it: a reset
 * or the start of running re-rolls the magnet and rainbow countdowns and clears the rocket
 * distance mark, and starting to play runs checkStartPowerUps. Spawning code polls the canShow
 * methods, and each poll can move the countdowns or the distance mark. The golden-hearts price
 * starts at 1 and only returns to 1 on a full reset.
 */
using UnityEngine;

public class PowerupManager : Singleton<PowerupManager>
{
    /// <summary>
    /// Distance in meters that must pass after the last rocket mark before another rocket may
    /// appear.
    /// </summary>
    private const int NEXT_ROCKET = 400;

    private bool _waterBounce = false;
    private bool _bananaDash = false;
    private int _nextMagnetRemaining = 0;
    private int _nextRainbowBananaRemaining = 0;
    /// <summary>
    /// Holds the meter reading at the last rocket, not a count of meters left.
    /// </summary>
    private int _nextRocketRemaining = 0;
    /// <summary>
    /// Set by forceSpawnRocket so the next canShowRocket call skips the cave and underwater check
    /// once.
    /// </summary>
    private bool _forceRocket = false;

    private int _golderHeartsNeeded = 1;

    private int _powerUpBananaMultiplier = 1;

    public int getPowerUpBananaMultiplier()
    {
        return _powerUpBananaMultiplier;
    }

    public bool hasWaterBounce()
    {
        return _waterBounce;
    }

    public bool hasBananaDash()
    {
        return _bananaDash;
    }

    private void OnEnable()
    {
        GameLogic.onGameReset += onGameReset;
        GameLogic.onStartRunning += onStartRunning;
        GameLogic.onStartPlaying += onStartPlaying;
    }

    private void OnDisable()
    {
        GameLogic.onGameReset -= onGameReset;
        GameLogic.onStartRunning -= onStartRunning;
        GameLogic.onStartPlaying -= onStartPlaying;
    }

    /// <summary>
    /// A partial reset re-rolls the countdowns and keeps the golden-hearts price; only a full reset
    /// sets it back to 1.
    /// </summary>
    private void onGameReset(bool fullReset)
    {
        _nextMagnetRemaining = nextMagnet();
        _nextRainbowBananaRemaining = nextRainbow();
        _nextRocketRemaining = 0;

        if (fullReset)
            _golderHeartsNeeded = 1;
    }

    /// <summary>
    /// The event passes no argument, so this overload always treats the start as full and applies
    /// the start boosts.
    /// </summary>
    private void onStartPlaying() { onStartPlaying(true); }

    private void onStartPlaying(bool fullReset)
    {
        if (fullReset)
        {
            checkStartPowerUps();
        }
    }

    private void onStartRunning()
    {
        _nextMagnetRemaining = nextMagnet();
        _nextRainbowBananaRemaining = nextRainbow();
        _nextRocketRemaining = 0;
    }

    public void setNewGolderHeartsPrice()
    {
        // Doubles the price on each call: 1, 2, 4, 8 and so on.
        _golderHeartsNeeded = _golderHeartsNeeded << 1;
    }

    public int getGolderHeartsNeeded()
    {
        return _golderHeartsNeeded;
    }

    public void checkStartPowerUps()
    {
        // Owning the lucky charm gives extra lives, and it is not used up.
        GameLogic.Instance.mainChar.hasExtraLives(ProfileManager.getData(ProfileData.luckyCharmItem) != 0);

        // The multiplier is rebuilt on each start: owning the golden banana doubles it and a
        // double-bananas item doubles it again, so it is 1, 2 or 4.
        _powerUpBananaMultiplier = 1;

        if (ProfileManager.getData(ProfileData.goldenBananaItem) != 0)
            _powerUpBananaMultiplier *= 2;

        // Each consumable costs one saved charge per start and is active only for that run.
        int DoubleBananas = ProfileManager.getData(ProfileData.doubleBananasUtil);
        if (DoubleBananas > 0)
        {
            ProfileManager.setData(ProfileData.doubleBananasUtil, DoubleBananas - 1);
            _powerUpBananaMultiplier *= 2;
            GameStats.addValue(Stats.USED_DOUBLE_BANANA, 1);
        }

        _waterBounce = false;

        int WaterBounce = ProfileManager.getData(ProfileData.waterBounceUtil);
        if (WaterBounce > 0)
        {
            ProfileManager.setData(ProfileData.waterBounceUtil, WaterBounce - 1);
            _waterBounce = true;
        }

        _bananaDash = false;

        int BananaDash = ProfileManager.getData(ProfileData.bananaDashUtil);
        if (BananaDash > 0)
        {
            ProfileManager.setData(ProfileData.bananaDashUtil, BananaDash - 1);
            _bananaDash = true;
        }
    }

	int nextRainbow(){
		// The integer Random.Range excludes its upper bound, so this adds -1, 0 or 1; at
		// Rainbow_Banana level 2 the gap is 4 to 6 polls.
		return 7 - Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Rainbow_Banana) + Random.Range(-1, 2);
	}
	
	int nextMagnet(){
		// Gives a gap of 7 to 9 polls.
		return 8 + Random.Range(-1, 2);
	}

    public bool canShowMagnet()
    {
        if (Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Magnet) > 0)
        {
            // Each poll counts down, even when a magnet is already active. In that case the slot
            // is spent and the countdown re-rolls without showing one.
            _nextMagnetRemaining--;
            if (_nextMagnetRemaining <= 0)
            {
                _nextMagnetRemaining = nextMagnet();

                if (!Singleton<GuiFunctionality>.Instance.isMagnetActive())
                    return true;
            }
        }
        return false;
    }

    public bool canShowRainbowBanana()
    {
        if (Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Rainbow_Banana) > 0)
        {
            _nextRainbowBananaRemaining--;
            if (_nextRainbowBananaRemaining <= 0)
            {
                _nextRainbowBananaRemaining = nextRainbow();

                return true;
            }
        }
        return false;
    }

    public bool canShowTreasureChest()
    {
        // Chests only appear past 1000 meters, with a 60% chance at Treasure level 4 and 25% at
        // any lower level.
        if (GameStats.getMeters() > 1000f && Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Treasure) > 0)
        {
            float RandomValue = Random.Range(0f,100f);
            float MaxChance = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Treasure) == 4 ? 60f : 25f;
            if (RandomValue <= MaxChance)
                return true;
        }
        return false;
    }

    public bool canShowRocket()
    {
        // Rockets need at least one cave entry and one underwater entry, counting both the saved
        // totals and this run, unless a rocket was forced.
        if ((ProfileManager.getData(ProfileData.timesEnteredCaveTotal) + GameStats.getValue(Stats.ACCESS_CAVE)) <= 0 ||
            (ProfileManager.getData(ProfileData.underwaterAccess) + GameStats.getValue(Stats.ACCESS_UNDERWATER)) <= 0)
        {
            if (!_forceRocket)
                return false;
        }

        _forceRocket = false;
       
        // Example: with the mark at 0, a poll at 250 m fails and one at 400 m succeeds, which
        // moves the mark to 400, so the next rocket needs 800 m.
        float localMeters = GameStats.getMeters() - _nextRocketRemaining;
        
        if (localMeters >= NEXT_ROCKET)
        {
            _nextRocketRemaining = GameStats.getMeters();
            return true;
        }
        return false;
    }

    public void forceSpawnRocket(Vector3 pos)
    {
        // A mark of -1000 puts the meter reading at least 1000 past it, so the next canShowRocket
        // poll passes the 400 m test.
        _nextRocketRemaining = -1000;
        _forceRocket = true;

        PoolManager.Instance.spawnObject(BKId.BEACH_ROCKET, pos, true);
    }
}
