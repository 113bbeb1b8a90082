using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the child objects as this area's obstacles and hides them at start.
/// </summary>
public class ObstacleManager : MonoBehaviour {

    public eArea area = eArea.CAVE;
    public List<GameObject> obstacles = new List<GameObject>();

	// Use this for initialization
	void Start () {
        init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void init()
    {
        // Clearing first means a second call does not list the children twice.
        obstacles.Clear();
        foreach (Transform c in transform)
        {
            c.gameObject.SetActive(false);
            obstacles.Add(c.gameObject);
        }
    }
}
