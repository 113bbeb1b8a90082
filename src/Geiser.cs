/*
 * Notifies the main character on every physics step the player stays inside this trigger.
 */
using UnityEngine;

public class Geiser : BKObject {
	
	void OnTriggerStay2D(Collider2D other) {
		if( other.gameObject.CompareTag( "Player" ) ) {
			Singleton<GameLogic>.Instance.mainChar.onGeiser();
		}
	}

}
