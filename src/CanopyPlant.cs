/*
 * Runs an obstacle whose stem is pinned just below the camera's top edge when initialized. On a
 * player hit it plays a resist or a kill sound, depending on extra lives, and counts the
 * collision.
 */
using UnityEngine;

public class CanopyPlant : Obstacle {

	public GameObject stem;
	
	public AudioClip hitResistSound;
	public AudioClip hitKillSound;
	
	public override void onInit() {
		base.onInit();
		
		if (stem != null) {
			// The top of the view is camera center y plus half the bounds height. The stem sits
			// 0.15 below it.
			float height = Singleton<BKCamera>.Instance.cameraTransform.position.y + Singleton<BKCamera>.Instance.cameraBounds.extents.y;
			Vector3 pos = stem.transform.position;
			pos.y = height - 0.15f;
			stem.transform.position = pos;
		}
	}
	
	public override void onPlayerHit(bool hasExtraLives = false) {
		base.onPlayerHit(hasExtraLives);		
        if (hasExtraLives)
        {
			Singleton<SoundManager>.Instance.playSound(hitResistSound);
		}
        else
        {
			Singleton<SoundManager>.Instance.playSound(hitKillSound);
		}
		GameStats.addValue(Stats.COLLISION_WITH_CANOPY_PLANT, 1);
	}
	
}
