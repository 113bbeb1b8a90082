/*
 * A background fish that moves right at a constant speed chosen at random on each reset.
 */
using UnityEngine;

public class BackgroundFish : BKObject
{
	private Vector2 _position;
	private Vector2 _velocity;

	#region Unity callbacks
	public override void reset()
	{
		base.reset();
		float vel = Random.Range(3.72f, 4.32f);
		// Speeds above 4.08 fall in the top 40% of the 3.72–4.32 range; those fish are drawn at
		// half scale.
		if (vel > 4.08f)
		{
			transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		else
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
		_velocity = new Vector2(vel, 0);
	}

	public override void onInit()
	{
		_position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
	}

	void Update()
	{
		float dt = Globals.customDt;

		_position += (_velocity * dt);
		_cachedTransform.position = _position;
	}
	#endregion
}
