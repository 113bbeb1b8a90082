using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Short-lived effect that returns itself to the pool after its lifetime.
/// </summary>
public class BananaPeel : BKObject
{
	// lifetime
	public float timer = 2.0f;
	private float _timer; 

	// methods  --------------------------------------------------------------------
	void OnEnable()
	{
		// The countdown restarts each time the pooled object is enabled again.
		_timer = timer;
	}
	
	// This method is called before rendering a frame
	void Update()
	{
		_timer -= Globals.customDt;
		
		if (_timer <= 0.0f)
		{
			StoreIntoPool();
		}
	}
}
