/*
 * Runs one scrolling background layer from a fixed pool of element copies. Awake clones each
 * prefab a set number of times into hidden children, and setActive hooks the layer to the camera's
 * late update and the game reset. Each update offsets the layer by the camera's travel since
 * activation times a scrolling factor, returns elements whose right edge has passed the camera's
 * left edge to the pool, and spawns a random pooled element once the left edge reaches the next
 * spawn point. That point comes from a random screen count, or from onSpawn handlers such as the
 * cloud and mountain ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{

    GameObject scrollingObj;
    public Vector2 initialSpawnRateByScreens;

    public Vector2 spawnRateByScreens;
    public float spawnPositionByScreens;

    public List<GameObject> scrollingObjs = new List<GameObject>();

    public float scrollingFactor;

    float nextSpawnPos;

    bool _active = false;

    /// <summary>
    /// Copies made of each prefab; the pool never grows, so a spawn is skipped when all copies are
    /// in use.
    /// </summary>
    public int copiesInPool = 1;

    /// <summary>
    /// Camera centre x at the last showStartObject, the origin for the layer offset.
    /// </summary>
    float _activedCameraX;

    public List<EventDelegate> onStart = new List<EventDelegate>();
    public List<EventDelegate> onSpawn = new List<EventDelegate>();

    /// <summary>
    /// Offset added to every spawned element; cloudStart sets it.
    /// </summary>
    Vector3 _startingPos = Vector3.zero;                //initial position on spawn.

    List<ScrollingElement> activeSEs = new List<ScrollingElement>();
    List<ScrollingElement> inactiveSEs = new List<ScrollingElement>();

    bool _createInactiveObjects = true;
    Transform _cachedTransform;
    void Awake()
    {
        _cachedTransform = transform;
        if (_createInactiveObjects)
        {
            for (int i = 0; i < scrollingObjs.Count; i++)
            {
                for (int j = 0; j < copiesInPool; j++)
                {
                    GameObject copy = Instantiate(scrollingObjs[i]) as GameObject;
                    copy.transform.parent = _cachedTransform;
                    copy.SetActive(false);
                    inactiveSEs.Add(copy.GetComponent<ScrollingElement>());
                }
            }

            _createInactiveObjects = false;
        }
    }

    /// <summary>
    /// Returns every active element to the pool and, if the layer is active, spawns a fresh start
    /// element.
    /// </summary>
    public void resetSO()
    {
        for (int i = activeSEs.Count - 1; i >= 0; i--)
        {
            ScrollingElement element = activeSEs[i];
            element.gameObject.SetActive(false);
            inactiveSEs.Add(element);
        }

        activeSEs.Clear();

        if (_active)
        {
            showStartObject();
        }


    }

    public void onLateGameReset(bool fullreset = true)
    {
        if (fullreset)
        {
            resetSO();
        }
    }


    void updateSO()
    {
        float camX = Singleton<BKCamera>.Instance.cameraCenterX;
        // With a factor of 0 the layer stays put in the world; with 1 it moves with the camera and
        // seems still on screen.
        Vector3 delta = new Vector3((camX - _activedCameraX) * scrollingFactor, 0.0f, 0.0f);
        _cachedTransform.position = delta;

        float cameraLeft = Singleton<BKCamera>.Instance.cameraLeft;
        for (int i = activeSEs.Count - 1; i >= 0; --i)
        {
            ScrollingElement element = activeSEs[i];
            float xpos = element.cachedTransform.position.x + element.halfwidth;
            if (xpos < cameraLeft)
            {
                element.gameObject.SetActive(false);
                inactiveSEs.Add(element);
                activeSEs.RemoveAt(i);
            }
        }

        if (nextSpawnPos <= cameraLeft && _active)
        {
            // Spawn x is counted from the camera's left edge, e.g. 1.5 screens with a width of 10
            // puts the element 15 units right of it.
            spawnSObject(spawnPositionByScreens * Singleton<BKCamera>.Instance.cameraWidth, cameraLeft);
        }
    }

    void spawnSObject(float x, float cameraLeftX)
    {
        if (inactiveSEs.Count == 0)
        {
            Debug.Log("Not inactive objects to spawn, ignore this spawn. Name: " + gameObject.name);
        }
        else
        {
            int inactiveSEsIndex = Random.Range(0, inactiveSEs.Count);
            ScrollingElement element = inactiveSEs[inactiveSEsIndex];
            inactiveSEs.RemoveAt(inactiveSEsIndex);
            element.gameObject.SetActive(true);
            element.cachedTransform.position = new Vector3(cameraLeftX + x, element.cachedTransform.position.y, 0.0f) + _startingPos;
            activeSEs.Add(element);
        }

        // Without onSpawn handlers the next spawn point is a random number of screens past the
        // left edge; with handlers they set it instead.
        if (onSpawn.Count == 0)
        {
            nextSpawnPos = cameraLeftX + Random.Range(spawnRateByScreens.x, spawnRateByScreens.y) * Singleton<BKCamera>.Instance.cameraWidth;
        }
        else
        {
            EventDelegate.Execute(onSpawn);
        }
    }

    /// <summary>
    /// Turning the layer on always spawns a start element, even if it was on already; only a real
    /// change subscribes or unsubscribes.
    /// </summary>
    public void setActive(bool value)
    {
        if (value)
        {
            showStartObject();
        }

        if (value == _active)
        {
            return;
        }

        _active = value;
        if (_active)
        {
            BKCamera.onLateUpdate += updateSO;
            GameLogic.onLateGameReset += onLateGameReset;
        }
        else
        {
            BKCamera.onLateUpdate -= updateSO;
            GameLogic.onLateGameReset -= onLateGameReset;
        }
    }

    public void showStartObject()
    {
        float x = Singleton<BKCamera>.Instance.cameraCenterX;

        _activedCameraX = x;
        Vector3 initialPos = new Vector3(0.0f, 0.0f, 0.0f);
        _cachedTransform.position = initialPos;

        float cameraLeftX = Singleton<BKCamera>.Instance.cameraLeft;
        float spawnX = Random.Range(initialSpawnRateByScreens.x, initialSpawnRateByScreens.y) * Singleton<BKCamera>.Instance.cameraWidth;

        spawnSObject(spawnX, cameraLeftX);
        EventDelegate.Execute(onStart);
    }

    public void cloudStart()
    {
        // Lifts spawned clouds by a random 0.5 to 1.5 units.
        _startingPos = new Vector3(0.0f, 0.5f + Random.value, 0.0f);
    }

    public void cloudSpawn()
    {
        // Since the spawn check compares with the camera's left edge, the next cloud comes once
        // the left edge passes this point, at least 6 units past the current right edge.
        nextSpawnPos = Singleton<BKCamera>.Instance.cameraRight + 6.0f + Singleton<BKCamera>.Instance.cameraWidth * Random.value * Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity();
    }

    public void mountainSpawn()
    {
        nextSpawnPos = Singleton<BKCamera>.Instance.cameraRight + Singleton<BKCamera>.Instance.cameraWidth * 3.5f + Singleton<BKCamera>.Instance.cameraWidth * Random.value * Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity();
    }
}
