/*
 * Each time this object is enabled, it spawns a pooled palm tree at every offset in treePositions,
 * relative to its own position with z forced to 0, and marks each tree as unable to fall.
 */
using UnityEngine;

public class CreatePalmTrees : MonoBehaviour
{
	public Vector3[] treePositions;

	void OnEnable ()
	{
		var position = transform.position;
		
		for (int i = 0; i < treePositions.Length; i++)
		{
			var pos = position + treePositions[i];
			var obj = PoolManager.Instance.spawnObject(BKId.PALM_TREE, new Vector3(pos.x, pos.y, 0), true);
			((PalmTree)obj).canFall = false;
		}
	}
}
