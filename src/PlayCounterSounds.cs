/*
 * Exposes two public methods that play the pause countdown sounds: one for three and two, one for
 * one.
 */
using UnityEngine;

public class PlayCounterSounds : MonoBehaviour {
	public void play3and2Sound(){
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PauseThreeTwo);
	}
	
	public void play1Sound(){
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PauseOne);
	}
	
}
