using UnityEngine;

/// <summary>
/// A simple class that allows check if the object is off screen.
/// </summary>
public class ScrollingElement : MonoBehaviour{
	public Transform cachedTransform{ get; private set; }
	public float halfwidth = 2.5f;

	/// <summary>
	/// Without a SpriteRenderer the default half width of 2.5 units is kept.
	/// </summary>
	void Awake(){
		cachedTransform = transform;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if(sr != null) halfwidth = sr.bounds.extents.x;
	}
}
