/*
 * Holds the state of one pooled flying banana or heart: its path endpoints, timing, pool flag and
 * post-arrival linger time. GameObjectThrower drives it frame by frame. Its particles are drawn on
 * the UI sorting layer at order 10. Hiding the sprite and deactivating the whole object are
 * separate steps.
 */
using UnityEngine;

public class FlyingGameObject : MonoBehaviour {
	public GameObject referenceObject;
	public Vector3 startingPos;
	public Vector3 endPos;
	public int ammountToAdd;
	public float timeInSeconds;
	public bool isHeart;
	public float waitInSeconds;
	public float timeCounter;
	public bool used;
    public float waitForDeath = 0f;
    public void Awake()
    {
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        ps.renderer.sortingLayerName = "UI";
        ps.renderer.sortingOrder = 10;
    }
    public Vector3 getCurrentPosition() {
        return gameObject.transform.position;
    }

    public void movePosition(float x, float y) {
        // Offsets by x and y and always resets z to 0.
        gameObject.transform.position =	new Vector3(getCurrentPosition().x+x, getCurrentPosition().y+y, 0);
    }

    public void resetPosition()
    {
        gameObject.transform.position = new Vector3(startingPos.x, startingPos.y, startingPos.z);
    }

    public bool isActive()
    {
        return gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Activating arms a 0.1-second linger that the thrower counts down after arrival.
    /// </summary>
    public void setActive(bool active)
    {
        if (active == true)
        {
            waitForDeath = 0.1f;
        }
        gameObject.SetActive(active);
        setBananaActive(active);
    }

    /// <summary>
    /// Toggles only the sprite, so the GameObject and its particles can stay active while the
    /// sprite is hidden.
    /// </summary>
    public void setBananaActive(bool active)
    {
        gameObject.GetComponent<UI2DSprite>().enabled = active;
    }
}
