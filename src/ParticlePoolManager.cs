/*
 * Pools particle GameObjects by BKParticleId. Awake sorts the instances serialized in inactivePool
 * into per-id free lists. spawn moves an instance from its free list into activePool and activates
 * it. store, poolReset and removeBubbles deactivate instances, move them back to their free list
 * and reparent them under root. When a free list is empty, spawn recycles the oldest active
 * instance of that id instead of creating a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlePoolManager : MonoBehaviour {

    static ParticlePoolManager _instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first access and then cached; stays null while no instance
    /// exists in the scene.
    /// </summary>
    public static ParticlePoolManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = (ParticlePoolManager)GameObject.FindObjectOfType(typeof(ParticlePoolManager));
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

    [HideInInspector]
    public List<GameObject> activePool = new List<GameObject>();

    Dictionary<BKParticleId, List<GameObject>> poolDict = new Dictionary<BKParticleId, List<GameObject>>();

    void Awake()
    {
        // Creates a list for every id from 0 up to Count - 1, so each of those ids has a key even
        // when it has no instances.
        for (int i = 0; i < (int)BKParticleId.Count; i++)
        {
            poolDict.Add((BKParticleId)i, new List<GameObject>());
        }

        for (int i = 0; i < inactivePool.Count; ++i)
        {
            // Every serialized instance must carry a BKParticle.
            BKParticle bk = inactivePool[i].GetComponent<BKParticle>();
            poolDict[bk.bkParticleId].Add(bk.gameObject);
         }
        inactivePool.Clear();
        activePool.Clear();

        //shuffle thngs
        foreach (KeyValuePair<BKParticleId, List<GameObject>> pair in poolDict)
        {
            // Reorders each free list with the Shuffle extension before the first spawn.
            pair.Value.Shuffle();
        }
    }


    void OnEnable()
    {
        GameLogic.onGameReset += poolReset;
    }

    void OnDisable()
    {
        GameLogic.onGameReset -= poolReset;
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

        // Destroys both hierarchy roots found by name and creates a fresh, empty ParticlePool
        // root; DestroyImmediate allows this to run outside play mode. It also empties
        // inactivePool and removes every key from poolDict.
        root = GameObject.Find("ParticlePool");
        if (root)
        {
            DestroyImmediate(root);
        }
        GameObject newInstancesRoot = GameObject.Find("newInstancesParticlesPool");
        if (newInstancesRoot)
        {
            DestroyImmediate(newInstancesRoot);
        }
        root = new GameObject();
        root.transform.position = Vector3.zero;
        root.name = "ParticlePool";
        inactivePool.Clear();        
        poolDict.Clear();

    }
    
    public GameObject spawn(BKParticleId id)
    {
        var list = poolDict[id];

        // Recycling takes the first active instance with this id, which is the oldest since spawns
        // append, and restarts it by deactivating and then reactivating it.
        if (list.Count == 0)
        {

            Debug.LogWarning("ParticlePoolManager: Not enough instances of " + id.ToString() + ", removing one of the active pool to spawn");
            //find one in the active list
            //move to the other end of the array.(prevents rewriting for recently spawned objects)
            for (int i = 0; i < activePool.Count; i++)
            {
                GameObject go = activePool[i];
                BKParticle bk = go.GetComponent<BKParticle>();

                if (bk != null && bk.bkParticleId == id)
                {
                    go.SetActive(false);
                    activePool.Remove(go);
                    // Moving it to the end makes it the newest entry, so it is the last candidate
                    // the next time this id is recycled.
                    activePool.Add(go);
                    go.SetActive(true);
                    return go;
                }
            }
        }
        else
        {
            // Takes the last free instance and tracks it as active.
            GameObject tBK = list[list.Count - 1];
            list.Remove(tBK);
            activePool.Add(tBK);
            tBK.SetActive(true);
            return tBK;
        }
     
        // Reached only when the free list is empty and no active instance has this id; the caller
        // then gets null.
        Debug.LogError("ParticlePoolManager: this can't happen, list to use is empty and active pool doesn't have any opf that items");
        return null;

    }

    /// <summary>
    /// Reverse of spawn; root must exist for the reparenting to work.
    /// </summary>
    public void store(GameObject go)
    {
        go.SetActive(false);
        BKParticle bk = go.GetComponent<BKParticle>();
        activePool.Remove(go);
        poolDict[bk.bkParticleId].Add(go);
        go.transform.parent = root.transform;
    }

    GameObject createInstance(BKParticleId id)
    {

        foreach (GOPool pool in Pools)
        {
            BKParticleId _id = pool.prefab.GetComponent<BKParticle>().bkParticleId;
            if (_id == id)
            {

                // The clone goes under newInstancesParticlesPool, which is created on first need,
                // and it is tracked as active. pool.size is incremented inside the warning
                // message.
                GameObject tmp = (GameObject)Instantiate(pool.prefab);
                GameObject newInstancesRoot = GameObject.Find("newInstancesParticlesPool");
                if (newInstancesRoot == null)
                {
                    newInstancesRoot = new GameObject("newInstancesParticlesPool");
                }
                tmp.transform.parent = newInstancesRoot.transform;
                activePool.Add(tmp);
                Debug.LogWarning("ParticlePoolManager: Not enough instances of " + id.ToString() + "count: " + (++pool.size));
                return tmp;
            }
        }
        Debug.LogError("couldnt create instance of " + id.ToString());
        return null;
    }
    
    void poolReset(bool fullreset)
    {
        // Walks backward. Null entries and instances without BKParticle are not returned to any
        // free list; the Clear below drops them.
        for (int i = activePool.Count - 1; i >= 0; --i)
        {
            if (activePool[i] == null)
            {
                Debug.LogError("ParticlePoolManager:poolReset() error. Found a null reference in idx = " + i);
            }
            else
            {
                GameObject go = activePool[i];
                BKParticle bk = go.GetComponent<BKParticle>();

                if (bk != null)
                {
                    go.SetActive(false);
                    poolDict[bk.bkParticleId].Add(go);
                    go.transform.parent = root.transform;
                }
            }
                
        }
        activePool.Clear();


    }

    public void removeBubbles()
    {
        for (int i = activePool.Count - 1; i >= 0; --i)
        {
            if (activePool[i] == null)
            {
                Debug.LogError("ParticlePoolManager:removeBubbles() error. Found a null reference in idx = " + i);
            }
            else
            {
                GameObject go = activePool[i];
                BKParticle bk = go.GetComponent<BKParticle>();

                // Only the two bubble ids are returned. Iterating backward keeps the indices valid
                // while items are removed.
                if (bk != null && (bk.bkParticleId == BKParticleId.Bubbles || bk.bkParticleId == BKParticleId.Bubbles2))
                {
                    go.SetActive(false);
                    activePool.Remove(go);
                    poolDict[bk.bkParticleId].Add(go);
                    
                    go.transform.parent = root.transform;
                }
            }
        }
    }
}
