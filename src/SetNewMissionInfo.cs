/*
 * Marks the current mission at _index as finished and asks GuiFunctionality to replace it. Nothing
 * happens while _index is still -1 or the mission list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetNewMissionInfo : MonoBehaviour 
{
    public int _index = -1;

    public void setNewMissionInfo()
    {
        List<Mission> missions = MissionManager.getCurrentMissions(false);
        if(missions.Count != 0 && _index != -1)
        {
            Mission newM = missions[_index];
            newM._status = MissionStatus.Finnished;
            Singleton<GuiFunctionality>.Instance.changeMission(_index);
        }
    }
}
