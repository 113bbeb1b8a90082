/*
 * Shows the chosen hat on every gorilla sprite variant. Start collects all sprite renderers under
 * the hat list, including inactive ones. setCurrentHat looks one up by the hat's asset name and
 * copies its sprite onto the nine gorilla renderers, or clears all nine when given null. The
 * chosen hat is kept for getCurrentHat.
 */
using UnityEngine;

public class HatManager : Singleton<HatManager>
{
	public GameObject hatList;

	public SpriteRenderer gorilaIntro;

	public SpriteRenderer gorilaIntro2;

	public SpriteRenderer gorilaNormal;

	public SpriteRenderer gorilaHog;

	public SpriteRenderer gorilaToucan;

	public SpriteRenderer gorilaWater;

	public SpriteRenderer gorilaTurtle;

	public SpriteRenderer gorilaBoost;

	public SpriteRenderer gorilaCanopy;

	private SpriteRenderer[] hatRenderList;

	private Hat currentHat;

	public void Start()
	{
		// Start must run before setCurrentHat or findHatSpriteByName, since both read this array.
		hatRenderList = hatList.GetComponentsInChildren<SpriteRenderer>(true);
	}

	public void setCurrentHat(Hat hat)
	{
		currentHat = hat;
		if (hat != null)
		{
			// The hat's ingameAssetUrl must equal a child object's name, otherwise the lookup
			// returns null and there is no sprite to read.
			Sprite sprite = findHatSpriteByName(hat.ingameAssetUrl).sprite;
			gorilaIntro.sprite = sprite;
			gorilaIntro2.sprite = sprite;
			gorilaNormal.sprite = sprite;
			gorilaHog.sprite = sprite;
			gorilaToucan.sprite = sprite;
			gorilaWater.sprite = sprite;
			gorilaTurtle.sprite = sprite;
			gorilaBoost.sprite = sprite;
			gorilaCanopy.sprite = sprite;
		}
		else
		{
			gorilaIntro.sprite = null;
			gorilaIntro2.sprite = null;
			gorilaNormal.sprite = null;
			gorilaHog.sprite = null;
			gorilaToucan.sprite = null;
			gorilaWater.sprite = null;
			gorilaTurtle.sprite = null;
			gorilaBoost.sprite = null;
			gorilaCanopy.sprite = null;
		}
	}

	public Hat getCurrentHat()
	{
		return currentHat;
	}

	/// <summary>
	/// Linear search by exact, case-sensitive GameObject name; the first match wins and null is
	/// returned when none match.
	/// </summary>
	public SpriteRenderer findHatSpriteByName(string name)
	{
		for (int i = 0; i < hatRenderList.Length; i++)
		{
			SpriteRenderer spriteRenderer = hatRenderList[i];
			if (spriteRenderer.gameObject.name == name)
			{
				return spriteRenderer;
			}
		}
		return null;
	}
}
