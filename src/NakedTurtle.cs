using UnityEngine;

public class NakedTurtle : BKObject {
	
	private Vector2 _position;
	
	private Vector2 _velocity;
		
	public override void onInit() {			
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
	}
	
	void Update()
	{
		float dt = Globals.customDt;
			
		// Moves at twice the player's desired speed, so it overtakes the player.
		_velocity = new Vector2(Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() * 2.0f, 0.0f);

		_position += _velocity * dt;
		
		_cachedTransform.position = _position;
			
		checkForStore(_position.x);
	}
	
	protected void checkForStore(float posX) {
		float rightLimit = Singleton<BKCamera>.Instance.cameraRight + 2.0f;
		
		// Pooled once 2 units past the right camera edge.
		if (posX > rightLimit) {
			StoreIntoPool();	
		}
	}
}
