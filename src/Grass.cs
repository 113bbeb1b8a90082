/*
 * Runs a pickup that plays sprite clip 0 once when picked. Its per-frame update only runs the base
 * check.
 */
using UnityEngine;

public class Grass : Pickup {

	
	public SpriteAnimator spriteAnimator;
	
	public override void objectUpdate() {
		if (!checkUpdate()) return;
		
	}
	
	protected override void onPick() {		
		spriteAnimator.Play(0, false, 0);	
	}
	
}
