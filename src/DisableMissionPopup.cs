/*
 * Hides both the missions popup and its animator object held by GuiFunctionality.
 */
using UnityEngine;

public class DisableMissionPopup : MonoBehaviour
{
   public void disableMissionPopup()
   {
       Singleton<GuiFunctionality>.Instance._popupMissions.gameObject.SetActive(false); Singleton<GuiFunctionality>.Instance._popupMissionsAnimator.gameObject.SetActive(false);
   }
}
