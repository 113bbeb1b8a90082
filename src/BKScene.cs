using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level chunk that SceneManager pools by area, difficulty and category. The chunk spans from
/// its transform minus minX to maxX past that; its pieces and platforms, at positions relative to
/// the transform, go to SpawnManager's waiting lists when it is placed and spawn as the camera
/// reaches them.
/// </summary>
public class BKScene : MonoBehaviour
{
	public enum eEntrance
	{
		NONE,
		CAVE,
		PIPE
	}

	[System.Serializable]
	public class BKScenePiece
	{
		public BKId bkId;
		public Vector3 pos;
	}

	public eArea area;
	public int difficulty;
	public int category;
	public int index;
	public eEntrance entrance;
	public bool noPlatforms;
	public float minX;
	public float maxX;

	public List<BKScenePiece> pieces = new List<BKScenePiece>();
	public List<BKScenePiece> platforms = new List<BKScenePiece>();

	[HideInInspector]
	public bool inUse;
	[HideInInspector]
	public bool isClone;

	float _initialMaxX = -1;

	public void Activate()
	{
		gameObject.SetActive(true);
		Vector3 scenePos = transform.position;
		for (int i = 0; i < pieces.Count; i++)
		{
			Singleton<SpawnManager>.Instance.addWaitingList(pieces[i], scenePos);
		}
		for (int i = 0; i < platforms.Count; i++)
		{
			Singleton<SpawnManager>.Instance.addPlatformWaitingList(platforms[i], scenePos, area, gameObject, i);
		}
	}

	/// <summary>
	/// Drops every platform of this chunk that has not spawned yet.
	/// </summary>
	public void clearAllPlatforms()
	{
		List<int> all = new List<int>();
		for (int i = 0; i < platforms.Count; i++)
		{
			all.Add(i);
		}
		Singleton<SpawnManager>.Instance.clearOffscreenObjects(gameObject, ref all);
	}

	/// <summary>
	/// Drops what has not spawned yet beyond the camera and cuts the chunk short after the last
	/// platform kept; returns where the chunk now ends.
	/// </summary>
	public float clearOffscreenObjects()
	{
		float cameraRight = Singleton<BKCamera>.Instance.cameraRight;
		float start = transform.position.x - minX;
		float end = start;
		List<int> offscreen = new List<int>();
		for (int i = 0; i < platforms.Count; i++)
		{
			float halfSize = 0;
			bool persist = false;
			PoolManager.Instance.getHalfSizeAndPersistance(platforms[i].bkId, ref halfSize, ref persist);
			float x = transform.position.x + platforms[i].pos.x;
			if (x - halfSize > cameraRight)
				offscreen.Add(i);
			else
				end = Mathf.Max(end, x + halfSize);
		}
		Singleton<SpawnManager>.Instance.clearOffscreenObjects(gameObject, ref offscreen);
		setMax(end - start);
		return end;
	}

	public float getInitialMaxX()
	{
		return _initialMaxX >= 0 ? _initialMaxX : maxX;
	}

	public void setMax(float x)
	{
		if (_initialMaxX < 0)
			_initialMaxX = maxX;
		maxX = x;
	}

	/// <summary>
	/// Back in the pool, the chunk is whole again.
	/// </summary>
	public void resetColliderList()
	{
		maxX = getInitialMaxX();
	}
}
