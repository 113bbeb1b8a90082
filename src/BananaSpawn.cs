/*
 * A static banana pickup that swaps between its golden and normal models on reset. When picked, it
 * adds one banana and goes straight back to the pool.
 */
using UnityEngine;

public class BananaSpawn : Pickup
{
	public AudioClip goldenBananaSound;
    public GameObject normalModel;
    public GameObject goldenModel;

    public override void reset()
    {
        // The model choice follows the same rule as Banana: golden only when that model exists and
        // the power-up multiplier is above 1.
        if (goldenModel != null && Singleton<PowerupManager>.Instance.getPowerUpBananaMultiplier() > 1)
        {
            goldenModel.SetActive(true);
            normalModel.SetActive(false);

            spriteRenderer = goldenModel.GetComponent<SpriteRenderer>();
        }
        else
        {
            if (goldenModel != null)
            {
                goldenModel.SetActive(false);
            }

            normalModel.SetActive(true);

            spriteRenderer = normalModel.GetComponent<SpriteRenderer>();
        }

        base.reset();
        spriteRenderer.enabled = true;
    }

	/// <summary>
	/// The only per-frame work is the pick check that runs inside checkUpdate.
	/// </summary>
	public override void objectUpdate() 
	{
		if( !checkUpdate() )
		{
			return;
		}
	}

	protected override void onPick()
	{
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PickBanana);
		Singleton<ObjectManager>.Instance.onPickBanana(_cachedTransform.position, 1, true);
        StoreIntoPool();
	}
}
