/*
 * A magnet pickup that is hidden and pre-marked as picked when PowerupManager disallows it. When a
 * living character picks it up off the cheeta, it turns on the magnet HUD and hides itself.
 */
using UnityEngine;

public class Magnet : Pickup
{
	public override void onInit() 
	{
		base.onInit();
		
		if (!Singleton<PowerupManager>.Instance.canShowMagnet() )
		{
			spriteRenderer.enabled = false;
			_picked = true;
		}
	}
	
	public override void objectUpdate() 
	{
		if( !checkUpdate() )
		{
			return;
		}
	}
	
	protected override void onPick()
	{		
		// If the character is dead or on the cheeta nothing happens, but _picked stays set.
		if(_mainChar.isAlive())
		{
			if (!_mainChar.isOnCheeta())
			{
				Singleton<GuiFunctionality>.Instance.activateMagnetHud();
				spriteRenderer.enabled = false;
        
                // achievement and quests
                GameStats.addValue(Stats.GRABBED_MAGNET, 1);
			}
		}
	}
}
