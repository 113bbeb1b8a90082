using UnityEngine;

/// <summary>
/// One background tile. Tiles chain by index: each names the indices that may follow it.
/// </summary>
public class Background : MonoBehaviour
{
	public enum SpecialType
	{
		None,
		Temple
	}

	public int index;
	public float halfwidth;
	public SpecialType specialType;
	public int[] successors = new int[0];

	[HideInInspector]
	public Transform cachedTransform;

	void Awake()
	{
		cachedTransform = transform;
	}

	/// <summary>
	/// One of the allowed successors at random; a tile without any is followed by itself.
	/// </summary>
	public int getNextSuccesor()
	{
		if (successors.Length == 0)
			return index;
		return successors[Random.Range(0, successors.Length)];
	}
}
