/*
 * Holds a friend entry's score, hidden from the Inspector, and name label.
 */
using UnityEngine;

public class FriendTabElement : MonoBehaviour 
{
	
	[HideInInspector]
	public int score;

	public UILabel 
		playerNameLabel;

}
