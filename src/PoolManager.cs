/*
 * Pools gameplay objects by BKId. Unlike ParticlePoolManager, instances stay in their per-id list
 * whether they are in use or not, and the BKObject.inUse flag marks the taken ones. When every
 * instance is taken, spawn clones the prefab registered in Pools and flags the clone isClone;
 * store destroys clones instead of returning them. spawnObject and spawnObjectUsingOffset wrap
 * spawn with reset, placement, registration and onInit.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{

    static PoolManager _instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached.
    /// </summary>
    public static PoolManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = (PoolManager)FindObjectOfType(typeof(PoolManager));
            }
            return _instance;
        }
    }

    [System.Serializable]
    public class GOPool
    {
        public int size;
        public GameObject prefab;
    }
    public List<GOPool> Pools;

    [HideInInspector]
    public GameObject root;

    public int defaultSize = 10;

    [SerializeField]
    public List<GameObject> inactivePool = new List<GameObject>();

    /// <summary>
    /// Holds every pooled instance per id, free or taken; clones are never added.
    /// </summary>
    Dictionary<BKId, List<GameObject>> poolDict = new Dictionary<BKId, List<GameObject>>();
    
    void Awake()
    {
        // Creates a key for every id from 0 up to Count - 1.
        for (int i = 0; i < (int)BKId.Count; i++)
        {
            poolDict.Add((BKId)i, new List<GameObject>());
        }

        for (int i = 0; i < inactivePool.Count; ++i)
        {
            BKObject bk = inactivePool[i].GetComponent<BKObject>();
            poolDict[bk.bkId].Add(bk.gameObject);
        }
        inactivePool.Clear();

        //shuffle thngs
        foreach (KeyValuePair<BKId, List<GameObject>> pair in poolDict)
	    {
            pair.Value.Shuffle();
	    }
    }

    public void addPool(GameObject go)
    {
        GOPool pool = new GOPool();
        pool.size = defaultSize;
        pool.prefab = go;
        Pools.Add(pool);
    }

    public void clearPools()
    {

        root = GameObject.Find("Pool");
        if (root)
        {
            DestroyImmediate(root);
        }
        GameObject newInstancesRoot = GameObject.Find("newInstancesPool");
        if (newInstancesRoot)
        {
            DestroyImmediate(newInstancesRoot);
        }
        root = new GameObject();
        root.transform.position = Vector3.zero;
        root.name = "Pool";
        inactivePool.Clear();        
        poolDict.Clear();

    }
    
    /// <summary>
    /// Order matters: reset runs before the position is set, and onInit runs last, after placement
    /// and registration with SpawnManager.
    /// </summary>
    public BKObject spawnObject(BKId id, Vector3 pos, bool addToSpawnManager = true)
    {
        GameObject newObj = spawn(id);
        BKObject newComp = newObj.GetComponent<BKObject>();
        newComp.reset();
        newObj.transform.position = pos;
        if (addToSpawnManager)
        {
            Singleton<SpawnManager>.Instance.addActiveList(newComp);
        }

        newComp.onInit();
        return newComp;
    }

    /// <summary>
    /// pos is added to the object's current position rather than assigned, and the object goes into
    /// the caller's list instead of SpawnManager.
    /// </summary>
    public BKObject spawnObjectUsingOffset(BKId id, Vector3 pos, ref List<BKObject> activeList)
    {
        GameObject newObj = spawn(id);
        BKObject newComp = newObj.GetComponent<BKObject>(); 
        newComp.reset();
        newObj.transform.position += pos;
        activeList.Add(newComp);
        newComp.onInit();
        return newComp;
    }

    GameObject spawn(BKId id)
    {
        var list = poolDict[id];
        // First-fit linear scan of the id's list; the first free instance is activated and flagged
        // inUse.
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = list[i];
            if (!go.GetComponent<BKObject>().inUse)
            {
                go.SetActive(true);
                go.GetComponent<BKObject>().inUse = true;
                return go;
            }
        }
        // Falls back to a clone when every instance of the id is in use.
        return createInstance(id);
    }

    /// <summary>
    /// Works like spawn, but accepts an instance only if its Platform area matches; the two
    /// breakable ids are accepted in any area. Every instance under id must have a Platform
    /// component.
    /// </summary>
    public GameObject spawnPlatform(BKId id, eArea area)
    {
        var list = poolDict[id];
        for (int i = 0; i < list.Count; i++)
        {
            Platform platform = list[i].GetComponent<Platform>();
            if (platform.area == area || platform.bkId == BKId.PLATFORM_BREAKABLE || platform.bkId == BKId.PLATFORM_BREAKABLE_FLOOR)
            {
                if (!platform.inUse)
                {
                    GameObject tmp = list[i];
                    tmp.SetActive(true);
                    platform.inUse = true;
                    return tmp;
                }
            }
        }
        return createPlatformInstance(id, area);
    }
        
    /// <summary>
    /// Pooled instances are deactivated and freed for reuse; clones are destroyed, since no list
    /// holds them.
    /// </summary>
    public void store(GameObject go)
    {
        BKObject bk = go.GetComponent<BKObject>();
        if (bk.isClone)
        {
            Destroy(go);
        }
        else
        {
            go.SetActive(false);
            bk.inUse = false;
        }
    }

    /// <summary>
    /// Clones the first registered prefab with this id, already flagged inUse and isClone; returns
    /// null with an error when no prefab matches.
    /// </summary>
    GameObject createInstance(BKId id)
    {

        foreach (GOPool pool in Pools)
        {
            BKId _id = pool.prefab.GetComponent<BKObject>().bkId;
            if (_id == id)
            {
                GameObject tmp = (GameObject)Instantiate(pool.prefab);
                Debug.LogWarning("Not enough instances of " + id.ToString());
                BKObject bk = tmp.GetComponent<BKObject>();
                bk.inUse = true;
                bk.isClone = true;
                return tmp;
            }
        }
        Debug.LogError("couldnt create instance of " + id.ToString());
        return null;
    }

    GameObject createPlatformInstance(BKId id, eArea area)
    {
        foreach (GOPool pool in Pools)
        {
            BKId _id = pool.prefab.GetComponent<BKObject>().bkId;
            if (_id == id)
            {
                Platform platform = pool.prefab.GetComponent<Platform>();
                // Breakable platforms are cloned for any area, as spawnPlatform accepts them.
                if (platform.area == area || _id == BKId.PLATFORM_BREAKABLE || _id == BKId.PLATFORM_BREAKABLE_FLOOR)
                {
                    GameObject tmp = (GameObject)Instantiate(pool.prefab);
                    Debug.LogWarning("Not enough instances of " + id.ToString());
                    tmp.GetComponent<BKObject>().inUse = true;
                    tmp.GetComponent<BKObject>().isClone = true;
                    return tmp;
                }
            }
        }
        Debug.LogError("couldnt create instance of " + id.ToString());
        return null;
    }

    /// <summary>
    /// Reads from the first pooled instance of id, so at least one instance must exist in poolDict
    /// for that id.
    /// </summary>
    public void getHalfSizeAndPersistance(BKId id, ref float halfSize, ref bool isPersist)
    {
        BKObject bk = poolDict[id][0].GetComponent<BKObject>();
        halfSize = bk.halfSize;
        isPersist = bk.persistAfterScene;
    }
}
