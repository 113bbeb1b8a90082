/*
 * Loads the localization table whose asset name matches the device's system language, ignoring
 * case, and falls back to the asset named ENGLISH when none matches.
 */
using System;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public TextAsset[] assets;

	public void Start()
	{
		if (!localize())
		{
			localize("ENGLISH");
		}
	}

	/// <summary>
	/// With no argument it matches against Application.systemLanguage, otherwise against the given
	/// name; returns false and loads nothing when no asset matches.
	/// </summary>
	private bool localize(string forsedLang = null)
	{
		for (int i = 0; i < assets.Length; i++)
		{
			TextAsset textAsset = assets[i];
			if (forsedLang == null)
			{
				if (string.Equals(textAsset.name, Application.systemLanguage.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					Localization.Load(textAsset);
					return true;
				}
			}
			else if (string.Equals(textAsset.name, forsedLang, StringComparison.OrdinalIgnoreCase))
			{
				Localization.Load(textAsset);
				return true;
			}
		}
		return false;
	}
}
