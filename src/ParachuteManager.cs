/*
 * Displays the chosen parachute on the gorilla. Start caches every sprite renderer under the
 * parachute list. setCurrentParachute copies the sprite named by the parachute's asset URL onto
 * the normal and canopy renderers.
 */
using UnityEngine;

public class ParachuteManager : Singleton<ParachuteManager>
{
	public GameObject parachuteList;

	public SpriteRenderer gorilaNormal;

	public SpriteRenderer gorilaCanopy;

	private SpriteRenderer[] parachuteRenderList;

	private Parachute currentParachute;

	public void Start()
	{
		parachuteRenderList = parachuteList.GetComponentsInChildren<SpriteRenderer>(true);
	}

	public Parachute getCurrentParachute()
	{
		return currentParachute;
	}

	public void setCurrentParachute(Parachute parachute)
	{
		if (parachute != null)
		{
			Sprite sprite = findParachuteSpriteByName(parachute.ingameAssetUrl).sprite;
			gorilaNormal.sprite = sprite;
			gorilaCanopy.sprite = sprite;
			// Only a non-null parachute is stored, so passing null clears both sprites while
			// getCurrentParachute keeps returning the previous one.
			currentParachute = parachute;
		}
		else
		{
			gorilaNormal.sprite = null;
			gorilaCanopy.sprite = null;
		}
	}

	public SpriteRenderer findParachuteSpriteByName(string name)
	{
		for (int i = 0; i < parachuteRenderList.Length; i++)
		{
			SpriteRenderer spriteRenderer = parachuteRenderList[i];
			if (spriteRenderer.gameObject.name == name)
			{
				return spriteRenderer;
			}
		}
		return null;
	}

}
