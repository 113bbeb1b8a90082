/*
 * Base class for spawned objects. Awake caches the transform and the starting position, and reset
 * puts the object back there. For objects marked persistAfterScene, reset also subscribes once to
 * area-disable and game-reset events and records the current area type. When an area is disabled
 * and the current area differs from the recorded one, the object removes itself through
 * SpawnManager. A game reset or onStore drops the subscriptions. Subclasses extend onAwake, reset,
 * onInit and onStore.
 */
using UnityEngine;

public class BKObject : MonoBehaviour
{
	public BKType type = BKType.NOT_USED;
	public BKId bkId;
	public float halfSize = 2.0f;
	public bool persistAfterScene = false;
	
	protected Vector3 _originalPos;
	public int instances = 0;
	public Transform _cachedTransform {get;set;}
	
	/// <summary>
	/// NUMBER_OF_FLOORS marks that no spawn area is recorded.
	/// </summary>
	eArea _areaTypeWhereSpawned = eArea.NUMBER_OF_FLOORS;
	
	[HideInInspector]
	public bool inUse;
	[HideInInspector]
	public bool isClone;
	
	/// <summary>
	/// Prevents adding the same handlers twice when reset runs again on a reused object.
	/// </summary>
	bool isAlreadyRegistered = false;
	#region Unity callbacks
	void Awake()
	{
		_cachedTransform = transform;
		_originalPos = _cachedTransform.position;
		onAwake();
	}
	#endregion

    protected virtual void onAwake()
    {

    }

    /// <summary>
    /// The flag passed in is ignored; every game reset just unsubscribes.
    /// </summary>
    protected void onGameReset(bool value)
    {
        UpdateActivationEventsSubscription(false);
    }

    protected void UpdateActivationEventsSubscription(bool subscribeVal)
    {
        // Objects that are not persistent never subscribe, so both branches do nothing for them.
        if (persistAfterScene)
        {
            if (subscribeVal == true && !isAlreadyRegistered)
            {
                Area.onLateAreaDisable += onLateAreaDisable;
                GameLogic.onGameReset += onGameReset;

                _areaTypeWhereSpawned = Singleton<GameLogic>.Instance.currentAreaType;
                isAlreadyRegistered = true;
            }
            else if (subscribeVal == false && isAlreadyRegistered)
            {
                Area.onLateAreaDisable -= onLateAreaDisable;
                GameLogic.onGameReset -= onGameReset;

                _areaTypeWhereSpawned = eArea.NUMBER_OF_FLOORS;
                isAlreadyRegistered = false;
            }
        }
    }
	
	public virtual void reset()
	{
		// If the transform is not cached yet, reset only caches it and leaves the position as it
		// is.
		if (_cachedTransform != null)
		{
			_cachedTransform.position = _originalPos;
		}
		else
		{
			_cachedTransform = transform;
		}
        UpdateActivationEventsSubscription(true);
	}
	
	public virtual void onInit()
	{
		
	}
	
	public void StoreIntoPool()
	{
		Singleton<SpawnManager>.Instance.removeFromList(this);
	}

    public virtual void onStore()
    {
        UpdateActivationEventsSubscription(false);
    }

    protected void onLateAreaDisable()
    {
        // Objects spawned in the area that is still current stay active.
        if (_areaTypeWhereSpawned == Singleton<GameLogic>.Instance.currentAreaType)
            return;

        StoreIntoPool();
    }
}
