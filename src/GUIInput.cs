/*
 * Forwards a main-menu click to GuiFunctionality as the MAIN_MENU action.
 */
using UnityEngine;

public class GUIInput : MonoBehaviour {
    public void onMainMenuClick()
    {
        Singleton<GuiFunctionality>.Instance.doClickAction(GuiFunctionality.GUIAction.MAIN_MENU);
    }
}
