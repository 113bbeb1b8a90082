/*
 * Fills a stat row each time it is enabled, with the localized title and the current
 * ProfileManager value for the chosen ProfileData key. Either label may be left unset.
 */
using UnityEngine;

public class GuiStat : MonoBehaviour 
{
    public string title;
    public ProfileData value;

    public UILabel titleText;

    public UILabel valueText;

    void OnEnable()
    {
        if (titleText)
        {
            titleText.text = Localization.Get(title);
        }
        if (valueText)
        {
            valueText.text = ProfileManager.getData(value).ToString();
        }
    }
}
