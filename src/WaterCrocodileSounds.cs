/*
 * Plays the crocodile's bite sounds: playBitesFX plays CrocodileBite and playBiteFX plays
 * CrocodileBite2. Before playing, each method looks up the WaterCrocodile component on the
 * underwater area's crocodile object and caches it on first use.
 */
using UnityEngine;

public class WaterCrocodileSounds : MonoBehaviour
{
	
  WaterCrocodile  _crocodile = null;
	
	public void playBitesFX()
	{
        if (_crocodile == null)
        {
            // The cast requires that GameLogic's area for UNDERWATER is an UnderWater instance;
            // otherwise an InvalidCastException is thrown. Once cached, later calls skip this
            // lookup.
            GameObject crocodileGameObject = ((UnderWater)Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER)).crocodile;
            _crocodile = crocodileGameObject.GetComponent<WaterCrocodile>();
        }

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.CrocodileBite);
	}
	
	public void playBiteFX()
	{
        if (_crocodile == null)
        {
            GameObject crocodileGameObject = ((UnderWater)Singleton<GameLogic>.Instance.getArea(eArea.UNDERWATER)).crocodile;
            _crocodile = crocodileGameObject.GetComponent<WaterCrocodile>();
        }

		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.CrocodileBite2);
	}
}
