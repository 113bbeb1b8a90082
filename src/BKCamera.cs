using UnityEngine;

/// <summary>
/// Follows the gorilla and publishes the view each frame: after the camera is placed, onLateUpdate
/// lets spawns, parallax and scrolling props work against this frame's view. The gorilla is kept a
/// fifth of the view left of centre; a spring eases changes of that margin.
/// </summary>
public class BKCamera : Singleton<BKCamera>
{
	public delegate void CameraEvent();
	public static event CameraEvent onLateUpdate;

	public Camera mainCamera;

	[HideInInspector]
	public Transform cameraTransform;
	[HideInInspector]
	public Bounds cameraBounds;
	[HideInInspector]
	public float cameraLeft;
	[HideInInspector]
	public float cameraRight;
	[HideInInspector]
	public float cameraCenterX;
	[HideInInspector]
	public float cameraWidth;

	const float DEFAULT_SMOOTH_TIME = 0.2f;
	/// <summary>
	/// Height of the view centre above the area's ground offset.
	/// </summary>
	const float HEIGHT_OVER_AREA = 2.6f;

	CameraSpring _margin = new CameraSpring(springForSmoothTime(DEFAULT_SMOOTH_TIME));
	float _forcedMargin;
	float _shakeStrength;
	float _shakeTime;
	float _shakeRemaining;

	static float springForSmoothTime(float smoothTime)
	{
		// A critically damped spring settles in about its smooth time.
		return (2f / smoothTime) * (2f / smoothTime);
	}

	protected override void onAwake()
	{
		cameraTransform = mainCamera.transform;
		mainCamera.orthographicSize = Constants.SCREEN_HEIGHT / 2f;
		_margin.setPosition(Constants.SCREEN_WIDTH / 5f);
		updateView();
	}

	void LateUpdate()
	{
		float dt = Time.deltaTime;
		Transform target = Singleton<GameLogic>.Instance.mainCharTransform;
		if (target != null)
		{
			float width = mainCamera.OrthographicBounds().size.x;
			_margin.updateSpring(width / 5f + _forcedMargin, dt);

			Vector3 pos = new Vector3(target.position.x + _margin.getPosition(), Singleton<GameLogic>.Instance.currentYoffset + HEIGHT_OVER_AREA, -10f);
			if (_shakeRemaining > 0)
			{
				_shakeRemaining -= dt;
				float amount = _shakeStrength * 0.05f * (_shakeRemaining / _shakeTime);
				pos.x += Random.Range(-amount, amount);
				pos.y += Random.Range(-amount, amount);
			}
			cameraTransform.position = pos;
		}

		updateView();

		if (onLateUpdate != null)
			onLateUpdate();
	}

	void updateView()
	{
		cameraBounds = mainCamera.OrthographicBounds();
		cameraWidth = cameraBounds.size.x;
		cameraCenterX = cameraBounds.center.x;
		cameraLeft = cameraCenterX - cameraWidth / 2f;
		cameraRight = cameraCenterX + cameraWidth / 2f;
	}

	/// <summary>
	/// Shakes the view by strength for duration seconds, fading out.
	/// </summary>
	public void doShake(float strength, float duration)
	{
		_shakeStrength = strength;
		_shakeTime = duration;
		_shakeRemaining = duration;
	}

	public void stopShake()
	{
		_shakeRemaining = 0;
	}

	/// <summary>
	/// Moves the gorilla's place on screen by margin; a negative margin shows more behind it.
	/// </summary>
	public void forceScreenMargin(float margin)
	{
		_forcedMargin = margin;
	}

	public void endForceScreenMargin()
	{
		_forcedMargin = 0;
	}

	public void forceSmoothTime(float smoothTime)
	{
		_margin.setSpringK(springForSmoothTime(smoothTime));
		_margin.setDampingK(2f * Mathf.Sqrt(_margin.getSpringK()));
	}

	public void endForceSmoothTime()
	{
		forceSmoothTime(DEFAULT_SMOOTH_TIME);
	}
}
