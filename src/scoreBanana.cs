/*
 * A flying banana that accelerates toward a fixed viewport point each frame. On arrival it
 * restores its speed settings, goes back to the pool and adds its value to GameLogic. If the game
 * stops running, it is pooled immediately but its value is still added.
 */
using UnityEngine;

public class scoreBanana : BKObject 
{
	float _defaultSpeed, _defaultAccel;
	
	public float speed = 20.0f, accel = 1.0f;
	
	public Vector3 cameraPos = new Vector3(0.0f, 1.0f, 0.0f);
	
	public int bananaValue = 1;
	
	public override void reset() { }
	
	public override void onInit() 
	{
		// The starting values are saved because accel keeps raising speed. They are restored on
		// arrival so a reused banana starts at the same speed.
		_defaultSpeed = speed;
		_defaultAccel = accel;
	}
	
	bool moveToTheBar() 
	{
		if(!Singleton<GameLogic>.Instance.isGameRunning())
		{
			StoreIntoPool();
			// Returning true makes Update add the banana value even though the flight was cut
			// short.
			return true;
		}
		
		float customDeltaTime = Globals.customDt;
		
		// For example, with speed 20 and accel 1, speed reaches 22 after 2 s.
		speed += accel * customDeltaTime;
				
		// The target is converted from the viewport each frame, so it follows the camera. The
		// default (0, 1) is the viewport's top-left corner.
		Vector3 pos = Singleton<BKCamera>.Instance.mainCamera.ViewportToWorldPoint (cameraPos);
		_cachedTransform.position = Vector3.MoveTowards(_cachedTransform.position,
                                                        pos, speed * customDeltaTime);
		
		// Arrival is anything within 0.1 units.
		if( Vector3.Distance(_cachedTransform.position, pos) <= 0.1f)
		{
			speed = _defaultSpeed;
			accel = _defaultAccel;
			StoreIntoPool();
			
			return true;
		}
		
		return false;
	}

	// This method is called before rendering a frame
	void Update () 
	{
		if( moveToTheBar() ) 
		{
			Singleton<GameLogic>.Instance.addBanana(bananaValue);
		}
	}
}
