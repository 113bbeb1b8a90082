/*
 * Forwards trigger entries on a separate collider to its Rope's hitSomething.
 */
using UnityEngine;

public class RopeTrigger : MonoBehaviour
{
	public Rope _rope;

	private void OnTriggerEnter2D(Collider2D other)
	{
		this._rope.hitSomething(other);
	}
}
