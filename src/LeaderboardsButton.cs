/*
 * Sets the label on this GameObject to the localized leaderboards text once, at start.
 */
using UnityEngine;

public class LeaderboardsButton : MonoBehaviour 
{
	void Start()
	{
        UILabel labelObj = gameObject.GetComponent<UILabel>();
        labelObj.text = Localization.Get("leaderboards");
	}
}
