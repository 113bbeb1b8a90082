/*
 * A treasure chest pickup that is hidden and pre-marked as picked when PowerupManager disallows
 * it. When picked, it plays a sound and spreads bananas whose total comes from the Treasure shop
 * level. It then swaps to its open sprite and records stats.
 */
using UnityEngine;

public class TreasureChest : Pickup
{
	public SpriteRenderer openSpriteRenderer;

	private const float CHEST_SIZE = 1; 
	
	public override void reset()
	{	
		openSpriteRenderer.enabled = false;

		base.reset();
	}

	public override void onInit() 
	{
		base.onInit();
		
		if (!Singleton<PowerupManager>.Instance.canShowTreasureChest() )
		{
			openSpriteRenderer.enabled = false;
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
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.OpenChest);
		
		int bananaValue = 0;
		int totalBananas = 1;
		// Levels 3 and 4 both give 300. Any level outside 0–4 keeps the defaults of 0 value and 1
		// banana.
		switch(Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Treasure))
		{
			case 0:
				bananaValue = 0;
				totalBananas = 1;
			break;
			
			case 1:
				bananaValue = 100;
				totalBananas = 5;
			break;
			
			case 2:
				bananaValue = 200;
				totalBananas = 5;
			break;

			case 3:
				bananaValue = 300;
				totalBananas = 5;
			break;

			case 4:
				bananaValue = 300;
				totalBananas = 5;
			break;
		}

		float mid = 0.5f;
		// With 5 bananas the spacing is 0.2, giving x offsets of -0.5, -0.3, -0.1, 0.1 and 0.3.
		float distance = 1.0f / totalBananas;
		
		for( int i = 0; i < totalBananas; i+=1 )
		{
			float xValue = -mid + distance * i;
			
			// Each banana gets an integer share, for example 100 / 5 = 20. Level 0 yields a single
			// banana worth 0.
			Singleton<ObjectManager>.Instance.onPickBanana( _cachedTransform.position + new Vector3(xValue,0,0), bananaValue/totalBananas, true);
		}

		openSpriteRenderer.enabled = true;
		spriteRenderer.enabled = false;

        // achievements and quests
        GameStats.addValue(Stats.COLLISION_WITH_TREASURE, 1);
        // The stat records the whole value, not the per-banana share.
        GameStats.addValue(Stats.GRABBED_BANANAS_TREASURE, bananaValue);
    }
}
