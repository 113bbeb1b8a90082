using UnityEngine;

/// <summary>
/// This class is used to control when the Main Character is revived. It uses an animation that has events to indicate
/// when to call certain functionalities. Once the character is revived the game is restarted without showing the Game
/// Over screen.
/// </summary>
public class Rebirth : MonoBehaviour{
	public GameObject reviveMonkey;
	public GameObject angel;
	public GameObject glow;
	public AudioClip rebirthSound;
	public AudioClip rebirthGlow;
	private float _areaOffset;											// Y position relative to the current area in the game.
	private float _areaOffsetDiff; 										// Indicates by how much the character will rise.
	private const float WAIT_TIMER = 0.3f;
	private Transform angelTransform = null; 							// Reference to the Angel Transform.
	private float charTopPos; 											// Godmode Character's top of Box Collider 2D position.
	private float _waitTimer; 											// The time to wait for the glow animation.
	private const float OFFSET_DIFF = 2.2f; 							// Default Y position offset from the reviving animation to the Y resting position (over ground).
	private const float OFFSET_DIFF_WATER_REBIRTH = 3f; 				// When reviving in the water area, the Char stops droping higher in the Y coordinate.
	
	void OnEnable(){ GameLogic.onRebirth += startRebirth; } 			// Event triggered when the character dies.
	void OnDisable(){ GameLogic.onRebirth -= startRebirth; }

	// Function that gets called when the Main Character has died. 
	private void startRebirth(){
		// The angel starts at the camera offset of the active area, so its start height depends on
		// which area the hero died in.
		_areaOffset = Singleton<GameLogic>.Instance.getArea(Singleton<GameLogic>.Instance.activeArea.type).cameraOffset;
		Singleton<SoundManager>.Instance.playSound(rebirthSound, true);
		Vector3 angelPos = reviveMonkey.transform.position;
		angelPos.x = Singleton<GameLogic>.Instance.mainCharTransform.position.x;
		angelPos.y = _areaOffset;
		reviveMonkey.transform.position = angelPos;
		reviveMonkey.SetActive(true);
		reviveMonkey.GetComponent<Animator>().SetTrigger(GameLogic.ActionHash);

		// In water the angel stops 3 units below the area offset instead of 2.2, so it halts
		// higher than on land.
		if(Singleton<GameLogic>.Instance.mainChar.deathType == MainCharacter.DeathType.Water){
			_areaOffsetDiff = OFFSET_DIFF_WATER_REBIRTH; // Because we don't allow the Angel to go lower than _areaOffset - _areaOffsetDiff, when we revive in the water area
		} else {										// we need to stop the angel at a higher position, equal to _areaOffset - OFFSET_DIFF_WATER_REBIRTH.
			_areaOffsetDiff = OFFSET_DIFF;
		}

		angelTransform = angel.transform;
		// Top of the hero's collider, for example a collider centred at y 1.0 with half height 0.5
		// gives 1.5; the glow starts once the angel reaches this height.
		charTopPos = Singleton<GameLogic>.Instance.mainChar.playerCollider.transform.position.y + Singleton<GameLogic>.Instance.mainChar.playerCollider.bounds.extents.y;
		_waitTimer = WAIT_TIMER;

		// Subscribed here and removed in updateRebirth once either stop condition is met, so it
		// runs only while the angel descends.
		GameLogic.onUpdate += updateRebirth;
	}

	// Call every update until the angel arrives to its goal position (divided areas).
	private void updateRebirth(){
		// Both branches do the same switch to waitForGlow; the first fires when the angel reaches
		// the hero, the second when it reaches the lowest allowed height.
		if(angelTransform.position.y <= charTopPos) { 						// Angel flying towards Maincharacter.
			glow.transform.position = Singleton<GameLogic>.Instance.mainCharTransform.position;
			glow.SetActive(true);
			glow.GetComponent<Animator>().SetTrigger(GameLogic.ActionHash);
			GameLogic.onUpdate -= updateRebirth;
			GameLogic.onUpdate += waitForGlow;
			Singleton<SoundManager>.Instance.playSound(rebirthGlow, false);
 		} else if(angelTransform.position.y < _areaOffset - _areaOffsetDiff){ 		// Angel flying down to get closer to char after it was alive.
			Transform mainCharTansform = Singleton<GameLogic>.Instance.mainCharTransform;
			glow.transform.position = mainCharTansform.position;
			glow.SetActive(true);
			glow.GetComponent<Animator>().SetTrigger(GameLogic.ActionHash);
			GameLogic.onUpdate -= updateRebirth;
			GameLogic.onUpdate += waitForGlow;
			Singleton<SoundManager>.Instance.playSound(rebirthGlow, false);
		}
	}

	// Wait for the glow animation to play after angel went to main character.
	private void waitForGlow(){
		// Uses the scaled custom delta time, so the 0.3 second wait stretches or shrinks with
		// Time.timeScale.
		_waitTimer -= Globals.customDt;
		if(_waitTimer <= 0){
			glow.SetActive(false);
			reviveMonkey.SetActive(false);
			GameLogic.onUpdate -= waitForGlow;
			// The power dash is filled before the restart, and the restart call is made with true
			// and false.
			Singleton<GuiFunctionality>.Instance.setPowerDashFull();
			Singleton<GuiFunctionality>.Instance.restartGame(true, false);
		}
	}
}
