/*
 * Tests of a single run, driven through Play with scripted input commands such as tap, hold,
 * swipe, click and wait, and checked against the movement controller, GameStats, the camera, the
 * wave, revives, the score screen, missions and power-ups. Many tests set up a profile with
 * Play.Start and a dictionary of profile values, then wait for a state with Play.Until, which must
 * return true within the given limit. The "show" command returns the visible labels as "name:
 * text" lines, which the asserts search with Contains.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A run: the controls, the camera and spawning, the wave, and how a run ends.</summary>
public class RunTests
{
	[Fact]
	public void ARunMovesCollectsBananasAndCountsMeters()
	{
		Play.Start();
		Play.Run();
		Play.Do("wait 1");

		// One second into a run, the gorilla is past x = 4, more than 10 meters are counted and at
		// least one banana has been collected.
		Assert.True(Play.Gorilla.transform.position.x > 4);
		Assert.True(GameStats.getMeters() > 10);
		Assert.True(GameStats.getBananas() > 0);
		Assert.Contains("_meterLabel: " + GameStats.getMeters() + "m", Play.Do("show"));
		Assert.Contains("_bananaLabel: " + GameStats.getBananas(), Play.Do("show"));
		Play.NoErrors();
	}

	[Fact]
	public void ATapJumpsAndAHoldGlides()
	{
		Play.Start();
		Play.Run();
		// A single tap puts the gorilla in the Jump state moving upward, and counts one player
		// jump.
		Play.Do("tap", "wait 0.1");
		Assert.Equal(MoveController.PlayerStates.Jump, Play.Move.getMoveState());
		Assert.True(Play.Move.getVelocity().y > 0);
		Assert.Equal(1, GameStats.getValue(Stats.JUMPS_PLAYER));
		Assert.False(Play.Move.isGliding());

		Play.Do("wait 1", "hold", "wait 0.4");
		Assert.True(Play.Move.isGliding());
		// While gliding, the vertical velocity is held at 0.36 × 0 − 2.4 = −2.4, compared to three
		// decimal places.
		Assert.Equal(0.36f * 0 - 2.4f, Play.Move.getVelocity().y, 3);
		Play.Do("release");
		Assert.False(Play.Move.isGliding());
	}

	[Fact]
	public void ASwipeDownFastFallsOnlyHighEnough()
	{
		Play.Start();
		Play.Run();
		// On the ground, a swipe down leaves the gorilla running. The fast fall only happens 0.2 s
		// after a tap, when it is airborne.
		Play.Do("swipe down");
		Assert.Equal(MoveController.PlayerStates.Run, Play.Move.getMoveState());

		Play.Do("tap", "wait 0.2", "swipe down");
		Assert.Equal(MoveController.PlayerStates.FastFall, Play.Move.getMoveState());
		Assert.True(Play.Move.getVelocity().y < -10);
	}

	[Fact]
	public void ASwipeRightDashesOnlyWithAFullBar()
	{
		Play.Start();
		Play.Run();
		// With an empty power bar, a swipe right does not start a Tackle.
		Play.Do("swipe right");
		Assert.NotEqual(MoveController.PlayerStates.Tackle, Play.Move.getMoveState());

		Singleton<GuiFunctionality>.Instance.setPowerDashFull();
		Play.Do("swipe right", "wait 0.4");
		Assert.Equal(MoveController.PlayerStates.Tackle, Play.Move.getMoveState());
		Assert.True(Play.Move.isInvincible());
		// The dash speed must exceed 3 × 4.2 × 0.9 = 11.34.
		Assert.True(Play.Move.getVelocity().x > 3 * 4.2f * 0.9f);
		Assert.Equal(1, GameStats.getValue(Stats.USED_POWER_DASHES));
		Assert.True(Play.Until(() => Play.Move.getMoveState() != MoveController.PlayerStates.Tackle, 1));
		// The dash ends within a second and uses up the bar, leaving it below half.
		Assert.True(Singleton<GuiFunctionality>.Instance._tackleProgressBar.value < 0.5f);
	}

	[Fact]
	public void PiecesSpawnAtTheCameraEdgeAndGoBehindIt()
	{
		Play.Start();
		Play.Run();
		// Eight quarter-second samples are taken, stopping early if the gorilla dies.
		for (int i = 0; i < 8 && Play.Gorilla.isAlive(); i++)
		{
			Play.Do("wait 0.25");
			BKCamera camera = Singleton<BKCamera>.Instance;
			Assert.Equal(Constants.SCREEN_WIDTH, camera.cameraWidth, 3);
			// The gorilla stays in the left half of the view, between the camera's left edge and
			// its centre.
			Assert.InRange(Play.Gorilla.transform.position.x, camera.cameraLeft, camera.cameraCenterX);
			foreach (Banana b in GameObject.Find("Pool").GetComponentsInChildren<Banana>(false))
				Assert.InRange(b.transform.position.x, camera.cameraLeft - 1.5f, camera.cameraRight + 0.5f);
		}
	}

	[Fact]
	public void TheWaveCatchesAGorillaThatStopsAndEndsTheRun()
	{
		Play.Start();
		Play.Run();
		Assert.False(Singleton<BananaWave>.Instance.isOnScreen());
		// With the gorilla stopped, the wave catches it within three seconds and sets the
		// BananaBall death type.
		Play.Move.stopPlayerMovement();
		Play.Do("wait 3");
		Assert.Equal(MainCharacter.DeathType.BananaBall, Play.Gorilla.deathType);
		Play.Move.startPlayerMovement();
		Assert.True(Play.Until(() => Play.Logic.IsOnGameOver(), 3));
		Play.Do("wait 10");
		Assert.Contains(Scenes.Labels(), l => l.StartsWith("_titleGameOverDistance"));
		// The death is added to the profile's BananaBall death count.
		Assert.Equal(1, ProfileManager.getData(ProfileData.deathsByBananaBallTotal));
	}

	[Fact]
	public void ARestartedRunIsNotCaughtByTheWaveAtItsStart()
	{
		Play.Start();
		Play.Run();
		// Restarting from the pause menu two seconds in must leave the gorilla alive, with the
		// wave off screen after four seconds.
		Play.Do("wait 2", "click HudPauseButton", "click Restart", "wait 4");
		Assert.True(Play.Logic.isGameRunning());
		Assert.True(Play.Gorilla.isAlive());
		Assert.False(Singleton<BananaWave>.Instance.isOnScreen());
	}

	[Fact]
	public void ACrashOffersARevivePricedInDoublingGoldenHearts()
	{
		Play.Start();
		PowerupManager powerups = Singleton<PowerupManager>.Instance;
		Play.Run();
		// The run is left to crash on its own. The first revive costs 1 heart, the next costs 2,
		// so hearts go from START_HEARTS to START_HEARTS − 1 and then to START_HEARTS − 3.
		Assert.True(Play.Until(() => Play.Logic.IsOnGameOver() && Play.Label("_reviveCost") != null, 10));
		Assert.Equal("1", Play.Label("_reviveCost"));

		Play.Do("click RebirthButton");
		Assert.True(Play.Until(() => Play.Logic.isGameRunning(), 8));
		Assert.Equal(Constants.START_HEARTS - 1, Play.Shop.currentHearts());
		Assert.Equal(2, powerups.getGolderHeartsNeeded());

		Assert.True(Play.Until(() => Play.Logic.IsOnGameOver() && Play.Label("_reviveCost") != null, 15));
		Assert.Equal("2", Play.Label("_reviveCost"));
		Play.Do("click RebirthButton");
		Assert.True(Play.Until(() => Play.Logic.isGameRunning(), 8));
		Assert.Equal(Constants.START_HEARTS - 3, Play.Shop.currentHearts());
	}

	[Fact]
	public void TheFreeHeartOfTheGoldenHeartsShopPaysForARevive()
	{
		// With no golden hearts, clicking RebirthButton replaces it, and the free heart from the
		// shop pays for the revive.
		Play.Start(new Dictionary<string, int> { { "timesLoaded", 1 }, { "goldenHeartCurrent", 0 } });
		Play.Run();
		Assert.True(Play.Until(() => Play.Label("_reviveCost") != null, 10));
		Play.Do("click RebirthButton", "wait 1");
		Assert.Null(Scenes.Find("RebirthButton", 1));
		Play.Do("click freeheartButton", "wait 0.5", "click TextYesButton");
		Assert.True(Play.Until(() => Play.Logic.isGameRunning() && !Play.Logic.isPaused(), 8));
		// The free heart is spent on the revive, so the count is back at 0. The promo is marked
		// used, and its button is gone.
		Assert.Equal(0, Play.Shop.currentHearts());
		Assert.Equal(1, ProfileManager.getData(ProfileData.usedVideoPromoHeart));
		Assert.Null(Scenes.Find("freeheartButton", 1));
	}

	[Fact]
	public void TheScoreScreenShowsTheBananasCollected()
	{
		// Starting with 599 bananas, the shop total after the run is 599 plus the run's bananas.
		Play.Start(new Dictionary<string, int> { { "bananaCurrent", 599 } });
		Play.Run();
		Assert.True(Play.Until(() => Play.Logic.IsOnGameOver(), 10));
		int bananas = GameStats.getBananas();
		Assert.True(bananas > 0);
		Assert.Equal(bananas.ToString(), Singleton<GuiFunctionality>.Instance._bananaLabel.text);
		Assert.True(Play.Until(() => Play.Label("_bananasValue") != null, 20));

		Assert.Equal(bananas.ToString(), Play.Label("_bananasValue"));
		Assert.Equal(599 + bananas, Play.Shop.currentBananas());
		// The score screen's shop counter shows how many items can be bought.
		Assert.Equal(Play.Shop.getAllItemsAvailableCount().ToString(), Play.Label("_scoreShopCounter"));
		Play.Do("click HomeButton", "wait 6");
		Assert.True(Play.Logic.isOnMainMenu());
		Assert.NotNull(Scenes.Find("PlayButton", 1));
	}

	[Fact]
	public void ACrashAfterAPauseAndResumeEndsOnTheScoreScreen()
	{
		Play.Start();
		Play.Run();
		Assert.False(Singleton<GuiManager>.Instance.isBeingAnimated());
		// A pause and resume must leave the game unpaused, and the run must still reach the score
		// screen without errors.
		Play.Do("click HudPauseButton", "wait 1", "click Resume", "wait 1");
		Assert.False(Play.Logic.isPaused());
		Assert.True(Play.Until(() => Play.Label("_titleGameOverDistance") != null, 20));
		Play.NoErrors();
	}

	[Fact]
	public void AMissionWonInARunIsPaidAfterItAndItsSlotRefilled()
	{
		Play.Start();
		Play.Run();
		List<Mission> missions = MissionManager.getCurrentMissions(false);
		// The slot index is kept so the test can check that the slot holds a different mission
		// after payout.
		Mission cave = missions.Find(m => m._missionIndex == Missions.AccessCaveA);
		int slot = missions.IndexOf(cave);
		Play.Logic.switchArea(eArea.CAVE);
		Assert.NotNull(Scenes.Find("_popupMissionText", 1));

		Assert.True(Play.Until(() => Play.Label("_titleGameOverDistance") != null, 30));
		// The mission popup is gone by the score screen. The mission is stored as 2 and its heart
		// reward is added to the starting hearts.
		Assert.Null(Scenes.Find("_popupMissionText", 1));
		Assert.Equal(MissionStatus.Finnished, cave._status);
		Assert.Equal(2, PlayerPrefs.GetInt("mission_" + Missions.AccessCaveA));
		Assert.Equal(Constants.START_HEARTS + cave._rewardValue, Play.Shop.currentHearts());
		Assert.NotEqual(Missions.AccessCaveA, MissionManager.getCurrentMissions(false)[slot]._missionIndex);
		Play.NoErrors();
	}

	[Fact]
	public void ACheetahBoostCarriesTheGorillaPastTheRocks()
	{
		Play.Start(new Dictionary<string, int> { { "simpleBoostUtil", 1 } });
		Play.Run();
		// Using the cheetah takes the only SimpleBoost, dropping its level from 1 to 0.
		Play.Do("click Cheetah");
		Assert.Equal(0, Play.Shop.getItemLevel(ShopManager.Items.SimpleBoost));
		Assert.True(Play.Until(() => Play.Gorilla.isOnCheeta(), 2));
		Play.Do("wait 5");
		Assert.True(Play.Gorilla.isAlive());
		Assert.True(GameStats.getMeters() > 100);
	}

	[Fact]
	public void AGoldenBananaCountsEachBananaTwice()
	{
		Play.Start(new Dictionary<string, int> { { "goldenBananaItem", 1 } });
		Play.Run();
		Play.Do("wait 1");
		Assert.True(GameStats.getBananas() > 0);
		// Each banana counts twice, so the total stays even.
		Assert.Equal(0, GameStats.getBananas() % 2);
		Play.NoErrors();
	}

	[Fact]
	public void AMagnetPullsInABananaOutOfReach()
	{
		Play.Start(new Dictionary<string, int> { { "magnetPowerup", 1 } });
		Play.Run();
		// A magnet pickup is spawned just ahead of the gorilla, up to nine times, until the magnet
		// is active.
		for (int i = 0; i < 9 && !Singleton<GuiFunctionality>.Instance.isMagnetActive(); i++)
		{
			PoolManager.Instance.spawnObject(BKId.MAGNET, Play.Gorilla.transform.position + new Vector3(1, 0.44f, 0));
			Play.Do("wait 0.3");
		}
		Assert.True(Singleton<GuiFunctionality>.Instance.isMagnetActive());
		int bananas = GameStats.getBananas();
		// This banana sits 1.7 units above the gorilla. It counts only if the magnet pulls it in.
		PoolManager.Instance.spawnObject(BKId.BANANA, Play.Gorilla.transform.position + new Vector3(1, 1.7f, 0));
		Play.Do("wait 0.5");
		Assert.Equal(bananas + 1, GameStats.getBananas());
	}

	[Fact]
	public void ABananaDashThroughABananaRockDropsItsBananas()
	{
		Play.Start(new Dictionary<string, int> { { "bananaDashUtil", 1 }, { "fullPowerBarUtil", 1 } });
		Play.Run();
		// A banana rock is placed two units ahead, and the full bar lets the swipe right dash into
		// it at once.
		PoolManager.Instance.spawnObject(BKId.BANANA_ROCK, Play.Gorilla.transform.position + new Vector3(2, 0, 0));
		Play.Do("swipe right", "wait 0.5");
		Assert.Equal(1, GameStats.getValue(Stats.COLLISION_WITH_BANANA_ROCKS));
		// The dash through one banana rock grabs 5 bananas, and the gorilla survives.
		Assert.Equal(5, GameStats.getValue(Stats.GRABBED_BANANAS_DASH));
		Assert.True(Play.Gorilla.isAlive());
	}
}
