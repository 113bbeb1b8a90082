/*
 * Plays the gorilla's banana-eating and chewing sounds through the sound managers, via two
 * parameterless public methods.
 */
using UnityEngine;

public class GorillaEatingSounds : MonoBehaviour {

	public void gorillaEatingSound () {
		FastSoundsManager.Instance.playFastSound (FastSoundsManager.FastSounds.EatBanana);
	}
	public void gorillaChewingSound () {
		SoundManager.Instance.playSound (GuiFunctionality.Instance._gorillaChewingSound, false);
	}
}
