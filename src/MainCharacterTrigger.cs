/*
 * Forwards each 2D trigger contact, on entry and on every frame it persists, to the MainCharacter
 * on this object's parent.
 */
using UnityEngine;

public class MainCharacterTrigger : MonoBehaviour
{
	private MainCharacter character;

	private void Start()
	{
		this.character = this.transform.parent.GetComponent<MainCharacter>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		this.character.hitSomething(other);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		this.character.hitSomething(other);
	}

}
