/*
 * Drives runs through Play to check switching between areas, the chain of level chunks that
 * SceneManager keeps around the camera, difficulty rising with distance, and rides on animals,
 * lianas and rockets. Tests act on the game directly, by switching areas, moving the gorilla or
 * spawning pool objects. They then run frames with Play.Do or Play.Until and read stats, missions
 * and the newest chunk. Play.NoErrors at the end of several tests fails on the first error the
 * engine recorded. The helpers flyAhead and rocketTo hold steps shared between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Areas, the level chunks and the rides.</summary>
public class AreaTests
{
	[Fact]
	public void EnteringTheCaveMakesItTheAreaAndWinsTheCaveMission()
	{
		Play.Start();
		Play.Run();
		// The mission is looked up before the switch, so its status can be read right after it.
		Mission cave = MissionManager.getCurrentMissions(false).Find(m => m._missionIndex == Missions.AccessCaveA);

		Play.Logic.switchArea(eArea.CAVE);

		Assert.Equal(eArea.CAVE, Play.Logic.currentAreaType);
		// The area's y position becomes the vertical offset that later positions are measured
		// from.
		Assert.Equal(Play.Logic.getArea(eArea.CAVE).transform.position.y, Play.Logic.currentYoffset);
		Assert.Equal(1, GameStats.getValue(Stats.ACCESS_CAVE));
		Assert.Equal(MissionStatus.NotResolved, cave._status);
		Play.Do("wait 2");
		// After 2 seconds, the newest chunk in the chain belongs to the cave.
		BKScene last = Singleton<SceneManager>.Instance.lastScene.GetComponent<BKScene>();
		Assert.Equal(eArea.CAVE, last.area);
		// Within 6 seconds the gorilla must be less than one unit above the cave's offset.
		Assert.True(Play.Until(() => Play.Gorilla.transform.position.y < Play.Logic.currentYoffset + 1, 6));
		Play.NoErrors();
	}

	[Fact]
	public void TheAreaAtTheMenuIsNotCountedAsAVisit()
	{
		Play.Start();
		Assert.Equal(eArea.JUNGLE, Play.Logic.currentAreaType);
		// The menu already stands in the jungle, but no visit is counted before a run.
		Assert.Equal(0, GameStats.getValue(Stats.ACCESS_JUNGLE));
	}

	[Fact]
	public void ChunksFollowEachOtherAheadOfTheCameraAndGoBehindIt()
	{
		Play.Start();
		Play.Run();
		List<GameObject> seen = new List<GameObject>();
		// Up to eight checks, a quarter second apart, stopping early if the gorilla dies.
		for (int i = 0; i < 8 && Play.Gorilla.isAlive(); i++)
		{
			Play.Do("wait 0.25");
			SceneManager scenes = Singleton<SceneManager>.Instance;
			BKCamera camera = Singleton<BKCamera>.Instance;
			float end = float.MinValue;
			foreach (GameObject go in scenes.activeSceneList)
			{
				BKScene scene = go.GetComponent<BKScene>();
				// A chunk spans from its x minus minX to that start plus maxX. At x 20 with minX 5
				// and maxX 30, it spans 15 to 45, so the next chunk must start at 45, to three
				// decimals.
				float start = go.transform.position.x - scene.minX;
				if (end != float.MinValue) Assert.Equal(end, start, 3);
				end = start + scene.maxX;
				// Every chunk still in the list ends at or right of the camera's left edge.
				Assert.True(end >= camera.cameraLeft);
				if (!seen.Contains(go)) seen.Add(go);
			}
			// The last chunk reaches past the camera's right edge.
			Assert.True(end >= camera.cameraRight);
		}
		// More distinct chunks were seen than the list holds now, so chunks were replaced while
		// the run went on.
		Assert.True(seen.Count > Singleton<SceneManager>.Instance.activeSceneList.Count);
	}

	[Fact]
	public void TheDifficultyFollowsTheMetersRun()
	{
		Play.Start();
		Play.Run();
		List<int> difficulties = new List<int>();
		SceneManager.newScene record = scene => difficulties.Add(scene.difficulty);
		// onNewScene is static, which is why the handler is removed in finally even when an
		// assertion fails.
		SceneManager.onNewScene += record;
		try
		{
			flyAhead(6);
			Assert.True(difficulties.Count >= 6);
			// Near the start, difficulty 4 does not appear.
			Assert.DoesNotContain(4, difficulties);

			difficulties.Clear();
			// At 5000 meters, 24 more steps ahead must bring at least one chunk of difficulty 4.
			GameStats.setValue(Stats.DISTANCE, 5000);
			flyAhead(24);
			Assert.Contains(4, difficulties);
		}
		finally
		{
			SceneManager.onNewScene -= record;
		}
	}

	/// <summary>Carries the gorilla three chunks ahead at a time, above the obstacles.</summary>
	static void flyAhead(int times)
	{
		for (int i = 0; i < times; i++)
		{
			Vector2 p = Play.Move.position;
			// Each step moves the gorilla 30 units forward and 3 above the area's offset.
			Play.Move.position = new Vector2(p.x + 30, Play.Logic.currentYoffset + 3);
			Play.Do("wait 0.1");
		}
	}

	[Fact]
	public void PickingAnAnimalStartsTheRide()
	{
		Play.Start();
		Play.Run();
		// The animal is placed 1.2 ahead and 0.3 up, so the run meets it within a second.
		Vector3 ahead = Play.Gorilla.transform.position + new Vector3(1.2f, 0.3f, 0);
		PoolManager.Instance.spawnObject(BKId.ANIMAL_BEACH, ahead);
		Assert.True(Play.Until(() => Play.Gorilla.getPlayerState() == MainCharacter.PlayerState.Snake, 1));
		Assert.Equal(1, GameStats.getValue(Stats.GRABBED_SNAKES));
		Assert.Equal(1, ProfileManager.getData(ProfileData.snakeShowMsg));

		// Start again gives a clean engine and profile for the toucan ride.
		Play.Start();
		Play.Run();
		PoolManager.Instance.spawnObject(BKId.ANIMAL_TOUCAN, Play.Gorilla.transform.position + new Vector3(1.2f, 0.3f, 0));
		Assert.True(Play.Until(() => Play.Gorilla.getPlayerState() == MainCharacter.PlayerState.Toucan, 1));
		// Passes only when onToucanCategory reports true.
		Assert.Equal(10, Singleton<SceneManager>.Instance.onToucanCategory() ? 10 : 0);
		Play.Do("wait 2");
		Assert.Equal(eArea.JUNGLE, Singleton<SceneManager>.Instance.lastScene.GetComponent<BKScene>().area);
		// During the toucan ride, new jungle chunks come from category 10.
		Assert.Equal(10, Singleton<SceneManager>.Instance.lastScene.GetComponent<BKScene>().category);
		Play.NoErrors();
	}

	[Fact]
	public void AFallFromTheTreetopLandsOnTheGiraffeOnlyWithItsPowerUp()
	{
		Play.Start(new Dictionary<string, int> { { "giraffePowerup", 1 } });
		Play.Run();
		Play.Logic.switchArea(eArea.TREE_TOP);
		Treetop treetop = (Treetop)Play.Logic.getArea(eArea.TREE_TOP);
		// With the power-up, the first bounce succeeds and is counted, and a second one right
		// after fails.
		Assert.True(treetop.tryGiraffeBounce());
		Assert.Equal(1, GameStats.getValue(Stats.BOUNCES_GIRAFFE));
		Assert.False(treetop.tryGiraffeBounce());

		Play.Start();
		Play.Run();
		Play.Logic.switchArea(eArea.TREE_TOP);
		// On a profile without the power-up, no bounce happens.
		Assert.False(((Treetop)Play.Logic.getArea(eArea.TREE_TOP)).tryGiraffeBounce());
	}

	[Fact]
	public void ADashOffALianaEntersTheTreetopAndAFallFromItLeadsBackToTheJungle()
	{
		Play.Start(new Dictionary<string, int> { { "fullPowerBarUtil", 1 } });
		Play.Run();
		// Waits up to 5 seconds for the run's own course to put the gorilla on a liana.
		Assert.True(Play.Until(() => Play.Move.getMoveState() == MoveController.PlayerStates.Rope, 5));
		Assert.Equal(1, GameStats.getValue(Stats.GRABBED_ROPES));
		Play.Do("swipe right");
		Assert.Equal(eArea.TREE_TOP, Play.Logic.currentAreaType);
		Assert.True(Play.Until(() => Play.Logic.currentAreaType == eArea.JUNGLE, 6));
		Assert.True(Play.Gorilla.isAlive());
		Play.NoErrors();
	}

	[Fact]
	public void AFallIntoTheCavesLavaLeadsBackToTheJungle()
	{
		Play.Start(new Dictionary<string, int> { { "fullPowerBarUtil", 1 } });
		Play.Run();
		// Dodge jumps rocks and dashes into entrances while the bar is full, for up to 30 seconds
		// to reach the cave. It then has up to 15 seconds for the lava fall to lead back to the
		// jungle, with one lava hit counted and the gorilla still alive.
		Assert.True(Play.Dodge(() => Play.Logic.currentAreaType == eArea.CAVE, 30));
		Assert.True(Play.Dodge(() => Play.Logic.currentAreaType == eArea.JUNGLE, 15));
		Assert.Equal(1, GameStats.getValue(Stats.COLLISION_WITH_LAVA));
		Assert.True(Play.Gorilla.isAlive());
	}

	[Fact]
	public void ARocketTakesTheGorillaToTheBeach()
	{
		Play.Start(new Dictionary<string, int> { { "timesEnteredCaveTotal", 1 }, { "underwaterAccess", 1 } });
		Play.Run();
		rocketTo(eArea.BEACH, 1);

		// A jump meets a snake at its height; with no life left the first hanging plant ends the ride.
		Play.Do("tap");
		// Waits for the top of the jump, where vertical speed is zero or less, before spawning the
		// snake 0.3 ahead at the area's animal height.
		Assert.True(Play.Until(() => Play.Move.getVelocity().y <= 0, 1));
		PoolManager.Instance.spawnObject(BKId.ANIMAL_BEACH, new Vector3(Play.Move.position.x + 0.3f, Play.Logic.currentYoffset + Play.Logic.activeArea.getAnimalHeight(), 0));
		Assert.True(Play.Until(() => Play.Gorilla.getPlayerState() == MainCharacter.PlayerState.Snake, 1));
		// The ride may last up to 20 seconds; it must end on one canopy plant hit, with running
		// back within 3 seconds.
		Assert.True(Play.Until(() => Play.Gorilla.getPlayerState() == MainCharacter.PlayerState.Normal, 20));
		Assert.Equal(1, GameStats.getValue(Stats.COLLISION_WITH_CANOPY_PLANT));
		Assert.True(Play.Until(() => Play.Move.getMoveState() == MoveController.PlayerStates.Run, 3));

		// The jungle's rocket in the beach takes the gorilla back.
		rocketTo(eArea.JUNGLE, 2);
		Play.NoErrors();
	}

	/// <summary>A rocket just ahead takes the gorilla to the other area, where the run goes on.</summary>
	static void rocketTo(eArea area, int rockets)
	{
		// The rocket is placed 1.5 ahead and 0.44 up, in the gorilla's path.
		Singleton<PowerupManager>.Instance.forceSpawnRocket(Play.Gorilla.transform.position + new Vector3(1.5f, 0.44f, 0));
		Assert.True(Play.Until(() => Play.Logic.currentAreaType == area, 3));
		Assert.Equal(rockets, GameStats.getValue(Stats.GRABBED_ROCKETS));
		Play.Do("wait 2");
		Assert.True(Play.Gorilla.isAlive());
		Assert.Equal(area, Singleton<SceneManager>.Instance.lastScene.GetComponent<BKScene>().area);
	}
}
