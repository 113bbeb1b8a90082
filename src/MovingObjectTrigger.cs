using UnityEngine;

/// <summary>
/// Forwards trigger enter and stay events from a child collider to its obstacle.
/// </summary>
public class MovingObjectTrigger : MonoBehaviour {
	
	public Obstacle obstacle;
	
	private void OnTriggerEnter2D( Collider2D other ){
		obstacle.hitSomething(other);
	}
	
	private void OnTriggerStay2D( Collider2D other ){
		obstacle.hitSomething(other);
	}
}
