/*
 * Streams level objects in and out of play around the camera. Pieces and platforms wait in queues
 * with their position and half-width, and each is taken from PoolManager once its left edge
 * reaches the camera's right edge. Active objects are ticked every frame and returned to the pool
 * once their right edge passes the camera's left margin. This runs after the camera's late update
 * each frame. A game reset clears everything, and so does a switch to BEACH or LOST_CITY.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : Singleton<SpawnManager>
{
    public struct spawnPiece
    {
        public BKId bkId;
        public Vector3 pos;
        public float halfsize;
    }

    /// <summary>
    /// refScene and platformId let clearOffscreenPlatforms drop the pending platforms of a given
    /// scene.
    /// </summary>
    public struct spawnPlatform
    {
        public BKId bkId;
        public Vector3 pos;
        public float halfsize;
        public eArea area;
        public GameObject refScene;
        public int platformId;
    }

    /// <summary>
    /// PoolManager.spawnObjectUsingOffset appends spawned objects to this list through its ref
    /// parameter.
    /// </summary>
    private List<BKObject> activeList = new List<BKObject>();
    private List<spawnPiece> waitingList = new List<spawnPiece>();
    private List<spawnPlatform> platformWaitingList = new List<spawnPlatform>();

    private void OnEnable()
    {
        BKCamera.onLateUpdate += updateSpawns;
        GameLogic.onGameReset += resetSpawns;
        GameLogic.onSwitchArea += onSwitchSpawns;
        
    }

    private void OnDisable()
    {
        BKCamera.onLateUpdate -= updateSpawns;
        GameLogic.onGameReset -= resetSpawns;
        GameLogic.onSwitchArea -= onSwitchSpawns;
    }

    /// <summary>
    /// Anything spawned in this pass is already in activeList when the same pass updates it.
    /// </summary>
    void updateSpawns()
    {
        updateWaitingList();
        updatePlatformWaitingList();
        updateActiveList();
    }

    void updateWaitingList()
    {
        float cameraRight = BKCamera.Instance.cameraRight;

        // The loop runs backwards so that RemoveAt does not skip the next entry.
        for (int i = waitingList.Count - 1; i >= 0; i--)
        {
            spawnPiece temp = waitingList[i];
            float tempHalfSize = temp.halfsize;
            // The object's left edge, so a piece spawns as soon as any part of it reaches the
            // camera's right edge.
            float objectLeft = temp.pos.x - tempHalfSize;

            if (objectLeft <= cameraRight)
            {
                PoolManager.Instance.spawnObjectUsingOffset(temp.bkId, temp.pos, ref activeList);
                waitingList.RemoveAt(i);
            }
        }
    }

    void updatePlatformWaitingList()
    {
        // Platforms get a 0.3 margin. For example, with the camera's right edge at 10, a platform
        // at 10.5 with half-size 0.4 has its left edge at 10.1 ≤ 10.3, so it spawns.
        float cameraRight = BKCamera.Instance.cameraRight + 0.3f;

        for (int i = this.platformWaitingList.Count - 1; i >= 0; i--)
        {
            spawnPlatform temp = this.platformWaitingList[i];
            float tempHalfSize = temp.halfsize;
            float objectLeft = temp.pos.x - tempHalfSize;

            if (objectLeft <= cameraRight)
            {
                GameObject instance = PoolManager.Instance.spawnPlatform(temp.bkId, temp.area);
                
                BKObject bkObject = instance.GetComponent<BKObject>();
                // The object is reset before it is moved, and onInit runs after. The queued
                // position is added to the instance's current position, not assigned.
                bkObject.reset();
                instance.transform.position = instance.transform.position + temp.pos;
                bkObject.onInit();
                this.platformWaitingList.RemoveAt(i);
                activeList.Add(bkObject);
            }
        }
    }
    
    void updateActiveList()
    {
        float cameraLeft = BKCamera.Instance.cameraLeft - 0.3f;

        for (int i = activeList.Count - 1; i >= 0; i--)
        {
            BKObject obj = activeList[i];
            float tempHalfSize = obj.halfSize;
            // The object's right edge; it is stored only once it is fully past a margin 0.3 units
            // left of the camera.
            float objectRight = obj._cachedTransform.position.x + tempHalfSize;

            // Pickups and breakable platforms are only updated while they are in this list.
            if (obj is Pickup)
            {
                (obj as Pickup).objectUpdate();
            }
            else if (obj is PlatformBreakable)
            {
                (obj as PlatformBreakable).updateBreakable();
            }
            
            if (objectRight < cameraLeft)
            {
                obj.onStore();
                PoolManager.Instance.store(obj.gameObject);
                activeList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Clears both queues and returns every active object to the pool.
    /// </summary>
    void resetSpawns(bool fullreset = true)
    {
        this.waitingList.Clear();
        this.platformWaitingList.Clear();
        
        for (int i = activeList.Count - 1; i >= 0; i--)
        {
            BKObject obj = activeList[i];
            obj.onStore();
            PoolManager.Instance.store(obj.gameObject);
        }

        this.activeList.Clear();
    }

    void onSwitchSpawns(eArea area)
    {
        // Switching to any other area keeps the current spawns.
        if (area == eArea.BEACH || area == eArea.LOST_CITY)
        {
            this.resetSpawns(false);
        }
    }

    public void addWaitingList(BKScene.BKScenePiece piece, Vector3 scenePos)
    {
        bool persist = false;
        float halfSize = 0f;
        PoolManager.Instance.getHalfSizeAndPersistance(piece.bkId, ref halfSize, ref persist);

        // A persistent piece skips the queue and spawns at once, wherever the camera is.
        if (persist)
        {
            PoolManager.Instance.spawnObjectUsingOffset(piece.bkId, piece.pos + scenePos, ref activeList);
        }
        else
        {
            spawnPiece temp;
            temp.bkId = piece.bkId;
            temp.pos = piece.pos + scenePos;
            temp.halfsize = halfSize;
            
            this.waitingList.Add(temp);
        }
    }

    /// <summary>
    /// Unlike the scene overload, this one ignores persistence and always queues, and scenePos is
    /// used as the absolute position.
    /// </summary>
    public void addWaitingList(BKId id, Vector3 scenePos)
    {
        bool persist = false;
        float halfSize = 0f;
        PoolManager.Instance.getHalfSizeAndPersistance(id, ref halfSize, ref persist);

        spawnPiece temp;
        temp.bkId = id;
        temp.pos = scenePos;
        temp.halfsize = halfSize;

        this.waitingList.Add(temp);
    }

    public void addActiveList(BKObject obj)
    {
        activeList.Add(obj);
    }

    public void addPlatformWaitingList(BKScene.BKScenePiece piece, Vector3 scenePos, eArea area, GameObject scene, int platformId)
    {


        spawnPlatform temp;
        temp.bkId = piece.bkId;
        temp.pos = piece.pos + scenePos;

        bool persist = false;
        float halfSize = 0f;
        PoolManager.Instance.getHalfSizeAndPersistance(piece.bkId, ref halfSize, ref persist);

        temp.halfsize = halfSize;
        temp.area = area;
        temp.refScene = scene;
        temp.platformId = platformId;

        this.platformWaitingList.Add(temp);
    }

    /// <summary>
    /// Drops all pending pieces, not just this scene's, and this scene's pending platforms whose
    /// ids are listed. Persistent active objects more than 1.6 units past the camera's right edge
    /// go back to the pool.
    /// </summary>
    public void clearOffscreenObjects(GameObject scene, ref List<int> platformList)
    {
        waitingList.Clear();
        this.clearOffscreenPlatforms(scene, ref platformList);
        
        float cameraRight = BKCamera.Instance.cameraRight + 1.6f;

        for (int i = activeList.Count - 1; i >= 0; i--)
        {
            BKObject obj = activeList[i];

            if (obj.persistAfterScene)
            {
                if (obj._cachedTransform.position.x > cameraRight)
                {
                    this.removeFromList(obj);
                }
            }
        }
    }

    private void clearOffscreenPlatforms(GameObject scene, ref List<int> platformList)
    {
        if (platformList.Count == 0)
        {
            return;
        }

        for (int i = this.platformWaitingList.Count - 1; i >= 0; i--)
        {
            spawnPlatform temp = this.platformWaitingList[i];

            if (temp.refScene == scene)
            {
                for (int j = 0; j < platformList.Count; j++)
                {
                    if (temp.platformId == platformList[j])
                    {
                        this.platformWaitingList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An object missing from the list only logs a warning and is still stored in the pool.
    /// </summary>
    public void removeFromList(BKObject obj)
    {
        if (!activeList.Remove(obj))
        {
            Debug.LogWarning("not in active list " + obj.name);
        }

        obj.onStore();
        PoolManager.Instance.store(obj.gameObject);
    }
}
