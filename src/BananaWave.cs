using UnityEngine;

/// <summary>
/// The wave of bananas chasing the gorilla from the left. It runs at the gorilla's running speed,
/// easing back off screen while the run goes well, so every slowdown brings it closer; when it
/// reaches the gorilla the run ends in a banana ball death. In the tutorial it never passes the
/// left edge of the view.
/// </summary>
public class BananaWave : Singleton<BananaWave>
{
	/// <summary>
	/// Where the wave waits behind the left edge of the view, and how far its front reaches past
	/// its position.
	/// </summary>
	const float START_BEHIND_SCREEN = 2f;
	const float FRONT_OFFSET = 0.5f;
	const float ON_SCREEN_SLOWDOWN = 0.95f;
	const float REDUCED_VELOCITY = 0.5f;

	MoveBananaBall[] _balls;
	bool _moving;
	bool _tutorial;
	float _reductionTimer;
	float _acceleration;

	void Start()
	{
		_balls = GetComponentsInChildren<MoveBananaBall>(true);
	}

	void OnEnable()
	{
		GameLogic.onGameUpdate += updateWave;
	}

	void OnDisable()
	{
		GameLogic.onGameUpdate -= updateWave;
	}

	/// <summary>
	/// Every start, a revive's too, sets off from behind the view.
	/// </summary>
	public void startWave()
	{
		resetWave(false);
		_moving = true;
		moveBalls(true);
	}

	public void stopWave()
	{
		_moving = false;
		moveBalls(false);
		Singleton<SoundManager>.Instance.ToggleBananaWaveMovingSound(false);
	}

	/// <summary>
	/// Puts the wave back at the left edge of the view, or behind it. At a restart or a revive the
	/// camera still shows the last frame, so the edge is taken no further on than where the camera
	/// will put it: with the gorilla a fifth of the view left of centre.
	/// </summary>
	public void resetWave(bool onScreen)
	{
		BKCamera view = Singleton<BKCamera>.Instance;
		float left = Mathf.Min(view.cameraLeft, Singleton<GameLogic>.Instance.mainChar.getPosition().x - view.cameraWidth * (0.5f - 0.2f));
		float x = left - (onScreen ? FRONT_OFFSET : START_BEHIND_SCREEN + FRONT_OFFSET);
		transform.position = new Vector3(x, Singleton<GameLogic>.Instance.currentYoffset, 0);
		_reductionTimer = 0;
		_acceleration = 0;
	}

	public void setTutorial(bool tutorial)
	{
		_tutorial = tutorial;
	}

	public bool isOnScreen()
	{
		return getFront() > Singleton<BKCamera>.Instance.cameraLeft;
	}

	/// <summary>
	/// Slows the wave for time seconds while the gorilla is slowed too; 0 ends it.
	/// </summary>
	public void temporalVelocityReduction(float time)
	{
		_reductionTimer = time;
	}

	/// <summary>
	/// Speeds the wave up by this share of the running speed until it is on screen.
	/// </summary>
	public void temporalVelocityAcceleration(float acceleration)
	{
		_acceleration = acceleration;
	}

	float getFront()
	{
		return transform.position.x + FRONT_OFFSET;
	}

	void updateWave()
	{
		if (!_moving)
			return;

		float dt = Globals.customDt;
		MainCharacter mainChar = Singleton<GameLogic>.Instance.mainChar;
		float factor = isOnScreen() ? ON_SCREEN_SLOWDOWN : 1f + _acceleration;
		if (isOnScreen())
			_acceleration = 0;
		if (_reductionTimer > 0)
		{
			_reductionTimer -= dt;
			factor *= REDUCED_VELOCITY;
		}

		Vector3 pos = transform.position;
		pos.x += mainChar.getDesiredVelocity() * factor * dt;
		pos.y = Singleton<GameLogic>.Instance.currentYoffset;
		// The wave is never left further behind than its waiting place.
		pos.x = Mathf.Max(pos.x, Singleton<BKCamera>.Instance.cameraLeft - START_BEHIND_SCREEN - FRONT_OFFSET);
		if (_tutorial)
			pos.x = Mathf.Min(pos.x, Singleton<BKCamera>.Instance.cameraLeft - FRONT_OFFSET);
		transform.position = pos;

		bool onScreen = isOnScreen();
		Singleton<SoundManager>.Instance.ToggleBananaWaveMovingSound(onScreen);
		if (onScreen)
		{
			float closeness = 1f - (mainChar.getPosition().x - getFront()) / Singleton<BKCamera>.Instance.cameraWidth;
			Singleton<SoundManager>.Instance.setVolumeBananaWaveMovingSound(Mathf.Clamp01(closeness));
		}

		if (!_tutorial && getFront() >= mainChar.getPosition().x)
			mainChar.deathByTrip(true);
	}

	void moveBalls(bool value)
	{
		if (_balls == null)
			_balls = GetComponentsInChildren<MoveBananaBall>(true);
		for (int i = 0; i < _balls.Length; i++)
			_balls[i].moveBall(value);
	}
}
