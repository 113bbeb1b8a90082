using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of the run's areas. The area's height in the world is its own y position. Activating it
/// makes it the current area: its offset, its access stat, its music, and its backgrounds, scrolling
/// props and palm forest, which it switches off again when another area takes over.
/// </summary>
public class Area : MonoBehaviour
{
	public delegate void AreaEvent();
	/// <summary>
	/// Raised when an area is left, after the new one is active.
	/// </summary>
	public static event AreaEvent onLateAreaDisable;

	public eArea type;
	public float AreaBottom;
	public float cameraOffset;
	public GameObject footParticle;
	public Vector3 _footParticlePosOverride;

	public BKId animal;
	public float animalHeight;
	public int animalAppearDistance;
	public int animalCategory;
	[HideInInspector]
	public int areaTerciaryLevel;

	public GameObject restScene;
	public GameObject switchingRestScene;

	public AudioSource mainLoop;
	public AudioSource secondaryLoop;
	public List<BackgroundManager> backgrounds = new List<BackgroundManager>();
	public List<ScrollingObject> scrollingObjects = new List<ScrollingObject>();
	public PalmForest palmForest;

	public virtual void setAreaActive(bool active)
	{
		if (active)
		{
			GameLogic logic = Singleton<GameLogic>.Instance;
			logic.currentAreaType = type;
			logic.currentYoffset = transform.position.y;
			Singleton<MusicManager>.Instance.setAreaMusic(mainLoop, secondaryLoop);
			if (logic.isGameRunning())
			{
				countAccess();
				Singleton<SoundManager>.Instance.ToggleJungleBackgroundLoop(type == eArea.JUNGLE);
				Singleton<SoundManager>.Instance.ToggleTreetopBackgroundLoop(type == eArea.TREE_TOP);
			}
		}

		for (int i = 0; i < backgrounds.Count; i++)
			backgrounds[i].setActive(active);
		for (int i = 0; i < scrollingObjects.Count; i++)
			scrollingObjects[i].setActive(active);
		if (palmForest != null)
			palmForest.activatePalmForest(active);

		if (!active && onLateAreaDisable != null)
			onLateAreaDisable();
	}

	void countAccess()
	{
		switch (type)
		{
			case eArea.JUNGLE:
				GameStats.addValue(Stats.ACCESS_JUNGLE, 1);
				break;
			case eArea.TREE_TOP:
				GameStats.addValue(Stats.ACCESS_TREETOP, 1);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id405_Visit_TreeTop);
				break;
			case eArea.CAVE:
				GameStats.addValue(Stats.ACCESS_CAVE, 1);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id406_Visit_Cave);
				break;
			case eArea.UNDERWATER:
				GameStats.addValue(Stats.ACCESS_UNDERWATER, 1);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id407_Visit_Underwater);
				break;
			case eArea.BEACH:
				GameStats.addValue(Stats.ACCESS_BEACH, 1);
				GameStats.addValue(Stats.VISIT_BEACH_TIMES, 1);
				Singleton<FlurryUtil>.Instance.logEvent(FlurryUtil.Event.id408_Visit_Beach);
				break;
		}
	}

	/// <summary>
	/// Called by SceneManager once the scenes of the new area are placed.
	/// </summary>
	public virtual void onAreaSwitch()
	{
	}

	public float getAnimalHeight()
	{
		return animalHeight;
	}

	/// <summary>
	/// The safe scene a run starts on; entering the area may use a scene of its own.
	/// </summary>
	public GameObject getRestScene(bool isSwitchingArea)
	{
		if (isSwitchingArea && switchingRestScene != null)
			return switchingRestScene;
		return restScene;
	}
}
